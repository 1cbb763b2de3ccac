/*
 * Loads a CSV table from "CSVTable/" + path into a list of stage rows. Each row pairs a
 * StartPercent to EndPercent range with seven integer columns, DropCoinType1 to DropCoinType7.
 * Each record becomes a new instance, which is filled by comparing every header against the nine
 * known names and then appended. The list keeps the file order, and rows are not sorted or checked
 * for overlapping or missing ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBBrickSplitDropCoinStageDensityModel
    {
        public float StartPercent;
        public float EndPercent;
        /// <summary>
        /// The seven DropCoinType columns must be whole numbers: a cell such as "2.5" makes
        /// Convert.ToInt32 throw rather than round.
        /// </summary>
        public int DropCoinType1;
        public int DropCoinType2;
        public int DropCoinType3;
        public int DropCoinType4;
        public int DropCoinType5;
        public int DropCoinType6;
        public int DropCoinType7;

        public static List<CNBBrickSplitDropCoinStageDensityModel> GetBrickSplitDropCoinStageDensityConfig(string path)
        {
            List<CNBBrickSplitDropCoinStageDensityModel> all = new List<CNBBrickSplitDropCoinStageDensityModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBBrickSplitDropCoinStageDensityModel config = new CNBBrickSplitDropCoinStageDensityModel();
                // Header matching is exact and case-sensitive, so a column titled "dropcointype1"
                // is skipped without notice and its field stays 0.
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "StartPercent"))
                    {
                        // float.Parse with InvariantCulture reads "0.25" as 0.25 whatever the
                        // device's decimal separator.
                        config.StartPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "EndPercent"))
                    {
                        config.EndPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropCoinType1"))
                    {
                        config.DropCoinType1 = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCoinType2"))
                    {
                        config.DropCoinType2 = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCoinType3"))
                    {
                        config.DropCoinType3 = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCoinType4"))
                    {
                        config.DropCoinType4 = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCoinType5"))
                    {
                        config.DropCoinType5 = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCoinType6"))
                    {
                        config.DropCoinType6 = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCoinType7"))
                    {
                        config.DropCoinType7 = Convert.ToInt32(record.GetField(head));
                    }
                }

                // Add keeps every row, so two rows with the same range both remain in the list.
                all.Add(config);
            }

            return all;
        }
    }
}
