/*
 * Runs the level-up result screen. Awake tints the side shades from the current map skin, fills in
 * the score texts, builds the progress bar and plays an entrance tween. The last step of that
 * tween enables the continue and rate buttons. Each press of continue then moves one stage: the
 * optional rate-us panel, then the result bonus view, then closing that view or going through the
 * ad check into ContinueGame. The flags _isQuiting, _hasShowBonus and _startGame carry this
 * progress between the button handler, the bonus view callbacks and OnFingerDown, which hands
 * control back to the game controller. OnDestroy reverses the home containers and the
 * package-shown notification that Awake set up.
 */
using System;
using System.Collections;
using CNBAnimation;
using CNBData;
using CNBEventLgger;
using CNBGame;
using CNBRoot;
using CNBUtil;
using CNBWindow;
using DG.Tweening;
using GiftClient;
using UnityEngine;
using UnityEngine.UI;

namespace CNBView
{
   public class CNBLevelUpView : MonoBehaviour
   {
      [SerializeField]
      private Text tip;
      [SerializeField]
      private Text title;
      [SerializeField]
      private Text curScore;
      [SerializeField]
      private Text bestScore;
      [SerializeField]
      private Image mask;
      [SerializeField]
      private GameObject RateUs;
      [SerializeField]
      private GameObject Tip;
      [SerializeField]
      private GameObject container;
      [SerializeField]
      private GameObject titleBG;
      [SerializeField]
      private GameObject levelBG;
      [SerializeField]
      private GameObject bottomBG;
      [SerializeField]
      private GameObject shadeL;
      [SerializeField]
      private GameObject shadeR;
      [SerializeField]
      private CNBHomeEnterGameHolder _enterGameHolder;
      [SerializeField]
      private Button continueBtn;
      [SerializeField]
      private ParticleSystem levelUpParticle;
      private Sequence tipAnimation;
      private GameObject BottomObj;
      private GameObject TopObj;
      /// <summary>
      /// Coins in x and diamonds in y, as reported by the bonus view's AfterQuit. It stays zero if
      /// that view never quits, and TrackXiCustomLevelUpEvent logs it as the after-game values.
      /// </summary>
      private Vector2 _afterGameCollections = Vector2.zero;

      /// <summary>
      /// Set when the store is opened from the rate-us button. OnApplicationFocus pairs it with
      /// _hasRateUs so the reward is scheduled at most once. The continue handler logs one cancel
      /// event if it is set.
      /// </summary>
      private bool _startRating;
      private bool _hasRateUs;
      private int _rateUsRewardValue;
      private bool _hasLogRateUsCancel;
      [Header("Rate Us")] [SerializeField] private Text RateUsReward;
      [SerializeField]
      private GameObject RateUsActionBtn;

      [Header("CoinAnim")]
      [SerializeField]
      private Transform coinContainer;

      private bool _showEnterGameHolder;
      private bool _startGame = false;
      private bool _hasShowBonus = false;
      /// <summary>
      /// While true, AfterClickContinueBtn ignores presses. It is set when the bonus view opens or
      /// when the close or ad path starts, and cleared by the bonus view's AfterEnter and by
      /// ContinueGame.
      /// </summary>
      private bool _isQuiting;

      private bool _stopPlayAudio;
      CNBGameResultBonusView gameResultView;
      /// <summary>
      /// True only when the remote like-bonus is enabled and the current game level equals its
      /// required level. It decides whether the first continue press opens the rate-us panel.
      /// </summary>
      bool canShowRateUs;
      private void Awake()
      {
         // Both shades take the shadow colour of the skin entry for the current map skin ID.
         shadeL.GetComponent<Image>().color =
            ColorUtil.HexToColor(Singleton<CNBSkinManager>.Instance.MapConditionDic
               [Singleton<CNBDataMananger>.Instance.CurrentMapSkinID].ShadowColor);
         shadeR.GetComponent<Image>().color =
            ColorUtil.HexToColor(Singleton<CNBSkinManager>.Instance.MapConditionDic
               [Singleton<CNBDataMananger>.Instance.CurrentMapSkinID].ShadowColor);
         RateUs.SetActive(false);
         GiftRemoteConfig remoteConfig = Singleton<GiftConfigCache>.Instance.RemoteConfig;
         if (remoteConfig != null)
         {
            GiftBonusConfig.LikeBonusConfig likeBonusConfig = remoteConfig.bonus_config.like_bonus;
            // Rate-us is offered only on the single level named by effect_requirement.level. On
            // any other level canShowRateUs stays false and the panel never appears.
            if (likeBonusConfig != null && likeBonusConfig.enable &&
                MonoSingleton<CNBGameData>.Instance.GameLevel == likeBonusConfig.effect_requirement.level)
            {
               canShowRateUs = true;
               _rateUsRewardValue = likeBonusConfig.reward;
               RateUsReward.text = _rateUsRewardValue.ToString();
               // The button disables itself after one press, so the store is opened once per view.
               // The reward waits for the app to regain focus.
               RateUsActionBtn.GetComponent<Button>().onClick.AddListener(() =>
               {
                  _startRating = true;
                  Singleton<EventLogger>.Instance.LogEvent("dialog_rate_us",
                     "action", "rate");
                  OpenAppStore(Application.identifier);
                  RateUsActionBtn.GetComponent<Button>().interactable = false;
               });
               // When the rate-us panel finishes its dismiss animation, this runs the same
               // bonus-view flow as AfterClickContinueBtn, if the controller allows it. Setting
               // _hasShowBonus here makes the next continue press close that view instead of
               // opening a second one.
               RateUs.GetComponent<CNBWindowBase>().AfterDismissAnim = () =>
               {
                  if (MonoSingleton<CNBGameController>.Instance.CanShowGameResultBonus())
                  {
                     _isQuiting = true;
                     _hasShowBonus = true;
                     GameObject gameResultViewObj =
                        WindowManager.ShowView("CNBGameResultBonusView");
                     gameResultView =
                        gameResultViewObj.GetComponent<CNBGameResultBonusView>();
                     BottomObj =
                        WindowManager.ShowView("HomeView/CNBMainBottomContainer");
                     TopObj = WindowManager.ShowView("HomeView/TopContainer");
                     gameResultView.SetBonusFrom(CNBGameResultBonusView
                        .BonusFromType.LevelUp);
                     gameResultView.AfterEnter = () =>
                     {
                        _isQuiting = false;
                     };
                     gameResultView.AfterQuit = (hasCollect, afterGameCollections) =>
                     {
                        _afterGameCollections = afterGameCollections;
                        // Without a collect, an upgrade-ad check runs and its callback plays the
                        // transition mask into ContinueGame. With a collect, the home containers
                        // dismiss and the tip shows again, so the player presses continue once
                        // more.
                        if (!hasCollect)
                        {
                           Singleton<CNBADShowManager>.Instance.CheckUpgradeAd(() =>
                              {
                                 MonoSingleton<CNBTransitionMask>.Instance.PlayOnce(
                                    ContinueGame);
                              }
                           );
                        }
                        else
                        {
                           BottomObj.GetComponent<CNBInOutAnim>().Dismiss();
                           TopObj.GetComponent<CNBMainTopContainer>().Dismiss();
                           mask.DOFade(0, 0).SetUpdate(true);
                           Tip.gameObject.SetActive(true);
                        }
                     };
                     _isQuiting = false;
                  }
               };
            }
         }
         // Both buttons stay disabled until the entrance sequence's final callback, so no stage
         // can start in the middle of the animation.
         continueBtn.interactable = false;
         RateUsActionBtn.GetComponent<Button>().interactable = false;
         RefreshScoreUI();
         // The progress bar is created under levelBG and told about the level-up now. It moves
         // only in the sequence's closing callback.
         GameObject process = Instantiate(
            AssetUtils.GetView("ResultProcess/CNBResultProcess"),
            levelBG.transform);
         process.GetComponent<CNBResultProcess>().OnLevelUp();
         // From() makes each shade grow from scale 0 to its current scale over 0.6s.
         // SetUpdate(true) runs the tween on unscaled time, so it plays even when timeScale is 0.
         Sequence bgAniamtion = DOTween.Sequence().Append(shadeL.transform
                  .DOScale(0, 0.6f)
                  .From())
            .Insert(0, shadeR.transform.DOScale(0, 0.6f).From())
            .SetUpdate(true);
         // Timeline: after 0.1s the container moves from local y 1920 to its current position,
         // ending at 0.6s. titleBG then bounces 25 up and back, ending at 0.9s, with a 1-degree
         // tilt. levelBG bounces and tilts from 0.5s to 0.8s, bottomBG drops 70 at 0.55s, and the
         // sound starts at 0.5s. The bounce targets use positions read when the sequence is built.
         Sequence titleCollectAnimation = DOTween.Sequence().AppendInterval(0.1f).Append(container.transform.DOLocalMoveY(1920f, 0.5f).From()
               .SetEase(Ease.InQuart)).Append(
               titleBG.transform.DOLocalMoveY(titleBG.transform.localPosition.y + 25, 0.15f).SetEase(Ease.OutQuart))
            .Append(
               titleBG.transform.DOLocalMoveY(titleBG.transform.localPosition.y, 0.15f)
                  .SetEase(Ease.InQuart))
            .Insert(0.6f, titleBG.transform.DOLocalRotate(new Vector3(0, 0, 1), 0.15f).SetEase(Ease.OutQuart))
            .Insert(
               0.75f, titleBG.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.15f).SetEase(Ease.InQuart))
            .Insert(
               0.50f, levelBG.transform.DOLocalMoveY(levelBG.transform.localPosition.y + 25, 0.15f)
                  .SetEase(Ease.OutQuart))
            .Insert(
               0.65f, levelBG.transform.DOLocalMoveY(levelBG.transform.localPosition.y, 0.15f)
                  .SetEase(Ease.InQuart))
            .Insert(0.50f, levelBG.transform.DOLocalRotate(new Vector3(0, 0, 1), 0.15f).SetEase(Ease.OutQuart))
            .Insert(
               0.65f, levelBG.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.15f).SetEase(Ease.InQuart))
            .Insert(
               0.55f,
               bottomBG.transform.DOLocalMoveY(bottomBG.transform.localPosition.y - 70, 0.05f))
            .InsertCallback(0.5f, () =>
            {
               HQSound.PlaySound("CNBLevelUpAudio");
            }).SetUpdate(true)
            .AppendCallback(() =>
            {
               levelUpParticle.Play();
               continueBtn.interactable = true;
               RateUsActionBtn.GetComponent<Button>().interactable = true;
               process.GetComponent<CNBResultProcess>()
                  .MoveProcessWhenLevelUp();
            });

         // Tells listeners to show the user package. OnDestroy posts the matching false.
         Hashtable showData = new Hashtable();
         showData.Add("isShow", true);
         NotificationCenter.DefaultCenter.PostNotification(this,
            CNBGameNotificationConst.OnUserPackageShowStateChange, showData);
      }

      /// <summary>
      /// Opens the Android market details page for the given package identifier, which here is the
      /// running app's own.
      /// </summary>
      public static void OpenAppStore(string appID)
      {
         Application.OpenURL("market://details?id=" + appID);
      }

      /// <summary>
      /// Regaining focus after the store was opened counts as a finished rating. _hasRateUs makes
      /// sure CollectRateUsReward is scheduled only once, 0.5s later, through Invoke by method
      /// name.
      /// </summary>
      private void OnApplicationFocus(bool hasFocus)
      {
         if (_startRating && hasFocus && !_hasRateUs)
         {
            _hasRateUs = true;
            Invoke("CollectRateUsReward", 0.5f);
         }
      }

      /// <summary>
      /// Flies coin particles from coinContainer to the package coin icon. After another 0.5s it
      /// dismisses the rate-us panel and adds _rateUsRewardValue to the coin total. The dismiss
      /// fires the AfterDismissAnim handler set in Awake.
      /// </summary>
      private void CollectRateUsReward()
      {
         CNBCoinAnimationUtil.BlastParticleEffect(coinContainer,
            MonoSingleton<CNBUserPackage>.Instance
               .GetIcon(CNBUserPackage.PackageType.Coin).transform,
            () =>
            {
               StartCoroutine(CNBUtil.CNBCoroutineUtil.DelayAction(0.5f,
                  () =>
                  {
                     MonoSingleton<CNBUserPackage>.Instance.CoinScaleAnimation();
                     RateUs.GetComponent<CNBWindowBase>().Dismiss();
                     MonoSingleton<CNBUserPackage>.Instance.CoinScaleAnimation();
                     Singleton<CNBDataMananger>.Instance.Coin +=
                        _rateUsRewardValue;
                  }));
            }, CNBUtil.AnimationType.coin);
      }


      private void Start()
      {
         Singleton<EventLogger>.Instance.LogEvent("dialog_level_up",
            "action", "show");
         // The added detector targets this object, which defines OnFingerDown.
         gameObject.AddComponent<FingerDownDetector>().MessageTarget = gameObject;
         continueBtn.onClick.AddListener(AfterClickContinueBtn);
         // Shows GameLevel minus one, e.g. GameLevel 5 gives LEVEL 4 CLEARED!.
         title.text = string.Format("LEVEL {0} CLEARED!",
            MonoSingleton<CNBGameData>.Instance.GameLevel - 1);
         // Each loop waits 1.5s, then rocks the tip between -6 and 6 degrees for 0.74s and returns
         // it to zero. SetLoops(-1) repeats forever, so OnDestroy must kill it.
         tipAnimation = DOTween.Sequence().AppendInterval(1.5f)
            .Append(this.tip.transform.DORotate(Vector3.forward * -6, 0.1f))
            .Append(this.tip.transform.DORotate(Vector3.forward * 6, 0.18f))
            .Append(this.tip.transform.DORotate(Vector3.forward * -6, 0.18f))
            .Append(this.tip.transform.DORotate(Vector3.forward * 6, 0.18f))
            .Append(this.tip.transform.DORotate(Vector3.zero, 0.1f))
            .SetEase(Ease.Linear).SetLoops(-1);
      }

      private void RefreshScoreUI()
      {
         // The score is converted to int first, and that value is written to the best score and
         // the daily score only when it is strictly higher. An equal score shows the stored best.
         int score = Convert.ToInt32(MonoSingleton<CNBGameController>.Instance.CurScore);
         this.curScore.text = score.ToString();
         if (score > MonoSingleton<CNBGameData>.Instance.BestScore)
         {
            MonoSingleton<CNBGameData>.Instance.BestScore =
               Convert.ToInt32(score);
            this.bestScore.text = "New Record!";
         }
         else
         {
            this.bestScore.text =
               "Best Score: " + MonoSingleton<CNBGameData>.Instance.BestScore;
         }

         if (score > MonoSingleton<CNBDailyFunctionDataManager>.Instance.DailyScore)
         {
            MonoSingleton<CNBDailyFunctionDataManager>.Instance.DailyScore = score;
         }
      }

      /// <summary>
      /// Each press moves one stage, checked in order. First the rate-us panel, if allowed and not
      /// active. Otherwise the bonus view, if not open, not yet shown and allowed. Otherwise the
      /// open bonus view is closed after logging. Otherwise the ad check leads to ContinueGame.
      /// </summary>
      void AfterClickContinueBtn()
      {
         if (_isQuiting)
         {
            return;
         }

         HQSound.StopAudio("CNBLevelUpAudio");
         Singleton<EventLogger>.Instance.LogEvent("dialog_level_up",
            "action", "continue");
         // The cancel event is logged on the first continue press after the store was opened, and
         // never again.
         if (_startRating && !_hasLogRateUsCancel)
         {
            _hasLogRateUsCancel = true;
            Singleton<EventLogger>.Instance.LogEvent("dialog_rate_us",
               "action", "cancel");
         }

         // While the panel is active this branch is skipped, and the press falls through to the
         // bonus stages.
         if (canShowRateUs && !RateUs.activeSelf)
         {
            this.tip.gameObject.SetActive(false);
            mask.DOFade(0.8f, 0.34f).SetUpdate(true);
            RateUs.SetActive(true);
            return;
         }
         // _hasShowBonus stops the bonus view from opening a second time, including after the
         // rate-us dismiss handler opened it.
         if (!WindowManager.GetView("CNBGameResultBonusView") && !_hasShowBonus &&
             MonoSingleton<CNBGameController>.Instance.CanShowGameResultBonus())
         {
            this.tip.gameObject.SetActive(false);
            _isQuiting = true;
            _hasShowBonus = true;
            mask.DOFade(0.8f, 0.34f).SetUpdate(true);
            GameObject gameResultViewObj =
               WindowManager.ShowView("CNBGameResultBonusView");
            gameResultView =
               gameResultViewObj.GetComponent<CNBGameResultBonusView>();
            BottomObj =
               WindowManager.ShowView("HomeView/CNBMainBottomContainer");
            TopObj = WindowManager.ShowView("HomeView/TopContainer");
            gameResultView.SetBonusFrom(CNBGameResultBonusView.BonusFromType
               .LevelUp);
            gameResultView.AfterEnter = () =>
            {
               _isQuiting = false;
            };
            gameResultView.AfterQuit = (hasCollect, afterGameCollections) =>
            {
               _afterGameCollections = afterGameCollections;
               if (!hasCollect)
               {
                  Singleton<CNBADShowManager>.Instance.CheckUpgradeAd(() =>
                     {
                        MonoSingleton<CNBTransitionMask>.Instance.PlayOnce(
                           ContinueGame);
                     }
                  );
               }
               else
               {
                  BottomObj.GetComponent<CNBInOutAnim>().Dismiss();
                  TopObj.GetComponent<CNBMainTopContainer>().Dismiss();
                  mask.DOFade(0, 0).SetUpdate(true);
                  Tip.gameObject.SetActive(true);
               }
            };
         }
         else if (_hasShowBonus &&
                  WindowManager.GetView("CNBGameResultBonusView"))
         {
            _isQuiting = true;
            TrackXiCustomLevelUpEvent();
            gameResultView.Close();
         }
         else
         {
            // No bonus to show: further presses are locked, and the ad check leads straight to
            // ContinueGame.
            _isQuiting = true;
            Singleton<CNBADShowManager>.Instance.CheckUpgradeAd(()=>
               {
                  MonoSingleton<CNBTransitionMask>.Instance.PlayOnce(ContinueGame);
               }
            );
         }
      }

      /// <summary>
      /// Reports progress 100 with the controller's in-game coins and diamonds and the truncated
      /// after-game values. For example, _afterGameCollections (12.7, 3) gives after_game_coins
      /// "12" and after_game_diamonds "3".
      /// </summary>
      void TrackXiCustomLevelUpEvent()
      {
         var inGameCoins = MonoSingleton<CNBGameController>.Instance.CurCoin;
         var inGameDiamonds = 
            MonoSingleton<CNBGameController>.Instance.CurDiamond;
         CNBEventLgger.CNBGainCollectionModel
            gainCollectionModel = new CNBEventLgger
               .CNBGainCollectionModel()
            {
               in_game_coins = inGameCoins.ToString(),
               in_game_diamonds = inGameDiamonds.ToString(),
               after_game_coins = ((Int32) _afterGameCollections.x).ToString(),
               after_game_diamonds = ((Int32) _afterGameCollections.y).ToString(),
               progress = 100.ToString()
            };
         Singleton<CNBEventLgger.CNBXiCustionTrackHelper>.Instance.TrackEndLevel(
            CNBEventLgger.CNBGameType.normal, gainCollectionModel);
      }

      /// <summary>
      /// BottomObj and TopObj are set only when the bonus view was opened.
      /// </summary>
      private void ContinueGame()
      {
         // Hides the level-up decorations and sets _startGame, which unlocks OnFingerDown. The
         // enter-game hint slides in 5s later through ShowEnterGameHolder, invoked by name.
         _isQuiting = false;
         shadeL.SetActive(false);
         shadeR.SetActive(false);
         container.SetActive(false);
         mask.DOFade(0, 0.34f).SetUpdate(true);
         BottomObj?.GetComponent<CNBInOutAnim>().Dismiss();
         TopObj?.GetComponent<CNBMainTopContainer>().Dismiss();
         Destroy(levelUpParticle.gameObject);
         this.tip.gameObject.SetActive(false);
         _startGame = true;
         NotificationCenter.DefaultCenter.PostNotification(this,
            CNBGameNotificationConst.OnCompleteLevel);
         // With PopodinoModeEnable on, the brick launcher is initialised here.
         if (Singleton<CNBPopodinoModeManager>.Instance.PopodinoModeEnable)
         {
            MonoSingleton<CNBBrickLauncher>.Instance.Init();
         }

         Invoke("ShowEnterGameHolder", 5);
      }

      private void OnDestroy()
      {
         // Kills the endless tip loop and closes both home containers whether or not this view
         // opened them. It then posts isShow false to undo Awake's notification.
         tipAnimation.Kill();
         WindowManager.CloseView("HomeView/CNBMainBottomContainer");
         WindowManager.CloseView("HomeView/TopContainer");
         Hashtable showData = new Hashtable();
         showData.Add("isShow", false);
         NotificationCenter.DefaultCenter.PostNotification(this,
            CNBGameNotificationConst.OnUserPackageShowStateChange, showData);
      }

      private void ShowEnterGameHolder()
      {
         // Sets _showEnterGameHolder so the next finger-down first slides the holder away. The
         // holder itself nudges 50 to the right and settles at 0.
         _showEnterGameHolder = true;
         _enterGameHolder.StartAinm();
         DOTween.Sequence().Append(
               _enterGameHolder.gameObject.transform.DOLocalMoveX(50, 0.15f))
            .Append(_enterGameHolder.transform.DOLocalMoveX(0, 0.05f))
            .SetEase(Ease.OutCirc).SetUpdate(true);
      }

      private void RealGame()
      {
         // Closes this view and lets the controller resume play after the level-up.
         WindowManager.CloseView("CNBLevelUpView");
         MonoSingleton<CNBGameController>.Instance.GameContinueAfterLevelUpGrade();
      }

      /// <summary>
      /// Acts only after ContinueGame has set _startGame and while the controller status is
      /// UpGrade. It moves the gun carriage to the touch x, closes this view and forwards the same
      /// event to the bullet launcher. When the holder is showing, this happens after it slides to
      /// x 1080, and the status is checked at that moment.
      /// </summary>
      public void OnFingerDown(FingerDownEvent downEvent)
      {
         if (_showEnterGameHolder)
         {
            DOTween.Sequence().Append(
                  _enterGameHolder.gameObject.transform.DOLocalMoveX(-50, 0.15f))
               .Append(_enterGameHolder.transform.DOLocalMoveX(1080f, 0.05f))
               .SetEase(Ease.OutCirc).SetUpdate(true)
               .OnComplete(() =>
               {
                  _enterGameHolder.gameObject.SetActive(false);
                  if (MonoSingleton<CNBGameController>.Instance.CurGameStatus ==
                      CNBGameStatus.UpGrade && _startGame)
                  {
                     var point = downEvent.Finger.Position;
                     MonoSingleton<CNBGunCarriage>.Instance
                        .MoveGunCarriage(point.x, true, false, false);
                     RealGame();
                     MonoSingleton<CNBBulletLauncher>.Instance
                        .OnFingerDown(downEvent);
                  }
               });
         }
         else
         {
            if (MonoSingleton<CNBGameController>.Instance.CurGameStatus ==
                CNBGameStatus.UpGrade && _startGame)
            {
               var point = downEvent.Finger.Position;
               MonoSingleton<CNBGunCarriage>.Instance
                  .MoveGunCarriage(point.x, true, false, false);
               RealGame();
               MonoSingleton<CNBBulletLauncher>.Instance
                  .OnFingerDown(downEvent);
            }
         }
      }
   }
}
