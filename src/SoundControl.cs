/// <summary>
/// Effects and music volumes (0..1). Muting keeps the volume to return to.
/// </summary>
public static class SoundControl {
	public static float effectsVolume = 0.8f;
	public static float musicVolume = 0.8f;

	public static bool effectsMuted;
	public static bool musicMuted;

	public static float unmuteEffectsVolume = 0.8f;
	public static float unmuteMusicVolume = 0.8f;

	public static void muteEffects() {
		if (effectsMuted) return;
		unmuteEffectsVolume = effectsVolume;
		effectsVolume = 0;
		effectsMuted = true;
	}

	public static void muteMusic() {
		if (musicMuted) return;
		unmuteMusicVolume = musicVolume;
		musicVolume = 0;
		musicMuted = true;
	}
}
