using System.Collections.Generic;
using System.Linq;
using CNBData;
using CNBView;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class HomePopUpTests
{
	static GameObject Top(string name) => WindowManagerV2.GetView(name, 5);

	[Fact]
	public void HomeOpensGuidesUnlockAndOfflineBonusInOrderEachOnce()
	{
		CNBGameData game = CNBGameData.Instance;
		CNBDataMananger data = CNBDataMananger.Instance;
		CNBSkinManager skins = CNBSkinManager.Instance;
		int diamonds = data.Diamond, games = data.PlayGames, map = data.CurrentMapSkinID, coins = data.Coin;
		string unlocked = data.UnlockedSkin;
		List<int> ids = new List<int>(skins.UnlockedSkinIdList);
		Engine.Errors.Clear();
		try
		{
			game.HasShowSpinGuide = false;
			game.HasShowCannonGuide = false;
			data.Diamond = 5;
			// Map 103 (play 20 games) is the only one waiting to unlock.
			skins.UnlockedSkinIdList.Remove(103);
			foreach (int id in skins.ReadyUnlockSkinDic.Keys.Where(id => id != 103))
			{
				skins.AddUnlockedSkinName(id);
			}
			data.PlayGames = 20;
			CNBPrefsHelper.Instance.SaveValue("UNITY_CNB_LEAVE_TIME", TimeUtils.GetCurrentUTCMilliSeconds() - 10 * 60000);
			CNBOfflineDataManager.Instance.Init();
			int offline = CNBOfflineDataManager.Instance.OfflineCoins;
			Assert.True(offline > 0);
			Game.BackHome();

			GameObject spinGuide = Top("CNBSpinGuideView");
			Assert.True(game.HasShowSpinGuide);
			Assert.Null(Top("CNBCannonGuideView"));
			Assert.True(Engine.Click(Views.Child(spinGuide, "LuckySpin")));
			Engine.Run(1f);
			GameObject spin = WindowManager.GetView("Spin/CNBSpinView");
			Assert.True(Engine.Click(Views.Child(spin, "Close")));

			GameObject cannonGuide = Top("CNBCannonGuideView");
			Assert.True(game.HasShowCannonGuide);
			Assert.Null(WindowManager.GetView("CNBUnlockMapView"));
			GuidanceEventPenetrate mask = Views.Child(cannonGuide, "Mask").GetComponent<GuidanceEventPenetrate>();
			Assert.False(mask.IsRaycastLocationValid(new Vector2(540 + 440, 960 + 740), null));
			Assert.True(mask.IsRaycastLocationValid(new Vector2(540, 960), null));
			Assert.True(Engine.Click(Views.Child(cannonGuide, "CannonStoreBG")));
			Engine.Run(1f);
			Assert.Null(WindowManager.GetView("Spin/CNBSpinView"));
			Assert.NotNull(WindowManager.GetView("StoreView/CNBStoreView"));

			GameObject unlock = WindowManager.GetView("CNBUnlockMapView");
			Assert.Null(Top("CNBOfflineBonusView"));
			Assert.True(Engine.Click(Views.Child(unlock, "Ok")));
			Engine.Run(1f);
			Assert.Equal(103, data.CurrentMapSkinID);
			Assert.Null(WindowManager.GetView("CNBUnlockMapView"));

			int before = data.Coin;
			Assert.True(Engine.Click(Views.Child(Top("CNBOfflineBonusView"), "Collect")));
			Engine.Run(1f);
			Assert.Equal(before + offline, data.Coin);

			Game.BackHome();
			Assert.Equal(0, GameObject.Find("Window(5)").transform.childCount);
			Assert.Null(WindowManager.GetView("CNBUnlockMapView"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			game.HasShowSpinGuide = true;
			game.HasShowCannonGuide = true;
			data.Diamond = diamonds;
			data.PlayGames = games;
			data.CurrentMapSkinID = map;
			data.Coin = coins;
			skins.UnlockedSkinIdList = ids;
			data.UnlockedSkin = unlocked;
			Game.BackHome();
		}
	}
}
