using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Boost = CNBData.CNBTimeLimitAdditionFunctionManager.DoubleFunctionType;

[Collection("Game")]
public class PowerUpTests : GameTest
{
	// A pickup thrown as the launchers throw it, under its launcher.
	static GameObject Spawn(string prefab, Component launcher)
	{
		GameObject go = TrashMan.spawn(prefab, Vector3.zero, default(Quaternion));
		go.transform.SetParent(launcher.transform, false);
		return go;
	}

	[Fact]
	public void DoubleCoinsPickupRunsOnlyWhilePlayingAndEnds()
	{
		CNBTimeLimitAdditionFunctionManager boosts = CNBTimeLimitAdditionFunctionManager.Instance;
		Transform badges = WindowManager.GetView("CNBDoubleStatuView").transform;
		int coins = CNBDataMananger.Instance.Coin;
		CNBDataMananger.Instance.Diamond = 0;
		Game.StartRound();

		GameObject tool = Spawn(CNBGameViewConst.GameTool, CNBGameToolsLauncher.Instance);
		tool.GetComponent<CNBGameTool>().Launch(CNBSpinDataManager.SpinContentType.double_coins, 1, false);
		Engine.Collide(tool, Game.Cart);
		Engine.Step();
		Assert.False(tool.activeSelf);
		Assert.Equal(2f, boosts.AdditionFunctionValue(Boost.Coins));
		Assert.Equal(new[] { Boost.Coins }, CNBGameData.Instance.doubleFunctionTypeList);
		Assert.Equal(1, badges.childCount);
		Text time = Views.Child(badges.GetChild(0).gameObject, "Time").GetComponent<Text>();
		Assert.Equal("05:24", time.text);

		GameObject coin = Spawn(CNBGameViewConst.CoinCollection, CNBGameCoinCollectionLauncher.Instance);
		coin.GetComponent<CNBGameCoinCollection>().Launch(CNBGameCoinCollectionLauncher.DropType.Coin, 10, Vector2.zero, false);
		Engine.Collide(coin, Game.Cart);
		Assert.Equal(coins + 20, CNBDataMananger.Instance.Coin);

		// A brick ends the round (no diamonds, no video); time runs on at the result and the home
		// screen, but the boost waits for the next round.
		Engine.Collide(CNBBrickLauncher.Instance.GetAllBrick()[0], Game.Cart);
		Engine.Run(2f);
		Views.Tap(WindowManager.GetView("CNBGameOverResultView"), "Home", 3);
		Assert.Equal("05:24", time.text);
		Game.StartRound();
		// No bricks, so nothing ends the round while the boost runs out.
		CNBBrickLauncher.Instance.StopLaunch();
		CNBBrickLauncher.Instance.ClearScene();
		Engine.Run(1);
		Assert.Equal("05:22", time.text);

		// Fast forward ten times, then the last seconds turn red.
		Time.timeScale = 10;
		Engine.Run(31.75f);
		Time.timeScale = 1;
		Assert.Equal("00:05", time.text);
		Assert.Equal(ColorUtil.HexToColor("#ff4f4fFF"), time.color);
		Engine.Run(5);
		Assert.Equal(0, badges.childCount);
		Assert.Equal(1f, boosts.AdditionFunctionValue(Boost.Coins));
		Assert.Empty(CNBGameData.Instance.doubleFunctionTypeList);
	}
}
