namespace CNBData
{
    using System;
    using System.Globalization;
    using UnityEngine;
    /// <summary>
    /// Typed values kept in PlayerPrefs as invariant strings, written through at once under the
    /// same key, so PlayerPrefs.GetString reads them back directly.
    /// </summary>
    public class CNBPrefsHelper : Singleton<CNBPrefsHelper>
    {
        public void SaveValue<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            string text = PlayerPrefs.GetString(key, null);
            return text == null ? defaultValue : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        public void SaveToDisk()
        {
            // The leave time is the last moment the game was seen running, for offline earnings.
            CNBOfflineDataManager.Instance.SaveLeaveTime();
            PlayerPrefs.Save();
        }
    }
}
