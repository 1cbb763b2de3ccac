/*
 * Singleton that holds the brick colour palette and colour thresholds read by each brick. It picks
 * a mode component from the controller's current game mode. It forwards launch, restart, stop and
 * crash events to that mode. Bricks are the children of its transform; it counts them, lists them
 * and clears them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CNBGame
{
    public class CNBBrickLauncher : MonoSingleton<CNBBrickLauncher>
    {
        [HideInInspector]
        public bool BrickLaunchOutsideTrigger = true;

        [HideInInspector]
        public int MaxSmallBrickCount;

        /// <summary>
        /// Hex base colours. Index i pairs with BricksColorChangeLimit[i], and entry 0 is the
        /// fallback and Popodino default.
        /// </summary>
        [HideInInspector]
        public List<string> BrickColorList = new List<string>()
        {
            "#54d300", "#11f5a7", "#22dffa", "#356aff",
            "#9221ff", "#f500e2", "#ff3295", "#fb3225"
        };

        [HideInInspector]
        public float[] BricksColorChangeLimit;

        CNBRoot.CNBGameModeBase gameModeBase;
        private void Awake() {
            instance = this;
        }

        /// <summary>
        /// Must run before Init or any forwarded call, because those calls all use gameModeBase. A
        /// mode other than Normal or Popodino leaves it unset.
        /// </summary>
        public void InitGameMode() {

            switch (MonoSingleton<CNBGameController>.Instance.CurGameMode) {
                case CNBGameMode.Normal:
                    gameModeBase = gameObject.AddComponent<global::CNBGameMode.CNBNormalMode>();
                    break;
                case CNBGameMode.Popodino:
                    gameModeBase = gameObject.AddComponent<global::CNBGameMode.CNBPopodinoMode>();
                    break;
            }
            this.Init();

        }

        public void Init()
        {
            gameModeBase.Init();
        }

        /// <summary>
        /// Each brick counts as 2^LeftSplitCount smallest bricks. For example, bricks at tiers 0, 2
        /// and 3 give 1 + 4 + 8 = 13. Every child must carry a CNBBrick.
        /// </summary>
        public int GetSceneAllSmallBricks()
        {
            int allSmallBricksCount = 0;
            
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                allSmallBricksCount += (int) Mathf.Pow(2, transform.GetChild(i).GetComponent<CNBBrick>().LeftSplitCount);
            }

            return allSmallBricksCount;
        }

        public float SmallBrickCrashProcess()
        {
            return CNBGameController.Instance.CurUpGradeProcess;
        }

        public void StartLaunch()
        {
            gameModeBase.StartLaunch();
        }

        public void ReStartLaunch()
        {
            gameModeBase.ReStartLaunch();
        }

        public void StopLaunch()
        {
            gameModeBase.StopLaunch();
        }

        public void AfterSmallBricksCrash()
        {
            gameModeBase.AfterSmallBricksCrash();
        }

        /// <summary>
        /// In Popodino mode, any Rigidbody2D is removed from each brick before it returns to the
        /// pool, so no body remains on the pooled brick.
        /// </summary>
        public void ClearScene()
        {
            var childCount = transform.childCount;
            if (childCount > 0)
            {
                for (var i = 0; i < childCount; i++)
                {
                    GameObject child = transform.GetChild(0).gameObject;
                    if (child != null)
                    {
                        if(CNBPopodinoModeManager.Instance.PopodinoModeEnable) {
                            Rigidbody2D rigidbody2D = child.GetComponent<Rigidbody2D>();
                            if(rigidbody2D != null) {
                                Destroy(rigidbody2D);
                            }
                        }
                        TrashMan.despawn(child);
                    }
                }
               
            }
        }


        /// <summary>
        /// Returns a new list each time, holding the brick children in hierarchy order.
        /// </summary>
        public List<GameObject> GetAllBrick()
        {
            List<GameObject> newList = new List<GameObject>();
            var childCount = transform.childCount;
            if (childCount > 0)
            {
                for (var i = 0; i < childCount; i++)
                {
                    GameObject child = transform.GetChild(i).gameObject;
                    newList.Add(child);
                }
            }

            return newList;
        }
    }
}
