using UnityEngine;

/// <summary>
/// The gamepad. The game's axes are read from the pad axes "Joy Axis 1".."Joy Axis 10": sticks on
/// 1, 2 (left) and 4, 5 (right), the d-pad on 6, 7, and gas from the triggers as gas_axis chooses,
/// either on one axis (3, right trigger negative) or on two (10 gas, 9 brake); or, once the input
/// wizard has run, steering and gas from the axes it found.
/// </summary>
public static class GPInput {
	// Settings "gas_axis": 0 axis 3, 1 axes 9 and 10, CUSTOM the wizard's. Settings "device" is not
	// needed here: the pad axes are read from every pad.
	internal static int gasAxis;

	static string[] devices = new string[0];
	const int CUSTOM = 2;

	// Each axis's value when the wizard started; a trigger may rest at an end of its range.
	static float[] rest = new float[11];

	// The wizard's axes: numbers, negative when the press moved the axis down; gasF and brakeF are
	// 0 for a trigger that rests at an end.
	static int steer;
	static int gas;
	static int brake;
	static int gasF;
	static int brakeF;

	public static int devicesCount {
		get { return devices.Length; }
	}

	public static void init() {
		devices = System.Array.FindAll(Input.GetJoystickNames(), n => n != string.Empty);
		steer = (int)Settings.getValue("pad_steer");
		gas = (int)Settings.getValue("pad_gas");
		brake = (int)Settings.getValue("pad_brake");
		gasF = (int)Settings.getValue("pad_gas_f");
		brakeF = (int)Settings.getValue("pad_brake_f");
	}

	public static string[] getDevicesNames() {
		return devices;
	}

	public static string[] getGasAxes() {
		if (gas != 0) return new string[] {"Axis 3", "Axes 9, 10", "Custom"};
		return new string[] {"Axis 3", "Axes 9, 10"};
	}

	public static float GetAxis(GameAxes axis) {
		bool custom = gasAxis == CUSTOM && gas != 0;
		switch (axis) {
			case GameAxes.Turn:
				return raw(custom ? Mathf.Abs(steer) : 1);
			case GameAxes.Gas:
				if (custom) return press(gas, gasF) - press(brake, brakeF);
				if (gasAxis == 1) return raw(10) - raw(9);
				return -raw(3);
			case GameAxes.UpDown:
				return raw(2);
			case GameAxes.LookH:
				return raw(4);
			case GameAxes.LookV:
				return raw(5);
			case GameAxes.PovX:
				return raw(6);
			case GameAxes.PovY:
				return raw(7);
		}
		return 0;
	}

	static float raw(int n) {
		return Input.GetAxisRaw("Joy Axis " + n);
	}

	// How far the wizard's axis is pressed, 0..1.
	static float press(int axis, int f) {
		float v = (axis > 0 ? 1 : -1) * raw(Mathf.Abs(axis));
		// A trigger resting at an end runs across the whole range.
		if (f == 0) v = (v + 1) / 2;
		return Mathf.Clamp(v, 0, 1);
	}

	/// <summary>
	/// Keeps each axis's value at rest, before the wizard asks for a press.
	/// </summary>
	public static void checkForTriggers() {
		for (int n = 1; n <= 10; n++) {
			rest[n] = raw(n);
		}
	}

	/// <summary>
	/// The axis moved farthest from its rest, by more than half its range: its number, negative
	/// when it moved down; 0 when none moved. noTriggers leaves out the axes resting at an end.
	/// </summary>
	public static int GetInputMode(bool noTriggers) {
		int found = 0;
		float most = 0.5f;
		for (int n = 1; n <= 10; n++) {
			if (noTriggers && Mathf.Abs(rest[n]) > 0.5f) continue;
			float d = raw(n) - rest[n];
			if (Mathf.Abs(d) > most) {
				most = Mathf.Abs(d);
				found = d > 0 ? n : -n;
			}
		}
		return found;
	}

	/// <summary>
	/// The wizard's results for accelerate, brake and steer (resultsF: the same found leaving out
	/// triggers). Kept in Settings, and chosen as the gas axis.
	/// </summary>
	public static void setCustomAxes(int[] results, int[] resultsF) {
		Settings.setValue("pad_gas", results[0], false);
		Settings.setValue("pad_brake", results[1], false);
		Settings.setValue("pad_steer", results[2], false);
		Settings.setValue("pad_gas_f", resultsF[0], false);
		Settings.setValue("pad_brake_f", resultsF[1], false);
		init();
		Settings.setValue("gas_axis", CUSTOM, false);
		// The gas axis selector shows the new choice.
		Globals.game.gui.updateValues();
	}
}
