/*
 * Sets up a returning player who has both home guides pending, one map ready to unlock and ten
 * minutes of offline time, then opens the home screen and walks the pop-ups it raises. They come
 * one at a time in a fixed order: spin guide, cannon guide, map unlock, offline bonus. Each waits
 * until the view opened from the one before has closed. A second trip home shows that none of them
 * comes back.
 */
using System.Linq;
using CNBData;
using CNBView;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class HomePopUpTests : GameTest
{
	/// <summary>
	/// Home pop-ups are looked up in window 5 of WindowManagerV2, the same window counted empty at
	/// the end.
	/// </summary>
	static GameObject Top(string name) => WindowManagerV2.GetView(name, 5);

	[Fact]
	public void HomeOpensGuidesUnlockAndOfflineBonusInOrderEachOnce()
	{
		CNBGameData game = CNBGameData.Instance;
		CNBDataMananger data = CNBDataMananger.Instance;
		game.HasShowSpinGuide = false;
		game.HasShowCannonGuide = false;
		data.Diamond = 5;
		// Map 103 (play 20 games) is the only one waiting to unlock.
		CNBSkinManager.Instance.UnlockedSkinIdList.Remove(103);
		foreach (int id in CNBSkinManager.Instance.ReadyUnlockSkinDic.Keys.Where(id => id != 103))
		{
			CNBSkinManager.Instance.AddUnlockedSkinName(id);
		}
		data.PlayGames = 20;
		// Ten minutes away earn offline coins.
		CNBPrefsHelper.Instance.SaveValue("UNITY_CNB_LEAVE_TIME", TimeUtils.GetCurrentUTCMilliSeconds() - 10 * 60000);
		// Init reads the leave time saved just above, so OfflineCoins is worked out before the
		// home screen opens.
		CNBOfflineDataManager.Instance.Init();
		int offline = CNBOfflineDataManager.Instance.OfflineCoins, coins = data.Coin;
		Assert.True(offline > 0);
		Game.BackHome();

		// The spin guide's flag is saved as soon as it shows, while the cannon guide is still held
		// back.
		Assert.True(game.HasShowSpinGuide);
		Assert.Null(Top("CNBCannonGuideView"));
		// Each guide leads on to a view; the next pop-up waits until it has closed.
		Views.Tap(Top("CNBSpinGuideView"), "LuckySpin", 1);
		Assert.Null(Top("CNBCannonGuideView"));
		Views.Tap(WindowManager.GetView("Spin/CNBSpinView"), "Close", 1);

		GameObject cannonGuide = Top("CNBCannonGuideView");
		Assert.True(game.HasShowCannonGuide);
		Assert.Null(WindowManager.GetView("CNBUnlockMapView"));
		// The highlight is on the cannon store button: taps there pass through the mask.
		GuidanceEventPenetrate mask = Views.Child(cannonGuide, "Mask").GetComponent<GuidanceEventPenetrate>();
		Assert.False(mask.IsRaycastLocationValid(new Vector2(540 + 440, 960 + 740), null));
		Assert.True(mask.IsRaycastLocationValid(new Vector2(540, 960), null));
		Views.Tap(cannonGuide, "CannonStoreBG", 1);
		// The map unlock still waits while the store opened from the guide is up.
		Assert.Null(WindowManager.GetView("CNBUnlockMapView"));
		Views.Tap(WindowManager.GetView("StoreView/CNBStoreView"), "Back", 1);

		Assert.Null(Top("CNBOfflineBonusView"));
		Views.Tap(WindowManager.GetView("CNBUnlockMapView"), "Ok", 1);
		// Ok on the unlock view makes the new map the current one.
		Assert.Equal(103, data.CurrentMapSkinID);

		Views.Tap(Top("CNBOfflineBonusView"), "Collect", 1);
		Assert.Equal(coins + offline, data.Coin);

		// On the second return nothing pops up, because every guide, unlock and bonus has been
		// used.
		Game.BackHome();
		Assert.Equal(0, GameObject.Find("Window(5)").transform.childCount);
		Assert.Null(WindowManager.GetView("CNBUnlockMapView"));
	}
}
