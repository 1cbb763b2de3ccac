/*
 * Reads a CSV table from "CSVTable/" + path into a list of rows, each with an ID and a
 * StartPercent and EndPercent pair. The list keeps the file's row order. Nothing checks that the
 * ranges are sorted or contiguous, or that StartPercent is below EndPercent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBBrickLaunchOpportunityStageCountModel
    {
        public int ID;
        public float StartPercent;
        public float EndPercent;

        public static List<CNBBrickLaunchOpportunityStageCountModel> GetBrickLaunchOpportunityStageCountConfig(string path)
        {
            List<CNBBrickLaunchOpportunityStageCountModel> all = new List<CNBBrickLaunchOpportunityStageCountModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBBrickLaunchOpportunityStageCountModel config = new CNBBrickLaunchOpportunityStageCountModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "ID"))
                    {
                        // Convert.ToInt32 throws FormatException on an empty or non-integer cell
                        // such as "1.5".
                        config.ID = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "StartPercent"))
                    {
                        config.StartPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "EndPercent"))
                    {
                        config.EndPercent = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // IDs are only stored, not used as keys, so duplicate IDs all stay in the list.
                all.Add(config);
            }

            return all;
        }
    }
}
