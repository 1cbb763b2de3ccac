// Stand-in for the XiEventSystem analytics tracker: records each event in Events and writes it to the console.
using System;
using System.Collections.Generic;

namespace XiEventSystem
{
    public enum XiMonetizationEventEnum { CONSUMABLE, NONCONSUMABLE }

    public class XiEventTracker : Singleton<XiEventTracker>
    {
        public readonly List<string> Events = new List<string>();

        public void TrackIAPEvent(XiMonetizationEventEnum type, string productId, string title, double price, string currency, string receipt)
        {
            string e = "TrackIAPEvent(" + string.Join(", ", type, productId, title, price, currency, receipt) + ")";
            Events.Add(e);
            Console.WriteLine("[XiEvent] " + e);
        }
    }
}
