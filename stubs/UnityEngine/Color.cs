// Stand-in for UnityEngine.Color (Unity engine, not available here): an RGBA colour of floats 0..1.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color blue => new Color(0f, 0f, 1f, 1f);

        public override string ToString() =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
}
