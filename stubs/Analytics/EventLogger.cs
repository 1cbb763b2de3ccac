// Stand-in for the analytics SDK's EventLogger: records each event in Events and writes it to the console.
using System;
using System.Collections.Generic;

public class EventLogger : Singleton<EventLogger>
{
    public readonly List<string> Events = new List<string>();

    // A trailing null argument (an optional one left out) is not written.
    void Record(string name, params object[] args)
    {
        string e = name + "(" + string.Join(", ", args).TrimEnd(',', ' ') + ")";
        Events.Add(e);
        Console.WriteLine("[Event] " + e);
    }

    public void LogEvent(string category, string action, string label, object value = null) => Record("LogEvent", category, action, label, value);
    public void OnStartGameLevel(string level) => Record("OnStartGameLevel", level);
    public void OnFinishGameLevel(string level) => Record("OnFinishGameLevel", level);
    public void SetUserLevel(int level) => Record("SetUserLevel", level);
    public void OnGameBonus(double coin, int source, int amount = 0, string item = null) => Record("OnGameBonus", coin, source, amount, item);
    public void OnGamePay(double price, double amount, int source) => Record("OnGamePay", price, amount, source);
    public void OnGameUse(string item, int amount, double price) => Record("OnGameUse", item, amount, price);
    public void calEvent(string category, string action, string label, int value) => Record("calEvent", category, action, label, value);
}
