// Stand-in for UnityEngine (engine): assets (blank placeholders), canvas, attributes and device services.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class Sprite : Object { }
    public class Material : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public sealed class Camera : Behaviour { }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Does nothing in this stub; Unity's call brings the layout of every canvas up to date at
        /// once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class ExecuteInEditMode : Attribute { }

    public class Handheld
    {
        /// <summary>
        /// Only prints a line here; Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public class WWW
    {
        // UTF-8 bytes: space -> '+'; controls, non-ASCII and the reserved characters -> %xx (lowercase).
        public static string EscapeURL(string s)
        {
            StringBuilder b = new StringBuilder();
            foreach (byte c in Encoding.UTF8.GetBytes(s))
            {
                if (c == ' ') b.Append('+');
                else if (c < 32 || c > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)c) >= 0) b.Append('%').Append(c.ToString("x2"));
                else b.Append((char)c);
            }
            return b.ToString();
        }
    }
}
