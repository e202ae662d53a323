using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The values the settings controls name (PB3D, StrSelector and Checkboxy propertyName), kept in
/// PlayerData.settings. A value never set reads its default. setValue applies a value at once.
/// </summary>
public static class Settings {
	public static QualityControl qc;

	static Dictionary<string, float> values = new Dictionary<string, float>();

	// Bars are 0..1; checkboxes 1 on, 0 off; selectors the option's index.
	static Dictionary<string, float> defaults = new Dictionary<string, float> {
		{ "sound", 0.8f },
		{ "music", 0.8f },
		{ "sensitivity", 1f },
		{ "quality", 1f },
		{ "analog", 0f },
		{ "gamepad", 1f },
		{ "ghost", 1f },
		{ "gas_axis", 0f }
	};

	public static float getValue(string name) {
		if (values.ContainsKey(name)) return values[name];
		if (defaults.ContainsKey(name)) return defaults[name];
		return 0;
	}

	public static void setValue(string name, float value, bool save) {
		values[name] = value;
		apply(name, value);
		if (save) Settings.save();
	}

	public static Dictionary<string, float> getData() {
		return values;
	}

	/// <summary>
	/// Takes the saved values (null when none were saved) and applies every setting.
	/// </summary>
	public static void setData(Dictionary<string, float> data) {
		if (data == null) data = new Dictionary<string, float>();
		values = data;
		foreach (string name in defaults.Keys) {
			apply(name, getValue(name));
		}
	}

	public static void save() {
		Globals.saveOpts();
	}

	static void apply(string name, float v) {
		switch (name) {
			case "sound":
				Globals.game.setSoundVolume(v);
				break;
			case "music":
				Globals.game.setMusicVolume(v);
				break;
			case "sensitivity":
				Globals.playerCar.GetComponent<CarUserControl>().setSensitivity(v);
				break;
			case "quality":
				// 0..1 over the quality levels 0..5.
				qc.setQuality(Mathf.RoundToInt(5 * v));
				break;
			case "analog":
				Globals.playerCar.GetComponent<CarUserControl>().analog = v > 0;
				break;
			case "gamepad":
				Inputs.gamepadEnabled = v > 0;
				Globals.game.gui.setGamepadUsing();
				break;
			case "ghost":
				// Out of a race the ghost stays hidden; the next start shows it or not.
				if (Globals.game.gui.inGameUI.activeSelf)
					Globals.playerCar.setGhostDisplay(v > 0);
				else
					Globals.playerCar.viewGhost = v > 0;
				break;
			case "gas_axis":
				GPInput.gasAxis = (int)v;
				break;
		}
	}
}
