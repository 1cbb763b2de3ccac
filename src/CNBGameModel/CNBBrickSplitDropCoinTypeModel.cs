/*
 * Builds a dictionary of drop-type rows keyed by ID from the CSV at "CSVTable/" + path. The
 * DropType column is parsed into the Coin/Gem enum of CNBGameCoinCollectionLauncher. Each row also
 * carries an EffectiveCondition integer and a min and a max drop count, each given as a base and a
 * magnification. Unknown columns are ignored and absent ones keep their defaults, so a row without
 * a DropType column gets Coin.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CNBGameModel
{
    public class CNBBrickSplitDropCoinTypeModel
    {
        public int ID;
        public CNBGame.CNBGameCoinCollectionLauncher.DropType DropType;
        public int EffectiveCondition;
        public float DropCountMinBase;
        public float DropCountMinMagnification;
        public float DropCountMaxBase;
        public float DropCountMaxMagnification;

        public static Dictionary<int, CNBBrickSplitDropCoinTypeModel> GetBrickSplitDropCoinTypeConfig(string path)
        {
            Dictionary<int, CNBBrickSplitDropCoinTypeModel> all = new Dictionary<int, CNBBrickSplitDropCoinTypeModel>();
            var _csvLoader = new CSVLoader();
            var asset = _csvLoader.LoadCSV("CSVTable/" + path);
            foreach (var record in asset.Records)
            {
                CNBBrickSplitDropCoinTypeModel config = new CNBBrickSplitDropCoinTypeModel();
                foreach (var head in asset.Headers)
                {
                    if (string.Equals(head, "ID"))
                    {
                        config.ID = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropType"))
                    {
                        // Enum.Parse is case-sensitive here and accepts either the name or its
                        // number: "Gem" and "1" both give Gem, while "gem" or an unknown name
                        // throws ArgumentException.
                        config.DropType = (CNBGame.CNBGameCoinCollectionLauncher.DropType)Enum.Parse(typeof(CNBGame.CNBGameCoinCollectionLauncher.DropType), record.GetField(head));
                    }
                    else if (string.Equals(head, "EffectiveCondition"))
                    {
                        config.EffectiveCondition = Convert.ToInt32(record.GetField(head));
                    }
                    else if (string.Equals(head, "DropCountMinBase"))
                    {
                        // InvariantCulture keeps '.' as the decimal point, so "1.5" parses the
                        // same on every locale.
                        config.DropCountMinBase = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropCountMinMagnification"))
                    {
                        config.DropCountMinMagnification = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropCountMaxBase"))
                    {
                        config.DropCountMaxBase = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                    else if (string.Equals(head, "DropCountMaxMagnification"))
                    {
                        config.DropCountMaxMagnification = float.Parse(record.GetField(head), CultureInfo.InvariantCulture);
                    }
                }

                // A later row with an ID already in use replaces the earlier one.
                all[config.ID] = config;
            }

            return all;
        }
    }
}
