using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using CNBData;
using CNBGame;
using CNBView;
using UnityEngine;
using Xunit;

// Boots the game once per test run through the example's scene builders: the singletons live as
// long as the process (DESIGN.md), so each test sets its own preconditions through the game's data.
public sealed class GameFixture
{
	public GameFixture()
	{
		Environment.SetEnvironmentVariable("CNB_DATA_DIR", Path.Combine(Path.GetTempPath(), "cnb-tests-" + Guid.NewGuid().ToString("N")));
		// The home and swipe guides are done, so no test meets one unless it asks.
		CNBDataMananger.Instance.Coin = 250;
		CNBGameData.Instance.GameGuideTimes = CNBGameDataSetting.GuideLimitTimes;
		CNBGameData.Instance.HasShowSpinGuide = true;
		CNBGameData.Instance.HasShowCannonGuide = true;
		CNBScenes.Boot();
		Engine.Run(6);
	}
}

// A second start of the program inside this process: the game's assemblies and this one are loaded
// again in a context of their own, so the copy boots with its own engine, clock and singletons, on
// the same data folder. Run calls a static method of this assembly in the copy.
public sealed class Restart : AssemblyLoadContext
{
	Restart() : base("restart") { }

	protected override Assembly Load(AssemblyName name)
	{
		string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
		return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
	}

	public static void Run(Type type, string method)
	{
		Assembly tests = new Restart().LoadFromAssemblyPath(type.Assembly.Location);
		try
		{
			tests.GetType(type.FullName).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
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
			int i = 0;
			while (t.GetChild(i).name != name)
			{
				i++;
			}
			t = t.GetChild(i);
		}
		return t.gameObject;
	}

	public static string Text(GameObject root, string path) => Child(root, path).GetComponent<UnityEngine.UI.Text>().text;

	// A tap on the child at path, then the game runs on for the seconds given.
	public static void Tap(GameObject root, string path, float seconds = 0.2f)
	{
		Assert.True(Engine.Click(Child(root, path)));
		Engine.Run(seconds);
	}
}

public static class Game
{
	public static CNBGameStatus Status => CNBGameController.Instance.CurGameStatus;

	// The cannon model's collider object, which bricks and pickups touch.
	public static GameObject Cart => GameUIUtils.CollectAllGameObjects(CNBGunCarriage.Instance.gameObject)["Collider"];

	// Starts a round as the player does: a tap on the home view's start area.
	public static void StartRound()
	{
		Views.Tap(WindowManager.GetView("HomeView/CNBHomeView"), "StartArea", 1.2f);
	}

	// A finger down fires the cannon; its first bullet hits the brick.
	public static void Shoot(GameObject brick)
	{
		Engine.TouchDown(new Vector2(540, 600));
		Engine.Run(0.3f);
		Engine.Collide(CNBBulletLauncher.Instance.transform.GetChild(0).gameObject, brick);
		Engine.TouchUp(new Vector2(540, 600));
	}

	// Destroys the views in UIRoot's windows, but those named in keep.
	public static void CloseViews(params string[] keep)
	{
		Transform root = GameObject.Find("UIRoot").transform;
		for (int i = 0; i < root.childCount; i++)
		{
			for (int j = 0; j < root.GetChild(i).childCount; j++)
			{
				GameObject view = root.GetChild(i).GetChild(j).gameObject;
				if (Array.IndexOf(keep, view.name) < 0)
				{
					UnityEngine.Object.Destroy(view);
				}
			}
		}
		Engine.Step();
	}

	// Back to the home screen from wherever a test left the game: the round ends, every view the
	// round opened closes, ResetGame runs and the home view opens again, as after a game over.
	public static void BackHome()
	{
		if (Status == CNBGameStatus.Gaming || Status == CNBGameStatus.Guide)
		{
			CNBGameController.Instance.CurGameStatus = CNBGameStatus.GameOver;
		}
		CloseViews("CNBUserPackageView", "CNBDoubleStatuView");
		Time.timeScale = 1;
		CNBGameController.Instance.ResetGame();
		// ResetGame puts the cart in the middle but leaves its move target where the last finger was.
		CNBGunCarriage.Instance.MoveGunCarriage(0, true);
		WindowManager.ShowView("HomeView/CNBHomeView");
		Engine.Run(1f);
	}
}

// A test of the booted game. Afterwards the player's data and the test switches are as before, the
// game is back on the home screen, and no script error may have been recorded since the last test.
public abstract class GameTest : IDisposable
{
	static readonly CNBDataMananger Data = CNBDataMananger.Instance;
	static readonly CNBGameData Saved = CNBGameData.Instance;
	readonly int coin = Data.Coin, diamond = Data.Diamond, games = Data.PlayGames, map = Data.CurrentMapSkinID, cannon = Data.CurrentCannonSkinID;
	readonly int level = Saved.GameLevel, guides = Saved.GameGuideTimes, fails = Saved.CurLevelPlayGameFailTimes, power = Saved.CurPowerLevel, best = Saved.BestScore;
	readonly bool sound = Data.SoundStatus, upgradeGuide = Saved.HasShowUpGradeGuide, spinGuide = Saved.HasShowSpinGuide, cannonGuide = Saved.HasShowCannonGuide;
	readonly string unlocked = Data.UnlockedSkin;
	readonly List<int> unlockedIds = new List<int>(CNBSkinManager.Instance.UnlockedSkinIdList);

	public virtual void Dispose()
	{
		GiftVideoAds.GiftVideoAdsHelper.VideoReady = false;
		GiftCore.Iap.IapManager.NextAnswerPaid = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Data.SoundStatus = sound;
		HQSound.setMute(!sound);
		Data.Coin = coin;
		Data.Diamond = diamond;
		Data.PlayGames = games;
		Data.CurrentMapSkinID = map;
		Data.CurrentCannonSkinID = cannon;
		NotificationCenter.DefaultCenter.PostNotification(null, CNBGameNotificationConst.OnCannonSkinChange);
		Data.UnlockedSkin = unlocked;
		CNBSkinManager.Instance.UnlockedSkinIdList = unlockedIds;
		Saved.GameLevel = level;
		Saved.GameGuideTimes = guides;
		Saved.CurLevelPlayGameFailTimes = fails;
		Saved.CurPowerLevel = power;
		Saved.BestScore = best;
		Saved.HasShowUpGradeGuide = upgradeGuide;
		Saved.HasShowSpinGuide = spinGuide;
		Saved.HasShowCannonGuide = cannonGuide;
		Game.BackHome();
		string[] errors = Engine.Errors.ToArray();
		Engine.Errors.Clear();
		Assert.Empty(errors);
	}
}
