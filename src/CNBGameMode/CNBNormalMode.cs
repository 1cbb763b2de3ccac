/*
 * Runs the standard level mode. Init fills a pool of brick size codes from the current level's
 * counts and sets evenly spaced colour thresholds. StartLaunch then enables a per-frame check,
 * which launches a brick whenever the scene has no small bricks left or a wait interval passes.
 * AfterSmallBricksCrash can launch one early after a collision. Each launch draws a random code
 * from the pool, removes it, and spawns a brick just past a side edge. The brick is scored from
 * the launch count against the pool's size, and launching ends for the level once the pool is
 * empty.
 */
using CNBData;
using CNBGame;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace CNBGameMode
{
    public class CNBNormalMode : CNBRoot.CNBGameModeBase
    {
        /// <summary>
        /// Both timestamps are UTC milliseconds, compared with settings given in seconds times
        /// 1000.
        /// </summary>
        private long _lastLaunchTime; //上一次发射砖块时间
        private long _lastBrickCrashTime;//上一个小砖块碰撞时间
        /// <summary>
        /// Holds size codes 0 to 3, one entry per brick still to launch; entries are removed as
        /// they are launched.
        /// </summary>
        private List<int> _levelBricksList;//本轮砖块列表
        private int _maxBrickCount;//本关砖块总数
        private int _curBrickCount;//已发砖块数量
        private bool _canLaunchBrick;//是否可以发射砖块

        public CNBNormalMode() { }
        public override void Init()
        {//初始化砖块分数
            CNBGameModel.CNBLevelBrickCountControllModel tmpMdoel = CNBGame.CNBGameDataSetting.LevelBrickCountControllDic[MonoSingleton<CNBData.CNBGameData>.Instance.GameLevel];
            // The list is reused across levels, so it is emptied before refilling.
            if (_levelBricksList == null)
            {
                _levelBricksList = new List<int>();
            }
            if (_levelBricksList.Count > 0)
            {
                _levelBricksList.Clear();
            }
            var smallCount = tmpMdoel.SmallBricksCount;
            var middleCount = tmpMdoel.MiddleBricksCount;
            var largeCount = tmpMdoel.LargeBricksCount;
            var veryLargeCount = tmpMdoel.VeryLargeBricksCount;

            // Codes 0 to 3 are weighted 1, 2, 4 and 8 in the launcher's small-brick total: counts
            // 3, 2, 1, 0 give 3+4+4+0 = 11, with a pool of 6 entries.
            MakeRandomGrab(smallCount, 0);
            MakeRandomGrab(middleCount, 1);
            MakeRandomGrab(largeCount, 2);
            MakeRandomGrab(veryLargeCount, 3);

            //计算通用生成砖块分数
            CNBGame.CNBBrickLauncher.Instance.MaxSmallBrickCount = smallCount + middleCount * 2 + largeCount * 4 + veryLargeCount * 8;
            // The total is the pool size, not the weighted sum. The counter restarts at zero, so
            // the first launch counts as 1.
            _maxBrickCount = _levelBricksList.Count;//本关砖块总数
            _curBrickCount = 0;

            // The array is allocated only when absent or empty, so once created it keeps its
            // length even if BrickColorList changes.
            if (CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit == null || CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit.Length <= 0)
            {
                CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit = new float[CNBGame.CNBBrickLauncher.Instance.BrickColorList.Count];
            }
            Vector2 minAndMaxScore = CNBGame.CNBGameDataSetting.GetMinAndMaxSingleBrickScoreAtCurLevel();//分数最小值和最大值
            // Thresholds step evenly from the minimum to the maximum score: min 10, max 50 and 5
            // colours give a step of 10 and limits 10, 20, 30, 40, 50.
            float jumpScore = (minAndMaxScore.y - minAndMaxScore.x) / (CNBGame.CNBBrickLauncher.Instance.BrickColorList.Count - 1);
            for (int i = 0; i < CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit.Length; i++)
            {
                CNBGame.CNBBrickLauncher.Instance.BricksColorChangeLimit[i] = minAndMaxScore.x + jumpScore * i;
            }
        }
        public override void StartLaunch()
        {//游戏开始
            _canLaunchBrick = true;
            // Both clocks restart, so the first timed launch waits a full interval from now.
            _lastLaunchTime = TimeUtils.GetCurrentUTCMilliSeconds();
            _lastBrickCrashTime = TimeUtils.GetCurrentUTCMilliSeconds();
        }
        public override void ReStartLaunch()
        {
            StartLaunch();
        }
        public override void StopLaunch()
        {//游戏暂停
            // Only the per-frame check is stopped; AfterSmallBricksCrash does not read this flag.
            _canLaunchBrick = false;
        }
        public override void AfterSmallBricksCrash()
        {//检测砖块发射
            // An early launch needs three things: the settings accept the small-brick count and
            // crash progress, enough seconds have passed since the last crash-driven launch, and
            // the launcher's outside trigger is set.
            if (CNBGame.CNBGameDataSetting.CanLaunchBrickAfterBrickSmallBrick(CNBGame.CNBBrickLauncher.Instance.GetSceneAllSmallBricks(), CNBGame.CNBBrickLauncher.Instance.SmallBrickCrashProcess()))
            {
                if (TimeUtils.GetCurrentUTCMilliSeconds() - _lastBrickCrashTime >= CNBGame.CNBGameDataSetting.BrickLaunchWaitForSecondsForLastBrickCrash * 1000)
                {
                    if (CNBGame.CNBBrickLauncher.Instance.BrickLaunchOutsideTrigger)
                    {
                        // Resetting the launch clock too pushes back the next timed launch in
                        // CheckBricksLaunch.
                        _lastBrickCrashTime = TimeUtils.GetCurrentUTCMilliSeconds();
                        _lastLaunchTime = TimeUtils.GetCurrentUTCMilliSeconds();
                        GrabBricks();
                    }
                }
            }
        }

        /// <summary>
        /// Unity calls this every frame while the component is enabled.
        /// </summary>
        private void Update()
        {
            if (_canLaunchBrick)
            {
                CheckBricksLaunch();
            }
        }

        private void CheckBricksLaunch()
        {//检测发射
            if (CNBGame.CNBGameController.Instance.CurGameStatus == CNBGame.CNBGameStatus.Gaming)
            {
                int tmpSmallCount = CNBGame.CNBBrickLauncher.Instance.GetSceneAllSmallBricks();
                // An empty field triggers a launch at once, without waiting for the interval.
                if (tmpSmallCount <= 0)
                {
                    _lastLaunchTime = TimeUtils.GetCurrentUTCMilliSeconds();
                    GrabBricks();
                }
                else
                {
                    if (TimeUtils.GetCurrentUTCMilliSeconds() - _lastLaunchTime >= CNBGame.CNBGameDataSetting.BrickLaunchWaitForSecondsForLast * 1000)
                    {
                        // The clock resets whether or not the settings allow a launch, so a
                        // refused check waits another full interval.
                        _lastLaunchTime = TimeUtils.GetCurrentUTCMilliSeconds();
                        if (CNBGame.CNBGameDataSetting.CanLaunchBrickNotCrashBrickInTime(tmpSmallCount))
                        {
                            GrabBricks();
                        }
                    }
                }
            }
        }
        private void GrabBricks()
        {
            // Once the pool is empty, nothing more is launched.
            if (_levelBricksList == null || _levelBricksList.Count <= 0) return;
            lock (new object())
            {
                _curBrickCount++;
                Debug.Log("[CNBBrickLauncher] GrabBricks: _curBrickCount -> " + _curBrickCount);
                // The pool holds duplicates, so a random slot weights each size by how many of it
                // remain.
                int index = _levelBricksList[UnityEngine.Random.Range(0, _levelBricksList.Count)];
                // The first brick of a level is size 1 whenever the pool holds one, whatever was
                // drawn. Remove deletes only the first matching entry.
                if (_curBrickCount == 1 && _levelBricksList.Contains(1))
                {
                    index = 1;
                }
                Debug.Log("[CNBBrickLauncher] GrabBricks: brick size -> " + index);
                _levelBricksList.Remove(index);
                // The launch number rises with each draw and is scored against the pool size fixed
                // in Init.
                Launch(index, CNBGameDataSetting.GetSingleBrickScoreByPercent(_curBrickCount, _maxBrickCount));
            }
        }
        private void Launch(int splitCount, float initialNumber)
        {
            var lBrickSize = (float)CNBGame.CNBGameDataSetting.BrickSizeList[splitCount];
            Vector2 tmpScreenBorderSize = CNBGame.CNBGameDataSetting.ScreenBorderSize;
            // y is a random fraction of the screen height between the two configured bounds,
            // shifted down by half the height so it is measured from the centre.
            float topY = tmpScreenBorderSize.y * UnityEngine.Random.Range(CNBGame.CNBGameDataSetting.BrickLaunchHeightList[0], CNBGame.CNBGameDataSetting.BrickLaunchHeightList[1]) - tmpScreenBorderSize.y / 2;
            // The brick starts on a random side, half a screen width plus half a brick from the
            // centre: width 1080 and brick size 100 give x = ±590.
            float borderX = UnityEngine.Random.Range(0, 2) == 0 ? (tmpScreenBorderSize.x + lBrickSize) / 2 : -(tmpScreenBorderSize.x + lBrickSize) / 2;
            GameObject tmpBrick = TrashMan.spawn(CNBGame.CNBGameViewConst.Brick, new Vector2(borderX, topY));
            tmpBrick.transform.SetParent(CNBGame.CNBBrickLauncher.Instance.transform, false);
            CNBGame.CNBBrick tmpCNBBrick = tmpBrick.GetComponent<CNBGame.CNBBrick>();
            CNBGame.CNBBrick.CNBBrickInfo info = new CNBGame.CNBBrick.CNBBrickInfo
            {
                BrickType = UnityEngine.Random.Range(0, 2) == 0 ? CNBGame.CNBBrick.CNBBrickType.Diamond : CNBGame.CNBBrick.CNBBrickType.Ball,
                InitialNumber = initialNumber,
                SplitCount = splitCount
            };
            // Velocity points toward the centre, so a start on the left moves right.
            tmpCNBBrick.Launch(info, (borderX < 0 ? Vector2.right : Vector2.left) * CNBGame.CNBGameDataSetting.BrickInitialLaunchSpeed.x, true);
        }

        /// <summary>
        /// 填充相应砖块数量
        /// </summary>
        /// <param name="count">砖块数量</param>
        /// <param name="value">砖块大小数值：0-1x, 1-2x, 2-4x, 3-8x</param>
        private void MakeRandomGrab(int count, int value)
        {
            // Zero or negative counts add nothing. Entries go in unshuffled; GrabBricks supplies
            // the random order.
            if (count <= 0) { return; }
            List<int> tmpList = new List<int>();
            for (int i = 0; i < count; i++)
            {
                tmpList.Add(value);
            }
            _levelBricksList.AddRange(tmpList);
        }
    }
}
