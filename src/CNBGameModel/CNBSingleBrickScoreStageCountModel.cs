/*
 * Reads a stage table from CSV into a list of rows, each with an ID and a start and end percent,
 * one model per record in file order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBSingleBrickScoreStageCountModel
    {
        public int ID;
        public float StartPercent;
        public float EndPercent;

        public static List<CNBSingleBrickScoreStageCountModel> GetSingleBrickScoreStageCountConfig(string path)
        {
            List<CNBSingleBrickScoreStageCountModel> all = new List<CNBSingleBrickScoreStageCountModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBSingleBrickScoreStageCountModel config = new CNBSingleBrickScoreStageCountModel();
                // Headers are matched by exact, case-sensitive name, and any other column is
                // skipped; a column missing from the file leaves its field at 0.
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "ID"))
                    {
                        config.ID = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "StartPercent"))
                    {
                        // Parsed with the invariant culture, so a value such as 0.25 reads the
                        // same whatever the device's locale.
                        config.StartPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "EndPercent"))
                    {
                        config.EndPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // Rows are appended in file order and duplicate IDs are kept, unlike the ID-keyed
                // skin tables.
                all.Add(config);
            }

            return all;
        }
    }
}
