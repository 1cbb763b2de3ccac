namespace CNBData
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Upgrade property per level, from CSVTable/CNBUpgradeConfig: a Level column, one column
    /// per GameUpgradeType name holding that level's property value, and the Price of that level.
    /// </summary>
    public class CNBUpgradeManager : Singleton<CNBUpgradeManager>
    {
        public enum GameUpgradeType
        {
            fire_speed,
            fire_power,
            coins,
            offline_earnings
        }

        private Dictionary<GameUpgradeType, Dictionary<int, float>> _propertyDic;
        private Dictionary<int, int> _priceDic;

        public void Init()
        {
            _propertyDic = new Dictionary<GameUpgradeType, Dictionary<int, float>>();
            _priceDic = new Dictionary<int, int>();
            var asset = new CSVLoader().LoadCSV("CSVTable/" + CNBDivideGroupManager.Instance.AdjustResourcePath("CNBUpgradeConfig"));
            foreach (var record in asset.Records)
            {
                int level = Convert.ToInt32(record.GetField("Level"));
                _priceDic[level] = Convert.ToInt32(record.GetField("Price"));
                foreach (var head in asset.Headers)
                {
                    GameUpgradeType type;
                    if (Enum.TryParse(head, out type))
                    {
                        if (!_propertyDic.ContainsKey(type))
                        {
                            _propertyDic[type] = new Dictionary<int, float>();
                        }
                        _propertyDic[type][level] = float.Parse(record.GetField(head));
                    }
                }
            }
        }

        // A level past the end of the table keeps the last listed level's value.
        public float GetProperty(GameUpgradeType type, int level)
        {
            Dictionary<int, float> levels = _propertyDic[type];
            while (level > 1 && !levels.ContainsKey(level))
            {
                level--;
            }
            return levels[level];
        }

        // The price of the type's next level; past the end of the table, the last listed price.
        public int NextPrice(GameUpgradeType type)
        {
            CNBGameData data = CNBGameData.Instance;
            int level = type == GameUpgradeType.fire_speed ? data.CurSpeedLevel : type == GameUpgradeType.fire_power ? data.CurPowerLevel : type == GameUpgradeType.coins ? data.CurCoinLevel : data.CurOfflineLevel;
            return _priceDic[Math.Min(level + 1, _priceDic.Count)];
        }

        public float CurSpeedProperty()
        {
            return GetProperty(GameUpgradeType.fire_speed, CNBGameData.Instance.CurSpeedLevel);
        }

        public float CurPowerProperty()
        {
            return GetProperty(GameUpgradeType.fire_power, CNBGameData.Instance.CurPowerLevel);
        }

        public float CurCoinProperty()
        {
            return GetProperty(GameUpgradeType.coins, CNBGameData.Instance.CurCoinLevel);
        }
    }
}
