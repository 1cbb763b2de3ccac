/*
 * Runs the game's single play session as a state machine over CNBGameStatus and coordinates the
 * launchers, gun carriage, sound, analytics and notifications around each transition. LoadGame
 * must run first: it builds the view, picks the game mode and subscribes to the pool's despawn
 * events for bricks. A start or continue sets the status to Gaming, resets data and starts the
 * brick launcher. Each brick despawned while Gaming or Guide either splits into two smaller bricks
 * or, at the smallest size, drops a coin or tool and advances level progress. When progress
 * reaches the launcher's MaxSmallBrickCount the level is raised, and GameOver chooses between
 * offering a revival and ending the run.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CNBData;
using CNBView;
using CNBEventLgger;
using CNBUtil;
using CNBWindow;

namespace CNBGame
{

    public class CNBGameController : MonoSingleton<CNBGameController>
    {

        public CNBGameMode CurGameMode;

        public event Action<CNBGameStatus, CNBGameStatus> OnGameStatusChange;

        /// <summary>
        /// Eight consecutive values, 8 through 15. They are static readonly rather than const, so
        /// they are read at runtime and cannot be used as switch case labels.
        /// </summary>
        public readonly static int CNBBulletLayer = 8;
        public readonly static int CNBBrickLayer = 9;
        public readonly static int CNBBorderLayer =10;
        public readonly static int CNBCollectionLayer = 11;
        public readonly static int CNBGunCarriageLayer = 12;
        public readonly static int CNBIsolateLayer = 13;
        public readonly static int CNBBrickInitialLayer = 14;
        public readonly static int CNBGunCarriageInvincibleLayer = 15;

        /// <summary>
        /// Key of the userInfo Hashtable posted with OnGameContinue; its value is the number of
        /// revivals already used in this run.
        /// </summary>
        public const string CNBRevivalTimes = "CNBRevivalTimes";

        private CNBGameStatus _curGameStatus;
        /// <summary>
        /// The setter ignores assignments of the current value, so a repeated GamePause fires
        /// nothing and leaves the audio untouched. On a real change, OnGameStatusChange receives
        /// (old, new) before the field is updated, so a handler that reads CurGameStatus still sees
        /// the old value. OnCurStatuChange runs afterwards with the new value.
        /// </summary>
        public CNBGameStatus CurGameStatus
        {
            get 
            { 
                return _curGameStatus; 
            }
            set
            {
                if (_curGameStatus != value)
                {
                    if (OnGameStatusChange != null)
                    {
                        OnGameStatusChange(_curGameStatus, value);
                    }
                    _curGameStatus = value;
                    OnCurStatuChange(value);
                }
            }
        }

        [HideInInspector]
        public float CurScore;
        [HideInInspector]
        public int CurDiamond;

        /// <summary>
        /// Fraction of the level completed. Each smallest brick destroyed adds 1 /
        /// MaxSmallBrickCount, so with a maximum of 20 each crash adds 0.05.
        /// </summary>
        [HideInInspector]
        public float CurUpGradeProcess;
        /// <summary>
        /// Integer twin of CurUpGradeProcess. The level-up check compares this count, so float
        /// rounding in the fraction cannot delay or skip a level up.
        /// </summary>
        private int _curUpGradeProcessBrickCount;

        /// <summary>
        /// Revivals used in the current run. ResetGameData clears it, but
        /// GameContinueAfterLevelUpGrade does not, so the count carries across levels within one
        /// run.
        /// </summary>
        private int _curRevivalTimes;
        /// <summary>
        /// Level ups since the last ResetGame. CanShowGameResultBonus reads it, and only ResetGame
        /// clears it.
        /// </summary>
        private int _curLevelUpTimes;

        /// <summary>
        /// Coins collected in the current level. Game start and continuing after a level up both
        /// reset it, while _curGameCoin is reset only at game start.
        /// </summary>
        private int _curLevelCoin;
        public int CurCoin
        {
            get
            {
                return _curLevelCoin;
            }
        }

        private int _curGameCoin;

        /// <summary>
        /// Brick that ended the run, stored by GotoGameOverUI so that GameContinue can remove it or
        /// restore its colour after a revival.
        /// </summary>
        private CNBBrick _curColliderBrick;

        public Action WhenAddCoin;

        //音效
        private const float GamingBgAudioVolume = 0.6f;
        private const float GamingBgReduceVolume = 0.2f;
        public const float MainBgAudioVolume = 0.6f;
        public const float MainBgReduceVolume = 0.2f;

        /// <summary>
        /// A subscriber who still has daily VIP revivals left gets the VIP per-game limit; everyone
        /// else gets the default limit.
        /// </summary>
        private int MaxGameRevivalTimes
        {
            get
            {
                if (CNBSubscribeVIPManager.Instance.IsSubscribing && CNBSubscribeVIPManager.Instance.vipDailyRevivalTimes > 0)
                {
                    return CNBSubscribeVIPManager.Instance.vipEachGameRevivalTimes;
                }
                return CNBGameDataSetting.MaxGameRevivalTimes;
            }
        }
        private void Awake()
        {
            // Stores this component as the singleton instance during Awake, so it is set before
            // any Start method runs.
            instance = this;
        }

        /// <summary>
        /// Builds the game view as a child, routes camera shake into this object's position, picks
        /// Popodino or Normal mode, and subscribes to brick despawns. RegisterEvent only sees the
        /// pool bins that exist at this point.
        /// </summary>
        public void LoadGame()
        {
            AssetUtils.AddViewByPrefab(AssetUtils.GetView("CNBGameView", null, true), gameObject, -1);
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.OnShakePositionChanged = OnShakePositionChanged;

            CurGameMode = CNBPopodinoModeManager.Instance.PopodinoModeEnable ? CNBGameMode.Popodino : CNBGameMode.Normal;

            CNBBrickLauncher.Instance.InitGameMode();
            RegisterEvent();

            HQSound.PlayMusic("CNBMainBgAudio", MainBgAudioVolume, true);
        }

        private void OnDestroy()
        {
            RemoveEvent();
        }

        /// <summary>
        /// Casts transform to RectTransform, so the controller's object needs a RectTransform or
        /// the cast throws InvalidCastException.
        /// </summary>
        private void OnShakePositionChanged(Vector2 position)
        {
            ((RectTransform)transform).anchoredPosition = position;
        }

        /// <summary>
        /// Ignored while Gaming. The status becomes Idle before ClearScene, so bricks despawned by
        /// the clear fail the Gaming/Guide check in BinOnDespawnedEvent and neither split nor
        /// score. In Popodino mode the brick launcher is reinitialised here; in Normal mode this
        /// happens in ResetGameData on the next start. Resetting timeScale undoes the freeze from
        /// GotoGameOverUI.
        /// </summary>
        public void ResetGame()
        {
            if (CurGameStatus != CNBGameStatus.Gaming)
            {
                HQSound.PlayMusic("CNBMainBgAudio", MainBgAudioVolume, true);
                CurGameStatus = CNBGameStatus.Idle;
                
                CNBBrickLauncher.Instance.ClearScene();
                if (CNBPopodinoModeManager.Instance.PopodinoModeEnable)
                {
                    CNBBrickLauncher.Instance.Init();
                }
                CNBGunCarriage.Instance.Init();
                CNBGunCarriage.Instance.MoveGunCarriage(0, false, true, false);
                CNBGunCarriage.Instance.ResetWheelRotation();
                Time.timeScale = 1;
                _curLevelUpTimes = 0;
            }
        }

        /// <summary>
        /// Setting Gaming first lets OnCurStatuChange start the gaming music and countdowns. Only
        /// then are the data reset and the bricks launched. Tracking, analytics and play counters
        /// are deferred by 0.5, 0.6 and 0.1 seconds respectively.
        /// </summary>
        internal void GameStart()
        {
            if (CurGameStatus != CNBGameStatus.Gaming)
            {
                HQSound.StopAudio("CNBMainBgAudio");
                CurGameStatus = CNBGameStatus.Gaming;
                StartCoroutine(DelayInvokeUtils.DelayToInvokeDo(() =>
                {
                    CNBXiCustionTrackHelper.Instance.TrackStartLevel(CNBGameType.normal);
                }, 0.5f));
                StartCoroutine(DelayInvokeUtils.DelayToInvokeDo(() =>
                {
                    EventLogger.Instance.LogEvent("play_game", "action", "start");
                    EventLogger.Instance.OnStartGameLevel("cnb_level_" + CNBGameData.Instance.GameLevel);
                    EventLogger.Instance.LogEvent("play_game_details", "background", CNBDataMananger.Instance.CurrentMapSkinID.ToString());
                    EventLogger.Instance.LogEvent("play_game_details", "cannon", CNBDataMananger.Instance.CurrentCannonSkinID.ToString());
                    EventLogger.Instance.LogEvent("play_game_details", "bullet", CNBDataMananger.Instance.CurrentBulletSkinID.ToString());
                }, 0.6f));
                StartCoroutine(DelayInvokeUtils.DelayToInvokeDo(() =>
                {
                    CNBDataMananger.Instance.PlayGames++;
                    CNBDataMananger.Instance.CurDayPlayGames++;
                    CNBDailyFunctionDataManager.Instance.DailyPlayTimes++;
                }, 0.1f));

                Time.timeScale = 1;
                ResetGameData();
                CNBBrickLauncher.Instance.StartLaunch();

                NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnGameStart);
            }
        }

        /// <summary>
        /// Revival path. Clears the bullets, makes the carriage invincible and deals with the brick
        /// that caused the death. In Popodino mode that brick loses its Rigidbody2D and goes back
        /// to the pool; otherwise it only gets its normal colour back. Because the status is
        /// already Gaming by then, a brick whose bin was subscribed in RegisterEvent is handled by
        /// BinOnDespawnedEvent as if it had been blasted.
        /// </summary>
        internal void GameContinue()
        {
            if (CurGameStatus != CNBGameStatus.Gaming)
            {
                CurGameStatus = CNBGameStatus.Gaming;
                EventLogger.Instance.LogEvent("video_revive", "action", "revive");
                EventLogger.Instance.OnGameUse("video_revive", 1, 0);
                _curRevivalTimes++;
                Time.timeScale = 1;
                CNBBulletLauncher.Instance.Init();
                CNBGunCarriage.Instance.Invincible();
                if (_curColliderBrick != null)
                {
                    if (CNBPopodinoModeManager.Instance.PopodinoModeEnable)
                    {
                        var rigidbody = _curColliderBrick.gameObject.GetComponent<Rigidbody2D>();
                        if (rigidbody != null)
                        {
                            Destroy(rigidbody);
                        }
                        TrashMan.despawn(_curColliderBrick.gameObject);
                    }
                    else
                    {
                        _curColliderBrick.ChangeNumberColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, true);
                    }
                }
                CNBBrickLauncher.Instance.ReStartLaunch();
            }
        }

        /// <summary>
        /// Resumes play on the next level. It reinitialises the same systems as ResetGameData, but
        /// keeps the score, the run's coin total and the revival count; only the level's coins and
        /// progress are cleared. ChangeUpGradeProcess(0) just posts the progress notification so
        /// the UI shows zero.
        /// </summary>
        internal void GameContinueAfterLevelUpGrade()
        {
            if (CurGameStatus != CNBGameStatus.Gaming)
            {
                CurGameStatus = CNBGameStatus.Gaming;

                EventLogger.Instance.OnStartGameLevel("cnb_level_" + CNBGameData.Instance.GameLevel);
                CNBXiCustionTrackHelper.Instance.TrackStartLevel(CNBGameType.normal);

                Time.timeScale = 1;
                CNBGameDataSetting.PreLoadDataStartLevel();
                CNBGunCarriage.Instance.Init();
                if (!CNBPopodinoModeManager.Instance.PopodinoModeEnable)
                {
                    CNBBrickLauncher.Instance.Init();
                }
                CNBBulletLauncher.Instance.Init();
                CNBGameCoinCollectionLauncher.Instance.Init();
                CNBGameToolsLauncher.Instance.Init();
                CNBBrickLauncher.Instance.StartLaunch();

                _curLevelCoin = 0;
                CurUpGradeProcess = 0;
                _curUpGradeProcessBrickCount = 0;
                ChangeUpGradeProcess(0);
            }
        }

        /// <summary>
        /// Changes only the status. OnCurStatuChange stops the countdowns and lowers the music, but
        /// timeScale is left as it is.
        /// </summary>
        internal void GamePause()
        {
            CurGameStatus = CNBGameStatus.Wait;
        }

        internal void GameResume()
        {
            CurGameStatus = CNBGameStatus.Gaming;
        }

        /// <summary>
        /// A revival is offered only if it is allowed, the per-run limit is not used up, and either
        /// a rewarded video is ready or the player has enough diamonds. For example, with a limit
        /// of 1, the second death finds _curRevivalTimes at 1 and ends the run. A revival waits in
        /// Wait status; ending the run sets GameOver and counts a level failure.
        /// </summary>
        internal void GameOver(bool needRevival = true, CNBBrick colliderBrick = null)
        {
            if (colliderBrick != null)
            {
                EventLogger.Instance.LogEvent("play_game", "action", "die");
            }
            if (needRevival && _curRevivalTimes < MaxGameRevivalTimes && (GiftVideoAds.GiftVideoAdsHelper.Instance.IsVideoReady("global") || CNBDataMananger.Instance.Diamond >= CNBDataMananger.Instance.continueDiamondCost))
            {
                CurGameStatus = CNBGameStatus.Wait;
                CNBBrickLauncher.Instance.StopLaunch();
                GotoGameOverUI(false, colliderBrick);
                Hashtable userInfo = new Hashtable();
                userInfo.Add(CNBRevivalTimes, _curRevivalTimes);
                NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnGameContinue, userInfo);
            }
            else
            {
                CurGameStatus = CNBGameStatus.GameOver;
                CNBGameData.Instance.CurLevelPlayGameFailTimes++;
                CNBBrickLauncher.Instance.StopLaunch();
                GotoGameOverUI(true, colliderBrick);
                NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnGameOver);
            }
        }

        /// <summary>
        /// With a colliding brick, the game is frozen and the carriage and brick are coloured.
        /// After the twinkle time they get their normal colours back and time resumes, but only
        /// when needAutoStart is true. On the revival path (needAutoStart false) time stays frozen
        /// until GameContinue sets timeScale to 1.
        /// </summary>
        private void GotoGameOverUI(bool needAutoStart, CNBBrick colliderBrick)
        {
            if (colliderBrick != null)
            {
                _curColliderBrick = colliderBrick;
                Time.timeScale = 0;
                CNBGunCarriage.Instance.ChangeGunCarriageColor(CNBGameDataSetting.AfterBrickHitGunCarriageChangeColor, false);
                colliderBrick.ChangeNumberColor(CNBGameDataSetting.AfterBrickHitGunCarriageChangeColor, false);
                StartCoroutine(CNBCoroutineUtil.DelayAction(CNBGameDataSetting.AfterBrickHitGunCarriageColorTwinkleTime, () =>
                {
                    if (needAutoStart)
                    {
                        Time.timeScale = 1;
                        if (colliderBrick != null)
                        {
                            CNBGunCarriage.Instance.ChangeGunCarriageColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, true);
                            colliderBrick.ChangeNumberColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, true);
                        }
                    }
                }));
            }
            else
            {
                Time.timeScale = 1;
                CNBGunCarriage.Instance.ChangeGunCarriageColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, true);
            }
        }

        /// <summary>
        /// True until the first ResetGameData completes.
        /// </summary>
        private bool firstStart = true;

        /// <summary>
        /// On the very first start, only the bullet launcher is initialised and no score or
        /// progress notifications are posted. Every later start reinitialises all launchers, the
        /// carriage and the level data.
        /// </summary>
        private void ResetGameData()
        {
            if (!firstStart)
            {
                CNBGameDataSetting.PreLoadDataStartLevel();
                CNBGunCarriage.Instance.Init();
                if (!CNBPopodinoModeManager.Instance.PopodinoModeEnable)
                {
                    CNBBrickLauncher.Instance.Init();
                }
                CNBGameCoinCollectionLauncher.Instance.Init();
                CNBGameToolsLauncher.Instance.Init();
            }
            CNBBulletLauncher.Instance.Init();

            _curGameCoin = 0;
            _curLevelCoin = 0;
            CurScore = 0;
            if (!firstStart)
            {
                AddScore(0);
            }
            
            CurUpGradeProcess = 0;
            _curUpGradeProcessBrickCount = 0;
            if (!firstStart)
            {
                ChangeUpGradeProcess(0);
            }

            _curRevivalTimes = 0;
            firstStart = false;
        }

        /// <summary>
        /// GameLevel is incremented before logging, so the finished level is GameLevel - 1. For
        /// example, finishing level 3 logs cnb_level_3 and sets the user level to 4. Setting
        /// UpGrade also stops the countdowns and lowers the music through OnCurStatuChange.
        /// </summary>
        private void LevelUpGrade()
        {
            CurGameStatus = CNBGameStatus.UpGrade;
            CNBGameData.Instance.CurLevelPlayGameFailTimes = 0;
            CNBGunCarriage.Instance.StopFire();

            CNBGameData.Instance.GameLevel++;
            CNBDailyFunctionDataManager.Instance.DailyCompleteLevels++;
            _curLevelUpTimes++;
            EventLogger.Instance.LogEvent("play_game", "action", "finish");
            EventLogger.Instance.OnFinishGameLevel("cnb_level_" + (CNBGameData.Instance.GameLevel - 1));
            EventLogger.Instance.SetUserLevel(CNBGameData.Instance.GameLevel);
            EventLogger.Instance.calEvent("score", "level", CNBGameData.Instance.GameLevel.ToString(), (int)CurScore);
            WindowManager.ShowView("CNBLevelUpView", 10);
            NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnLevelUpGrade);
        }

        /// <summary>
        /// Posts the score notification even when delta is 0; ResetGameData uses AddScore(0) to
        /// refresh listeners.
        /// </summary>
        public void AddScore(float delta)
        {
            CurScore += delta;
            NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnGamingScoreChange);
        }

        /// <summary>
        /// Adds the coins to the run total, the level total and the saved player balance, then
        /// invokes WhenAddCoin.
        /// </summary>
        public void AddCoin(int coin)
        {
            EventLogger.Instance.OnGameBonus(coin, 2);
            _curGameCoin += coin;
            _curLevelCoin += coin;
            CNBDataMananger.Instance.Coin += coin;
            if (WhenAddCoin != null)
            {
                WhenAddCoin();
            }
        }

        /// <summary>
        /// Example: with MaxSmallBrickCount 10, each call with 1 adds 0.1, and the tenth call
        /// triggers LevelUpGrade before the notification, so listeners already see UpGrade status.
        /// Calls with 0 only notify, unless the maximum is 0, since 0 &gt;= 0 would then level up.
        /// </summary>
        private void ChangeUpGradeProcess(int dealtCount)
        {
            CurUpGradeProcess += dealtCount * 1f / CNBBrickLauncher.Instance.MaxSmallBrickCount;
            _curUpGradeProcessBrickCount += dealtCount;
            if (_curUpGradeProcessBrickCount >= CNBBrickLauncher.Instance.MaxSmallBrickCount)
            {
                LevelUpGrade();
            }
            NotificationCenter.DefaultCenter.PostNotification(this, CNBGameNotificationConst.OnUpGradeProcessChange);
        }

        /// <summary>
        /// The sequence switches between changeColor and white every 0.18 s for five loops (1.8 s
        /// in all). SetUpdate(true) and WaitForSecondsRealtime use unscaled time, so the twinkle
        /// runs while timeScale is 0. After the twinkle time the sequence is killed, cutting off
        /// any unfinished loops, and the normal colour is set.
        /// </summary>
        public IEnumerator TargetColorTwinkle(Graphic target, Color changeColor)
        {
            float durantion = 0.18f;
            var tweener = DOTween.Sequence()
                .Append(target.DOColor(changeColor, 0))
                .AppendInterval(durantion)
                .Append(target.DOColor(Color.white, 0))
                .AppendInterval(durantion)
                .SetLoops(5)
                .SetUpdate(true)
                .SetAutoKill(true);
            yield return new WaitForSecondsRealtime(CNBGameDataSetting.AfterBrickHitGunCarriageColorTwinkleTime);
            tweener.Kill(false);
            target.DOColor(CNBGameDataSetting.AfterBrickHitGunCarriageNormalColor, 0)
                .SetAutoKill(true);
        }

        /// <summary>
        /// Example: with a trigger of 0.5, progress of 0.6 and 3 level coins gives true. With 0
        /// level coins the result is false whatever the progress or level-up count.
        /// </summary>
        public bool CanShowGameResultBonus()
        {
            bool result = (CurUpGradeProcess >= CNBGameDataSetting.ResultBonusTriggerPercent
                || _curLevelUpTimes > 0)
                && _curLevelCoin > 0;
            return result;
        }

        /// <summary>
        /// The guide check runs only on level 1, in Normal mode, while Gaming, and until the guide
        /// has been shown GuideLimitTimes times.
        /// </summary>
        private void Update()
        {
            if (CNBGameData.Instance.GameLevel == 1 
                && CNBGameData.Instance.GameGuideTimes < CNBGameDataSetting.GuideLimitTimes
                && CurGameStatus == CNBGameStatus.Gaming
                && CurGameMode == CNBGameMode.Normal)
            {
                CheckGuide();
            }
        }

        /// <summary>
        /// Measures the gap between the brick's edges and the carriage. The brick position is
        /// shifted up by a fixed 357, and half the brick size for its split level is subtracted
        /// from each axis gap. Example: gaps of 150 and 200 with a size of 100 become 100 and 150,
        /// giving about 180.3. A negative gap is squared too, so overlap on one axis still adds
        /// distance.
        /// </summary>
        private void CheckGuide()
        {
            foreach (var obj in CNBBrickLauncher.Instance.GetAllBrick())
            {
                var brick = obj.GetComponent<CNBBrick>();
                var gunCarriagePos = CNBGunCarriage.Instance.gameObject.transform.GetComponent<RectTransform>().anchoredPosition;
                var brickPos = obj.transform.GetComponent<RectTransform>().anchoredPosition;
                
                brickPos += new Vector2(0, 357f);

                var disX = Mathf.Abs(gunCarriagePos.x - brickPos.x);
                disX = disX - CNBGameDataSetting.BrickSizeList[brick.LeftSplitCount] / 2;
                var disY = Mathf.Abs(brickPos.y - gunCarriagePos.y);
                disY = disY - CNBGameDataSetting.BrickSizeList[brick.LeftSplitCount] / 2;
                var dis = Mathf.Sqrt(Mathf.Pow(disX, 2) + Mathf.Pow(disY, 2));

                // Each falling brick can trigger the guide only once, because HasCheckGuide is
                // set, and the break stops the loop after the first guide is shown.
                if (dis < CNBGameDataSetting.GuideBrickGunCarriageTriggerDistance
                    && CurGameStatus == CNBGameStatus.Gaming
                    && !brick.HasCheckGuide
                    && brick.IsFallingDown)
                {
                    CurGameStatus = CNBGameStatus.Guide;
                    Time.timeScale = 0;
                    brick.HasCheckGuide = true;
                    // The hint points toward the side the brick is on, unless the carriage is in
                    // an outer quarter of the screen. Example: with a border width of 1000,
                    // checkWidth is 250, and a carriage at x = -300 gets isRight false even when
                    // the brick is to its right.
                    var isRight = gunCarriagePos.x < brickPos.x;
                    var checkWidth = CNBGameDataSetting.ScreenBorderSize.x / 4;
                    
                    if (gunCarriagePos.x < -checkWidth)
                    {
                        isRight = false;
                    }

                    if (gunCarriagePos.x > checkWidth)
                    {
                        isRight = true;
                    }

                    CNBTopWindow.Instance.ShowPlayGameGuide(gunCarriagePos, brick.gameObject, isRight);
                    break;
                }
            }
        }

        /// <summary>
        /// Subscribes by prefab name to the Brick and Popodino bins. Calling it twice adds the
        /// handler twice, so each despawn would then be processed twice. RemoveEvent mirrors it and
        /// runs from OnDestroy.
        /// </summary>
        public void RegisterEvent()
        {
            if (TrashMan.instance != null)
            {
                TrashMan.instance.recycleBinCollection.ForEach(bin =>
                {
                    if (string.Equals(bin.prefab.name, CNBGameViewConst.Brick) || string.Equals(bin.prefab.name, CNBGameViewConst.Popodino))
                    {
                        bin.onDespawnedEvent += BinOnDespawnedEvent;
                    }
                });
            }
        }

        public void RemoveEvent()
        {
            if (TrashMan.instance != null)
            {
                TrashMan.instance.recycleBinCollection.ForEach(bin =>
                {
                    if (string.Equals(bin.prefab.name, CNBGameViewConst.Brick) || string.Equals(bin.prefab.name, CNBGameViewConst.Popodino))
                    {
                        bin.onDespawnedEvent -= BinOnDespawnedEvent;
                    }
                });
            }
        }

        /// <summary>
        /// Only despawns during Gaming or Guide count as blasts, so scene clears in other states
        /// are ignored. A RectTransform supplies its anchoredPosition; other objects supply their
        /// localPosition.
        /// </summary>
        private void BinOnDespawnedEvent(GameObject obj)
        {
            lock (new object())
            {
                if (CurGameStatus == CNBGameStatus.Gaming || CurGameStatus == CNBGameStatus.Guide)
                {
                    Vector3 position;
                    var posTransform = obj.transform as RectTransform;
                    if (posTransform != null)
                    {
                        position = posTransform.anchoredPosition;
                    }
                    else
                    {
                        position = obj.transform.localPosition;
                    }
                    var brick = obj.GetComponent<CNBBrick>();
                    if (brick != null)
                    {
                        EventLogger.Instance.LogEvent("ball_blast", "size", brick.CurBrickInfo.BrickSize.ToString());
                        CNBDataMananger.Instance.BlastBalls++;
                        CNBDailyFunctionDataManager.Instance.DailyBlastBalls++;
                        CNBBrickSplitLauncher.Instance.LaunchBrickSplitEffect(position, brick.CurBrickInfo.BrickSize);
                        // The brick's info and split count are copied into locals before the
                        // deferred work, so that work does not read the pooled object after it has
                        // gone back to the pool.
                        var brickInfo = brick.CurBrickInfo;
                        var leftSplitCount = brick.LeftSplitCount;
                        Loom.RunAsync(() =>
                        {
                            if (leftSplitCount > 0)
                            {
                                leftSplitCount--;
                                float xSpeed = 0;
                                float ySpeed = 0;
                                // Offsets the children by half the size difference between parent
                                // and child. Example: with sizes [40, 60, 90] and a parent at
                                // split level 2, leftSplitCount becomes 1 and delta is (90 - 60) /
                                // 2 = 15.
                                var delta = (CNBGameDataSetting.BrickSizeList[leftSplitCount + 1] - CNBGameDataSetting.BrickSizeList[leftSplitCount]) / 2;
                                var initialSpeed = CNBGameDataSetting.BrickSplitInitialSpeed[leftSplitCount] * 1.2f;
                                xSpeed = CNBGameDataSetting.BrickBouncingSpeed[0].x;
                                float angle = Mathf.Tan(CNBGameDataSetting.BrickSplitInitialAngle[leftSplitCount] * Mathf.PI / 180);
                                // The vertical speed comes from the split angle, scaled by the
                                // gravity ratio. Example: at 45°, tan is 1, so xSpeed 200 with
                                // gravity scales 1.5 over 1 gives ySpeed 300.
                                ySpeed = xSpeed * angle * CNBGameDataSetting.BrickFallDownGravityScale[leftSplitCount + 1] / CNBGameDataSetting.BrickFallDownGravityScale[1];
                                // Object spawning and parenting are queued on the main thread.
                                Loom.QueueOnMainThread(() =>
                                {
                                    for (int i = 0; i < 2; i++)
                                    {
                                        // The first child goes to -delta and the second to
                                        // +delta, symmetrically around the parent's spot.
                                        GameObject go = TrashMan.spawn(CNBGameViewConst.Brick, position + new Vector3(i == 0 ? -delta : delta, 0, 0)
                                            , default(Quaternion));

                                        go.transform.SetParent(CNBBrickLauncher.Instance.gameObject.transform, false);
                                        CNBBrick smallBrick = go.GetComponent<CNBBrick>();
                                        CNBBrick.CNBBrickInfo newBrickInfo = new CNBBrick.CNBBrickInfo()
                                        {
                                            BrickType = brickInfo.BrickType,
                                            InitialNumber = Mathf.Max(brickInfo.InitialNumber / 2f, 1),
                                            SplitCount = leftSplitCount
                                        };
                                        // The children fly apart mirrored on x at the same ySpeed.
                                        // Each carries half the parent's number, at least 1: 7
                                        // becomes 3.5, and 1 stays 1.
                                        smallBrick.Launch(newBrickInfo, new Vector2(i == 0 ? -xSpeed : xSpeed, ySpeed)
                                            , false);
                                    }
                                });
                            }
                            else
                            {
                                // Only the smallest bricks drop a tool or coin and add one step of
                                // level progress.
                                if (brickInfo.PopodinoType == CNBBrick.CNBPopodinoType.Tool)
                                {
                                    CNBGameToolsLauncher.Instance.Launch(position);
                                }
                                else
                                {
                                    CNBGameCoinCollectionLauncher.Instance.Launch(position);
                                }
                                Loom.QueueOnMainThread(() =>
                                {
                                    CNBBrickLauncher.Instance.AfterSmallBricksCrash();
                                    ChangeUpGradeProcess(1);
                                });
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Gaming starts the countdowns and the gaming music. Idle only stops the gaming music and
        /// leaves the countdowns as they are. Every other status (Wait, GameOver, UpGrade, Guide)
        /// stops the countdowns and lowers the music to 0.2 rather than stopping it.
        /// </summary>
        private void OnCurStatuChange(CNBGameStatus value)
        {
            switch (value)
            {
                case CNBGameStatus.Gaming:
                    CNBTimeLimitAdditionFunctionManager.Instance.StartAllAdditionFunctionCountDown();
                    HQSound.PlayMusic("CNBGamingAudio", GamingBgAudioVolume, true);
                    break;
                case CNBGameStatus.Idle:
                    HQSound.StopAudio("CNBGamingAudio");
                    break;
                default:
                    CNBTimeLimitAdditionFunctionManager.Instance.StopAllAdditionFunctionCountDown();
                    HQSound.SetSingleAudioVolume("CNBGamingAudio", GamingBgReduceVolume);
                    break;
            }
        }
    }
}
