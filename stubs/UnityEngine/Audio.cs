// Stand-in for Unity's audio types (Unity engine, not available here): sources keep their state, nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioSource : AudioBehaviour
    {
        AudioClip _clip;
        float _volume = 1f, _pitch = 1f;
        bool _mute, _loop, playing;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public float volume { get => _volume; set => _volume = value < 0f ? 0f : value > 1f ? 1f : value; }
        public float pitch { get => _pitch; set => _pitch = value < -3f ? -3f : value > 3f ? 3f : value; }
        public bool mute { get => _mute; set => _mute = value; }
        public bool loop { get => _loop; set => _loop = value; }
        // Clips have no length here: a source plays from Play() until Stop().
        public bool isPlaying => playing;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
