/*
 * Plays a sand or skid clip on one shared AudioSource, starting or stopping it only when a flag
 * changes from its value in the previous FixedUpdate, with sand taking priority over skid.
 */
using UnityEngine;

public class TireAudio : MonoBehaviour {
	private AudioSource asc;
	public AudioClip skid;
	public AudioClip sand;
	public bool skidding;
	public bool sanding;
	private bool pskidding;
	private bool psanding;
	void startSand () {
		asc.volume = 1f*SoundControl.effectsVolume;
		asc.clip = sand;	
		asc.Play();
	}
	void startSkid () {
		asc.volume = 0.42f*SoundControl.effectsVolume;
		asc.clip = skid;
		asc.Play();
	}
	public void mute(){
		asc.mute = true;
	}
	public void unmute(){
		asc.mute = false;
	}
	public void stop(){
		asc.Stop();
	}
	void Start () {
		asc = GetComponent<AudioSource>();
	}
	
	void FixedUpdate () {
		if(sanding){
			if(!psanding){
				startSand();
			}
		}else{
			if(psanding){
				stop();
				// The shared source is silent now, so a skid still going starts its clip again.
				pskidding = false;
			}
		}
		psanding = sanding;
		// While sanding, the skid logic is skipped and pskidding keeps its old value.
		if(sanding){
			return;
		}
		if(skidding){
			if(!pskidding){
				startSkid();
			}
		}else{
			if(pskidding){
				stop();
			}
		}
		pskidding = skidding;
	}
}
