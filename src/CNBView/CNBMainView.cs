/*
 * Controls the home screen. Awake announces the return to the main UI. Start builds the bottom
 * container and queues pending pop-ups before opening them, and EnterGame tears the screen down
 * and starts a game. While the screen is open, it watches fire-speed upgrades to offer newly ready
 * skins. Each frame it also sets the background music volume from the two window layers found in
 * Start.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using CNBAnimation;
using CNBData;
using CNBGame;
using CNBUtil;

namespace CNBView
{
    // 游戏首页View
    public class CNBMainView : MonoBehaviour
    {
        /// <summary>
        /// Created in Start rather than assigned in the editor, so EnterGame relies on Start having
        /// run.
        /// </summary>
        private GameObject bottomObj;
        
        [SerializeField]
        private Transform topObj;
        
        [SerializeField]
        private Transform midObj;

        private Transform windowNormal;

        private Transform window5;

        public void EnterGame()
        {
            // 隐藏礼包入口
            var userPackageData = new System.Collections.Hashtable();
            userPackageData.Add("isShow", false);
            NotificationCenter.DefaultCenter.PostNotification(this,
                CNBGameNotificationConst.OnUserPackageShowStateChange, userPackageData);

            // 日志
            EventLogger.Instance.LogEvent("main_scene", "click", "start_area");

            if (!CNBDataMananger.Instance.HasShowGuide)
            {
                EventLogger.Instance.OnFinishGameLevel("swipe_to_shoot");
                // The first game start finishes the swipe_to_shoot logging step begun in Start and
                // sets the flag, so neither log repeats.
                CNBDataMananger.Instance.HasShowGuide = true;
            }

            CNBGameController.Instance.GameStart();
            
            
            // 隐藏UI
            bottomObj.gameObject.GetComponent<CNBInOutAnim>().Dismiss();
            topObj.gameObject.GetComponent<CNBMainTopContainer>().Dismiss();
            midObj.gameObject.GetComponent<CNBMainMidContainer>().Dismiss();
            StartCoroutine(Enter());
        }

        /// <summary>
        /// Real-time waits keep the hand-over timed even if the time scale changes. The score view
        /// appears 0.4 s after the dismiss animations start, and the home view closes 0.5 s after
        /// that.
        /// </summary>
        private IEnumerator Enter()
        {
            yield return new WaitForSecondsRealtime(0.4f);
            // 游戏内计分界面
            WindowManager.ShowView("CNBScoreView", WindowLevel.Max);
            yield return new WaitForSecondsRealtime(0.5f);
            
            WindowManager.CloseView("HomeView/CNBHomeView");
        }

        void Awake()
        {
            NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnBackToMainUI);

            CNBDataMananger.Instance.EnterMainViewTimes++;
        }


        void Start()
        {
            if (!CNBDataMananger.Instance.HasShowGuide)
            {
                EventLogger.Instance.OnStartGameLevel("swipe_to_shoot");
            }

            bottomObj = Instantiate(AssetUtils.GetView("HomeView/CNBMainBottomContainer"), gameObject.transform);

            // 初始化时，不播放转盘结束动画
            midObj.gameObject.GetComponent<CNBMainMidContainer>().CheckSpinShow(false);

            // 轮盘奖励准备好，但是没有领取，弹窗提示玩家去领转盘
            var spinIsReady = CNBSpinDataManager.Instance.SpinIsReady();
            if (spinIsReady && !CNBGameData.Instance.HasShowSpinGuide)
            {
                CNBMainViewWindowQueue.Instance.EnQueue(WindowType.SpinGuide);
            }

            // 检查炮台解锁弹窗
            if (CNBDataMananger.Instance.Diamond > 0 && !CNBGameData.Instance.HasShowCannonGuide)
            {
                CNBMainViewWindowQueue.Instance.EnQueue(WindowType.CannonGuide);
            }

            // 检查皮肤解锁弹窗
            if (CNBSkinManager.Instance.ReadyUnlockSkinDic.Count > 0)
            {
                // One UnlockMap entry is queued per ready skin, so three ready skins queue three
                // windows.
                for (int i = 0; i < CNBSkinManager.Instance.ReadyUnlockSkinDic.Count; i++)
                {
                    CNBMainViewWindowQueue.Instance.EnQueue(WindowType.UnlockMap);
                }
            }

            // 离线奖励
            if (CNBOfflineDataManager.Instance.HasOfflineCoins())
            {
                CNBMainViewWindowQueue.Instance.EnQueue(WindowType.OfflineBonus);
            }

            // Called once every check above has enqueued its windows.
            CNBMainViewWindowQueue.Instance.OpenViewInQueue();

            // 升级炮弹速度监听
            CNBGameData.Instance.OnFireSpeedChange += CheckSkinCondition;
            
            // 新手引导期间隐藏炮台
            if (CNBGameData.Instance.GameLevel == 1 && CNBGameData.Instance.GameGuideTimes == 0)
            {
                bottomObj.SetActive(false);
            }
            else
            {
                bottomObj.SetActive(true);
            }
            
            // 默认展示
            var hide = new System.Collections.Hashtable();
            hide.Add("HideCoinsAdd", true);
            hide.Add("DiamondAddStatu",true);
            hide.Add("WithAnim",true);
            NotificationCenter.DefaultCenter.PostNotification(this,
                CNBGameNotificationConst.OnUserPackageShowStateChange, hide);

            // Update reads these two transforms every frame, so both objects must exist when Start
            // runs.
            windowNormal = GameObject.Find("Window(Normal)").transform;
            window5 = GameObject.Find("Window(5)").transform;
        }

        private void Update()
        {
            // Music plays at 0.6 only when Window(Normal) holds exactly two children and Window(5)
            // holds none; any other count drops it to 0.2.
            if (windowNormal.childCount == 2 && window5.childCount == 0)
            {
                HQSound.SetSingleAudioVolume("CNBMainBgAudio", 0.6f); 
            }
            else
            {
                HQSound.SetSingleAudioVolume("CNBMainBgAudio", 0.2f);
            }
        }

        void OnDestroy()
        {
            // Matches the subscription in Start, so the shared game data no longer calls into this
            // destroyed view.
            CNBGameData.Instance.OnFireSpeedChange -= CheckSkinCondition;
            
            HQSound.StopAudio("CNBMainBgAudio");
        }

        private void CheckSkinCondition()
        {
            if (CNBSkinManager.Instance.ReadyUnlockSkinDic.Count > 0)
            {
                // On each fire-speed change, only the first value of the ready-skin dictionary is
                // passed to the unlock view.
                var skinDic = CNBSkinManager.Instance.ReadyUnlockSkinDic.Values.First();
                var newMapHudView = WindowManager.ShowView("CNBUnlockMapView", WindowLevel.Max);
                newMapHudView.GetComponent<CNBUnlockMapView>().initData(skinDic);
            }
        }
    }
}
