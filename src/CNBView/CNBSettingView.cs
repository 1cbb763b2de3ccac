/*
 * A settings window built on CNBWindowBase, whose OnAwake and OnStart it calls from Awake and
 * Start. Start first renders the vibrate and sound labels from CNBDataMananger, then wires the
 * buttons. The two toggles flip a stored flag and re-render, feedback opens a mailto link, and
 * restore asks the server for user data behind a loading view that later shows a result tip.
 * DestroyAction overrides the base hook by closing CNBSettingView through CNBTopWindow.
 */
using System;
using System.Collections;
using CNBData;
using CNBGame;
using CNBWindow;
using GiftClient;
using GiftUnityNetwork;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace CNBView
{
    public class CNBSettingView : CNBWindowBase
    {
        [SerializeField] private Button back;
        [SerializeField] private Button feedback;
        [SerializeField] private Button remind;
        [SerializeField] private Button restoreBtn;
        [SerializeField] private Button sound;

        [SerializeField] private Text virbrateText;
        [SerializeField] private Text soundText;

        void Awake()
        {
            OnAwake();
        }

        // Use this for initialization
        void Start()
        {
            OnStart();
            // Labels are rendered before the listeners are attached; OnChangeSoundStatu also
            // applies the stored mute state to HQSound at startup.
            OnChangeVibrateStatu();
            OnChangeSoundStatu();

            //Add Events
            back.onClick.AddListener(Close);
            feedback.onClick.AddListener(SendEmail);
            remind.onClick.AddListener(() =>
            {
                // The flag is flipped before re-rendering so the label reads the new value.
                Singleton<CNBDataMananger>.Instance.VibrateStatu = !Singleton<CNBDataMananger>.Instance.VibrateStatu;
                OnChangeVibrateStatu();
            });
            sound.onClick.AddListener(() =>
            {
                // Flipping first means both the label and the HQSound mute in OnChangeSoundStatu
                // use the new value.
                Singleton<CNBDataMananger>.Instance.SoundStatus = !Singleton<CNBDataMananger>.Instance.SoundStatus;
                OnChangeSoundStatu();
            });
            restoreBtn.onClick.AddListener(() =>
            {
                // The loading view is shown before the request so it covers the wait; both
                // callbacks reuse this instance to show the result tip.
                CNBInternetLoadingView loading = Singleton<CNBTopWindow>.Instance.ShowView("CNBInternetLoadingView").GetComponent<CNBInternetLoadingView>();
                loading.GetComponent<CNBInternetLoadingView>().ShowLoading();

                Client.GetUserData(new RequestSuccess<GetUserDataAPIOutput>(delegate (GetUserDataAPIOutput onSuccess)
                {
                    // Only is_Purchase_NoAds is checked: a null response and a false flag both
                    // lead to the no-purchase tip.
                    if(onSuccess != null && onSuccess.is_Purchase_NoAds)
                    {
                        // Sets the local no-ads flag from the server answer; a negative answer
                        // leaves any existing flag as it is.
                        Singleton<CNBDataMananger>.Instance.isNoAds = true;
                        loading.GetComponent<CNBInternetLoadingView>().Init("CONGRATULATION!", "Your purchases are restored.");
                        loading.GetComponent<CNBInternetLoadingView>().OpenTip();
                    }
                    else
                    {
                        loading.GetComponent<CNBInternetLoadingView>().Init("NOTICE!", "No purchase restored.");
                        loading.GetComponent<CNBInternetLoadingView>().OpenTip();
                    }
                    
                }), new RequestFail(delegate (NetworkError onFail)
                {
                    // Error code 601 gets the same message as a successful answer without the
                    // purchase; every other error code shows the failure tip.
                    if(onFail.code == 601)
                    {
                        loading.GetComponent<CNBInternetLoadingView>().Init("NOTICE!", "No purchase restored.");
                        loading.GetComponent<CNBInternetLoadingView>().OpenTip();
                    }
                    else
                    {
                        loading.GetComponent<CNBInternetLoadingView>().Init("OOPS!", "Restore failed.");
                        loading.GetComponent<CNBInternetLoadingView>().OpenTip();
                    }
                }), true);

            });
        }

        protected override void DestroyAction()
        {
            Singleton<CNBTopWindow>.Instance.CloseView("CNBSettingView");
        }

        private void ShowTopWindow(bool b)
        {
            // The same show flag is posted under both isShow and isShowCoin, so listeners of
            // OnUserPackageShowStateChange get one value for both keys.
            Hashtable data = new Hashtable
            {
                {"isShow", b},
                {"isShowCoin", b}
            };
            NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnUserPackageShowStateChange, data);
        }

        private void OnDestroy()
        {
        }

        void OnChangeVibrateStatu()
        {
            virbrateText.text = "Vibrate: " + (Singleton<CNBDataMananger>.Instance.VibrateStatu ? "ON" : "OFF");
        }

        void OnChangeSoundStatu()
        {
            soundText.text = "Sound: " + (Singleton<CNBDataMananger>.Instance.SoundStatus ? "ON" : "OFF");
            // Mute is the inverse of the sound flag, so SoundStatus true unmutes.
            HQSound.setMute(!Singleton<CNBDataMananger>.Instance.SoundStatus);
        }

        void SendEmail()
        {
            string email = Singleton<GiftConfigCache>.Instance.RemoteConfig.misc_config.feedback_email;
            // Only a null remote address triggers the built-in fallback.
            email = email == null ? "feedback@mail.example" : email;

            // Product name and version are joined with no separator, e.g. "Game" and "1.2" give
            // "Game1.2".
            string subject = MyEscapeURL("Feedback for " + Application.productName + Application.version);
            string body = EmailBody();
            // Subject and body are escaped before joining; the mailto prefix and the ? and &
            // separators are left as they are.
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

        string EmailBody()
        {
            string user_id = Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id.Length > 0 ? Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id : "Anonymous";
            string device = SystemInfo.deviceModel;
            string os_version = SystemInfo.operatingSystem;
            // Stored as double, so a whole-number resolution prints without decimals, e.g.
            // 1080*1920.
            double width = Screen.currentResolution.width;
            double height = Screen.currentResolution.height;

            // The run of newlines leaves room for the user's message above the device details; the
            // whole text is escaped once, at the end.
            string bodyEscaped = "Please write your own message here.\n\n\n\n\n"
                + "User ID: " + user_id
                + "\nOs version: " + os_version
                + "\nDevice Model: " + device
                + "\nDevice Resolution: " + width.ToString() + "*" + height.ToString();
            return MyEscapeURL(bodyEscaped);
        }

        string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
