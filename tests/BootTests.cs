using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class BootTests
{
	[Fact]
	public void BootReachesTheHomeScreen()
	{
		Assert.NotNull(WindowManager.GetView("HomeView/CNBHomeView"));
		Assert.NotNull(WindowManager.GetView("CNBDoubleStatuView"));
		Assert.Equal(2, GameObject.Find("Window(Normal)").transform.childCount);
		Assert.Equal(CNBGame.CNBGameStatus.Idle, CNBGame.CNBGameController.Instance.CurGameStatus);
		Text coins = Views.Child(WindowManagerV2.GetView("CNBUserPackageView", 0), "Content/Coin/CoinUI/Num").GetComponent<Text>();
		Assert.Equal("250", coins.text);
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
			Assert.True(Engine.Click(Views.Child(dialog, "Content/Close")));
			Engine.Run(0.6f);
			Assert.False(dialog.activeSelf);
			Engine.Run(1f);
			Assert.True(dialog.activeSelf);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Object.Destroy(loading);
			Engine.Step();
		}
	}
}
