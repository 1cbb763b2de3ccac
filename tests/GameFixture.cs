using System;
using System.IO;
using UnityEngine;
using Xunit;

// Boots the game once per test run through the example's scene builders: the singletons live as
// long as the process (DESIGN.md), so each test sets its own preconditions through the game's data.
public sealed class GameFixture
{
	public GameFixture()
	{
		Environment.SetEnvironmentVariable("CNB_DATA_DIR", Path.Combine(Path.GetTempPath(), "cnb-tests-" + Guid.NewGuid().ToString("N")));
		CNBData.CNBDataMananger.Instance.Coin = 250;
		CNBData.CNBGameData.Instance.HasShowSpinGuide = true;
		CNBData.CNBGameData.Instance.HasShowCannonGuide = true;
		CNBScenes.Boot();
		Engine.Run(6);
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

public static class Views
{
	// The child at a path of names under root, as a prefab path names it.
	public static GameObject Child(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = null;
			for (int i = 0; i < t.childCount && next == null; i++)
			{
				if (t.GetChild(i).name == name)
				{
					next = t.GetChild(i);
				}
			}
			t = next;
		}
		return t.gameObject;
	}
}

public static class Game
{
	// Starts a round as the player does: a tap on the home view's start area.
	public static void StartRound()
	{
		Assert.True(Engine.Click(Views.Child(WindowManager.GetView("HomeView/CNBHomeView"), "StartArea")));
		Engine.Run(1.2f);
	}

	// Back to the home screen from wherever a test left the game: the round ends, every view the
	// round opened closes, ResetGame runs and the home view opens again, as after a game over.
	public static void BackHome()
	{
		CNBGame.CNBGameController controller = CNBGame.CNBGameController.Instance;
		if (controller.CurGameStatus == CNBGame.CNBGameStatus.Gaming || controller.CurGameStatus == CNBGame.CNBGameStatus.Guide)
		{
			controller.CurGameStatus = CNBGame.CNBGameStatus.GameOver;
		}
		Transform root = GameObject.Find("UIRoot").transform;
		for (int i = 0; i < root.childCount; i++)
		{
			Transform layer = root.GetChild(i);
			for (int j = 0; j < layer.childCount; j++)
			{
				string name = layer.GetChild(j).name;
				if (name != "CNBUserPackageView" && name != "CNBDoubleStatuView")
				{
					UnityEngine.Object.Destroy(layer.GetChild(j).gameObject);
				}
			}
		}
		Engine.Step();
		Time.timeScale = 1;
		controller.ResetGame();
		WindowManager.ShowView("HomeView/CNBHomeView");
		Engine.Run(1f);
	}
}
