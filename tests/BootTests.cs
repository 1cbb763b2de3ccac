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
	public void StartWithNoNetworkShowsTheDialogUntilTheNetworkIsBack()
	{
		Restart.Run(typeof(BootTests), nameof(StartWithNoNetwork));
	}

	// In a second start of the program: the loading scene starts with the network off.
	static void StartWithNoNetwork()
	{
		// A sprite asked for before setup registers the atlases is found all the same.
		Assert.NotNull(CNBUtil.CNBSpriteLoadHelper.LoadSprite("Game", "cnb_brick_ball_base"));
		Application.internetReachability = NetworkReachability.NotReachable;
		CNBScenes.Boot();
		Engine.Run(1f);
		GameObject dialog = Object.FindObjectOfType<CNBView.CNBLoadingView>().noNetworkView.gameObject;
		Assert.True(dialog.activeSelf);
		// Closed with the network still off, it shows again when setup runs again a second later.
		Views.Tap(dialog, "Content/Close", 0.6f);
		Assert.False(dialog.activeSelf);
		Engine.Run(1f);
		Assert.True(dialog.activeSelf);
		// Closed with the network back, the game logs in and opens the home screen.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Views.Tap(dialog, "Content/Close", 0.6f);
		Engine.Run(4f);
		Assert.NotNull(WindowManager.GetView("HomeView/CNBHomeView"));
		Assert.Equal(5, CNBData.CNBDataMananger.Instance.continueDiamondCost);
		Assert.Equal(CNBGame.CNBGameMode.Normal, CNBGame.CNBGameController.Instance.CurGameMode);
		Assert.Empty(Engine.Errors);
	}
}
