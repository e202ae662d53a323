using UnityEngine;

// Builds one comic as the main scene holds it: a root with ComicContent (inactive until the game starts
// it), its back, white front and dark frame, the frames with their scripts, the day-night clock and the
// skip button. The comic camera is a root of its own, shared by both comics (CameraSwitcher shows only
// its Comic camera) and left inactive until setCamera picks it. ComicAudio sits on an active root of its
// own, so its Start (which finds the AudioSource) has run before the first startComic calls mute.
public static class ComicBuild
{
	static Camera cam;
	static readonly Vector3 place = new Vector3(0, 200, 0);

	// type 0: intro, frames 0 to 3 (26.5 s); type 1: ending, one credits frame (16 s).
	public static ComicContent build(string name, int type)
	{
		if (cam == null) {
			cam = Build.camera("ComicCam", null);
			cam.transform.position = place + new Vector3(0, 0, -10);
			Build.off(cam.gameObject);
		}
		GameObject root = Build.obj(name);
		root.transform.position = place;
		Build.off(root);
		Transform t = root.transform;
		ComicContent cc = root.AddComponent<ComicContent>();
		cc.type = type;
		cc.cam = cam;
		cc.ca = audio(name + "Audio");
		cc.back = Build.part("Back", t, new Vector3(0, 0, 1));
		cc.darkFrame = Build.part("DarkFrame", t, new Vector3(0, 0, -0.2f));
		MeshRenderer front = Build.part("Front", t, new Vector3(0, 0, -0.5f)).GetComponent<MeshRenderer>();
		front.sharedMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
		cc.front = front.gameObject;
		Build.off(cc.front);
		cc.skipBtn = Build.button("SkipBtn", t, cc.skipComic).gameObject;
		cc.skipBtn.transform.localPosition = new Vector3(6.5f, -4, -1);
		Build.text("SkipText", cc.skipBtn.transform, "Skip");
		Build.off(cc.skipBtn);
		if (type == 0) {
			cc.frames = new ComicFrame[] { frame(t, 0, 5, ComicFrame.Axe.X, 0.5f, -0.5f), frame1(t, cc.ca), frame2(t, cc.ca), frame3(t, cc.ca) };
			cc.clock = clock(t);
		} else {
			cc.frames = new ComicFrame[] { frame5(t) };
		}
		return cc;
	}

	static ComicAudio audio(string name)
	{
		GameObject go = Build.obj(name);
		go.AddComponent<AudioSource>();
		ComicAudio ca = go.AddComponent<ComicAudio>();
		ca.breath = Build.clip("breath");
		ca.branchCrack = Build.clip("branchCrack");
		ca.woosh = Build.clip("woosh");
		ca.plops = Build.clip("plops");
		ca.fallInBush = Build.clip("fallInBush");
		ca.splash = Build.clip("splash");
		return ca;
	}

	// A frame shown for time seconds (ComicContent's timer), its panel (front) sliding along dir.
	static ComicFrame frame(Transform parent, int i, float time, ComicFrame.Axe dir, float from, float to)
	{
		GameObject go = Build.obj("Frame" + i, parent);
		Build.off(go);
		ComicFrame f = go.AddComponent<ComicFrame>();
		f.front = Build.part("Panel", go.transform).transform;
		f.dir = dir;
		f.from = from;
		f.to = to;
		f.time = time;
		f.slideTime = time;
		return f;
	}

	static CFrame1Z zed(string name, Transform parent, Vector3 pos, float off)
	{
		CFrame1Z z = Build.part(name, parent, pos).AddComponent<CFrame1Z>();
		z.off = off;
		return z;
	}

	// The hero asleep on a branch: a butterfly passes, the branch cracks at 4 s, the hero drops into the
	// bush (5.4 s), splash at 6.4 s. ComicContent fades to white at 6.5 s for the night clock.
	static ComicFrame frame1(Transform parent, ComicAudio ca)
	{
		ComicFrame f = frame(parent, 1, 10.5f, ComicFrame.Axe.Y, -0.2f, 0.2f);
		Transform p = f.front;
		CFrame1 c = f.gameObject.AddComponent<CFrame1>();
		c.ca = ca;
		c.hero = Build.part("Hero", p, new Vector3(0, -1.19f, -0.1f)).transform;
		c.shadow = Build.part("Shadow", p, new Vector3(0, -2.5f, -0.05f)).GetComponent<MeshRenderer>();
		c.shadow.sharedMaterial.SetFloat("_Value", 1);
		GameObject butt = Build.obj("Butterfly", p, new Vector3(4.2f, 5.2f, -0.2f));
		c.cfButt = butt.AddComponent<CFrame1Butt>();
		c.cfButt.lwing = Build.part("LWing", butt.transform, new Vector3(-0.1f, 0, 0)).transform;
		c.cfButt.rwing = Build.part("RWing", butt.transform, new Vector3(0.1f, 0, 0)).transform;
		c.cz1 = zed("Z1", p, new Vector3(0.6f, -0.4f, -0.2f), 0);
		c.cz2 = zed("Z2", p, new Vector3(0.9f, 0, -0.2f), 1.5f);
		return f;
	}

	// Morning: the eyes open at 2 s, blink, the warning flashes twice (done at 3.7 s).
	static ComicFrame frame2(Transform parent, ComicAudio ca)
	{
		ComicFrame f = frame(parent, 2, 5, ComicFrame.Axe.X, -0.3f, 0.3f);
		CFrame2 c = f.gameObject.AddComponent<CFrame2>();
		c.ca = ca;
		c.eyes = Build.part("Eyes", f.front, new Vector3(0, 0.5f, -0.1f));
		c.warn = Build.part("Warn", f.front, new Vector3(1.5f, 1.5f, -0.1f));
		return f;
	}

	// The mind cloud pops at 1 s, the heads swap at 3.7 s (done at 4.45 s); the comic ends at 6 s.
	static ComicFrame frame3(Transform parent, ComicAudio ca)
	{
		ComicFrame f = frame(parent, 3, 6, ComicFrame.Axe.Y, 0.2f, -0.2f);
		CFrame3 c = f.gameObject.AddComponent<CFrame3>();
		c.ca = ca;
		c.head1 = Build.part("Head1", f.front, new Vector3(0, 0, -0.1f));
		c.head2 = Build.part("Head2", f.front, new Vector3(0, 0, -0.11f));
		c.mindCloud = Build.part("MindCloud", f.front, new Vector3(1.5f, 1.5f, -0.2f));
		return f;
	}

	// Shown on white between frames 1 and 2: the sun and moon turn over 4 s.
	static ClockDayNight clock(Transform parent)
	{
		GameObject r = Build.part("Clock", parent, new Vector3(0, 0, -1));
		Build.off(r);
		ClockDayNight c = r.AddComponent<ClockDayNight>();
		c.sun = Build.part("Sun", r.transform, new Vector3(1.8f, -1.46f, -0.1f)).transform;
		c.moon = Build.part("Moon", r.transform, new Vector3(-1.8f, -1.46f, -0.1f)).transform;
		c.cz1 = zed("ClockZ1", r.transform, new Vector3(0.6f, 0.6f, -0.1f), 0);
		c.cz2 = zed("ClockZ2", r.transform, new Vector3(0.9f, 1, -0.1f), 1.5f);
		return c;
	}

	// The ending: the film shakes, the fog clears from 3 s to 6 s, then title, credit and thanks fade
	// in by 13 s while the tree rises until 19 s; the comic ends at 16 s.
	static ComicFrame frame5(Transform parent)
	{
		ComicFrame f = frame(parent, 0, 16, ComicFrame.Axe.Z, 0, 0);
		Transform p = f.front;
		CFrame5 c = f.gameObject.AddComponent<CFrame5>();
		c.front = p;
		c.tree = Build.part("Tree", p, new Vector3(0, 0.3f, -0.1f)).transform;
		c.fog = Build.part("Fog", p, new Vector3(0, -1, -0.2f));
		c.fog.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Value", 1);
		c.noize = Build.part("Noize", p, new Vector3(0, 0, -0.3f)).GetComponent<MeshRenderer>();
		c.ntexs = new Texture[] { Build.texture("noize0"), Build.texture("noize1"), Build.texture("noize2") };
		c.title = Build.textMesh("Title", p, "Slowdrive");
		c.title.transform.localPosition = new Vector3(0, 2, -0.4f);
		c.gameby = Build.textMesh("GameBy", p, "A game by GARNENO");
		c.gameby.transform.localPosition = new Vector3(0, 1, -0.4f);
		c.thanks = Build.textMesh("Thanks", p, "Thanks for playing!");
		c.thanks.transform.localPosition = new Vector3(0, -3, -0.4f);
		return f;
	}
}
