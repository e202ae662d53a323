// Stand-in for UnityEngine.Animator (Unity engine, not available here): remembers what it was asked to play, animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        float _playbackTime;
        string state;
        int layer;
        float normalizedTime;

        public float playbackTime { get => _playbackTime; set => _playbackTime = value; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.layer = layer;
            this.normalizedTime = normalizedTime;
        }
    }
}
