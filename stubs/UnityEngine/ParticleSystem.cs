// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here): keeps its playing state, draws nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Emit(int count) { }
    }
}
