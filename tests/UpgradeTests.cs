using System.Reflection;
using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class UpgradeTests
{
	static readonly CNBUpgradeManager.GameUpgradeType Power = CNBUpgradeManager.GameUpgradeType.fire_power;

	static GameObject Control(string name)
	{
		return Views.Child(WindowManager.GetView("HomeView/CNBHomeView"), "CNBMainBottomContainer(Clone)/" + name);
	}

	// What a brick loses when a fired bullet hits it in a round.
	static float Hit()
	{
		Game.StartRound();
		CNBBrick brick = CNBBrickLauncher.Instance.GetAllBrick()[0].GetComponent<CNBBrick>();
		FieldInfo number = typeof(CNBBrick).GetField("_curNumber", BindingFlags.NonPublic | BindingFlags.Instance);
		float before = (float)number.GetValue(brick);
		Engine.TouchDown(new Vector2(540, 400));
		Engine.Run(0.2f);
		Engine.Collide(CNBBulletLauncher.Instance.transform.GetChild(0).gameObject, brick.gameObject);
		Engine.TouchUp(new Vector2(540, 400));
		float lost = before - (float)number.GetValue(brick);
		Game.BackHome();
		return lost;
	}

	// Home screen with the bottom container shown (it is hidden in the first level's guide).
	static void Run(int coins, bool guideShown, System.Action test)
	{
		CNBGameData data = CNBGameData.Instance;
		int level = data.GameLevel, power = data.CurPowerLevel, saved = CNBDataMananger.Instance.Coin;
		bool guide = data.HasShowUpGradeGuide;
		try
		{
			data.GameLevel = 2;
			data.HasShowUpGradeGuide = guideShown;
			CNBDataMananger.Instance.Coin = coins;
			Game.BackHome();
			Engine.Errors.Clear();
			test();
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			data.GameLevel = level;
			data.CurPowerLevel = power;
			data.HasShowUpGradeGuide = guide;
			CNBDataMananger.Instance.Coin = saved;
			Game.BackHome();
		}
	}

	[Fact]
	public void FirePowerSpendsThePriceAndBricksLoseMorePerHit()
	{
		Run(0, true, () =>
		{
			CNBGameData data = CNBGameData.Instance;
			float lost = Hit();
			int level = data.CurPowerLevel, price = CNBUpgradeManager.Instance.NextPrice(Power);
			float property = CNBUpgradeManager.Instance.CurPowerProperty();
			CNBDataMananger.Instance.Coin = price + 5;
			Assert.Equal(price.ToString(), Views.Child(Control("FirePower"), "Price").GetComponent<Text>().text);
			Assert.True(Engine.Click(Control("FirePower")));
			Assert.Equal(5, CNBDataMananger.Instance.Coin);
			Assert.Equal(level + 1, data.CurPowerLevel);
			Assert.True(CNBUpgradeManager.Instance.CurPowerProperty() > property);
			Transform cart = CNBGunCarriage.Instance.transform;
			Assert.Equal("upgradeEffect", cart.GetChild(cart.childCount - 1).name);
			Assert.True(Hit() > lost);
		});
	}

	[Fact]
	public void TooFewCoinsChangeNothingAndTheGuideOpensOnceWhenAffordable()
	{
		int price = CNBUpgradeManager.Instance.NextPrice(Power);
		Run(price - 1, false, () =>
		{
			int level = CNBGameData.Instance.CurPowerLevel;
			GameObject control = Control("FirePower");
			Assert.True(Engine.Click(control));
			Assert.Equal(price - 1, CNBDataMananger.Instance.Coin);
			Assert.Equal(level, CNBGameData.Instance.CurPowerLevel);
			Assert.Equal(ColorUtil.HexToColor(CNBDataMananger.UNITY_CNB_BUTTON_FALSE_COLOR), Views.Child(control, "Price").GetComponent<Text>().color);
			Assert.Equal(CNBDataMananger.UNITY_CNB_BUTTON_FALSE_IMG, control.GetComponent<Image>().sprite.name);
			Assert.Equal(1, Control("FireSpeed").transform.childCount);
			CNBDataMananger.Instance.Coin = price;
			Engine.Step();
			Assert.Equal(Color.white, Views.Child(control, "Price").GetComponent<Text>().color);
			Assert.NotNull(Control("FireSpeed").transform.GetChild(1).GetComponent<CNBView.CNBUpgradeGuideView>());
			Assert.True(CNBGameData.Instance.HasShowUpGradeGuide);
			Game.BackHome();
			Assert.Equal(1, Control("FireSpeed").transform.childCount);
		});
	}
}
