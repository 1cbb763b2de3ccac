/*
 * Builds a dictionary keyed by Level from the CSV at "CSVTable/" + path. Each row holds integer
 * Row and InitialLine values and a float Speed. Every record becomes a new instance filled by
 * matching header names, and other columns are ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBPopodinoModeBrickArrangeModel
    {
        public int Level;
        public int Row;
        public float Speed;
        public int InitialLine;

        public static Dictionary<int, CNBPopodinoModeBrickArrangeModel> GetCNBPopodinoModeBrickArrangeModelConfig(string path)
        {
            Dictionary<int, CNBPopodinoModeBrickArrangeModel> all = new Dictionary<int, CNBPopodinoModeBrickArrangeModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBPopodinoModeBrickArrangeModel config = new CNBPopodinoModeBrickArrangeModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "Level"))
                    {
                        config.Level = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "Row"))
                    {
                        config.Row = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "Speed"))
                    {
                        // Speed is the only float column and is parsed with InvariantCulture, so
                        // "1.5" reads the same on every locale.
                        config.Speed = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "InitialLine"))
                    {
                        config.InitialLine = Convert.ToInt32(record.GetField(head));
                    }
                }

                // A duplicate Level keeps the last row read, and a level absent from the file has
                // no entry.
                all[config.Level] = config;
            }

            return all;
        }
    }
}
