using System.Collections.Generic;
using CNBData;
using UnityEngine;

namespace CNBGame
{
    /// <summary>
    /// Drops coin and gem pickups where the smallest bricks break. Pickups are pooled children of
    /// this object, which shares the brick launcher's origin.
    /// </summary>
    public class CNBGameCoinCollectionLauncher : MonoSingleton<CNBGameCoinCollectionLauncher>
    {
        public enum DropType
        {
            Coin,
            Gem
        }

        private void Awake()
        {
            // Launch runs on a worker thread, where the singleton cannot be looked up.
            instance = this;
        }

        public void Init()
        {
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                TrashMan.despawn(transform.GetChild(0).gameObject);
            }
        }

        /// <summary>
        /// Called from Loom.RunAsync: the drop is worked out here from the level progress, and
        /// the pickups are spawned on the main thread. One coin pickup carries the whole coin
        /// value; each gem that dropped is a pickup of its own, on alternating sides.
        /// </summary>
        public void Launch(Vector3 position)
        {
            float percent = CNBGameController.Instance.CurUpGradeProcess;
            int coins = CNBGameDataSetting.GetBrickSplitDropCoinTotalValueByPercent(percent);
            List<float> gems = CNBGameDataSetting.GetBrickSplitDropGemByPercent(percent);
            Loom.QueueOnMainThread(() =>
            {
                // The magnet is passed on to each pickup, as CNBGameToolsLauncher does.
                bool hasMagnet = MonoSingleton<CNBTimeLimitAdditionFunctionManager>.Instance.AdditionFunctionValue(CNBTimeLimitAdditionFunctionManager.DoubleFunctionType.MagnetForce) == 2f;
                int side = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
                if (coins > 0)
                {
                    Spawn(DropType.Coin, coins, position, side, hasMagnet);
                }
                foreach (float gem in gems)
                {
                    side = -side;
                    Spawn(DropType.Gem, Mathf.CeilToInt(gem), position, side, hasMagnet);
                }
            });
        }

        private void Spawn(DropType type, int value, Vector3 position, int side, bool hasMagnet)
        {
            GameObject pickup = TrashMan.spawn(CNBGameViewConst.CoinCollection, position, default(Quaternion));
            pickup.transform.SetParent(transform, false);
            Vector2 speed = CNBGameDataSetting.CoinCollectionInitialLaunchSpeed;
            pickup.GetComponent<CNBGameCoinCollection>().Launch(type, value, new Vector2(side * speed.x * UnityEngine.Random.Range(0.5f, 1f), speed.y), hasMagnet);
        }
    }
}
