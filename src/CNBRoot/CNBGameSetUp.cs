/*
 * Drives the game's startup. Awake sets input, frame rate and a 1080×1920 design size. Start loads
 * the remote config last saved to disk, hands WillIntoMainScene to GameSetup, initialises the data
 * managers and sends time-sync and user-data requests. Each step and each request callback calls
 * ChangeProgress, which adds to one running progressValue and broadcasts it as
 * "OnLoadingProgressChange". WillIntoMainScene, reached through GameSetup or through DoSetup's
 * login retry, builds the main view; after a successful login with a remote config, it also saves
 * that config to disk and re-initialises the managers. Pausing or quitting saves prefs.
 */
using GiftClient;
using GiftUnityNetwork;
using LitJson;
using System.Collections;
using UnityEngine;

namespace CNBRoot
{
	public class CNBGameSetUp : MonoSingleton<CNBGameSetUp>
	{
		private AsyncOperation async;
		/// <summary>
		/// Running total for the loading bar. It starts at 0.1 and is never reset, and every
		/// increment in this class is positive, so it only grows. Start adds 0.1 (0.2), each of the
		/// two request callbacks adds 0.1 (0.4), and WillIntoMainScene adds 0.2 and then 0.3 (0.9).
		/// </summary>
		private float progressValue = 0.1f;
		
		// Use this for initialization
		void Awake()
		{
			Input.multiTouchEnabled = false;
			Application.targetFrameRate = 60;
            // Both window systems get the same portrait design size, so views from either share
            // one reference size.
            WindowManager.SetDesignResolution(new Vector2(1080, 1920));
			WindowManagerV2.SetDesignResolution(new Vector2(1080, 1920));
        }

        /// <summary>
        /// Rebuilds a GiftRemoteConfig from the two JSON strings that WillIntoMainScene saved after
        /// the last successful login, and reloads it into GiftConfigCache. Both strings must be
        /// non-empty; if either was never saved, as on a first run, the cache is left untouched.
        /// </summary>
        private void CheckDiskRemoteConfig()
        {
            string switchConfig = CNBData.CNBDataMananger.Instance.DiskRemoteConfigSwitch;
            string miscConfig = CNBData.CNBDataMananger.Instance.DiskRemoteConfigMisc;
            if (!string.IsNullOrEmpty(switchConfig) && !string.IsNullOrEmpty(miscConfig))
            {
                GiftRemoteConfig remoteConfig = new GiftRemoteConfig();
                remoteConfig.switchers_config = JsonMapper.ToObject<GiftSwitcherConfig>(switchConfig);
                remoteConfig.misc_config = JsonMapper.ToObject<GiftMiscConfig>(miscConfig);
                Singleton<GiftConfigCache>.Instance.ReloadConfig(remoteConfig);
            }
        }
		
		private void WillIntoMainScene(string obj, bool loginSuccess)
        {
            Debug.Log("[CNBGameSetUp] : WillIntoMainScene");

            // The prefab goes under this object, which DontDestroyOnLoad keeps alive across scene
            // loads.
            AssetUtils.AddViewByPrefab (AssetUtils.GetGame ("CNBTrashMan"), this.gameObject);

            CNBGame.CNBGameDataSetting.Init();

            //初始化IAP系统
            CNBData.CNBIapStoreManager.Instance.InitIAP();

			var remoteConfig = Singleton<GiftConfigCache>.Instance.RemoteConfig;
            // Only a successful login with a fetched config takes this branch; DoSetup always
            // passes true. The config is written back to disk as JSON, where CheckDiskRemoteConfig
            // reads it on the next launch, before OnGetRemoteConfig is posted.
            if (remoteConfig != null && loginSuccess)
            {
                string switchConfig = JsonMapper.ToJson(remoteConfig.switchers_config);
                CNBData.CNBDataMananger.Instance.DiskRemoteConfigSwitch = switchConfig;
                string miscConfig = JsonMapper.ToJson(remoteConfig.misc_config);
                CNBData.CNBDataMananger.Instance.DiskRemoteConfigMisc = miscConfig;
                NotificationCenter.DefaultCenter.PostNotification(this, "OnGetRemoteConfig");

                // Several Init calls in this block (function switches, spin, data, time-limit)
                // already ran in Start; here they run again after the fresh config is in the
                // cache, and the review-mode flag is read only after the switch manager's Init.
                CNBData.CNBDailyFunctionDataManager.Instance.InitRemoteConfig();
                CNBView.CNBSubscribeVIPManager.Instance.InitRemoteConfig();

                //初始化大功能启用开关
                CNBData.CNBGlobalFunctionSwitchManager.Instance.Init();
                //评论者模式启用开关，总开关
                CNBGame.CNBPopodinoModeManager.Instance.PopodinoModeEnable = CNBData.CNBGlobalFunctionSwitchManager.Instance.ReviewModeOnSwicher;

				//初始化大转盘
				CNBData.CNBSpinDataManager.Instance.Init();
				//远程配置拉取成功后初始化数据模块，新手引导 Fail时不加载
				CNBData.CNBDataMananger.Instance.Init();

                CNBData.CNBTimeLimitAdditionFunctionManager.Instance.Init();
            }
            //加载XI埋点tracker
            CNBEventLgger.CNBXiCustionTrackHelper.Instance.PreTrackInit();

            ChangeProgress(0.2f);

			#region 预加载音效
			HQSound.PreloadSound("CNBButtonClickAudio");
			HQSound.PreloadSound("CNBCannonLevelUpAudio");
			HQSound.PreloadMusic("CNBGamingAudio");
			HQSound.PreloadSound("CNBGetCoinDiamondAudio");
			HQSound.PreloadMusic("CNBMainBgAudio");
			HQSound.PreloadSound("CNBLevelUpAudio");
			#endregion
			ChangeProgress (0.3f);
        }

		/// <summary>
		/// value is an increment, not a target: with progressValue at 0.2, a value of 0.1 posts 0.3
		/// under the key "progress".
		/// </summary>
		private void ChangeProgress(float value)
        {
			progressValue += value;
			//使用哈希创建一个用来和进度条通讯的介质
			Hashtable tempHT = new Hashtable ();
			tempHT.Add ("progress", progressValue);
			NotificationCenter.DefaultCenter.PostNotification (this, "OnLoadingProgressChange", tempHT);
        }

        /// <summary>
        /// Retry entry point. With no network, it posts only NetworkError=true on the progress
        /// channel and returns, so listeners have to check which key is present. Otherwise it logs
        /// in again and, on success, enters WillIntoMainScene with loginSuccess true; on failure it
        /// posts the same error flag.
        /// </summary>
        public void DoSetup()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Hashtable tempHT = new Hashtable();
                tempHT.Add("NetworkError", true);
                NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadingProgressChange", tempHT);
                return;
            }

            Debug.Log("再次加载");
            GiftClient.Client.Login(
                onSuccess:
                delegate(LoginAPOutput output)
                {
                    WillIntoMainScene(null, true);
                },
                onFail:
                delegate(NetworkError error)
                {
                    Hashtable tempHT = new Hashtable();
                    tempHT.Add("NetworkError", true);
                    NotificationCenter.DefaultCenter.PostNotification(this, "OnLoadingProgressChange", tempHT);
                }
                );
        }


        void Start()
        {
            CNBUpdateDataHelper.UpdateGameDay();

            // Runs before the Init calls below, so GiftConfigCache already holds the disk copy
            // while they run.
            CheckDiskRemoteConfig();

            DontDestroyOnLoad(this);
            GameSetup.StartSetup();
            GameSetup.WillIntoMainScene = WillIntoMainScene;
			CNBData.CNBGlobalFunctionSwitchManager.Instance.Init();
			//配置类的东西不太可能要手动释放的，暂时直接加载
			CNBData.CNBUpgradeManager.Instance.Init ();

            CNBView.CNBSkinManager.Instance.Init();
			CNBData.CNBSpinDataManager.Instance.Init();
			CNBData.CNBDataMananger.Instance.Init();
            CNBData.CNBTimeLimitAdditionFunctionManager.Instance.Init();
            CNBData.CNBOfflineDataManager.Instance.Init();
            CNBData.CNBDailyFunctionDataManager.Instance.Init();
			CNBUtil.CNBSpriteLoadHelper.Init ();
            ChangeProgress(0.1f);
            // The two requests are not chained. Each callback adds 0.1 whether it succeeds or
            // fails, so the bar still moves when a request fails. Only a successful sync sets the
            // current time and posts ShowDailyReward and ShowDailyTasks.
            Client.SyncTime(
                onSuccess:
                delegate(SyncTimeAPIOutput obj)
                {
                    CNBData.CNBDailyFunctionDataManager.Instance.SetCurrentTime(obj.utc_time);
                    CNBView.CNBSubscribeVIPManager.Instance.SetCurrentTime(obj.utc_time);
                    NotificationCenter.DefaultCenter.PostNotification(this, "ShowDailyReward");
                    NotificationCenter.DefaultCenter.PostNotification(this, "ShowDailyTasks");
                    ChangeProgress(0.1f);
                },
                onFail:
                delegate(NetworkError coder)
                {
                    ChangeProgress(0.1f);
                }
            );

            Client.GetUserData(
                onSuccess:
                delegate(GetUserDataAPIOutput obj)
                {
                    // A null reply still advances progress but leaves StoreUIParamIndex unchanged.
                    if (obj != null)
                    {
                        CNBData.CNBIapStoreManager.Instance.StoreUIParamIndex = obj.store_ui_param_index;
                    }
                    ChangeProgress(0.1f);
                },
                onFail:
                delegate(NetworkError coder)
                {
                    ChangeProgress(0.1f);
                },
                autoUpdateDailyQuestProgress: true);

			CNBEventHelper.Instance.InitEvent ();
        }

		void OnApplicationPause(bool pauseStatus)
		{
			// Saves only when entering pause (true), not when resuming.
			if (pauseStatus) 
			{
				CNBData.CNBPrefsHelper.Instance.SaveToDisk ();
			}
		}

		void OnApplicationQuit()
		{
			CNBData.CNBPrefsHelper.Instance.SaveToDisk ();
		}
	}

}
