/*
 * Holds the box materials for level tiles, per chapter, in enabled and disabled form, in static
 * arrays that tiles read without holding a reference. Start copies the inspector arrays into the
 * static slots and sets the static golden material, so the getters give results only after some
 * instance has started. Both getters choose a slot from Globals.chapter, except that dv in chapter
 * 1 uses slot 2.
 */
using UnityEngine;

public class Gui3DColors : MonoBehaviour {

	public Material[] pchapters;
	public Material[] pchaptersDisabled;
    public Material pgolden;

	/// <summary>
	/// Fixed at four slots, so Array.Copy in Start throws if an inspector array holds more than
	/// four materials.
	/// </summary>
	static Material[] chapters = new Material[4];

	static Material[] chaptersDisabled = new Material[4];

    public static Material golden;
	public static Material getCurrentChapterMaterial()
	{
        // With dv set, chapter 1 shares slot 2's material rather than using slot 1.
        if (Globals.dv && Globals.chapter == 1)
        {
            return chapters[2];
        }
		return chapters [Globals.chapter];
	}

	public static Material getCurrentChapterDisabledMaterial()
	{
        if (Globals.dv && Globals.chapter == 1)
        {
            return chaptersDisabled[2];
        }
		return chaptersDisabled [Globals.chapter];
	}

	// Use this for initialization
	void Start () {
		System.Array.Copy(pchapters, chapters, pchapters.Length);
		System.Array.Copy(pchaptersDisabled, chaptersDisabled, pchaptersDisabled.Length);
        golden = pgolden;
	}
}
