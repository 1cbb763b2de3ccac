/*
 * Caches one CNBSpriteData per atlas key in a static dictionary, filled either up front by Init or
 * on demand by LoadSprite, and returns sprites by atlas key and sprite name. Each atlas comes from
 * a Resources prefab at Prefabs/Atlas/CNBAtlas plus the key, and each cached atlas gets its name
 * index built before lookups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CNBUtil
{
    public class CNBSpriteLoadHelper : MonoBehaviour
    {
        /// <summary>
        /// Atlas keys; each is also the suffix of its prefab name under Prefabs/Atlas.
        /// </summary>
        public const string Atl_Bullet = "Bullet";
        public const string Atl_StoreView = "StoreView";
        public const string Atl_Game = "Game";
        public const string Atl_Spin = "Spin";
        public const string Atl_MainView = "MainView";
        public const string Atl_DailyReward = "DailyReward";
        public const string Atl_DailyTasks = "DailyTasks";
        public const string Atl_DiamondStore = "DiamondStore";

        private static Dictionary<string, CNBSpriteData> spriteDatas = new Dictionary<string, CNBSpriteData>();

        public static Sprite LoadSprite(string atlName, string spriteName)
        {
            // Lazy path: an atlas loaded here builds its name lookup at once.
            if (!spriteDatas.ContainsKey(atlName))
            {
                // If no prefab exists at this path, t is null and the GetComponent call throws a
                // NullReferenceException.
                GameObject t = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlas" + atlName);
                spriteDatas.Add(atlName, t.GetComponent<CNBSpriteData>());
                spriteDatas[atlName].Init();
            }

            // An unknown sprite name yields null.
            return spriteDatas[atlName].GetSprite(spriteName);
        }

        /// <summary>
        /// Registers the eight atlases; one that LoadSprite cached first is registered again.
        /// </summary>
        public static void Init()
        {
            GameObject go1 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasBullet");
            // Indexer assignment, unlike Add in LoadSprite, replaces an entry already cached
            // rather than throwing.
            spriteDatas[Atl_Bullet] = go1.GetComponent<CNBSpriteData>();

            GameObject go2 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasStoreView");
            spriteDatas[Atl_StoreView] = go2.GetComponent<CNBSpriteData>();

            GameObject go3 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasGame");
            spriteDatas[Atl_Game] = go3.GetComponent<CNBSpriteData>();

            GameObject go4 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasSpin");
            spriteDatas[Atl_Spin] = go4.GetComponent<CNBSpriteData>();

            GameObject go5 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasMainView");
            spriteDatas[Atl_MainView] = go5.GetComponent<CNBSpriteData>();

            GameObject go6 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasDailyReward");
            spriteDatas[Atl_DailyReward] = go6.GetComponent<CNBSpriteData>();

            GameObject go7 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasDailyTasks");
            spriteDatas[Atl_DailyTasks] = go7.GetComponent<CNBSpriteData>();

            GameObject go8 = (GameObject)Resources.Load("Prefabs/Atlas/CNBAtlasDiamondStore");
            spriteDatas[Atl_DiamondStore] = go8.GetComponent<CNBSpriteData>();

            // CNBSpriteData.Init does nothing for an atlas whose name index is already filled.
            foreach(KeyValuePair<string,CNBSpriteData> spData in spriteDatas)
            {
                CNBSpriteData t = spData.Value;
                t.Init();
            }
        }
    }
}
