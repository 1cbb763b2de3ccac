/*
 * Reads the CSV at "CSVTable/" + path into a list of rows, each covering a LevelMin to LevelMax
 * range. A row has two single float multiples and three float lists, Weight,
 * FailLevelUpVideoMultiple and FailLevelUpDiamondMultiple, whose cells are split by ParseList. The
 * three lists of a row are parsed independently, so nothing checks that they have the same length.
 * Rows keep file order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBGameResultRewardMultipleTypeModel
    {
        public int LevelMin;
        public int LevelMax;
        public float LevelUpVideoMultiple;
        public float LevelUpDiamondMultiple;
        /// <summary>
        /// These three lists stay null, not empty, when their column is absent from the file.
        /// </summary>
        public List<float> Weight;
        public List<float> FailLevelUpVideoMultiple;
        public List<float> FailLevelUpDiamondMultiple;

        public static List<CNBGameResultRewardMultipleTypeModel> GetGameResultRewardMultipleTypeConfig(string path)
        {
            List<CNBGameResultRewardMultipleTypeModel> all = new List<CNBGameResultRewardMultipleTypeModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBGameResultRewardMultipleTypeModel config = new CNBGameResultRewardMultipleTypeModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "LevelMin"))
                    {
                        config.LevelMin = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "LevelMax"))
                    {
                        config.LevelMax = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "LevelUpVideoMultiple"))
                    {
                        config.LevelUpVideoMultiple = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "LevelUpDiamondMultiple"))
                    {
                        config.LevelUpDiamondMultiple = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "Weight"))
                    {
                        config.Weight = ParseList(record.GetField(head));
                    }
                    else if (string.Equals(head, "FailLevelUpVideoMultiple"))
                    {
                        config.FailLevelUpVideoMultiple = ParseList(record.GetField(head));
                    }
                    else if (string.Equals(head, "FailLevelUpDiamondMultiple"))
                    {
                        config.FailLevelUpDiamondMultiple = ParseList(record.GetField(head));
                    }
                }

                // Overlapping level ranges are all kept, since the list is not keyed by level.
                all.Add(config);
            }

            return all;
        }

        // A list cell holds its values separated by '|', e.g. 2|3|5.
        private static List<float> ParseList(string text)
        {
            List<float> list = new List<float>();
            // Split keeps empty pieces, so an empty cell or a trailing '|' as in "2|3|" yields an
            // empty item and float.Parse throws FormatException.
            foreach (var item in text.Split('|'))
            {
                // float.Parse's default style allows spaces around a value, so "2 | 3" still gives
                // [2, 3].
                list.Add(float.Parse(item, CultureInfo.InvariantCulture));
            }
            return list;
        }
    }
}
