using CNBData;
using CNBGame;
using GiftVideoAds;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GameOverTests : GameTest
{
	// A round in which a brick touches the cart, with so many diamonds stored.
	static void Crash(int diamonds)
	{
		CNBDataMananger.Instance.Diamond = diamonds;
		Game.StartRound();
		Engine.Collide(CNBBrickLauncher.Instance.GetAllBrick()[0], Game.Cart);
		Engine.Step();
	}

	[Fact]
	public void RevivalWithDiamondsOrVideo()
	{
		// Diamonds: time stops until the cost is spent; then the cart blinks invincible for 4 s.
		Crash(CNBDataMananger.Instance.continueDiamondCost);
		Assert.Equal(CNBGameStatus.Wait, Game.Status);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Engine.Click(Views.Child(WindowManager.GetView("CNBContinueView"), "Diamond")));
		// The cannon is hidden 0.15 s and shown 0.1 s, 16 times, and is left shown.
		CanvasGroup cannon = CNBGunCarriage.Instance.transform.GetChild(0).GetComponent<CanvasGroup>();
		int changes = 0;
		for (int i = 0; i < 270; i++)
		{
			float alpha = cannon.alpha;
			Engine.Step();
			Assert.True(cannon.alpha == 0 || cannon.alpha == 1);
			changes += cannon.alpha == alpha ? 0 : 1;
			if (i == 210)
			{
				Assert.Equal(CNBGameController.CNBGunCarriageInvincibleLayer, Game.Cart.layer);
			}
		}
		Assert.Equal(32, changes);
		Assert.Equal(0, CNBDataMananger.Instance.Diamond);
		Assert.Null(WindowManager.GetView("CNBContinueView"));
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, cannon.alpha);
		Assert.Equal(CNBGameController.CNBGunCarriageLayer, Game.Cart.layer);
		Game.BackHome();

		// No diamonds, but a video is ready: watching it revives.
		GiftVideoAdsHelper.VideoReady = true;
		Crash(0);
		Views.Tap(WindowManager.GetView("CNBContinueView"), "Video");
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
	}

	[Fact]
	public void WithoutRevivalTheResultOpensAndHomeCountsTheFail()
	{
		// No diamonds and no video: the round ends for good.
		CNBGameData.Instance.CurLevelPlayGameFailTimes = 0;
		Crash(0);
		Assert.Null(WindowManager.GetView("CNBContinueView"));
		Assert.Equal(CNBGameStatus.GameOver, Game.Status);
		Engine.Run(2f);
		Views.Tap(WindowManager.GetView("CNBGameOverResultView"), "Home", 1);
		Assert.NotNull(WindowManager.GetView("HomeView/CNBHomeView"));
		Assert.Null(WindowManager.GetView("CNBScoreView"));
		Assert.Null(WindowManager.GetView("CNBGameOverResultView"));
		Assert.Equal(CNBGameStatus.Idle, Game.Status);
		Assert.Equal(1, CNBGameData.Instance.CurLevelPlayGameFailTimes);

		// Declining the offered revival ends the round as well.
		Crash(50);
		Views.Tap(WindowManager.GetView("CNBContinueView"), "NoThanks");
		Assert.Equal(CNBGameStatus.GameOver, Game.Status);
		Assert.NotNull(WindowManager.GetView("CNBGameOverResultView"));
		Assert.Equal(50, CNBDataMananger.Instance.Diamond);
		Assert.Equal(2, CNBGameData.Instance.CurLevelPlayGameFailTimes);
	}

	[Fact]
	public void PauseAndResume()
	{
		Game.StartRound();
		// The flash over the progress bar is clear until a level fills.
		Assert.Equal(0f, Views.Child(WindowManager.GetView("CNBScoreView"), "Process/Flash").GetComponent<UnityEngine.UI.Image>().color.a);
		GameObject widget = Views.Child(WindowManager.GetView("CNBScoreView"), "PauseWidget");
		Vector3 shown = widget.transform.localPosition;
		Views.Tap(widget, "PauseIcon", 0.5f);
		Assert.Equal(CNBGameStatus.Wait, Game.Status);
		Assert.Equal(0, Time.timeScale);
		Assert.NotEqual(shown, widget.transform.localPosition);
		Views.Tap(WindowManagerV2.GetView("CNBPauseView", 5), "Resume", 0.5f);
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(WindowManagerV2.GetView("CNBPauseView", 5));
		Assert.Equal(shown, widget.transform.localPosition);
	}
}
