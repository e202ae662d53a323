// Stand-in for UnityEngine.CanvasGroup (Unity engine, not available here): holds the group's alpha.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float _alpha = 1f;
        public float alpha { get => _alpha; set => _alpha = value < 0f ? 0f : value > 1f ? 1f : value; }
    }
}
