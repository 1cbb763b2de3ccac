using System;
using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class RoundTests : GameTest
{
	static readonly Vector2 Finger = new Vector2(540, 600);

	static CNBGameController Controller => CNBGameController.Instance;

	// Level 1 from the home screen up to the level-up screen; then the test continues and a tap
	// starts level 2.
	static void Round(bool pickUp, Action<GameObject> continueLevel)
	{
		CNBGameData.Instance.GameLevel = 1;
		int coins = CNBDataMananger.Instance.Coin;
		Game.StartRound();
		Assert.Null(WindowManager.GetView("HomeView/CNBHomeView"));
		GameObject scoreView = WindowManager.GetView("CNBScoreView");

		// A brick that reaches the bottom border bounces up and shows its fall effect.
		Engine.Run(2f);
		Transform bullets = CNBBulletLauncher.Instance.transform, bricks = CNBBrickLauncher.Instance.transform, pickups = CNBGameCoinCollectionLauncher.Instance.transform;
		Transform falls = CNBBrickFallToTheGroundEffectLauncher.Instance.transform;
		int fallCount = falls.childCount;
		Engine.Collide(bricks.GetChild(0).gameObject, Views.Child(falls.parent.gameObject, "Bottom"));
		Assert.True(bricks.GetChild(0).GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.Equal(fallCount + 1, falls.childCount);
		// The effect is tuned to the brick's size: a middle brick's burst lives up to 2.8 s.
		ParticleSystem fall = falls.GetChild(falls.childCount - 1).GetComponent<ParticleSystem>();
		Assert.Equal(2.8f, fall.main.startLifetime.constantMax);
		Assert.True(fall.limitVelocityOverLifetime.limitY.curve.length > 0);

		// The finger stays down so the cannon fires; each frame every brick takes a live bullet
		// and, if asked, the cart touches every pickup, until the level is up.
		Engine.TouchDown(Finger);
		for (int i = 0; i < 3600 && Game.Status == CNBGameStatus.Gaming; i++)
		{
			for (int b = 0; b < bricks.childCount && b < bullets.childCount; b++)
			{
				Engine.Collide(bullets.GetChild(b).gameObject, bricks.GetChild(b).gameObject);
			}
			for (int p = pickUp ? pickups.childCount - 1 : -1; p >= 0; p--)
			{
				Engine.Collide(pickups.GetChild(p).gameObject, Game.Cart);
			}
			Engine.Step();
		}
		Engine.TouchUp(Finger);
		// The full bar flashes: the flash rises to 0.9 and falls back to clear.
		Image flash = Views.Child(scoreView, "Process/Flash").GetComponent<Image>();
		float peak = 0;
		for (int i = 0; i < 90; i++)
		{
			Engine.Step();
			peak = Mathf.Max(peak, flash.color.a);
		}
		Assert.Equal(0.9f, peak, 2);
		Assert.Equal(0f, flash.color.a);
		Assert.Equal(CNBGameStatus.UpGrade, Game.Status);
		Assert.Equal(2, CNBGameData.Instance.GameLevel);
		Assert.Equal(pickUp, Controller.CurCoin > 0);
		Assert.Equal(coins + Controller.CurCoin, CNBDataMananger.Instance.Coin);
		float score = Controller.CurScore;
		GameObject view = WindowManager.GetView("CNBLevelUpView");
		Assert.Equal("LEVEL 1 CLEARED!", Views.Text(view, "Container/TitleBG/Title"));
		Assert.Equal(((int)score).ToString(), Views.Text(view, "Container/LevelBG/Score"));

		continueLevel(view);
		Assert.Null(WindowManager.GetView("CNBGameResultBonusView"));
		Assert.False(Views.Child(view, "Container").activeSelf);

		// A tap starts level 2 (one small and one middle brick); the score carries over.
		Engine.TouchDown(Finger);
		Engine.Step();
		Engine.TouchUp(Finger);
		Engine.Run(3f);
		Assert.Null(WindowManager.GetView("CNBLevelUpView"));
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Assert.Equal(3, CNBBrickLauncher.Instance.MaxSmallBrickCount);
		Assert.True(bricks.childCount > 0);
		Assert.Equal(0, Controller.CurCoin);
		Assert.True(Controller.CurScore >= score);
		Assert.Equal("2", Views.Text(scoreView, "Process/CurLevel"));
		Assert.Equal(((int)Controller.CurScore).ToString(), Views.Text(scoreView, "Score"));
	}

	// A finger down moves the cart to its x and fires; a drag moves the cart with it up to the screen
	// edge; lifting the finger stops the fire.
	[Fact]
	public void TheCartFollowsTheFingerAndFiresWhileItIsDown()
	{
		Game.StartRound();
		CNBBrickLauncher.Instance.StopLaunch();
		CNBBrickLauncher.Instance.ClearScene();
		Transform cart = CNBGunCarriage.Instance.transform, bullets = CNBBulletLauncher.Instance.transform;
		// Whether a bullet is in the air in some frame of a second.
		Func<bool> fires = () =>
		{
			bool seen = false;
			for (int i = 0; i < 60; i++)
			{
				Engine.Step();
				seen |= bullets.childCount > 0;
			}
			return seen;
		};
		Assert.False(fires());
		Engine.TouchDown(new Vector2(810, 600));
		Assert.True(fires());
		Assert.Equal(270f, cart.localPosition.x, 0);
		Engine.TouchMove(new Vector2(700, 600));
		Engine.Run(0.2f);
		Assert.Equal(160f, cart.localPosition.x, 0);
		Engine.TouchMove(new Vector2(1300, 600));
		Engine.Run(0.2f);
		Assert.Equal(540f, cart.localPosition.x, 0);
		Engine.TouchUp(new Vector2(1300, 600));
		Engine.Run(0.5f);
		Assert.False(fires());
	}

	// A broken brick splits into two pieces either side of its spot; breaking both clears level 1
	// although the cannon never fired.
	[Fact]
	public void ABrokenBrickSplitsEitherSideOfItAndItsPiecesClearTheLevel()
	{
		CNBGameData.Instance.GameLevel = 1;
		Game.StartRound();
		Transform bricks = CNBBrickLauncher.Instance.transform;
		float x = ((RectTransform)bricks.GetChild(0)).anchoredPosition.x;
		TrashMan.despawn(bricks.GetChild(0).gameObject);
		Engine.Step();
		Assert.Equal(2, bricks.childCount);
		Assert.Equal(x, (((RectTransform)bricks.GetChild(0)).anchoredPosition.x + ((RectTransform)bricks.GetChild(1)).anchoredPosition.x) / 2, 1);
		TrashMan.despawn(bricks.GetChild(1).gameObject);
		TrashMan.despawn(bricks.GetChild(0).gameObject);
		Engine.Run(1f);
		Assert.Equal(CNBGameStatus.UpGrade, Game.Status);
		Assert.NotNull(WindowManager.GetView("CNBLevelUpView"));
	}

	[Fact]
	public void Level1UpThroughTheBonusIntoLevel2()
	{
		Round(true, view =>
		{
			// Continue opens the bonus; collecting by diamonds multiplies the level's coins.
			Views.Tap(view, "Container/BottomBG/Continue", 0.5f);
			GameObject bonus = WindowManager.GetView("CNBGameResultBonusView");
			int levelCoins = Controller.CurCoin, coins = CNBDataMananger.Instance.Coin;
			Assert.Equal(levelCoins.ToString(), Views.Text(bonus, "Content/Coins"));
			CNBDataMananger.Instance.Diamond = CNBDataMananger.Instance.bonusDiamondCost;
			Views.Tap(bonus, "Content/Diamond", 0.5f);
			Assert.Equal(coins + Mathf.RoundToInt(levelCoins * (CNBGameDataSetting.GetGameResultRewardMultipleByPercent(true).y - 1)), CNBDataMananger.Instance.Coin);
			Assert.Equal(0, CNBDataMananger.Instance.Diamond);
			// The next continue closes the bonus, the mask plays and the level-up panels go.
			Views.Tap(view, "Container/BottomBG/Continue", 1);
		});
	}

	[Fact]
	public void LevelFinishedWithoutCoinsContinues()
	{
		Round(false, view => Views.Tap(view, "Container/BottomBG/Continue", 1));
	}
}
