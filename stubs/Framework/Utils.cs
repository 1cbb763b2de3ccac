// Stand-in for the framework helper library: small helpers (UI lookup, colours, clock, CSV, delays, click listener).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class GameUIUtils
{
    // Every descendant (inactive ones too) by name; the first of a name wins.
    public static Dictionary<string, GameObject> CollectAllGameObjects(GameObject root) => Collect(root.transform, new Dictionary<string, GameObject>());

    static Dictionary<string, GameObject> Collect(Transform parent, Dictionary<string, GameObject> all)
    {
        foreach (Transform child in parent.kids)
        {
            all.TryAdd(child.name, child.gameObject);
            Collect(child, all);
        }
        return all;
    }
}

public static class ColorUtil
{
    // "#RRGGBB" or "#RRGGBBAA"; alpha 1 when absent.
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        float C(int i) => i + 2 <= hex.Length ? Convert.ToInt32(hex.Substring(i, 2), 16) / 255f : 1f;
        return new Color(C(0), C(2), C(4), C(6));
    }
}

public static class TimeUtils
{
    // UTC at the stand-in's start plus the simulated time.
    public static long GetCurrentUTCMilliSeconds() => new DateTimeOffset(Engine.StartUtc.AddSeconds(Time.ut)).ToUnixTimeMilliseconds();
}

public class CSVLoader
{
    public class Record
    {
        internal Dictionary<string, string> fields = new Dictionary<string, string>();
        public string GetField(string header) => fields.TryGetValue(header, out string v) ? v : null;
    }

    public class Table
    {
        public List<string> Headers = new List<string>();
        public List<Record> Records = new List<Record>();
    }

    // The TextAsset at path: a header row, then one record per non-empty row; cells are comma-separated (none is quoted).
    public Table LoadCSV(string path)
    {
        Table table = new Table();
        foreach (string line in ((TextAsset)Resources.Load(path)).text.Split('\n'))
        {
            if (line.Trim().Length == 0) continue;
            string[] cells = line.TrimEnd('\r').Split(',');
            if (table.Headers.Count == 0)
            {
                foreach (string c in cells) table.Headers.Add(c.Trim());
                continue;
            }
            Record r = new Record();
            for (int i = 0; i < table.Headers.Count && i < cells.Length; i++) r.fields[table.Headers[i]] = cells[i];
            table.Records.Add(r);
        }
        return table;
    }
}

public class DelayInvokeUtils : MonoSingleton<DelayInvokeUtils>
{
    public static IEnumerator DelayToInvokeDo(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public void DelayInvoke(Action action, float seconds) => StartCoroutine(DelayToInvokeDo(action, seconds));
}

public class CustomEventListener : MonoBehaviour, IPointerClickHandler
{
    public Action<GameObject> onClick;

    public static CustomEventListener Get(GameObject go) => go.GetComponent<CustomEventListener>() ?? go.AddComponent<CustomEventListener>();

    public void OnPointerClick(PointerEventData eventData) => onClick?.Invoke(gameObject);
}

public class CountDownController { }
