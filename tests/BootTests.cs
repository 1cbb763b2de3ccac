using UnityEngine;
using Xunit;

[Collection("Game")]
public class BootTests : GameTest
{
	[Fact]
	public void BootReachesTheHomeScreen()
	{
		Assert.NotNull(WindowManager.GetView("HomeView/CNBHomeView"));
		Assert.NotNull(WindowManager.GetView("CNBDoubleStatuView"));
		Assert.Equal(2, GameObject.Find("Window(Normal)").transform.childCount);
		Assert.Equal(CNBGame.CNBGameStatus.Idle, Game.Status);
		Assert.Equal("250", Views.Text(WindowManagerV2.GetView("CNBUserPackageView", 0), "Content/Coin/CoinUI/Num"));
		Assert.Equal(0.6f, HQSound.Playing["CNBMainBgAudio"]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NoNetworkShowsTheDialogAndClosingItRunsSetupAgain()
	{
		GameObject loading = Object.Instantiate((GameObject)Resources.Load("Prefabs/Views/CNBLoadingView"));
		GameObject dialog = loading.GetComponent<CNBView.CNBLoadingView>().noNetworkView.gameObject;
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			CNBRoot.CNBGameSetUp.Instance.DoSetup();
			Engine.Step();
			Assert.True(dialog.activeSelf);
			Views.Tap(dialog, "Content/Close", 0.6f);
			Assert.False(dialog.activeSelf);
			Engine.Run(1f);
			Assert.True(dialog.activeSelf);
		}
		finally
		{
			Object.Destroy(loading);
		}
	}
}
