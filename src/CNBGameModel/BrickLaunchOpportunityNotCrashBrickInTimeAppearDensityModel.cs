/*
 * Loads a CSV table from "CSVTable/" + path and returns its rows as a dictionary keyed by
 * SmallBrickCount, each row holding one Density value. Every record becomes a new instance, filled
 * by matching header names, and headers other than the two known ones are ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel
    {
        public int SmallBrickCount;
        public float Density;

        public static Dictionary<int, BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel> GetBrickLaunchOpportunityNotCrashBrickInTimeAppearDensityConfig(string path)
        {
            Dictionary<int, BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel> all = new Dictionary<int, BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel config = new BrickLaunchOpportunityNotCrashBrickInTimeAppearDensityModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "SmallBrickCount"))
                    {
                        config.SmallBrickCount = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "Density"))
                    {
                        // Parsed with InvariantCulture, so "0.5" reads as one half on any locale.
                        config.Density = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // Rows that share a SmallBrickCount overwrite one another and the last row wins; a
                // row without that column lands under key 0.
                all[config.SmallBrickCount] = config;
            }

            return all;
        }
    }
}
