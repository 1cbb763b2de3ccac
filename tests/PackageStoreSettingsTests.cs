using CNBData;
using CNBGame;
using GiftCore.Iap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class PackageStoreSettingsTests
{
	static GameObject CoinUI => Views.Child(WindowManagerV2.GetView("CNBUserPackageView", 0), "Content/Coin/CoinUI");

	static string Text(GameObject root, string path) => Views.Child(root, path).GetComponent<Text>().text;

	[Fact]
	public void CoinsAddedInPlayUpdateTheCounterAndTheEleventhIconTapOpensTheDebugView()
	{
		int coins = CNBDataMananger.Instance.Coin;
		Engine.Errors.Clear();
		try
		{
			CNBDataMananger.Instance.Coin = 123000;
			Game.StartRound();
			Assert.Equal(CNBGameStatus.Gaming, CNBGameController.Instance.CurGameStatus);
			Assert.False(CoinUI.GetComponent<Button>().interactable);
			CNBGameController.Instance.AddCoin(456);
			Engine.Step();
			Assert.Equal("123K", Text(CoinUI, "Num"));
			Assert.True(CoinUI.transform.localScale.x > 1);
			GameObject icon = Views.Child(CoinUI, "Icon");
			for (int i = 0; i < 10; i++)
			{
				Assert.True(Engine.Click(icon));
			}
			Assert.Null(WindowManager.GetView(CNBDebug.CNBDebugController.DebugView));
			Engine.Click(icon);
			GameObject debug = WindowManager.GetView(CNBDebug.CNBDebugController.DebugView);
			Assert.True(Engine.Click(Views.Child(debug, "Content/Close")));
			Engine.Run(0.5f);
			Assert.Null(WindowManager.GetView(CNBDebug.CNBDebugController.DebugView));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			CNBDataMananger.Instance.Coin = coins;
			Game.BackHome();
		}
		Assert.True(CoinUI.GetComponent<Button>().interactable);
	}

	[Fact]
	public void ACoinPackPaysOnlyWhenTheBillingAnswersPaid()
	{
		int coins = CNBDataMananger.Instance.Coin;
		EventLogger.Instance.Events.Clear();
		Engine.Errors.Clear();
		try
		{
			Assert.True(Engine.Click(CoinUI));
			Engine.Run(0.5f);
			GameObject store = WindowManager.GetView("StoreView/CNBDiamondStoreView");
			Assert.Equal(600, Views.Child(store, "Scroll/Content").GetComponent<RectTransform>().anchoredPosition.y);
			GameObject pack = Views.Child(store, "Scroll/Content/Coins").transform.GetChild(0).gameObject;
			int reward = int.Parse(Text(pack, "Count"));
			Assert.True(Engine.Click(Views.Child(pack, "Buy")));
			Engine.Run(0.2f);
			Assert.Equal(coins, CNBDataMananger.Instance.Coin);
			Assert.Contains(EventLogger.Instance.Events, e => e.StartsWith("LogEvent(purchase, cancel"));
			Assert.DoesNotContain(EventLogger.Instance.Events, e => e.StartsWith("LogEvent(purchase, verified"));

			IapManager.NextAnswerPaid = true;
			Engine.Click(Views.Child(pack, "Buy"));
			Engine.Run(0.2f);
			Assert.Equal(coins + reward, CNBDataMananger.Instance.Coin);
			Assert.Contains(EventLogger.Instance.Events, e => e.StartsWith("LogEvent(purchase, verified"));

			Assert.True(Engine.Click(Views.Child(store, "Back")));
			Engine.Run(0.5f);
			Assert.Null(WindowManager.GetView("StoreView/CNBDiamondStoreView"));
			Assert.True(CoinUI.GetComponent<Button>().interactable);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			IapManager.NextAnswerPaid = false;
			CNBDataMananger.Instance.Coin = coins;
			Game.BackHome();
		}
	}

	[Fact]
	public void SettingsSoundSurvivesARestartRestoreFindsNothingAndFeedbackMails()
	{
		Engine.Errors.Clear();
		try
		{
			Assert.True(Engine.Click(Views.Child(WindowManager.GetView("HomeView/CNBHomeView"), "Top/Setting")));
			Engine.Run(0.5f);
			GameObject view = WindowManager.GetView("CNBSettingView");
			Assert.Equal("Sound: ON", Text(view, "Content/Sound/Text"));
			Assert.True(Engine.Click(Views.Child(view, "Content/Sound")));
			Assert.Equal("Sound: OFF", Text(view, "Content/Sound/Text"));
			Assert.True(HQSound.Muted);
			// The pause saves to disk; dropping PlayerPrefs' memory makes them load that file again.
			Engine.Pause(true);
			Engine.Pause(false);
			PlayerPrefs.Reload();
			Assert.False(CNBDataMananger.Instance.SoundStatus);

			Assert.True(Engine.Click(Views.Child(view, "Content/Restore")));
			GameObject loading = WindowManager.GetView("CNBInternetLoadingView");
			Assert.True(Views.Child(loading, "Loading").activeSelf);
			Engine.Run(0.1f);
			Assert.Equal("No purchase restored.", Text(loading, "Tip/Message"));
			Assert.True(Engine.Click(Views.Child(loading, "Tip/Ok")));
			Engine.Step();
			Application.internetReachability = NetworkReachability.NotReachable;
			Engine.Click(Views.Child(view, "Content/Restore"));
			Engine.Run(0.1f);
			Assert.Equal("Restore failed.", Text(WindowManager.GetView("CNBInternetLoadingView"), "Tip/Message"));

			Assert.True(Engine.Click(Views.Child(view, "Content/Feedback")));
			string url = Engine.OpenedUrls[Engine.OpenedUrls.Count - 1];
			Assert.StartsWith("mailto:feedback@cnb.example?subject=Feedback%20for%20", url);
			Assert.Contains("User%20ID%3a%20" + GiftClient.Client.UserId, url);
			Assert.DoesNotContain("+", url);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			CNBDataMananger.Instance.SoundStatus = true;
			HQSound.setMute(false);
			Game.BackHome();
		}
	}
}
