// Stand-in for UnityEngine.TextMesh (Unity engine, not available here): holds its text and colour (the show command prints the text).
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        string _text = "";
        Color _color = new Color(1f, 1f, 1f, 1f);

        public string text { get => _text; set => _text = value; }
        public Color color { get => _color; set => _color = value; }
    }
}
