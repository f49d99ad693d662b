// Stand-in for UnityEngine.Color and ColorUtility (engine stand-in run headless by host/).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f, 1f);

        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
        }
    }

    public static class ColorUtility
    {
        /// <summary>Parses #RRGGBB and #RRGGBBAA; false (and black) otherwise.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            string s = htmlString.Trim();
            // Only #RRGGBB and #RRGGBBAA parse in this stub: names such as red fail here and short
            // #RGB and #RGBA lengths fail below, while Unity's ColorUtility accepts both names and
            // short forms.
            if (s[0] != '#')
            {
                return false;
            }
            string h = s.Substring(1);
            if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            if (h.Length == 6)
            {
                v = (v << 8) | 0xFF;
            }
            color = new Color(Channel(v >> 24), Channel(v >> 16), Channel(v >> 8), Channel(v));
            return true;
        }

        /// <summary>The low byte as 0..1.</summary>
        private static float Channel(uint v) => (byte)v / 255f;
    }
}
