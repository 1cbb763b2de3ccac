// Stand-in for the TapticPlugin haptics: logs each impact.
using System;

namespace TapticPlugin
{
    public enum ImpactFeedback { Light }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback feedback)
        {
            Console.WriteLine("[Taptic] Impact " + feedback);
        }
    }
}
