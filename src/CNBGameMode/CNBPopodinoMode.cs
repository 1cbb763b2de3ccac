/*
 * Runs the mode where a wall of brick rows descends from above the screen. Init sets score colour
 * thresholds and spawns every row above the top edge. StartLaunch slides the rows into view and
 * starts a coroutine that moves all row bricks down one 90-unit step each interval, ending the
 * game once one reaches a fixed depth. A collision near the top, reported through
 * AfterSmallBricksCrash, steps the rows at once and skips the next timed step. Children with a
 * Rigidbody2D are left out of every move and check, and a bomb notification despawns the bricks
 * around the bomb.
 */
using CNBData;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace CNBGameMode
{
    public class CNBPopodinoMode : CNBRoot.CNBGameModeBase
    {
        /// <summary>
        /// Set when a collision near the top has already stepped the rows; DownRows then skips its
        /// next step and clears the flag.
        /// </summary>
        private bool mDown;
        /// <summary>
        /// Built once in Init from the level's Speed and reused for every wait.
        /// </summary>
        WaitForSeconds waitObject;
        Vector2 screenSize;
        /// <summary>
        /// Holds the running DownRows coroutine, so each start or stop can end it first and two
        /// never run together.
        /// </summary>
        Coroutine coroutine;
        /// <summary>
        /// Set to 104 in Init; the literal 104 used elsewhere in this class matches it.
        /// </summary>
        float brickSize;
        public CNBPopodinoMode() { }
        void Awake()
        {
            // Subscribes OnPopodinoBombSplit by name for the component's lifetime; OnDestroy
            // removes it.
            NotificationCenter.DefaultCenter.AddObserver(this, "OnPopodinoBombSplit");
        }
        void OnDestroy()
        {
            NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPopodinoBombSplit");
        }
        public override void Init()
        {
            CNBGame.CNBBrickLauncher.Instance.MaxSmallBrickCount = CNBGame.CNBGameDataSetting.GetCurLevelPopodinoBricksCount();
            if (CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit == null || CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit.Length <= 0)
            {
                CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit = new float[CNBGame.CNBBrickLauncher.Instance.BrickColorList.Count];
            }
            Vector2 minAndMaxScore = CNBGame.CNBGameDataSetting.GetMinAndMaxPopodinoModeBrickScoreAtCurLevel();//分数最小值和最大值
            // Colour thresholds are spaced evenly as in the normal mode, here across the Popodino
            // score range.
            float jumpScore = (minAndMaxScore.y - minAndMaxScore.x) / (CNBGame.CNBBrickLauncher.Instance.BrickColorList.Count - 1);
            for (int i = 0; i < CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit.Length; i++)
            {
                CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit[i] = minAndMaxScore.x + jumpScore * i;
            }
			// Init must run before StartLaunch, because the wait, screen size and brick size set
			// here are read by the coroutine and every position check.
			waitObject = new WaitForSeconds(CNBGame.CNBGameDataSetting.CurLevelPopodinoModeBrickArrangeCountConfig.Speed);
            screenSize = CNBGame.CNBGameDataSetting.ScreenBorderSize;
            brickSize = 104;
            // All rows are spawned here, above the visible top, not in StartLaunch.
            Launch();
        }
        public override void StartLaunch()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform RtfChild = (RectTransform)transform.GetChild(i);
                if (RtfChild.gameObject.GetComponent<Rigidbody2D>() == null)
                {
                    // Slides each row brick down by InitialLine - 1 row steps plus one brick
                    // height over 0.2 seconds: InitialLine 3 moves 2*90 + 104 = 284.
                    RtfChild.DOLocalMoveY(RtfChild.localPosition.y - (CNBGame.CNBGameDataSetting.CurLevelPopodinoModeBrickArrangeCountConfig.InitialLine - 1) * 90 - brickSize, 0.2f);
                }
            }
            //游戏开始
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
            // The coroutine runs only while the status is Gaming, so it must be started again
            // after any other status.
            coroutine = StartCoroutine(DownRows());
        }
        public override void ReStartLaunch()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform RtfChild = (RectTransform)transform.GetChild(i);
                if (RtfChild.gameObject.GetComponent<Rigidbody2D>() == null)
                {
                    // Restarting lifts every row brick by 360, four row steps, before the timed
                    // descent resumes.
                    RtfChild.DOLocalMoveY(RtfChild.localPosition.y + 360, 0.2f);
                }
            }
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
            coroutine = StartCoroutine(DownRows());
        }
        public override void StopLaunch()
        {
            //游戏暂停
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
        public override void AfterSmallBricksCrash()
        {//检测砖块碰撞
            if (transform.childCount > 0)
            {//隔行下移只检测第一排砖块
                for (int i = 0; i < transform.childCount; i++)
                {
                    RectTransform RtfChild = (RectTransform)transform.GetChild(i);
                    if (RtfChild.gameObject.GetComponent<Rigidbody2D>() == null)
                    {
                        // With a screen height of 1920 the test passes at y ≥ 960 - 90 - 52 = 818,
                        // within one row step and half a brick of the top.
                        if (RtfChild.anchoredPosition.y >= screenSize.y / 2 - 90 - brickSize / 2)
                        {
                            DownOneRow();
                            // Because of this flag, a crash-driven step replaces the next timed
                            // step instead of adding to it.
                            mDown = true;
                        }
                        break;
                    }
                }
            }
        }
        void DownOneRow()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform RtfChild = (RectTransform)transform.GetChild(i);
                if (RtfChild.gameObject.GetComponent<Rigidbody2D>() == null)
                {
                    // A move still running is completed first, so the step starts from a row.
                    DOTween.Kill(RtfChild, true);
                    RtfChild.DOLocalMoveY(RtfChild.localPosition.y - 90, 0.2f);
                }
            }
        }
        IEnumerator DownRows()
        {
            // The loop ends for good when the status leaves Gaming. The status is checked again
            // after the wait because it may change meanwhile.
            while (CNBGame.CNBGameController.Instance.CurGameStatus == CNBGame.CNBGameStatus.Gaming)
            {
                yield return waitObject;
                if(CNBGame.CNBGameController.Instance.CurGameStatus == CNBGame.CNBGameStatus.Gaming)
                {
                    if (!mDown)
                    {
                        DownOneRow();
                        // The depth check runs 0.21 seconds later, just after the 0.2-second step
                        // tween, so it reads settled positions.
                        MonoSingleton<DelayInvokeUtils>.Instance.DelayInvoke(delegate 
                        {
                            for (int i = 0; i < this.transform.childCount; i++)
                            {
                                RectTransform RtfChild = (RectTransform)transform.GetChild(i);
                                // The game-over line is fourteen row steps plus half a brick below
                                // the top: a height of 1920 gives 960 - 1260 - 52 = -352. The scan
                                // stops at the first low row brick, whether or not the game was
                                // still running.
                                if (RtfChild.anchoredPosition.y <= screenSize.y / 2 - 14 * 90 - 104 / 2)
                                {
                                    if (RtfChild.gameObject.GetComponent<Rigidbody2D>() != null) continue;
                                    if(CNBGame.CNBGameController.Instance.CurGameStatus == CNBGame.CNBGameStatus.Gaming)
                                    {
                                        // Uses the last shake preset in the list.
                                        ShakePreset preset = ProCamera2DShake.Instance.ShakePresets[ProCamera2DShake.Instance.ShakePresets.Count - 1];
                                        ProCamera2DShake.Instance.Shake(preset);
                                        if (Singleton<CNBDataMananger>.Instance.VibrateStatu)
                                        {
                                            Handheld.Vibrate();
                                        }
                                        CNBGame.CNBBulletLauncher.Instance.ClearScene();
                                        CNBGame.CNBGunCarriage.Instance.ChangeLayer(CNBGame.CNBGameController.CNBGunCarriageInvincibleLayer);
                                        CNBGame.CNBGameController.Instance.GameOver(true, null);
                                    }
                                    break;
                                }
                            }
						}, 0.21f);
                    }
                    else
                    {
                        // A crash already stepped the rows this interval, so the timed step is
                        // skipped once.
                        mDown = false;
                    }
                }
            }
        }
        void OnPopodinoBombSplit(NotificationCenter.Notification notification)
        {
            // Notifications without a PopodinoBomb key are ignored.
            Hashtable ht = notification.data;
            if (ht.ContainsKey("PopodinoBomb"))
            {
                Vector2 PopodinoBomb = (Vector2)ht["PopodinoBomb"];
                int count = this.transform.childCount;
                if (count > 0)
                {
                    // Hits are collected first and despawned after the scan, so removals cannot
                    // disturb the child indices being read.
                    List<GameObject> gos = new List<GameObject>();
                    for (int i = 0; i < count; i++)
                    {
                        Vector2 brickAnchoredPosition = ((RectTransform)transform.GetChild(i)).anchoredPosition;
                        // A brick is hit when it lies within one row step (90) vertically and one
                        // brick width (104) horizontally of the bomb, bounds included. Bricks at
                        // the bomb's exact x are spared.
                        if (brickAnchoredPosition.y >= PopodinoBomb.y - 90 && brickAnchoredPosition.y <= PopodinoBomb.y + 90 && brickAnchoredPosition.x >= PopodinoBomb.x - 104 && brickAnchoredPosition.x <= PopodinoBomb.x + 104)
                        {
                            if (brickAnchoredPosition.x != PopodinoBomb.x)
                            {
                                gos.Add(this.transform.GetChild(i).gameObject);
                            }
                        }
                    }
                    foreach (var go in gos)
                    {
                        TrashMan.despawn(go);
                    }
                }
            }
        }
        private void Launch()
        {
			int tmpCount = 0;
            bool write = true;
            System.Random ran = new System.Random();
            // Each entry maps a row index to its brick count; row 0 sits at the top edge and
            // higher keys sit further up.
            foreach(var v in CNBGame.CNBGameDataSetting.PopodinoBallsRowData)
            {
                int magic = 0;
                // Half the time, rows under 8 bricks get a gap: magic is an index from 1 to
                // count-1, and the loop runs one extra slot so the row keeps its count. For a
                // 1-brick row, Next(1, 1) returns 1.
                if(ran.Next(0, 2) == 0 && v.Value < 8)
                {
                    magic = ran.Next(1, v.Value);
                }
                if (v.Key == 0)
                {
                    // Row 0 picks its layout from its parity and later rows alternate, staggering
                    // neighbouring rows by half a brick.
                    write = v.Value % 2 != 0;
                }
                float x;
                if (write)
                {
                    // With 5 bricks, x starts at (4/2) * -104 = -208, so the bricks run from -208
                    // to 208. When the row has a gap, half the time it shifts left by a full
                    // brick.
                    x = (v.Value - 1) / 2 * (-brickSize) - (ran.Next(0, 2) == 0 && magic > 0 ? 104 : 0);
                    write = false;
                }
                else
                {
                    // With 4 bricks, x starts at -52 - 104 = -156 and runs to 156. An odd count
                    // such as 5 also starts at -156 but ends at 260, half a brick off centre.
                    x = -brickSize / 2 - (v.Value / 2 - 1) * brickSize - (ran.Next(0, 2) == 0 && magic > 0 ? 104 : 0);
                    write = true;
                }
                // Rows sit 90 apart, and row 0's centre is half a brick above the top edge.
                float y = screenSize.y / 2 + v.Key * 90 + brickSize / 2;
                // Blocks two special bricks side by side: after a special one, the next slot in
                // the same row is always normal, which clears the flag again.
                bool flag = false;
                for (int i = 0; i < v.Value + (magic > 0 ? 1 : 0); i++)
                {
                    bool br = false;
                    if(magic > 0 && i == magic)
                    {
                        br = true;
                    }
                    if (!br)
                    {
                        // Numbers every spawned brick across all rows; against the level total set
                        // in Init, it picks the score part.
                        tmpCount++;
                        GameObject go = TrashMan.spawn(CNBGame.CNBGameViewConst.Popodino, new Vector2(x, y));
                        go.transform.SetParent(CNBGame.CNBBrickLauncher.Instance.transform, false);
                        // The roll runs from 1 to 100: 1-20 warning brick, 21-25 attack-down brick
                        // when the part is 2 or less, 26-30 bomb brick unless the part is 1, 31-32
                        // tool brick, anything else normal. Rolls that fail a part condition fall
                        // through to a normal brick.
                        int ranBrickType = ran.Next(1, 101);
                        int tmpSinglePopodinoPartResult = CNBGame.CNBGameDataSetting.GetSinglePopodinoPartByPercent(tmpCount, CNBGame.CNBBrickLauncher.Instance.MaxSmallBrickCount);
                        if (!flag && ranBrickType >= 1 && ranBrickType <= 20)
                        {//警告不可触碰砖块
                            go.GetComponent<CNBGame.CNBBrick>().LaunchPopodinoUnattackBrick(new CNBGame.CNBBrick.CNBBrickInfo
                            {
                                BrickType = CNBGame.CNBBrick.CNBBrickType.Ball,
                                InitialNumber = 0,
                                SplitCount = 0
                            });
                            flag = true;
                        }
                        else if (tmpSinglePopodinoPartResult <= 2 && !flag && ranBrickType >= 21 && ranBrickType <= 25)
                        {//可触碰减砖块
                            go.GetComponent<CNBGame.CNBBrick>().LaunchPopodinoAttackDownBrick(new CNBGame.CNBBrick.CNBBrickInfo
                            {
                                BrickType = CNBGame.CNBBrick.CNBBrickType.Ball,
                                InitialNumber = CNBGame.CNBGameDataSetting.GetSinglePopodinoScoreByPart(tmpSinglePopodinoPartResult),
                                SplitCount = 0
                            });
                            flag = true;
                        }
                        else if (tmpSinglePopodinoPartResult != 1 && !flag && ranBrickType >= 26 && ranBrickType <= 30)
                        {//无敌不移动屏障砖块
                            go.GetComponent<CNBGame.CNBBrick>().LaunchPopodinoBombBrick(new CNBGame.CNBBrick.CNBBrickInfo
                            {
                                BrickType = CNBGame.CNBBrick.CNBBrickType.Ball,
                                InitialNumber = 0,
                                SplitCount = 0
                            });
                            flag = true;
                        }
                        else if (!flag && ranBrickType >= 31 && ranBrickType <= 32)
                        {//获得道具的砖块
                            go.GetComponent<CNBGame.CNBBrick>().LaunchPopodinoToolBrick(new CNBGame.CNBBrick.CNBBrickInfo
                            {
                                BrickType = CNBGame.CNBBrick.CNBBrickType.Ball,
                                InitialNumber = 0,
                                SplitCount = 0
                            });
                            flag = true;
                        }
                        else
                        {//普通砖块
                            go.GetComponent<CNBGame.CNBBrick>().LaunchPopodinoBrick(new CNBGame.CNBBrick.CNBBrickInfo
                            {
                                BrickType = CNBGame.CNBBrick.CNBBrickType.Ball,
								InitialNumber = CNBGame.CNBGameDataSetting.GetSinglePopodinoScoreByPart(tmpSinglePopodinoPartResult),
                                SplitCount = 0
                            });
                            flag = false;
                        }
                    }
					// x also advances on the gap slot, leaving one brick width empty.
					x += brickSize;
                }
            }
        }
    }
}
