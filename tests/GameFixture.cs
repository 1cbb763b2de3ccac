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
