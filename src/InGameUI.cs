using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race HUD: time, checkpoints, best time, key hints, the level's top list and the hint line.
/// Its methods run while the HUD is hidden too, so nothing here waits for Awake or Start.
/// </summary>
public class InGameUI : MonoBehaviour {
	public Text time;
	public Text checksCount;
	public Text bestTime;

	/// <summary>
	/// The driving keys, shown until the car starts.
	/// </summary>
	public GameObject keyHints;
	/// <summary>
	/// The keys of the win and pause windows; nextKeyHint, inside it, only on the win window.
	/// </summary>
	public GameObject keyHintsBottom;
	public GameObject nextKeyHint;
	/// <summary>
	/// Parts of the hints for the keyboard, and the same parts for the pad.
	/// </summary>
	public GameObject[] keyboardHints = new GameObject[0];
	public GameObject[] gamepadHints = new GameObject[0];

	public Text hintTop;
	public Text top;

	/// <summary>
	/// The older 2D menu's results window (Gui, GuiNew); not needed with Gui3D.
	/// </summary>
	public WinWindow winWindow;

	public void onShow() {
		hideHintTop();
		hideTop(true);
		hideKeyHintsBottom();
		setGamepadUsing();
		updateBestTime();
		if (winWindow != null) {
			winWindow.gameObject.SetActive(false);
			// The window marks a new best against the level's best before this visit.
			winWindow.setOldTime((int)Globals.getLevelTime());
		}
	}

	public void onHide() {
		hideHintTop();
		hideTop(true);
		hideKeyHintsBottom();
		if (winWindow != null) winWindow.gameObject.SetActive(false);
	}

	public void setTime(float frames) {
		time.text = Globals.framesToTime((int)frames);
	}

	public void updateBestTime() {
		bestTime.text = "Best time: " + Globals.fframesToTime(Globals.getLevelTime());
	}

	public void setGamepadUsing() {
		bool pad = Inputs.gamepadEnabled && Gui3D.haveGamepad;
		foreach (GameObject g in keyboardHints) g.SetActive(!pad);
		foreach (GameObject g in gamepadHints) g.SetActive(pad);
	}

	public void showKeyHints() {
		keyHints.SetActive(true);
	}

	public void hideKeyHints() {
		keyHints.SetActive(false);
	}

	/// <summary>
	/// v is true for the win window, false for the pause window.
	/// </summary>
	public void showKeyHintsBottom(bool v) {
		keyHintsBottom.SetActive(true);
		nextKeyHint.SetActive(v);
	}

	public void hideKeyHintsBottom() {
		keyHintsBottom.SetActive(false);
	}

	/// <summary>
	/// 1: the twelfth level's first stars opened the isle; 3: p is an unlocked achievement's
	/// description.
	/// </summary>
	public void showHintTop(int v, string p) {
		if (v == 1) hintTop.text = "bonus levels are open on the isle";
		if (v == 3) hintTop.text = "achievement unlocked: " + p;
		hintTop.gameObject.SetActive(true);
	}

	public void hideHintTop() {
		hintTop.gameObject.SetActive(false);
	}

	/// <summary>
	/// The list that Top keeps, one line a player: place, id (the part after '_', as the menu shows
	/// the player's own) and time. Hidden while there is none.
	/// </summary>
	public void showTop() {
		TopStruct data = Top.data;
		if (data == null || data.top == null || data.top.Length == 0) {
			hideTop(true);
			return;
		}
		string s = string.Empty;
		for (int i = 0; i < data.top.Length; i++) {
			string uid = data.top[i].uid ?? string.Empty;
			string t = data.top[i].time;
			float frames;
			if (float.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out frames)) {
				t = Globals.fframesToTime(frames);
			}
			if (i > 0) s += "\n";
			s += (i + 1) + ". " + uid.Substring(uid.IndexOf('_') + 1) + "  " + t;
		}
		top.text = s;
		top.gameObject.SetActive(true);
	}

	public void hideTop(bool v) {
		top.gameObject.SetActive(false);
	}

	public void showWin() {
		winWindow.gameObject.SetActive(true);
		winWindow.updateData();
		showKeyHintsBottom(true);
		updateBestTime();
	}

	public void hideWindow(bool v) {
		winWindow.gameObject.SetActive(false);
		hideKeyHintsBottom();
	}

	/// <summary>
	/// On the win window: the next level, when it is open.
	/// </summary>
	public void spaceSignal() {
		if (!winWindow.gameObject.activeSelf) return;
		if (Globals.getLevelAvailability(Globals.cLevel + 1)) {
			Globals.game.nextLevel();
			hideWindow(true);
		}
	}

	/// <summary>
	/// On the win window: back to the menu.
	/// </summary>
	public void backSignal() {
		if (!winWindow.gameObject.activeSelf) return;
		Globals.game.exitToMenu();
		hideWindow(true);
	}
}
