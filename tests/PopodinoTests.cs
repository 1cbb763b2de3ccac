using System.Collections.Generic;
using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Game")]
public class PopodinoTests
{
	// The mode is read once, when CNB_Main loads (CNBGameController.LoadGame): as after login, the
	// switch is set and the main scene loads again; its views go first, since CNBLaunch opens them anew.
	static void LoadMain(bool popodino)
	{
		Transform root = GameObject.Find("UIRoot").transform;
		for (int i = 0; i < root.childCount; i++)
		{
			for (int j = 0; j < root.GetChild(i).childCount; j++)
			{
				Object.Destroy(root.GetChild(i).GetChild(j).gameObject);
			}
		}
		Engine.Step();
		CNBPopodinoModeManager.Instance.PopodinoModeEnable = popodino;
		SceneManager.LoadScene(CNBScenes.Main);
		Engine.Run(1);
	}

	// A level in review mode, on the home screen.
	static void Enter(int level)
	{
		Engine.Errors.Clear();
		CNBGameData.Instance.GameLevel = level;
		CNBGameDataSetting.PreLoadDataStartLevel();
		LoadMain(true);
		Assert.Equal(CNBGame.CNBGameMode.Popodino, CNBGameController.Instance.CurGameMode);
	}

	static void Leave(int level)
	{
		Game.BackHome();
		CNBGameData.Instance.GameLevel = level;
		CNBGameDataSetting.PreLoadDataStartLevel();
		LoadMain(false);
	}

	// The grid bricks by row, the lowest row first.
	static SortedDictionary<float, List<GameObject>> Rows()
	{
		SortedDictionary<float, List<GameObject>> rows = new SortedDictionary<float, List<GameObject>>();
		foreach (GameObject brick in CNBBrickLauncher.Instance.GetAllBrick())
		{
			float y = ((RectTransform)brick.transform).anchoredPosition.y;
			if (!rows.ContainsKey(y)) rows[y] = new List<GameObject>();
			rows[y].Add(brick);
		}
		return rows;
	}

	static List<float> Keys(SortedDictionary<float, List<GameObject>> rows) => new List<float>(rows.Keys);

	[Fact]
	public void GridFollowsTheArrangeRowAndABombClearsItsNeighbours()
	{
		int level = CNBGameData.Instance.GameLevel;
		try
		{
			// Level 1: Row 10, InitialLine 3.
			Enter(1);
			// Ten rows of 1..9 and 1 bricks wait above the top edge (960), 90 apart.
			int[] counts = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 1 };
			SortedDictionary<float, List<GameObject>> rows = Rows();
			Assert.Equal(counts.Length, rows.Count);
			for (int k = 0; k < counts.Length; k++)
			{
				Assert.Equal(1012 + 90 * k, Keys(rows)[k]);
				Assert.Equal(counts[k], rows[Keys(rows)[k]].Count);
			}
			Assert.Equal(46, CNBBrickLauncher.Instance.MaxSmallBrickCount);

			// The start drops the grid so that three rows show.
			Game.StartRound();
			rows = Rows();
			Assert.Equal(728, Keys(rows)[0]);
			Assert.Equal(10, rows.Count);

			// The middle brick of the full row becomes a bomb; a bullet breaks it, and the bricks
			// beside it and in the rows above and below it within one brick go too.
			List<GameObject> full = rows[728 + 90 * 8];
			CNBBrick bomb = full.Find(b => b.transform.localPosition.x == 0).GetComponent<CNBBrick>();
			bomb.LaunchPopodinoBombBrick(new CNBBrick.CNBBrickInfo { BrickType = CNBBrick.CNBBrickType.Ball });
			Engine.TouchDown(new Vector2(540, 600));
			Engine.Run(0.3f);
			Engine.Collide(CNBBulletLauncher.Instance.transform.GetChild(0).gameObject, bomb.gameObject);
			Engine.TouchUp(new Vector2(540, 600));
			Engine.Step();
			rows = Rows();
			Assert.Equal(9, rows.Count);
			Assert.Equal(6, rows[728 + 90 * 7].Count);
			Assert.Equal(6, rows[728 + 90 * 8].Count);
			Assert.Equal(7, rows[728 + 90 * 6].Count);
			Assert.Equal(6f / 46, CNBGameController.Instance.CurUpGradeProcess, 4);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			Leave(level);
		}
	}

	[Fact]
	public void RowsPastTheBottomLineEndTheRoundAndARevivalLiftsTheGrid()
	{
		int level = CNBGameData.Instance.GameLevel;
		int diamonds = CNBDataMananger.Instance.Diamond;
		try
		{
			// Level 50: InitialLine 7, Speed 3.1.
			Enter(50);
			// A revival is paid by diamonds. The start shows seven rows, the lowest at 368; it steps
			// 90 every 3.1 s, so the 8th step takes it past the bottom line (-352).
			CNBDataMananger.Instance.Diamond = CNBDataMananger.Instance.continueDiamondCost;
			Game.StartRound();
			Engine.Run(3.1f * 7 + 1);
			Assert.Equal(368 - 90 * 7, Keys(Rows())[0]);
			Assert.Equal(CNBGameStatus.Gaming, CNBGameController.Instance.CurGameStatus);
			Engine.Run(3.1f);
			Assert.Equal(CNBGameStatus.Wait, CNBGameController.Instance.CurGameStatus);

			Assert.True(Engine.Click(Views.Child(WindowManager.GetView("CNBContinueView"), "Diamond")));
			Engine.Run(0.5f);
			Assert.Equal(CNBGameStatus.Gaming, CNBGameController.Instance.CurGameStatus);
			Assert.Equal(368 - 90 * 8 + 360, Keys(Rows())[0]);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			CNBDataMananger.Instance.Diamond = diamonds;
			Leave(level);
		}
	}
}
