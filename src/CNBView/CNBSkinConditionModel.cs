using System;
using System.Collections.Generic;
using System.Reflection;

namespace CNBView
{
    /// <summary>
    /// One row of a skin table (maps 1xx, cannons 2xx, bullets 3xx). Type says how the skin is
    /// unlocked: 1 owned from the start, 3-9 a player statistic reaching UnlockNumber (see
    /// CNBSkinManager), 10 special (the VIP cannon).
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

        /// <summary>
        /// Loads "CSVTable/" + path, one model per row, keyed by ID; a header names a field
        /// (a bool is "1" or "0"), other headers are ignored.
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
                    FieldInfo field = typeof(T).GetField(head);
                    string value = record.GetField(head);
                    if (field != null)
                    {
                        field.SetValue(config, field.FieldType == typeof(bool) ? value == "1" : Convert.ChangeType(value, field.FieldType));
                    }
                }
                all[config.ID] = config;
            }
            return all;
        }
    }
}
