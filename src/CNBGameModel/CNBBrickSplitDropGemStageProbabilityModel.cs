/*
 * Reads the CSV at "CSVTable/" + path into a list of stage rows. Each row has a StartPercent to
 * EndPercent range and four float columns, DropGemType1 to DropGemType4. The coin stage table
 * parses its type columns as integers, but these are floats, so fractional entries such as 0.35
 * are kept. Rows keep file order and are not checked against each other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBBrickSplitDropGemStageProbabilityModel
    {
        public float StartPercent;
        public float EndPercent;
        public float DropGemType1;
        public float DropGemType2;
        public float DropGemType3;
        public float DropGemType4;

        public static List<CNBBrickSplitDropGemStageProbabilityModel> GetBrickSplitDropGemStageProbabilityConfig(string path)
        {
            List<CNBBrickSplitDropGemStageProbabilityModel> all = new List<CNBBrickSplitDropGemStageProbabilityModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBBrickSplitDropGemStageProbabilityModel config = new CNBBrickSplitDropGemStageProbabilityModel();
                // Each record's cells are picked by header name, so the column order in the file
                // does not matter; unrecognised headers are skipped.
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "StartPercent"))
                    {
                        config.StartPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "EndPercent"))
                    {
                        config.EndPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropGemType1"))
                    {
                        // An empty cell throws here, because float.Parse with InvariantCulture
                        // does not treat blank text as zero.
                        config.DropGemType1 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropGemType2"))
                    {
                        config.DropGemType2 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropGemType3"))
                    {
                        config.DropGemType3 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropGemType4"))
                    {
                        config.DropGemType4 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // No key is used, so overlapping or repeated ranges all stay in the list.
                all.Add(config);
            }

            return all;
        }
    }
}
