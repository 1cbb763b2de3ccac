/*
 * Reads the CSV at "CSVTable/" + path into a dictionary keyed by Level. Each row carries eight
 * float parameters in pairs, S1_P1/S1_P2 through S4_P1/S4_P2, plus a LevelParameter float. One new
 * instance is built per record; for each header, a chain of exact, case-sensitive comparisons
 * picks the field to fill, and any other column is skipped. A field whose column is missing stays
 * 0, and Level is the only integer column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBSingleBrickScoreLevelParameterModel
    {
        public int Level;
        public float S1_P1;
        public float S1_P2;
        public float S2_P1;
        public float S2_P2;
        public float S3_P1;
        public float S3_P2;
        public float S4_P1;
        public float S4_P2;
        public float LevelParameter;

        public static Dictionary<int, CNBSingleBrickScoreLevelParameterModel> GetSingleBrickScoreLevelParameterConfig(string path)
        {
            Dictionary<int, CNBSingleBrickScoreLevelParameterModel> all = new Dictionary<int, CNBSingleBrickScoreLevelParameterModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBSingleBrickScoreLevelParameterModel config = new CNBSingleBrickScoreLevelParameterModel();
                foreach (var head in asset.Headers)
                {
                    // The header loop runs again for every record, so an unrecognised column costs
                    // ten string comparisons per row; the column order in the file has no effect.
                    if (string.Equals(head, "Level"))
                    {
                        config.Level = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "S1_P1"))
                    {
                        // All nine float columns use InvariantCulture, so '.' is the decimal
                        // point, and an empty cell throws FormatException.
                        config.S1_P1 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S1_P2"))
                    {
                        config.S1_P2 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S2_P1"))
                    {
                        config.S2_P1 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S2_P2"))
                    {
                        config.S2_P2 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S3_P1"))
                    {
                        config.S3_P1 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S3_P2"))
                    {
                        config.S3_P2 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S4_P1"))
                    {
                        config.S4_P1 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "S4_P2"))
                    {
                        config.S4_P2 = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "LevelParameter"))
                    {
                        config.LevelParameter = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // Because of the indexer, a repeated Level replaces the earlier row; a row lacking
                // the Level column lands under key 0 and can overwrite another such row.
                all[config.Level] = config;
            }

            return all;
        }
    }
}
