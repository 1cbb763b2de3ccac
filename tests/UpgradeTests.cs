/*
 * Tests the fire power upgrade from the home screen. Home sets the guide flag and the coins, then
 * returns home. Hit measures one shot's damage by reading a brick's private number before and
 * after it, then returns home, so it can run before and after a purchase. One test buys the
 * upgrade and compares damage; the other checks that an unaffordable click changes nothing and
 * that the guide appears only once.
 */
using System.Reflection;
using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class UpgradeTests : GameTest
{
	static readonly CNBUpgradeManager.GameUpgradeType Power = CNBUpgradeManager.GameUpgradeType.fire_power;

	/// <summary>
	/// Read when each test instance is built, before any purchase, so it serves as the level
	/// baseline.
	/// </summary>
	readonly int power = CNBGameData.Instance.CurPowerLevel;

	static GameObject Control(string name) => Views.Child(WindowManager.GetView("HomeView/CNBHomeView"), "CNBMainBottomContainer(Clone)/" + name);

	// The home screen with so many coins.
	static void Home(int coins, bool guideShown)
	{
		CNBGameData.Instance.HasShowUpGradeGuide = guideShown;
		CNBDataMananger.Instance.Coin = coins;
		Game.BackHome();
	}

	// What a brick loses when a fired bullet hits it in a round.
	static float Hit()
	{
		Game.StartRound();
		GameObject brick = CNBBrickLauncher.Instance.GetAllBrick()[0];
		// The field is private and so is read by reflection; the casts expect a float.
		FieldInfo number = typeof(CNBBrick).GetField("_curNumber", BindingFlags.NonPublic | BindingFlags.Instance);
		float before = (float)number.GetValue(brick.GetComponent<CNBBrick>());
		Game.Shoot(brick);
		float lost = before - (float)number.GetValue(brick.GetComponent<CNBBrick>());
		Game.BackHome();
		return lost;
	}

	[Fact]
	public void FirePowerSpendsThePriceAndBricksLoseMorePerHit()
	{
		int price = CNBUpgradeManager.Instance.NextPrice(Power);
		Home(price + 5, true);
		// Both values are taken before buying, so the later checks prove a strict increase.
		float lost = Hit(), property = CNBUpgradeManager.Instance.CurPowerProperty();
		Assert.Equal(price.ToString(), Views.Text(Control("FirePower"), "Price"));
		Assert.True(Engine.Click(Control("FirePower")));
		// The price plus 5, minus the price, leaves 5.
		Assert.Equal(5, CNBDataMananger.Instance.Coin);
		Assert.Equal(power + 1, CNBGameData.Instance.CurPowerLevel);
		Assert.True(CNBUpgradeManager.Instance.CurPowerProperty() > property);
		Transform cart = CNBGunCarriage.Instance.transform;
		Assert.Equal("upgradeEffect", cart.GetChild(cart.childCount - 1).name);
		Assert.True(Hit() > lost);
	}

	[Fact]
	public void TooFewCoinsChangeNothingAndTheGuideOpensOnceWhenAffordable()
	{
		int price = CNBUpgradeManager.Instance.NextPrice(Power);
		Home(price - 1, false);
		GameObject control = Control("FirePower");
		Assert.True(Engine.Click(control));
		Assert.Equal(price - 1, CNBDataMananger.Instance.Coin);
		Assert.Equal(power, CNBGameData.Instance.CurPowerLevel);
		Assert.Equal(ColorUtil.HexToColor(CNBDataMananger.UNITY_CNB_BUTTON_FALSE_COLOR), Views.Child(control, "Price").GetComponent<Text>().color);
		Assert.Equal(CNBDataMananger.UNITY_CNB_BUTTON_FALSE_IMG, control.GetComponent<Image>().sprite.name);
		Assert.Equal(1, Control("FireSpeed").transform.childCount);
		// Raising the coins to exactly the price, with no further call, should add the guide as a
		// second child and set the flag.
		CNBDataMananger.Instance.Coin = price;
		Assert.NotNull(Control("FireSpeed").transform.GetChild(1).GetComponent<CNBView.CNBUpgradeGuideView>());
		Assert.True(CNBGameData.Instance.HasShowUpGradeGuide);
		Game.BackHome();
		// The flag is now set, so returning home must not add the guide again.
		Assert.Equal(1, Control("FireSpeed").transform.childCount);
	}
}
