/*
 * Stores sound settings, camera mode and per-level results in PlayerPrefs and reads them back at
 * load. Results are keyed by level model name with "_time" and "_pit" suffixes, and loading only
 * fills entries for levels whose time key exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefsSaver : MonoBehaviour{
	
	public static void saveSoundPrefs(){
		if(SoundControl.effectsMuted){
			// When muted, the volume from before muting is saved with the mute flag, so loading
			// restores the level and then mutes.
			PlayerPrefs.SetFloat("ev", SoundControl.unmuteEffectsVolume);
			PlayerPrefs.SetInt("em",1);
		}else{
			PlayerPrefs.SetFloat("ev", SoundControl.effectsVolume);
			PlayerPrefs.SetInt("em",0);
		}
		
		if(SoundControl.musicMuted){
			PlayerPrefs.SetFloat("mv", SoundControl.unmuteMusicVolume);
			PlayerPrefs.SetInt("mm",1);
		}else{
			PlayerPrefs.SetFloat("mv", SoundControl.musicVolume);
			PlayerPrefs.SetInt("mm",0);
		}
		PlayerPrefs.Save();
	}
	
	public static void saveCameraMode(){
		// Not flushed here; it is written by the next PlayerPrefs.Save or when the application
		// quits.
		PlayerPrefs.SetString("cam",Globals.playerCam);
	}
	
	
	public static void saveToFile(PlayerData playerData){
		foreach(KeyValuePair<string, Result> entry in playerData.results){
			PlayerPrefs.SetFloat(entry.Key+"_time",entry.Value.time);
			PlayerPrefs.SetInt(entry.Key+"_pit",entry.Value.pit?1:0);
		}
		PlayerPrefs.Save();
	}
	
	public static PlayerData loadFromFile(){
		PlayerData pdata = new PlayerData();
		
		foreach(LevelData ld in Globals.levels){
			// Levels never finished have no time key and stay out of the results dictionary.
			if(!PlayerPrefs.HasKey(ld.model+"_time")) continue;
			
			Result res = new Result();
			res.time = PlayerPrefs.GetFloat(ld.model+"_time",-1);
			res.pit = PlayerPrefs.GetInt(ld.model+"_pit",0)==1;
			pdata.results.Add(ld.model, res);
		}
					
		// Both volumes default to 0.75 on a first run; the mute calls below run after these are
		// set so they mute from the loaded levels.
		SoundControl.effectsVolume = PlayerPrefs.GetFloat("ev",0.75f);
		SoundControl.musicVolume = PlayerPrefs.GetFloat("mv",0.75f);
		
		if(PlayerPrefs.GetInt("em",0)==1){
			SoundControl.muteEffects();//no update UI
		}
		if(PlayerPrefs.GetInt("mm",0)==1){
			SoundControl.muteMusic();//no update UI
		}

		Globals.playerCam = PlayerPrefs.GetString("cam","back");
		
		return pdata;
	}
}
