/*
 * Tests for player data that must survive a save and reload, for remote-config switches and their
 * defaults, for the map view and the spin table, and for two utilities: a weighted random pick and
 * the transition mask. Tests drive the game through its singletons and advance time with
 * Engine.Run or Engine.Step. Tests that change shared state (the remote config, the current
 * culture) put it back in finally blocks, so later tests see the original.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CNBData;
using CNBRoot;
using CNBViewMap;
using GiftClient;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one at a time, which these need because they change shared
/// singletons and the process culture.
/// </summary>
[Collection("Game")]
public class DataAndUtilityTests : GameTest
{
	// Player data

	[Fact]
	public void ValuesWrittenSurviveAReloadOfTheDataFolder()
	{
		CNBDataMananger data = CNBDataMananger.Instance;
		CNBGameData game = CNBGameData.Instance;
		data.Coin = 12345;
		data.UnlockedSkin = "102,202";
		game.GameLevel = 7;
		game.BestScore = 98765;
		// The player leaves the app: the game saves; a restart reads the data folder again.
		Engine.Pause(true);
		Engine.Pause(false);
		// Reload reads the stored values again, so the asserts below pass only if the pause saved
		// them.
		PlayerPrefs.Reload();
		Assert.Equal(12345, data.Coin);
		Assert.Equal("102,202", data.UnlockedSkin);
		Assert.Equal(7, game.GameLevel);
		Assert.Equal(98765, game.BestScore);
	}

	[Fact]
	public void ABadStoredMapIdReadsTheDefault()
	{
		// 999 is written, yet 101 is read back, so an id the getter does not accept reads as the
		// default.
		CNBDataMananger.Instance.CurrentMapSkinID = 999;
		Assert.Equal(101, CNBDataMananger.Instance.CurrentMapSkinID);
	}

	[Fact]
	public void SwitchesKeepTheirDefaultsUnlessRemoteConfigSetsThem()
	{
		CNBGlobalFunctionSwitchManager switches = CNBGlobalFunctionSwitchManager.Instance;
		GiftRemoteConfig config = GiftConfigCache.Instance.RemoteConfig;
		try
		{
			// Only the game-over switcher is set; the level-up switch is expected to keep its
			// default, true.
			GiftConfigCache.Instance.ReloadConfig(new GiftRemoteConfig { switchers_config = new GiftSwitcherConfig
			{
				gameover_multiple_reward_switcher = new GiftSwitcher { enable = false },
			} });
			switches.Init();
			Assert.False(switches.GameOverMultipleRewardSwotch);
			Assert.True(switches.LevelUpMultipleRewardSwotch);
			// With no remote config at all, the game-over switch is expected to return to its
			// default, true.
			GiftConfigCache.Instance.ReloadConfig(null);
			switches.Init();
			Assert.True(switches.GameOverMultipleRewardSwotch);
		}
		finally
		{
			GiftConfigCache.Instance.ReloadConfig(config);
			switches.Init();
		}
	}

	// Map view

	[Fact]
	public void MapListShowsColouredRowsAndHideSlidesTheContentAway()
	{
		CNBMapController.Instance.LoadMapView();
		Engine.Step();
		GameObject view = WindowManager.GetView("Map/CNBMapView");
		Assert.Equal("Window(Max)", view.transform.parent.name);
		Transform list = Views.Child(view, "MapContent/ScrollView").transform;
		// Rows alternate by index parity: row 0 is cyan, row 1 grey, row 2 cyan.
		for (int i = 0; i < 3; i++)
		{
			GameObject row = list.GetChild(i).gameObject;
			Assert.Equal(i.ToString(), Views.Text(row, "Index"));
			Assert.Equal(i % 2 == 0 ? Color.cyan : Color.grey, Views.Child(row, "Bg").GetComponent<Image>().color);
		}
		CNBMapController.Instance.HidemapView();
		// 0.65 s gives the hide slide time to finish, leaving the content one 1080-wide canvas to
		// the left; precision 1 compares to one decimal place.
		Engine.Run(0.65f);
		Assert.Equal(-1080f, Views.Child(view, "MapContent").transform.localPosition.x, 1);
		CNBMapController.Instance.DestroyMapView();
	}

	[Fact]
	public void SpinTableLoadsSortedByOrder()
	{
		List<CNBMapContentModel> list = CNBMapContentModel.GetMapContentConfig();
		// Order comes out 1 to 6 while the IDs come out 1,4,2,5,3,6, so the list is sorted on
		// Order rather than on ID.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, list.Select(m => m.Order));
		Assert.Equal(new[] { 1, 4, 2, 5, 3, 6 }, list.Select(m => m.ID));
		Assert.Equal(CNBSpinDataManager.SpinContentType.double_fire_speed, list[1].ContentType);
		// On a device whose numbers use a decimal comma the table reads the same.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		// Swapping the separators breaks a culture-sensitive parse of a decimal, so reading 0.5
		// shows the table is parsed the same in any culture.
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Assert.Equal(0.5f, CNBMapContentModel.GetMapContentConfig()[1].Count);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	// Utilities

	[Fact]
	public void WeightedPickFollowsTheWeightsAndTheProbabilityPickHoldsAtOneOnly()
	{
		// Weights of 1:3:0 mean b should be drawn about three times as often as a, and "none"
		// never; the 2.4 to 3.8 range allows for chance over 2000 draws.
		Dictionary<string, float> weights = new Dictionary<string, float> { { "a", 1 }, { "b", 3 }, { "none", 0 } };
		Dictionary<string, int> picks = new Dictionary<string, int> { { "a", 0 }, { "b", 0 }, { "none", 0 } };
		for (int i = 0; i < 2000; i++)
		{
			picks[CNBUtil.CNBHitTarggetByWeightUtil.Grab(weights, "default")]++;
		}
		Assert.Equal(0, picks["none"]);
		Assert.InRange(picks["b"] / (float)picks["a"], 2.4f, 3.8f);
		// An empty table and a null table both give the fallback value.
		Assert.Equal("default", CNBUtil.CNBHitTarggetByWeightUtil.Grab(new Dictionary<string, float>(), "default"));
		Assert.Equal("default", CNBUtil.CNBHitTarggetByWeightUtil.Grab(null, "default"));
		for (int i = 0; i < 200; i++)
		{
			// Over 200 tries, a probability of 1 must always hold and a probability of 0 never.
			Assert.True(CNBUtil.CNBHitTarggetByWeightUtil.Grab(1f));
			Assert.False(CNBUtil.CNBHitTarggetByWeightUtil.Grab(0f));
		}
	}

	[Fact]
	public void PlayOnceRunsBothActionsInOrderBehindTheMask()
	{
		List<string> log = new List<string>();
		GameObject mask = Views.Child(CNBTransitionMask.Instance.gameObject, "Mask");
		CNBTransitionMask.Instance.PlayOnce(() => log.Add("in " + mask.activeSelf), () => log.Add("out " + mask.activeSelf));
		// After 0.25 s only the in action has run, with the mask showing; 0.3 s later the out
		// action has run, with the mask hidden again.
		Engine.Run(0.25f);
		Assert.Equal(new[] { "in True" }, log);
		Engine.Run(0.3f);
		Assert.Equal(new[] { "in True", "out False" }, log);
	}
}
