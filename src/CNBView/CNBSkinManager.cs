using System;
using System.Collections.Generic;
using System.Linq;
using CNBData;

namespace CNBView
{
    /// <summary>
    /// Map, cannon and bullet skin tables and the unlocked skins, which are kept as a comma
    /// separated ID list in CNBDataMananger.UnlockedSkin.
    /// </summary>
    public class CNBSkinManager : Singleton<CNBSkinManager>
    {
        public enum CannonType
        {
            Normal
        }

        public Dictionary<int, CNBBackgroundConditionModel> MapConditionDic = new Dictionary<int, CNBBackgroundConditionModel>();
        public Dictionary<int, CNBSkinConditionModel> CannonConditionDic = new Dictionary<int, CNBSkinConditionModel>();
        public Dictionary<int, CNBSkinConditionModel> BulletConditionDic = new Dictionary<int, CNBSkinConditionModel>();
        // 商店中的炮台，按Order排序
        public List<int> CannonShowInStoreList = new List<int>();
        public List<int> UnlockedSkinIdList = new List<int>();

        public void Init()
        {
            MapConditionDic = CNBSkinConditionModel.GetSkinConfig<CNBBackgroundConditionModel>("Skin/CNBMapSkinConfig");
            CannonConditionDic = CNBSkinConditionModel.GetSkinConfig<CNBSkinConditionModel>("Skin/CNBCannonSkinConfig");
            BulletConditionDic = CNBSkinConditionModel.GetSkinConfig<CNBSkinConditionModel>("Skin/CNBBulletSkinConfig");
            CannonShowInStoreList = CannonConditionDic.Values.OrderBy(c => c.Order).Select(c => c.ID).ToList();

            UnlockedSkinIdList = CNBDataMananger.Instance.UnlockedSkin
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            foreach (var skin in MapConditionDic.Values.Concat<CNBSkinConditionModel>(CannonConditionDic.Values).Concat(BulletConditionDic.Values))
            {
                if (skin.Type == 1)
                {
                    AddUnlockedSkinName(skin.ID);
                }
            }
        }

        /// <summary>
        /// Maps whose condition is met now but whose unlock has not been shown yet, in table
        /// order. Built on every read, so it always matches the current statistics.
        /// </summary>
        public Dictionary<int, CNBBackgroundConditionModel> ReadyUnlockSkinDic
        {
            get
            {
                return MapConditionDic.Values.Where(m => !UnlockedSkinIdList.Contains(m.ID) && ConditionMet(m)).ToDictionary(m => m.ID);
            }
        }

        public int CannonUnlockCount
        {
            get { return CannonConditionDic.Keys.Count(UnlockedSkinIdList.Contains); }
        }

        public void AddUnlockedSkinName(int id)
        {
            if (UnlockedSkinIdList.Contains(id))
            {
                return;
            }
            UnlockedSkinIdList.Add(id);
            CNBDataMananger.Instance.UnlockedSkin = string.Join(",", UnlockedSkinIdList);
        }

        public bool BGIsBlack(int mapSkinId)
        {
            CNBBackgroundConditionModel model;
            return MapConditionDic.TryGetValue(mapSkinId, out model) && model.IsBlack;
        }

        /// <summary>
        /// The VIP cannon is owned while subscribing. A cannon or bullet whose statistic goal is
        /// reached is unlocked on the spot; maps wait for the unlock pop-up.
        /// </summary>
        public bool HasUnlock(CNBSkinConditionModel skin)
        {
            if (skin.ID == CNBSubscribeVIPManager.Instance.VipCannonID)
            {
                return CNBSubscribeVIPManager.Instance.IsSubscribing;
            }
            if (!(skin is CNBBackgroundConditionModel) && ConditionMet(skin))
            {
                AddUnlockedSkinName(skin.ID);
            }
            return UnlockedSkinIdList.Contains(skin.ID);
        }

        private bool ConditionMet(CNBSkinConditionModel skin)
        {
            int cur;
            switch (skin.Type)
            {
                case 3: cur = CNBDataMananger.Instance.PlayGames; break;
                case 4: cur = CNBGameData.Instance.BestScore; break;
                case 5: cur = Convert.ToInt32(CNBUpgradeManager.Instance.CurSpeedProperty()); break;
                case 6: cur = CNBDataMananger.Instance.BlastBalls; break;
                case 7: cur = CNBDataMananger.Instance.GameDay; break;
                case 8: cur = CNBGameData.Instance.GameLevel; break;
                case 9: cur = CannonUnlockCount; break;
                default: return false;
            }
            return cur >= skin.UnlockNumber;
        }
    }
}
