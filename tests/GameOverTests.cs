using CNBData;
using CNBGame;
using GiftVideoAds;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GameOverTests
{
	static CNBGameController Controller => CNBGameController.Instance;

	static GameObject CartCollider => GameUIUtils.CollectAllGameObjects(CNBGunCarriage.Instance.gameObject)["Collider"];

	static int CartLayer => CartCollider.layer;

	// A falling brick touches the cart's collider object.
	static void Crash()
	{
		Engine.Collide(CNBBrickLauncher.Instance.GetAllBrick()[0], CartCollider);
		Engine.Step();
	}

	[Fact]
	public void RevivalWithDiamondsOrVideo()
	{
		Engine.Errors.Clear();
		int diamonds = CNBDataMananger.Instance.Diamond;
		try
		{
			// Diamonds: the cost is spent, time runs again and the cart blinks invincible for 4 s.
			CNBDataMananger.Instance.Diamond = CNBDataMananger.Instance.continueDiamondCost;
			Game.StartRound();
			Crash();
			GameObject view = WindowManager.GetView("CNBContinueView");
			Assert.NotNull(view);
			Assert.Equal(CNBGameStatus.Wait, Controller.CurGameStatus);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(CNBGameController.CNBGunCarriageInvincibleLayer, CartLayer);
			Assert.True(Engine.Click(Views.Child(view, "Diamond")));
			Engine.Step();
			Assert.Equal(0, CNBDataMananger.Instance.Diamond);
			Assert.Null(WindowManager.GetView("CNBContinueView"));
			Assert.Equal(CNBGameStatus.Gaming, Controller.CurGameStatus);
			Assert.Equal(1, Time.timeScale);
			Engine.Run(3.5f);
			Assert.Equal(CNBGameController.CNBGunCarriageInvincibleLayer, CartLayer);
			Engine.Run(1f);
			Assert.Equal(CNBGameController.CNBGunCarriageLayer, CartLayer);
			Game.BackHome();

			// No diamonds, but a video is ready: watching it revives.
			CNBDataMananger.Instance.Diamond = 0;
			GiftVideoAdsHelper.VideoReady = true;
			Game.StartRound();
			Crash();
			Assert.True(Engine.Click(Views.Child(WindowManager.GetView("CNBContinueView"), "Video")));
			Engine.Run(0.1f);
			Assert.Equal(CNBGameStatus.Gaming, Controller.CurGameStatus);
			Assert.Null(WindowManager.GetView("CNBContinueView"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			GiftVideoAdsHelper.VideoReady = false;
			CNBDataMananger.Instance.Diamond = diamonds;
			Game.BackHome();
		}
	}

	[Fact]
	public void FinalGameOverShowsTheResultAndGoesHome()
	{
		Engine.Errors.Clear();
		int diamonds = CNBDataMananger.Instance.Diamond;
		int fails = CNBGameData.Instance.CurLevelPlayGameFailTimes;
		try
		{
			// No diamonds and no video: no revival, the round ends for good.
			CNBDataMananger.Instance.Diamond = 0;
			CNBGameData.Instance.CurLevelPlayGameFailTimes = 0;
			Game.StartRound();
			Crash();
			Assert.Null(WindowManager.GetView("CNBContinueView"));
			Assert.Equal(CNBGameStatus.GameOver, Controller.CurGameStatus);
			GameObject result = WindowManager.GetView("CNBGameOverResultView");
			Assert.NotNull(result);
			Engine.Run(2f);
			Assert.Equal(1, Time.timeScale);
			Assert.True(Engine.Click(Views.Child(result, "Home")));
			Engine.Run(1f);
			Assert.NotNull(WindowManager.GetView("HomeView/CNBHomeView"));
			Assert.Null(WindowManager.GetView("CNBScoreView"));
			Assert.Null(WindowManager.GetView("CNBGameOverResultView"));
			Assert.Equal(CNBGameStatus.Idle, Controller.CurGameStatus);
			Assert.Equal(1, CNBGameData.Instance.CurLevelPlayGameFailTimes);

			// A new round; declining the offered revival ends it as well.
			CNBDataMananger.Instance.Diamond = 50;
			Game.StartRound();
			Assert.Equal(CNBGameStatus.Gaming, Controller.CurGameStatus);
			Crash();
			Assert.True(Engine.Click(Views.Child(WindowManager.GetView("CNBContinueView"), "NoThanks")));
			Engine.Step();
			Assert.Equal(CNBGameStatus.GameOver, Controller.CurGameStatus);
			Assert.NotNull(WindowManager.GetView("CNBGameOverResultView"));
			Assert.Equal(50, CNBDataMananger.Instance.Diamond);
			Assert.Equal(2, CNBGameData.Instance.CurLevelPlayGameFailTimes);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			CNBDataMananger.Instance.Diamond = diamonds;
			CNBGameData.Instance.CurLevelPlayGameFailTimes = fails;
			Game.BackHome();
		}
	}

	[Fact]
	public void PauseAndResume()
	{
		Engine.Errors.Clear();
		try
		{
			Game.StartRound();
			GameObject widget = Views.Child(WindowManager.GetView("CNBScoreView"), "PauseWidget");
			Vector3 shown = widget.transform.localPosition;
			Assert.True(Engine.Click(Views.Child(widget, "PauseIcon")));
			Engine.Run(0.5f);
			Assert.Equal(CNBGameStatus.Wait, Controller.CurGameStatus);
			Assert.Equal(0, Time.timeScale);
			Assert.NotEqual(shown, widget.transform.localPosition);
			GameObject pause = WindowManagerV2.GetView("CNBPauseView", 5);
			Assert.NotNull(pause);
			Assert.True(Engine.Click(Views.Child(pause, "Resume")));
			Engine.Run(0.5f);
			Assert.Equal(CNBGameStatus.Gaming, Controller.CurGameStatus);
			Assert.Equal(1, Time.timeScale);
			Assert.Null(WindowManagerV2.GetView("CNBPauseView", 5));
			Assert.Equal(shown, widget.transform.localPosition);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			Game.BackHome();
		}
	}
}
