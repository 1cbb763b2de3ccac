// Stand-in for the framework helper library: small helpers (UI lookup, colours, clock, CSV, delays, click listener).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

public static class GameUIUtils
{
    // Every descendant (inactive ones too) by name; the first of a name wins.
    public static Dictionary<string, GameObject> CollectAllGameObjects(GameObject root)
    {
        Dictionary<string, GameObject> all = new Dictionary<string, GameObject>();
        Collect(root.transform, all);
        return all;
    }

    static void Collect(Transform parent, Dictionary<string, GameObject> all)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            all.TryAdd(child.name, child.gameObject);
            Collect(child, all);
        }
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
    public static long GetCurrentUTCMilliSeconds() => Engine.UtcNow.ToUnixTimeMilliseconds();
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

    // The TextAsset at path: a header row, then one record per non-empty row.
    public Table LoadCSV(string path)
    {
        Table table = new Table();
        TextAsset asset = Resources.Load(path) as TextAsset;
        foreach (string line in asset.text.Split('\n'))
        {
            if (line.Trim().Length == 0) continue;
            List<string> cells = Split(line.TrimEnd('\r'));
            if (table.Headers.Count == 0)
            {
                cells.ForEach(c => table.Headers.Add(c.Trim()));
                continue;
            }
            Record r = new Record();
            for (int i = 0; i < table.Headers.Count && i < cells.Count; i++) r.fields[table.Headers[i]] = cells[i];
            table.Records.Add(r);
        }
        return table;
    }

    // Comma-separated cells; a cell may be double-quoted, with "" for a quote.
    static List<string> Split(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"')
            {
                if (quoted && i + 1 < line.Length && line[i + 1] == '"') cell.Append(line[++i]);
                else quoted = !quoted;
            }
            else if (c == ',' && !quoted)
            {
                cells.Add(cell.ToString());
                cell.Clear();
            }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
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

    public static CustomEventListener Get(GameObject go)
    {
        CustomEventListener listener = go.GetComponent<CustomEventListener>();
        if (listener == null) listener = go.AddComponent<CustomEventListener>();
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData) => onClick?.Invoke(gameObject);
}

public class CountDownController { }
