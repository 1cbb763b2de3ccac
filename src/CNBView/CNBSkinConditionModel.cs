using System;
using System.Collections.Generic;

namespace CNBView
{
    /// <summary>
    /// One row of a skin table (maps 1xx, cannons 2xx, bullets 3xx). Type says how the skin is
    /// unlocked: 1 owned from the start, 2 bought for UnlockNumber diamonds, 3-9 a player
    /// statistic reaching UnlockNumber (see CNBSkinManager), 10 special (the VIP cannon).
    /// </summary>
    public class CNBSkinConditionModel
    {
        public int ID;
        public string Name;
        public string Description = string.Empty;
        public int Type;
        public int UnlockNumber;
        // 炮台加成，百分比
        public int FireSpeed;
        public int FirePower;
        public int Coins;
        // 商店中的顺序，从1开始
        public int Order;
        public bool ShowInStore;

        /// <summary>
        /// Sets the field named by a CSV header; unknown headers are ignored.
        /// </summary>
        public virtual void SetField(string head, string value)
        {
            switch (head)
            {
                case "ID": ID = Convert.ToInt32(value); break;
                case "Name": Name = value; break;
                case "Description": Description = value; break;
                case "Type": Type = Convert.ToInt32(value); break;
                case "UnlockNumber": UnlockNumber = Convert.ToInt32(value); break;
                case "FireSpeed": FireSpeed = Convert.ToInt32(value); break;
                case "FirePower": FirePower = Convert.ToInt32(value); break;
                case "Coins": Coins = Convert.ToInt32(value); break;
                case "Order": Order = Convert.ToInt32(value); break;
                case "ShowInStore": ShowInStore = value == "1"; break;
            }
        }

        /// <summary>
        /// Loads "CSVTable/" + path, one model per row, keyed by ID.
        /// </summary>
        public static Dictionary<int, T> GetSkinConfig<T>(string path) where T : CNBSkinConditionModel, new()
        {
            var all = new Dictionary<int, T>();
            var asset = new CSVLoader().LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                T config = new T();
                foreach (var head in asset.Headers)
                {
                    config.SetField(head, record.GetField(head));
                }
                all[config.ID] = config;
            }
            return all;
        }
    }
}
