/*
 * Turns a CSV table into a dictionary of density rows keyed by SmallBrickCount. The static loader
 * builds a fresh CSVLoader and reads "CSVTable/" + path. For each record it walks every header and
 * copies only the five recognised columns into a new instance. The result goes back to the caller,
 * and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class BrickLaunchOpportunityAfterCrashBrickAppearDensityModel
    {
        public int SmallBrickCount;
        public float S1_Density;
        public float S2_Density;
        public float S3_Density;
        public float S4_Density;

        public static Dictionary<int, BrickLaunchOpportunityAfterCrashBrickAppearDensityModel> GetBrickLaunchOpportunityAfterCrashBrickAppearDensityConfig(string path)
        {
            Dictionary<int, BrickLaunchOpportunityAfterCrashBrickAppearDensityModel> all = new Dictionary<int, BrickLaunchOpportunityAfterCrashBrickAppearDensityModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                BrickLaunchOpportunityAfterCrashBrickAppearDensityModel config = new BrickLaunchOpportunityAfterCrashBrickAppearDensityModel();
                // Columns are matched by exact, case-sensitive header text. Unknown columns are
                // skipped, and a missing column leaves its field at 0.
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "SmallBrickCount"))
                    {
                        config.SmallBrickCount = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "S1_Density"))
                    {
                        // With InvariantCulture the decimal separator is '.', whatever the device
                        // locale; an empty or malformed cell throws.
                        config.S1_Density = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S2_Density"))
                    {
                        config.S2_Density = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S3_Density"))
                    {
                        config.S3_Density = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S4_Density"))
                    {
                        config.S4_Density = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // The row is stored through the indexer, not Add, so a repeated SmallBrickCount
                // keeps the last row read instead of throwing.
                all[config.SmallBrickCount] = config;
            }

            return all;
        }
    }
}
