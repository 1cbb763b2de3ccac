/*
 * Turns the CSV at "CSVTable/" + path into a dictionary keyed by Level. Each row gives four
 * integer counts: SmallBricksCount, MiddleBricksCount, LargeBricksCount and VeryLargeBricksCount.
 * Headers are matched exactly for each record, and unrecognised ones are skipped.
 */
using System;
using System.Collections.Generic;

namespace CNBGameModel
{
    public class CNBLevelBrickCountControllModel
    {
        public int Level;
        public int SmallBricksCount;
        public int MiddleBricksCount;
        public int LargeBricksCount;
        public int VeryLargeBricksCount;

        public static Dictionary<int, CNBLevelBrickCountControllModel> GetLevelBrickCountControllModels(string path)
        {
            Dictionary<int, CNBLevelBrickCountControllModel> all = new Dictionary<int, CNBLevelBrickCountControllModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBLevelBrickCountControllModel config = new CNBLevelBrickCountControllModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "Level"))
                    {
                        // Convert.ToInt32 uses the current culture, which does not matter for
                        // plain digits; a decimal such as "4.0" throws FormatException.
                        config.Level = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "SmallBricksCount"))
                    {
                        config.SmallBricksCount = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "MiddleBricksCount"))
                    {
                        config.MiddleBricksCount = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "LargeBricksCount"))
                    {
                        config.LargeBricksCount = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "VeryLargeBricksCount"))
                    {
                        config.VeryLargeBricksCount = Convert.ToInt32(record.GetField(head));
                    }
                }

                // A repeated Level overwrites the earlier row, and a row without a Level column is
                // stored under key 0.
                all[config.Level] = config;
            }

            return all;
        }
    }
}
