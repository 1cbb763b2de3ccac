/*
 * Reads the spin content table from CSV into a list of models sorted by their Order column. Each
 * record becomes one model, and fields are filled by matching header names. Unknown columns are
 * ignored, and absent columns leave the field at its default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CNBData;
using UnityEngine;

namespace CNBViewMap
{
    /// <summary>
    /// One row of the spin content table. WeightNormal and WeightSpecial are read from the CSV but
    /// not used in this file.
    /// </summary>
    public class CNBMapContentModel
    {
        // 内容编号
        public int ID;

        // 内容在轨道上的顺序
        public int Order;

        // 类型
        public CNBSpinDataManager.SpinContentType ContentType;

        // 数量
        public float Count;

        // 文本描述，用于显示特殊内容
        public string ContentDesc;

        // 权重-普通
        public float WeightNormal;

        // 权重-特殊
        public float WeightSpecial;


        public static List<CNBMapContentModel> GetMapContentConfig()
        {
            string filePath = "Spin/CNBSpinContentItemConfig";
            List<CNBMapContentModel> all = new List<CNBMapContentModel>();
            var _csvLoader = new CSVLoader();
            // The path resolves to "CSVTable/Spin/CNBSpinContentItemConfig".
            var asset = _csvLoader.LoadCSV("CSVTable/" + filePath);
            foreach (var record in asset.Records)
            {
                CNBMapContentModel config = new CNBMapContentModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "ID"))
                    {
                        config.ID = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "Order"))
                    {
                        config.Order = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "ContentType"))
                    {
                        // Enum.Parse is case-sensitive here and throws on a value that names no
                        // SpinContentType member.
                        config.ContentType = (CNBSpinDataManager.SpinContentType)Enum.Parse(
                            typeof(CNBSpinDataManager.SpinContentType), record.GetField(head));
                    }
                    else if (string.Equals(head, "Count"))
                    {
                        // Invariant culture makes "1.5" parse as 1.5 even on devices whose locale
                        // uses a comma as the decimal separator.
                        config.Count = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "ContentDesc"))
                    {
                        config.ContentDesc = record.GetField(head);
                    }
                    else if (string.Equals(head, "WeightNormal"))
                    {
                        config.WeightNormal = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "WeightSpecial"))
                    {
                        config.WeightSpecial = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                all.Add(config);
            }

            // Sorts ascending by Order. List.Sort is not stable, so records sharing an Order have
            // no guaranteed relative position.
            all.Sort((a, b) => a.Order - b.Order);

            return all;
        }
    }
}
