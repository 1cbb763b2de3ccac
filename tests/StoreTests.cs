using System.Collections.Generic;
using CNBData;
using CNBGame;
using CNBView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class StoreTests
{
	[Fact]
	public void LockedMapShowsItsTipAndAPickedCannonGoesOnTheCart()
	{
		CNBDataMananger data = CNBDataMananger.Instance;
		CNBSkinManager skins = CNBSkinManager.Instance;
		int cannon = data.CurrentCannonSkinID, games = data.PlayGames;
		string unlocked = data.UnlockedSkin;
		List<int> unlockedIds = new List<int>(skins.UnlockedSkinIdList);
		Engine.Errors.Clear();
		try
		{
			skins.AddUnlockedSkinName(202);
			skins.AddUnlockedSkinName(203);
			data.CurrentCannonSkinID = 202;
			data.PlayGames = 3;
			Assert.True(Engine.Click(Views.Child(WindowManager.GetView("HomeView/CNBHomeView"), "Top/Store")));
			Engine.Run(1);
			GameObject store = WindowManager.GetView("StoreView/CNBStoreView");
			Transform content = Views.Child(store, "Picker/Content").transform;

			// Map 103 (play 20 games) is locked: its bar and the tip show 3 of 20.
			GameObject map = content.GetChild(2).gameObject;
			Assert.True(Views.Child(map, "Container/Lock").activeSelf);
			Assert.Equal(0.15f, Views.Child(map, "Container/Lock/Process").GetComponent<Image>().fillAmount, 4);
			Assert.True(Engine.Click(Views.Child(map, "Container/Icon")));
			Engine.Step();
			GameObject tip = WindowManagerV2.GetView("CNBUnlockTipView", 5);
			Assert.Equal("3/20", Views.Child(tip, "Num").GetComponent<Text>().text);
			Assert.Equal("Play 20 games", Views.Child(tip, "Tip").GetComponent<Text>().text);
			Engine.Click(Views.Child(tip, "Ok"));
			Engine.Run(0.5f);
			Assert.Null(WindowManagerV2.GetView("CNBUnlockTipView", 5));

			// Cannons 201 202 203 200 open on the current one, 202, in the centre.
			Assert.True(Engine.Click(Views.Child(store, "Cannon")));
			Engine.Run(0.2f);
			GameObject picker = Views.Child(store, "Picker");
			Assert.Equal(1, picker.GetComponent<CNBScrollContent>().index);
			Assert.Equal(1.4f, content.GetChild(1).localScale.x, 4);
			Assert.Equal(1f, content.GetChild(2).localScale.x, 4);

			// A drag of two thirds of an item to the left snaps to 203; a tap puts it on the cart.
			Engine.BeginDrag(picker, new Vector2(700, 960));
			Engine.Drag(picker, new Vector2(500, 960));
			Engine.EndDrag(picker, new Vector2(500, 960));
			Engine.Run(1.5f);
			Assert.Equal(2, picker.GetComponent<CNBScrollContent>().index);
			Assert.Equal(1.4f, content.GetChild(2).localScale.x, 4);
			Assert.True(Engine.Click(Views.Child(content.GetChild(2).gameObject, "Container/Icon")));
			Engine.Step();
			Assert.Equal(203, data.CurrentCannonSkinID);
			Assert.Equal("CNBGunCarriageModel203(Clone)", CNBGunCarriage.Instance.transform.GetChild(0).name);
			Assert.NotNull(WindowManagerV2.GetView("CNBMaskView", 4));
			Engine.Run(1.1f);
			Assert.Null(WindowManagerV2.GetView("CNBMaskView", 4));

			Assert.True(Engine.Click(Views.Child(store, "Back")));
			Engine.Run(1);
			Assert.Null(WindowManager.GetView("StoreView/CNBStoreView"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			data.CurrentCannonSkinID = cannon;
			NotificationCenter.DefaultCenter.PostNotification(null, CNBGameNotificationConst.OnCannonSkinChange);
			data.PlayGames = games;
			skins.UnlockedSkinIdList = unlockedIds;
			data.UnlockedSkin = unlocked;
			Game.BackHome();
		}
	}
}
