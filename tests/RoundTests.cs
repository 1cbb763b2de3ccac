using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class RoundTests
{
	static readonly Vector2 Finger = new Vector2(540, 600);

	static string Text(GameObject root, string path) => Views.Child(root, path).GetComponent<Text>().text;

	// From the home screen into level 1, with the in-game swipe guide off so play never pauses.
	// Returns what the test puts back at the end: guide times, coins.
	static (int, int) StartLevel1()
	{
		Engine.Errors.Clear();
		(int, int) saved = (CNBGameData.Instance.GameGuideTimes, CNBDataMananger.Instance.Coin);
		CNBGameData.Instance.GameGuideTimes = CNBGameDataSetting.GuideLimitTimes;
		CNBGameData.Instance.GameLevel = 1;
		Game.StartRound();
		Assert.NotNull(WindowManager.GetView("CNBScoreView"));
		Assert.Null(WindowManager.GetView("HomeView/CNBHomeView"));
		return saved;
	}

	// The finger stays down so the cannon fires; each frame every brick takes a live bullet and,
	// if asked, the cart touches every pickup, until the level is up.
	static void PlayLevel(bool pickUp)
	{
		Engine.TouchDown(Finger);
		GameObject cart = GameUIUtils.CollectAllGameObjects(CNBGunCarriage.Instance.gameObject)["Collider"];
		Transform bullets = CNBBulletLauncher.Instance.transform, bricks = CNBBrickLauncher.Instance.transform, pickups = CNBGameCoinCollectionLauncher.Instance.transform;
		for (int i = 0; i < 3600 && CNBGameController.Instance.CurGameStatus == CNBGameStatus.Gaming; i++)
		{
			for (int b = 0; b < bricks.childCount && b < bullets.childCount; b++)
			{
				Engine.Collide(bullets.GetChild(b).gameObject, bricks.GetChild(b).gameObject);
			}
			for (int p = pickUp ? pickups.childCount - 1 : -1; p >= 0; p--)
			{
				Engine.Collide(pickups.GetChild(p).gameObject, cart);
			}
			Engine.Step();
		}
		Engine.TouchUp(Finger);
		Engine.Run(1.5f);
		Assert.Equal(CNBGameStatus.UpGrade, CNBGameController.Instance.CurGameStatus);
		Assert.Equal(2, CNBGameData.Instance.GameLevel);
	}

	// After the level-up screen: a tap starts level 2 with its own bricks; score carries over.
	static void TapIntoLevel2(float score)
	{
		Engine.TouchDown(Finger);
		Engine.Step();
		Engine.TouchUp(Finger);
		Engine.Run(3f);
		Assert.Null(WindowManager.GetView("CNBLevelUpView"));
		Assert.Equal(CNBGameStatus.Gaming, CNBGameController.Instance.CurGameStatus);
		CNBGameModel.CNBLevelBrickCountControllModel level2 = CNBGameDataSetting.LevelBrickCountControllDic[2];
		Assert.Equal(level2.SmallBricksCount + level2.MiddleBricksCount * 2 + level2.LargeBricksCount * 4 + level2.VeryLargeBricksCount * 8, CNBBrickLauncher.Instance.MaxSmallBrickCount);
		Assert.True(CNBBrickLauncher.Instance.transform.childCount > 0);
		Assert.Equal(0, CNBGameController.Instance.CurCoin);
		Assert.True(CNBGameController.Instance.CurScore >= score);
		GameObject scoreView = WindowManager.GetView("CNBScoreView");
		Assert.Equal("2", Text(scoreView, "Process/CurLevel"));
		Assert.Equal(((int)CNBGameController.Instance.CurScore).ToString(), Text(scoreView, "Score"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Level1UpThroughTheBonusIntoLevel2()
	{
		(int guides, int coins0) = StartLevel1();
		try
		{
			// A brick that reaches the bottom border bounces up and shows its fall effect.
			Engine.Run(2f);
			GameObject brick = CNBBrickLauncher.Instance.transform.GetChild(0).gameObject;
			Transform falls = CNBBrickFallToTheGroundEffectLauncher.Instance.transform;
			int fallCount = falls.childCount;
			Engine.Collide(brick, Views.Child(falls.parent.gameObject, "Bottom"));
			Assert.True(brick.GetComponent<Rigidbody2D>().velocity.y > 0);
			Assert.Equal(fallCount + 1, falls.childCount);

			int coins = CNBDataMananger.Instance.Coin;
			PlayLevel(true);
			int levelCoins = CNBGameController.Instance.CurCoin;
			float score = CNBGameController.Instance.CurScore;
			Assert.True(levelCoins > 0 && score > 0);
			Assert.Equal(coins + levelCoins, CNBDataMananger.Instance.Coin);
			GameObject view = WindowManager.GetView("CNBLevelUpView");
			Assert.Equal("LEVEL 1 CLEARED!", Text(view, "Container/TitleBG/Title"));
			Assert.Equal(((int)score).ToString(), Text(view, "Container/LevelBG/Score"));

			// Continue opens the bonus; collecting by diamonds multiplies the level's coins.
			Assert.True(Engine.Click(Views.Child(view, "Container/BottomBG/Continue")));
			Engine.Run(0.5f);
			GameObject bonus = WindowManager.GetView("CNBGameResultBonusView");
			Assert.Equal(levelCoins.ToString(), Text(bonus, "Content/Coins"));
			CNBDataMananger.Instance.Diamond = CNBDataMananger.Instance.bonusDiamondCost;
			coins = CNBDataMananger.Instance.Coin;
			Assert.True(Engine.Click(Views.Child(bonus, "Content/Diamond")));
			float multiple = CNBGameDataSetting.GetGameResultRewardMultipleByPercent(true).y;
			Assert.Equal(coins + Mathf.RoundToInt(levelCoins * (multiple - 1)), CNBDataMananger.Instance.Coin);
			Assert.Equal(0, CNBDataMananger.Instance.Diamond);

			// The next continue closes the bonus, the mask plays and the level-up panels go.
			Engine.Run(0.5f);
			Assert.True(Engine.Click(Views.Child(view, "Container/BottomBG/Continue")));
			Engine.Run(1f);
			Assert.Null(WindowManager.GetView("CNBGameResultBonusView"));
			Assert.False(Views.Child(view, "Container").activeSelf);
			TapIntoLevel2(score);
		}
		finally
		{
			CNBGameData.Instance.GameGuideTimes = guides;
			CNBDataMananger.Instance.Coin = coins0;
			Game.BackHome();
		}
	}

	[Fact]
	public void LevelFinishedWithoutCoinsContinues()
	{
		(int guides, int coins0) = StartLevel1();
		try
		{
			PlayLevel(false);
			Assert.Equal(0, CNBGameController.Instance.CurCoin);
			Assert.True(Engine.Click(Views.Child(WindowManager.GetView("CNBLevelUpView"), "Container/BottomBG/Continue")));
			Engine.Run(1f);
			Assert.Null(WindowManager.GetView("CNBGameResultBonusView"));
			TapIntoLevel2(CNBGameController.Instance.CurScore);
		}
		finally
		{
			CNBGameData.Instance.GameGuideTimes = guides;
			CNBDataMananger.Instance.Coin = coins0;
			Game.BackHome();
		}
	}
}
