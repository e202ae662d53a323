/*
 * Acts as a labeled option picker for one Settings property. updateValue loads the options (device
 * names, gas axes or a single empty entry) and shows the stored index, using 0 when it is out of
 * range. prev and next step without wrapping, write the index back and tint the highlight for 0.75
 * s.
 */
using UnityEngine;

public class StrSelector : MonoBehaviour {

	public string propertyName;
	public MeshRenderer highlight;
	private string[] opts;

	private TextMesh label;
	private int current;

	public void prev() {
		if (current>0) {
			current--;
			setValue();
		}
	}

	public void next() {
		if (current<opts.Length-1) {
			current++;
			setValue();
		}
	}

	private void setValue() {
		if (opts.Length==0) return;
		label.text = "< "+opts[current]+" >";
		Settings.setValue(propertyName, current, false);
		if (highlight!=null) {
			highlight.material.SetColor("_Color", new Color(1, 0.4f, 0.5f));
			LeanTween.delayedCall(0.75f, offh).setUseEstimatedTime(true);
		}
	}

	private void offh() {
		highlight.material.SetColor("_Color", new Color(1, 1, 1));
	}

	public void updateValue() {
		if (label==null) label = GetComponentInChildren<TextMesh>();

		if (propertyName=="device") opts = GPInput.getDevicesNames();
		else if (propertyName=="gas_axis") opts = GPInput.getGasAxes();
		else opts = new string[] {string.Empty};
		int val = (int) Settings.getValue(propertyName);
		if (val<0 || val>=opts.Length) val = 0;
		if (opts.Length!=0) {
			current = val;
			label.text = "< "+opts[current]+" >";
		}
	}

}
