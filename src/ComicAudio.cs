/*
 * Holds the comic's sound clips and plays them through one AudioSource on the same object. The
 * volume is read from SoundControl.effectsVolume on each call, so a changed setting applies from
 * the next clip. asrc is fetched in Start, so playClip and mute need Start to have run.
 */
using UnityEngine;

public class ComicAudio : MonoBehaviour
{
    public AudioClip breath;
    public AudioClip branchCrack;
    public AudioClip woosh;
    public AudioClip plops;
    public AudioClip fallInBush;
    public AudioClip splash;

    private AudioSource asrc;

    public void playClip(AudioClip ac)
    {
        asrc.volume = SoundControl.effectsVolume; 
        asrc.PlayOneShot(ac); 
    }

    public void mute(bool v)
    {
        asrc.mute = v;
    }

    // Use this for initialization
    void Start()
    {
        asrc = GetComponent<AudioSource>();
    }
}
