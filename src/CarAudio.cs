/*
 * Drives a car's sounds from its CarController: each frame Update maps Revs to the engine loop's
 * pitch and starts or stops the reverse loop when the reverse flag changes. All one-shot effects
 * share effectsSource, so each first sets that source's volume through ev, scaled by
 * SoundControl.effectsVolume.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour
{
	CarController carCont;
	
	public float pitchMultiplier = .7f;
	
	public float lowPitchMin = 1f;
	public float lowPitchMax = 6f;
	
	public float highPitchMultiplier = 0.25f;
	
	
	public AudioClip engineLoop;
	public AudioClip engineStart;
	public AudioClip engineOff;
	public AudioClip crashSmall;
	public AudioClip crashBig;
	public AudioClip hbrake;
	public AudioClip gshift;
	public AudioClip splash;
	public AudioClip bump;
	public AudioSource engineSource;
	public AudioSource effectsSource;
	public AudioSource rearSource;
	public AudioSource tireSource;
	
	internal bool reverse = false;
	bool preverse = false;
	
	void Start()
	{
		carCont = GetComponent<CarController>();
		// Volume is set before Play so the loop starts at the scaled level.
		updateVolume();
		engineSource.Play();
		
	}
	
	
	public void updateVolume()
	{
		engineSource.volume = 0.85f * SoundControl.effectsVolume;		
		rearSource.volume = 0.5f * SoundControl.effectsVolume;		
	}
	
	public void mute()
	{
		engineSource.mute = true;
		CancelInvoke();
		effectsSource.mute = true;
		rearSource.mute = true;		
		tireSource.mute = true;
	}
	
	public void unmute()
	{
		if (!engineSource.isPlaying) engineSource.Play();
		engineSource.mute = false;
		effectsSource.mute = false;
		rearSource.mute = false;		
		tireSource.mute = false;
	}
	
	public void on()
	{
		unmute();
		// The engine loop stays silent under the start clip, until finOn.
		engineSource.mute = true;
		ev(1);
		effectsSource.PlayOneShot(engineStart);
		// finOn unmutes the engine loop one second later; off cancels this pending call, so a
		// quick off does not bring the loop back.
		Invoke("finOn",1);
	}
	
	void finOn()
	{
		engineSource.mute = false;
	}
	public void off()
	{
		CancelInvoke();
		engineSource.mute = true;
		ev(.3f);
		effectsSource.PlayOneShot(engineOff);		
		rearSource.Stop();
	}
	
	public void waterSplash()
	{
		ev(1);
		effectsSource.PlayOneShot(splash);
	}
	
	public void tireBump()
	{
		ev(.85f);
		effectsSource.PlayOneShot(bump);
	}
	
	
	public void handBrake()
	{
		ev(1);
		effectsSource.PlayOneShot(hbrake);
	}
	
	public void gearShift()
	{
		ev(.85f);
		effectsSource.PlayOneShot(gshift);
	}
	
	public void smallCrash(float v)
	{
		ev(v);
		effectsSource.PlayOneShot(crashSmall);
	}
	
	public void bigCrash(float v)
	{
		ev(v);
		effectsSource.PlayOneShot(crashBig);
	}
	
	void ev(float v)
	{
		 effectsSource.volume = v * SoundControl.effectsVolume;		
	}
	void Update()
	{

		// ULerp does not clamp, so Revs above 1 would pass lowPitchMax, which the next line caps.
		// For example, Revs 0.5 gives 1 + 0.5 × 5 = 3.5, then 3.5 × 0.7 × 0.25 ≈ 0.61.
		float pitch = ULerp(lowPitchMin, lowPitchMax, carCont.Revs);
		pitch = Mathf.Min(lowPitchMax, pitch);
		engineSource.pitch =  pitch * pitchMultiplier * highPitchMultiplier;

		if (reverse)
		{
			// preverse holds last frame's flag, so Play and Stop run only on a change and do not
			// restart the loop each frame.
			if(!preverse) rearSource.Play();
			rearSource.pitch = .3f * pitch;

		}
		else
		{
			if(preverse) rearSource.Stop();
		}
		preverse = reverse;
	}

	
	private static float ULerp(float from, float to, float value)
	{
		return (1.0f - value)*from + value*to;
	}
}
