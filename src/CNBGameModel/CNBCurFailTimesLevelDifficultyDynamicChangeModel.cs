/*
 * Loads the CSV at "CSVTable/" + path into a list of rows, each covering a MinFailTimes to
 * MaxFailTimes integer range. Each row carries three floats: BrickLaunchWaitForSecondsForLast,
 * BrickLaunchWaitForSecondsForLastBrickCrash and DegreeOfDifficulty. Each record yields one new
 * instance, filled by header name, and columns not listed are ignored. Rows come back in file
 * order, with no check that the ranges are ordered or free of overlap, or that Min does not exceed
 * Max.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBCurFailTimesLevelDifficultyDynamicChangeModel
    {
        public int MinFailTimes;
        public int MaxFailTimes;
        public float BrickLaunchWaitForSecondsForLast;
        public float BrickLaunchWaitForSecondsForLastBrickCrash;
        public float DegreeOfDifficulty;

        public static List<CNBCurFailTimesLevelDifficultyDynamicChangeModel> GetCurFailTimesLevelDifficultyDynamicChangeConfig(string path)
        {
            List<CNBCurFailTimesLevelDifficultyDynamicChangeModel> all = new List<CNBCurFailTimesLevelDifficultyDynamicChangeModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBCurFailTimesLevelDifficultyDynamicChangeModel config = new CNBCurFailTimesLevelDifficultyDynamicChangeModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "MinFailTimes"))
                    {
                        // The fail-count bounds must be integers; "3.0" makes Convert.ToInt32
                        // throw FormatException.
                        config.MinFailTimes = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "MaxFailTimes"))
                    {
                        config.MaxFailTimes = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "BrickLaunchWaitForSecondsForLast"))
                    {
                        // Parsed with InvariantCulture, so '.' is the decimal point for these
                        // seconds values on every device locale.
                        config.BrickLaunchWaitForSecondsForLast = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "BrickLaunchWaitForSecondsForLastBrickCrash"))
                    {
                        config.BrickLaunchWaitForSecondsForLastBrickCrash = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DegreeOfDifficulty"))
                    {
                        config.DegreeOfDifficulty = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // Add keeps duplicates, and a row missing both fail-count columns stays with the
                // range 0 to 0.
                all.Add(config);
            }

            return all;
        }
    }
}
