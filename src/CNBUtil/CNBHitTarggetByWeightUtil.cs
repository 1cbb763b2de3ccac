/*
 * Picks random results: a key drawn with odds in proportion to its weight, or a yes/no roll
 * against a probability.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CNBUtil
{
    public class CNBHitTarggetByWeightUtil
    {
        public static string Grab(Dictionary<string, float> weightDic, string defaultValue)
        {
            if (weightDic == null || weightDic.Count <= 0) return defaultValue;
            float total = 0;
            foreach (var item in weightDic) total += item.Value;
            // With {a:1, b:3}, total is 4; a roll of 2.5 exceeds a's running sum 1 but not b's 4,
            // so b is returned.
            var random = UnityEngine.Random.Range(0, total);
            Debug.Log("[CNBHitTarggetByWeightUtil] : total -> " + total + "; random -> " + random);
            var temp = 0f;
            foreach (var item in weightDic)
            {
                temp += item.Value;
                if (random <= temp)
                {
                    return item.Key;
                }
            }
            return defaultValue;
        }

        public static bool Grab(float probability)
        {
            System.Random ran = new System.Random(Guid.NewGuid().GetHashCode());
            // Yields 0.00 to 0.99, so probability 0.3 is true for 30 of 100 values.
            var random = ran.Next(0, 100) * 0.01f;
            Debug.Log("[CNBHitTarggetByWeightUtil] : total -> " + probability + "; random -> " + random);
            return random < probability;
        }
    }

}
