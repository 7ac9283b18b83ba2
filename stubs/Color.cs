// Stand-in for Unity's UnityEngine.Color: RGBA floats, the named colours the game uses, Unity's
// equality and its HSV conversions.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);

        public static Color green => new Color(0f, 1f, 0f);

        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        public static Color white => new Color(1f, 1f, 1f);

        // As Unity's: equal when the RGBA distance is under 1e-5.
        public static bool operator ==(Color x, Color y)
        {
            float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
        }

        /// <summary>
        /// HashCode.Combine is seeded per process, so unlike Unity's hash this value changes from
        /// run to run; equal colours still hash alike within one run.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }

        // H, S and V in 0..1; the hue of a grey is 0.
        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            float r = rgbColor.r, g = rgbColor.g, b = rgbColor.b;
            V = Math.Max(r, Math.Max(g, b));
            var delta = V - Math.Min(r, Math.Min(g, b));
            S = V == 0f ? 0f : delta / V;
            if (delta == 0f)
            {
                H = 0f;
                return;
            }
            H = (b > g && b > r ? 4f + (r - g) / delta : g > r ? 2f + (b - r) / delta : (g - b) / delta) / 6f;
            if (H < 0f)
            {
                H += 1f;
            }
        }

        // As Unity's (HDR): V above 1 is not clamped. Alpha is 1.
        public static Color HSVToRGB(float h, float s, float v)
        {
            var sector = (int)Math.Floor(h * 6f);
            var f = h * 6f - sector;
            var p = v * (1f - s);
            var q = v * (1f - s * f);
            var t = v * (1f - s * (1f - f));
            switch ((sector % 6 + 6) % 6)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }
}
