// Stand-in for the framework helper library: NotificationCenter (observers by name, method-by-name dispatch).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    public class Notification
    {
        public Hashtable data;
    }

    readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter { get; } = new NotificationCenter();

    public void AddObserver(Component observer, string name)
    {
        if (!observers.TryGetValue(name, out List<Component> list)) observers[name] = list = new List<Component>();
        if (!list.Contains(observer)) list.Add(observer);
    }

    public void RemoveObserver(Component observer, string name)
    {
        if (observers.TryGetValue(name, out List<Component> list)) list.Remove(observer);
    }

    // Calls the method named like the notification on each live observer (any visibility, base
    // types walked), with the Notification when it takes one parameter; dead observers are dropped.
    public void PostNotification(Component sender, string name, Hashtable data = null)
    {
        if (!observers.TryGetValue(name, out List<Component> list)) return;
        list.RemoveAll(o => o == null);
        Notification n = new Notification { data = data };
        foreach (Component o in list.ToArray())
            if (o is MonoBehaviour b && b) b.Call(name, n);
    }
}
