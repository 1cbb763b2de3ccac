using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Game")]
public class PopodinoTests : GameTest
{
	readonly int level = CNBGameData.Instance.GameLevel;

	// The mode is read once, when CNB_Main loads: as after login, the switch is set and the main
	// scene loads again at the level; its views go first, since CNBLaunch opens them anew.
	static void LoadMain(bool popodino, int level)
	{
		Game.CloseViews();
		CNBGameData.Instance.GameLevel = level;
		CNBGameDataSetting.PreLoadDataStartLevel();
		CNBPopodinoModeManager.Instance.PopodinoModeEnable = popodino;
		SceneManager.LoadScene(CNBScenes.Main);
		Engine.Run(1);
		Assert.Equal(popodino, CNBGameController.Instance.CurGameMode == CNBGame.CNBGameMode.Popodino);
	}

	public override void Dispose()
	{
		Game.BackHome();
		LoadMain(false, level);
		base.Dispose();
	}

	// The server config's review switch chooses the mode at login: started with the review config,
	// the game plays Popodino (with the default config, Normal: BootTests).
	[Fact]
	public void TheReviewConfigStartsInPopodinoMode()
	{
		Environment.SetEnvironmentVariable("CNB_GIFT_CONFIG", Path.Combine(AppContext.BaseDirectory, "GiftConfig.review.json"));
		try
		{
			Restart.Run(typeof(PopodinoTests), nameof(StartInReviewMode));
		}
		finally
		{
			Environment.SetEnvironmentVariable("CNB_GIFT_CONFIG", null);
		}
	}

	static void StartInReviewMode()
	{
		CNBScenes.Boot();
		Engine.Run(6);
		Assert.Equal(CNBGame.CNBGameMode.Popodino, CNBGameController.Instance.CurGameMode);
		Assert.Empty(Engine.Errors);
	}

	// The grid bricks by row, the lowest row first.
	static List<IGrouping<float, GameObject>> Rows() =>
		CNBBrickLauncher.Instance.GetAllBrick().GroupBy(b => ((RectTransform)b.transform).anchoredPosition.y).OrderBy(r => r.Key).ToList();

	[Fact]
	public void GridFollowsTheArrangeRowAndABombClearsItsNeighbours()
	{
		// Level 1: Row 10, InitialLine 3. Ten rows of 1..9 and 1 bricks wait above the top edge
		// (960), 90 apart; the start drops the grid so that three rows show.
		LoadMain(true, 1);
		int[] counts = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 1 };
		Assert.Equal(counts, Rows().Select(r => r.Count()));
		Assert.Equal(counts.Select((c, k) => 1012f + 90 * k), Rows().Select(r => r.Key));
		Assert.Equal(46, CNBBrickLauncher.Instance.MaxSmallBrickCount);
		Game.StartRound();
		Assert.Equal(728, Rows()[0].Key);

		// The middle brick of the full row becomes a bomb; a bullet breaks it, and the bricks
		// beside it and in the rows above and below it within one brick go too.
		CNBBrick bomb = Rows()[8].First(b => b.transform.localPosition.x == 0).GetComponent<CNBBrick>();
		bomb.LaunchPopodinoBombBrick(new CNBBrick.CNBBrickInfo { BrickType = CNBBrick.CNBBrickType.Ball });
		Game.Shoot(bomb.gameObject);
		Engine.Step();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 6, 6 }, Rows().Select(r => r.Count()));
		Assert.Equal(6f / 46, CNBGameController.Instance.CurUpGradeProcess, 4);
	}

	[Fact]
	public void RowsPastTheBottomLineEndTheRoundAndARevivalLiftsTheGrid()
	{
		// Level 50: InitialLine 7, Speed 3.1. The start shows seven rows, the lowest at 368; it
		// steps 90 every 3.1 s, so the 8th step takes it past the bottom line (-352).
		LoadMain(true, 50);
		CNBDataMananger.Instance.Diamond = CNBDataMananger.Instance.continueDiamondCost;
		Game.StartRound();
		Engine.Run(3.1f * 7 + 1);
		Assert.Equal(368 - 90 * 7, Rows()[0].Key);
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Engine.Run(3.1f);
		Assert.Equal(CNBGameStatus.Wait, Game.Status);

		// A revival, paid by diamonds, lifts the grid by 360.
		Views.Tap(WindowManager.GetView("CNBContinueView"), "Diamond", 0.5f);
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Assert.Equal(368 - 90 * 8 + 360, Rows()[0].Key);
	}
}
