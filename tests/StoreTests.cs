using CNBData;
using CNBGame;
using CNBView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class StoreTests : GameTest
{
	[Fact]
	public void LockedMapShowsItsTipAndAPickedCannonGoesOnTheCart()
	{
		CNBDataMananger data = CNBDataMananger.Instance;
		CNBSkinManager.Instance.AddUnlockedSkinName(202);
		CNBSkinManager.Instance.AddUnlockedSkinName(203);
		data.CurrentCannonSkinID = 202;
		data.PlayGames = 3;
		Views.Tap(WindowManager.GetView("HomeView/CNBHomeView"), "Top/Store", 1);
		GameObject store = WindowManager.GetView("StoreView/CNBStoreView");
		Transform content = Views.Child(store, "Picker/Content").transform;

		// Map 103 (play 20 games) is locked: its bar and the tip show 3 of 20.
		GameObject map = content.GetChild(2).gameObject;
		Assert.Equal(0.15f, Views.Child(map, "Container/Lock/Process").GetComponent<Image>().fillAmount, 4);
		Views.Tap(map, "Container/Icon");
		GameObject tip = WindowManagerV2.GetView("CNBUnlockTipView", 5);
		Assert.Equal("3/20", Views.Text(tip, "Num"));
		Assert.Equal("Play 20 games", Views.Text(tip, "Tip"));
		Views.Tap(tip, "Ok");

		// Cannons 201 202 203 200 open on the current one, 202, in the centre.
		Views.Tap(store, "Cannon");
		GameObject picker = Views.Child(store, "Picker");
		Assert.Equal(1, picker.GetComponent<CNBScrollContent>().index);
		Assert.Equal(1.4f, content.GetChild(1).localScale.x, 4);
		Assert.Equal(1f, content.GetChild(2).localScale.x, 4);

		// A drag of two thirds of an item to the left snaps to 203; a tap puts it on the cart
		// under the input mask.
		Engine.BeginDrag(picker, new Vector2(700, 960));
		Engine.Drag(picker, new Vector2(500, 960));
		Engine.EndDrag(picker, new Vector2(500, 960));
		Engine.Run(1.5f);
		Assert.Equal(2, picker.GetComponent<CNBScrollContent>().index);
		// A flick of a third of an item to the right steps back to 202.
		Engine.BeginDrag(picker, new Vector2(500, 960));
		Engine.Drag(picker, new Vector2(600, 960));
		Engine.EndDrag(picker, new Vector2(600, 960));
		Engine.Run(1f);
		Assert.Equal(1, picker.GetComponent<CNBScrollContent>().index);
		Views.Tap(content.GetChild(2).gameObject, "Container/Icon");
		Assert.Equal(203, data.CurrentCannonSkinID);
		Assert.Equal("CNBGunCarriageModel203(Clone)", CNBGunCarriage.Instance.transform.GetChild(0).name);
		Assert.NotNull(WindowManagerV2.GetView("CNBMaskView", 4));
		Engine.Run(1.1f);
		Assert.Null(WindowManagerV2.GetView("CNBMaskView", 4));
		// The home screen's copy of the cart follows at once.
		Transform holder = GameUIUtils.CollectAllGameObjects(WindowManager.GetView("HomeView/CNBHomeView"))["GunCarriageHolder"].transform;
		Assert.Equal(1, holder.childCount);
		Assert.Equal("CNBGunCarriageModel203(Clone)", holder.GetChild(0).name);
	}
}
