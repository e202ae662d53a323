/*
 * Represents one row of a settings page and hands keyboard inc and dec to the control under it.
 * updateValues finds a child PB3D, Checkboxy, SimpleMenuItem, StrSelector or InputDetection. It
 * shows the row only when at least devsToShow input devices are connected, then refreshes the
 * found controls from Settings.
 */
using UnityEngine;

public class SettingsItem : MonoBehaviour {

	public int devsToShow;
	public int side = 0;

	private PB3D bar;
	private Checkboxy checkbox;
	private SimpleMenuItem simpleItem;
	private StrSelector selector;
	private InputDetection idetect;

	public void inc() {
		// The first control found in this order wins; with none, both directions flip the settings
		// window.
		if (bar!=null) bar.inc();
		else if (checkbox!=null) checkbox.toggle();
		else if (simpleItem!=null) simpleItem.trigger();
		else if (selector!=null) selector.next();
		else if (idetect!=null) idetect.startWizard();
		else Globals.game.gui.flipSettings();
	}
	public void dec() {
		if (bar!=null) bar.dec();
		else if (checkbox!=null) checkbox.toggle();
		else if (simpleItem!=null) simpleItem.trigger();
		else if (selector!=null) selector.prev();
		else if (idetect!=null) idetect.startWizard();
		else Globals.game.gui.flipSettings();
	}

	public void updateValues() {
		bar = transform.GetComponentInChildren<PB3D>();
		checkbox = transform.GetComponentInChildren<Checkboxy>();
		simpleItem = transform.GetComponentInChildren<SimpleMenuItem>();
		selector = transform.GetComponentInChildren<StrSelector>();
		idetect = transform.GetComponentInChildren<InputDetection>();

		if (GPInput.devicesCount>=devsToShow)
			gameObject.SetActive(true);
		else 
			gameObject.SetActive(false);

		if (bar!=null) {
			bar.updateValue();
		}
		if (checkbox!=null) {
			checkbox.updateValue();
		}
		if (selector!=null) {
			selector.updateValue();
		}

	}

	void Start () {
	}
}
