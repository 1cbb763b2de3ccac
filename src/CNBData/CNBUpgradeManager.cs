/*
 * Init reads the upgrade CSV, with its path passed through CNBDivideGroupManager, into one
 * dictionary per row and parses every column as an invariant float. CurProperty picks the row for
 * the type's current level in CNBGameData and reads the column named after the enum value.
 * NextPrice reads the Price column from the row one level higher.
 */
namespace CNBData
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    /// <summary>
    /// Upgrade property per level, from CSVTable/CNBUpgradeConfig: one row per level from 1, with
    /// a column per GameUpgradeType name holding that level's property value, and the Price of
    /// that level. A level past the end of the table uses the last row.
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

        private List<Dictionary<string, float>> _levels;

        public void Init()
        {
            _levels = new List<Dictionary<string, float>>();
            var asset = new CSVLoader().LoadCSV("CSVTable/" + CNBDivideGroupManager.Instance.AdjustResourcePath("CNBUpgradeConfig"));
            foreach (var record in asset.Records)
            {
                var row = new Dictionary<string, float>();
                foreach (var head in asset.Headers)
                {
                    // Every cell of every column, Price included, must parse as a number;
                    // otherwise float.Parse throws and Init stops.
                    row[head] = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                }
                _levels.Add(row);
            }
        }

        private Dictionary<string, float> Row(int level)
        {
            // With 10 rows, level 3 reads index 2, and level 12, or NextPrice at level 10, reads
            // index 9.
            return _levels[Math.Min(level, _levels.Count) - 1];
        }

        private static int Level(GameUpgradeType type)
        {
            CNBGameData data = CNBGameData.Instance;
            // Any type other than the first three takes the offline level.
            return type == GameUpgradeType.fire_speed ? data.CurSpeedLevel : type == GameUpgradeType.fire_power ? data.CurPowerLevel : type == GameUpgradeType.coins ? data.CurCoinLevel : data.CurOfflineLevel;
        }

        public float CurProperty(GameUpgradeType type)
        {
            return Row(Level(type))[type.ToString()];
        }

        public int NextPrice(GameUpgradeType type)
        {
            // The cast drops the fraction, so a price of 150.7 becomes 150.
            return (int)Row(Level(type) + 1)["Price"];
        }

        public float CurSpeedProperty()
        {
            return CurProperty(GameUpgradeType.fire_speed);
        }

        public float CurPowerProperty()
        {
            return CurProperty(GameUpgradeType.fire_power);
        }

        public float CurCoinProperty()
        {
            return CurProperty(GameUpgradeType.coins);
        }
    }
}
