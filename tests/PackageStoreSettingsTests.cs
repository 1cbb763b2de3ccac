/*
 * Drives the package bar at the top of the screen, the diamond store it opens, and the settings
 * view. The coin counter is traced through a round: it is locked, shows a short form of the count,
 * and opens a debug view on the eleventh icon tap. The billing switch decides whether a coin pack
 * pays. The sound switch is set, the game quits, and a second boot runs in its own load context on
 * the same data folder to check the saved setting.
 */
using CNBData;
using CNBGame;
using GiftCore.Iap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class PackageStoreSettingsTests : GameTest
{
	/// <summary>
	/// Both are looked up again on each use, so they always point at the live package view in
	/// window 0.
	/// </summary>
	static GameObject CoinUI => Views.Child(WindowManagerV2.GetView("CNBUserPackageView", 0), "Content/Coin/CoinUI");
	static GameObject DiamondAdd => Views.Child(WindowManagerV2.GetView("CNBUserPackageView", 0), "Content/Diamond/Add");

	[Fact]
	public void CoinsAddedInPlayUpdateTheCounterAndTheEleventhIconTapOpensTheDebugView()
	{
		// 123000 plus the 456 added below makes 123456, which reads "123K", so the counter's
		// growing scale is what shows the add.
		CNBDataMananger.Instance.Coin = 123000;
		Game.StartRound();
		Assert.False(CoinUI.GetComponent<Button>().interactable);
		CNBGameController.Instance.AddCoin(456);
		Engine.Step();
		Assert.Equal("123K", Views.Text(CoinUI, "Num"));
		Assert.True(CoinUI.transform.localScale.x > 1);
		for (int i = 0; i < 10; i++)
		{
			Views.Tap(CoinUI, "Icon");
		}
		// Ten taps do nothing; only the eleventh opens the debug view.
		Assert.Null(WindowManager.GetView(CNBDebug.CNBDebugController.DebugView));
		Views.Tap(CoinUI, "Icon");
		Assert.NotNull(WindowManager.GetView(CNBDebug.CNBDebugController.DebugView));
		Game.BackHome();
		Assert.True(CoinUI.GetComponent<Button>().interactable);
	}

	[Fact]
	public void ACoinPackPaysOnlyWhenTheBillingAnswersPaid()
	{
		int coins = CNBDataMananger.Instance.Coin;
		// Cleared first, so the Contains checks below see only this test's purchase events.
		EventLogger.Instance.Events.Clear();
		// The diamond "+" opens the store; inside it both "+" buttons hide.
		Assert.True(Engine.Click(DiamondAdd));
		Engine.Run(0.5f);
		GameObject store = WindowManager.GetView("StoreView/CNBDiamondStoreView");
		Assert.False(CoinUI.GetComponent<Button>().interactable);
		Assert.False(DiamondAdd.activeSelf);
		GameObject pack = Views.Child(store, "Scroll/Content/Coins").transform.GetChild(0).gameObject;
		// NextAnswerPaid is false here, since GameTest.Dispose resets it, so billing answers
		// cancel and no coins are added.
		Views.Tap(pack, "Buy");
		Assert.Equal(coins, CNBDataMananger.Instance.Coin);
		Assert.Contains(EventLogger.Instance.Events, e => e.StartsWith("LogEvent(purchase, cancel"));

		IapManager.NextAnswerPaid = true;
		Views.Tap(pack, "Buy");
		// The pack pays the amount its Count label shows.
		Assert.Equal(coins + int.Parse(Views.Text(pack, "Count")), CNBDataMananger.Instance.Coin);
		Assert.Contains(EventLogger.Instance.Events, e => e.StartsWith("LogEvent(purchase, verified"));

		// Back shows both again; the coin "+" opens the store scrolled to the coin packs.
		Views.Tap(store, "Back", 0.5f);
		Assert.True(CoinUI.GetComponent<Button>().interactable);
		Assert.True(DiamondAdd.activeSelf);
		Assert.True(Engine.Click(CoinUI));
		Engine.Run(0.5f);
		store = WindowManager.GetView("StoreView/CNBDiamondStoreView");
		// The coin packs sit 600 down the scroll content.
		Assert.Equal(600, Views.Child(store, "Scroll/Content").GetComponent<RectTransform>().anchoredPosition.y);
		Assert.False(DiamondAdd.activeSelf);
	}

	[Fact]
	public void SettingsSoundSurvivesARestartRestoreFindsNothingAndFeedbackMails()
	{
		Views.Tap(WindowManager.GetView("HomeView/CNBHomeView"), "Top/Setting");
		GameObject view = WindowManager.GetView("CNBSettingView");
		Assert.Equal("Sound: ON", Views.Text(view, "Content/Sound/Text"));
		Views.Tap(view, "Content/Sound");
		Assert.Equal("Sound: OFF", Views.Text(view, "Content/Sound/Text"));
		Assert.True(HQSound.Muted);
		// The game closes, saving; started again on the same data folder, it stays muted.
		Engine.Quit();
		Restart.Run(typeof(PackageStoreSettingsTests), nameof(StartAfterSoundOff));

		Views.Tap(view, "Content/Restore");
		Assert.Equal("No purchase restored.", Views.Text(WindowManager.GetView("CNBInternetLoadingView"), "Tip/Message"));

		Views.Tap(view, "Content/Feedback");
		// The newest opened URL is the feedback mail, with its subject and body URL-encoded.
		string url = Engine.OpenedUrls[Engine.OpenedUrls.Count - 1];
		Assert.StartsWith("mailto:feedback@cnb.example?subject=Feedback%20for%20", url);
		Assert.Contains("User%20ID%3a%20" + GiftClient.Client.UserId, url);
	}

	/// <summary>
	/// Runs only inside the restarted copy, and checks the errors of that copy's own engine.
	/// </summary>
	static void StartAfterSoundOff()
	{
		CNBScenes.Boot();
		Engine.Run(6);
		Assert.True(HQSound.Muted);
		Views.Tap(WindowManager.GetView("HomeView/CNBHomeView"), "Top/Setting");
		GameObject view = WindowManager.GetView("CNBSettingView");
		Assert.Equal("Sound: OFF", Views.Text(view, "Content/Sound/Text"));
		Views.Tap(view, "Content/Sound");
		Assert.False(HQSound.Muted);
		Assert.Empty(Engine.Errors);
	}
}
