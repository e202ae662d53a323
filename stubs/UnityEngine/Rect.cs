// Stand-in for UnityEngine.Rect (Unity engine, not available here): a 2D rectangle by position and size.
namespace UnityEngine
{
    public struct Rect
    {
        internal float x, y, height;
        public float width { get; set; }

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.height = height; this.width = width;
        }
    }
}
