using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// Makes the 3D menu of the main scene and the windows that Gui3D holds, as the editor's scene held
// them: "_Gui" with Gui3D, its three cameras, the menu screens, the settings, pause, win and confirm
// windows, the race HUD and the splash. Art is blank; names, tags and layers are the ones the code
// compares.
public static class MenuBuild
{
	// The layers that only the two canvas cameras see; the menu camera sees all the others, so a
	// click hits through one camera.
	public const int canvLayer = 8;
	public const int canv2Layer = 9;

	static Transform paints, mods;

	public static Gui3D build(Game game)
	{
		registerIcons();
		GameObject root = Build.obj("_Gui");
		Gui3D gui = root.AddComponent<Gui3D>();
		AudioSource asc = root.AddComponent<AudioSource>();
		asc.clip = Build.clip("click");
		Gui3DColors colors = root.AddComponent<Gui3DColors>();
		colors.pchapters = materials("chapter", 4);
		colors.pchaptersDisabled = materials("chapterOff", 4);
		colors.pgolden = Build.material("golden");

		// The menu camera flies between the screens around its pivot and the first canvas camera
		// rides on it; the second one (pause and win windows) stays on in the race, far above it.
		gui.camPivot = Build.obj("CamPivot", root.transform).transform;
		gui.cam = Build.camera("MenuCam", gui.camPivot, ~(1 << canvLayer | 1 << canv2Layer));
		gui.cam.gameObject.tag = "MainCamera";
		gui.cam.transform.localPosition = new Vector3(19f, 0.3f, -50.75f);
		gui.cam.transform.localRotation = Quaternion.Euler(8f, -122f, 0f);
		gui.cam.gameObject.AddComponent<BlurOptimized>().enabled = false;
		gui.cam3DCanv = Build.camera("Cam3DCanv", gui.cam.transform, 1 << canvLayer);
		gui.cam3DCanv.depth = 1;
		gui.cam3D2Canv = Build.camera("Cam3D2Canv", root.transform, 1 << canv2Layer);
		gui.cam3D2Canv.depth = 2;
		gui.cam3D2Canv.transform.position = new Vector3(0f, 1000f, 0f);
		gui.castMask = 1 << canv2Layer;

		Transform c1 = gui.cam3DCanv.transform;
		gui.gear = button("Gear", c1, new Vector3(-4f, 2.5f, 10f)).transform;
		// One back arrow a screen: 1 garage, 2 chapters, levels and isle, 3 settings (0 unused).
		gui.arrows = new Transform[4];
		for (int i = 0; i < 4; i++)
			gui.arrows[i] = button("Back", c1, new Vector3(-4f, -2.5f, 10f)).transform;
		gui.garageBtn = button("GarageBtn", c1, new Vector3(4f, -2.5f, 10f));
		gui.garageBtn.AddComponent<Welcome3DItem>();
		gui.isleBtn = button("IslandBtn", c1, new Vector3(4f, 0f, 10f));
		gui.isleBtn.AddComponent<Welcome3DItem>();
		gui.confirmBox = confirmWindow(c1);

		Transform c2 = gui.cam3D2Canv.transform;
		gui.pauseMenu = settingsWindow("PauseMenu", c2, new Vector3(0f, 0f, 10f), gui.cam3D2Canv, out gui.inputWaitIG);
		PauseWindow3D pause = gui.pauseMenu.AddComponent<PauseWindow3D>();
		string[] pauseBtns = { "ResumeBox", "RestartBox", "ToMenuBox" };
		pause.btns = new GameObject[3];
		for (int i = 0; i < 3; i++)
			pause.btns[i] = button(pauseBtns[i], gui.pauseMenu.transform, new Vector3(2.5f, 1f - i, 0f), "Button3D");
		gui.winBox = winWindow(c2);
		gui.logoScreen = splash(root.transform);
		gui.inGameUI = inGameUI(root.transform);
		game.debugOut = Build.text("DebugOut", root.transform);
		setLayer(c1, canvLayer);
		setLayer(c2, canv2Layer);

		// The menu screens, around the camera pivot: welcome, chapters (z -30), levels (z 0), isle
		// (z 30), settings (y 20) and garage (y -17).
		GameObject menu = Build.obj("Gui3D", root.transform);
		gui.gui3D = menu;
		Transform m = menu.transform;
		gui.title = Build.part("Title", m, new Vector3(-20f, 4f, -42f)).transform;
		gui.welcome = welcome(m);
		Material star = Build.material("star"), starEmpty = Build.material("starEmpty");
		GameObject item = levelItem(star, starEmpty);
		gui.levelsGrid = grid("LevelsGrid", 0, m, new Vector3(0f, 0f, 0f), gui.camPivot, item, star, starEmpty);
		gui.levelsGridIsle = grid("IsleGrid", 1, m, new Vector3(0f, 0f, 30f), gui.camPivot, item, star, starEmpty);
		gui.chapters = chapters(m, gui.levelsGrid);
		gui.settingsMenu = settingsWindow("SettingsMenu", m, new Vector3(0f, 20f, -30f), gui.cam, out gui.inputWait);
		gui.garage = garage(m);
		// The stand that the demo car rests on at the welcome screen (its top at welcomeCarPos.y).
		Build.box(Build.part("WelcomeStand", m, new Vector3(-46.64f, 0.031f - 0.5f, -44.62f)), new Vector3(8f, 1f, 8f));
		gui.fakeShads = Build.part("FakeShads", m, new Vector3(-46.64f, 0f, -44.62f)).transform;

		// The screen-space parts of the menu.
		Transform ui = panel("MenuCanvas", m).transform;
		gui.uid = Build.text("Uid", ui);
		gui.rank = Build.text("Rank", panel("RankPanel", ui).transform);
		gui.unlockHint = panel("UnlockHint", ui);
		Build.text("UnlockHintText", gui.unlockHint.transform);
		gui.stats = stats(ui);
		gui.creditsBtn = panel("CreditsBtn", ui);
		gui.creditsBtn.AddComponent<CreditsHint>().content = panel("CreditsContent", gui.creditsBtn.transform);
		gui.keyHintsRD = panel("KeyHintsRD", ui);
		gui.links = panel("Links", ui);

		FirstFrame first = root.AddComponent<FirstFrame>();
		first.parents = new Transform[] { gui.levelsGrid.transform, gui.levelsGridIsle.transform, paints, mods };
		first.close = new GameObject[] { gui.pauseMenu, gui.confirmBox };

		game.gui = gui;
		game.guiSource = asc;
		return gui;
	}

	// Resources: level icons ("NoIcon", "icon_<level index>") and decal icons ("SkinIcon<n>").
	static void registerIcons()
	{
		EngineHost.RegisterResource("LevelIcons/NoIcon", Build.texture("NoIcon"));
		for (int i = 0; i < Globals.levels.Length; i++)
			EngineHost.RegisterResource("LevelIcons/icon_" + i, Build.texture("icon_" + i));
		for (int i = 0; i < 20; i++)
			EngineHost.RegisterResource("SkinIcons/SkinIcon" + i, Build.texture("SkinIcon" + i));
	}

	// A prefab that the grids and palettes instantiate: an asset, never part of the scene.
	static GameObject prefab(GameObject go)
	{
		EngineHost.RegisterResource("Prefabs/" + go.name, go);
		return go;
	}

	static Material[] materials(string name, int n)
	{
		Material[] res = new Material[n];
		for (int i = 0; i < n; i++)
			res[i] = Build.material(name + i);
		return res;
	}

	// A blank part that takes clicks.
	static GameObject button(string name, Transform parent, Vector3 pos, string tag = null)
	{
		GameObject go = Build.obj(name, parent, pos);
		Build.shape(go, true);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	// A screen-space panel: a RectTransform with a blank Image.
	static GameObject panel(string name, Transform parent)
	{
		GameObject go = Build.obj(name, parent);
		go.AddComponent<RectTransform>();
		go.AddComponent<Image>();
		return go;
	}

	static void setLayer(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform c in t)
			setLayer(c, layer);
	}

	static Welcome3D welcome(Transform parent)
	{
		Welcome3D w = Build.obj("Welcome", parent, new Vector3(-20f, 0f, -45f)).AddComponent<Welcome3D>();
		w.normal = Build.material("btnNormal");
		w.selected = Build.material("btnSelected");
		w.locked = Build.material("btnLocked");
		string[] names = { "PlayBtn", "SettingsBtn", "ExitBtn" };
		string[] labels = { "play", "settings", "exit" };
		w.btns = new Welcome3DItem[3];
		for (int i = 0; i < 3; i++) {
			w.btns[i] = button(names[i], w.transform, new Vector3(0f, 1f - i, 0f), "Button3D").AddComponent<Welcome3DItem>();
			// The button's lettering, which the art would carry.
			Build.textMesh(names[i] + "Label", w.btns[i].transform, labels[i]);
		}
		return w;
	}

	static Chapters3D chapters(Transform parent, LevelsGrid3D grid)
	{
		Chapters3D ch = Build.obj("Chapters", parent, new Vector3(0f, 0f, -30f)).AddComponent<Chapters3D>();
		ch.levelsGrid = grid;
		ch.chapters = new Chapter3DItem[4];
		for (int i = 0; i < 4; i++) {
			// Two by two, as Chapters3D navigates them: right is +z, down is -y.
			string n = "Chapter" + (i + 1);
			GameObject go = button(n, ch.transform, new Vector3(0f, 2.5f - 5f * (i / 2), -2.5f + 5f * (i % 2)), "GuiSelectChapter");
			Chapter3DItem c = go.AddComponent<Chapter3DItem>();
			c.ind = i;
			c.boxMesh = go.GetComponent<MeshRenderer>();
			c.starsText = Build.textMesh(n + "Stars", go.transform);
			c.chapterLock = Build.part("Lock", go.transform);
			c.bar = Build.part("Bar", go.transform).transform;
			c.star = Build.part("Star", go.transform);
			c.unlockText = Build.textMesh(n + "Unlock", go.transform);
			c.frame = Build.part("Frame", go.transform);
			Build.off(c.frame);
			ch.chapters[i] = c;
		}
		return ch;
	}

	// The box that the grids instantiate, one per level.
	static GameObject levelItem(Material star, Material starEmpty)
	{
		GameObject go = prefab(button("LevelItem", null, Vector3.zero, "GuiSelectItem"));
		LevelItem3D li = go.AddComponent<LevelItem3D>();
		li.boxMesh = go.GetComponent<MeshRenderer>();
		li.tm = Build.textMesh("LevelNum", go.transform);
		li.tmShad = Build.textMesh("LevelNumShadow", go.transform);
		li.stars = new MeshRenderer[3];
		for (int i = 0; i < 3; i++)
			li.stars[i] = Build.part("StarMark" + (i + 1), go.transform, new Vector3(0f, -1.5f, i - 1f)).GetComponent<MeshRenderer>();
		li.wheel = Build.part("WheelMark", go.transform);
		li.leaf = Build.part("LeafMark", go.transform);
		li.starMat = star;
		li.starEmptyMat = starEmpty;
		return go;
	}

	// A level grid (mode 0: the chapter's 4 by 3 levels, mode 1: its three isle levels) with the
	// panel of the selected level.
	static LevelsGrid3D grid(string name, int mode, Transform parent, Vector3 pos, Transform pivot, GameObject item, Material star, Material starEmpty)
	{
		LevelsGrid3D g = Build.obj(name, parent, pos).AddComponent<LevelsGrid3D>();
		string p = mode == 0 ? "" : "Isle";
		g.mode = mode;
		g.levelItem = item;
		g.camPivot = pivot;
		// The page arrows: twelve levels a chapter fill one page, so they stay hidden.
		g.arrowLeft = button(p + "ArrowLeft", g.transform, Vector3.zero);
		g.arrowRight = button(p + "ArrowRight", g.transform, Vector3.zero);
		Build.off(g.arrowLeft);
		Build.off(g.arrowRight);
		g.lines = new GameObject[mode == 0 ? 3 : 1];
		for (int i = 0; i < g.lines.Length; i++)
			g.lines[i] = Build.part(p + "Line" + (i + 1), g.transform, new Vector3(0.3f, -4.5f * i - 2.25f, 0f));

		GameObject go = button(p + "LevelSelected", g.transform, Vector3.zero, "GuiSelectItem");
		LevelItem3DSelected s = go.AddComponent<LevelItem3DSelected>();
		s.boxMesh = go.GetComponent<MeshRenderer>();
		s.icon = Build.material("icon");
		Build.part("Icon", go.transform).GetComponent<MeshRenderer>().sharedMaterial = s.icon;
		s.best = Build.textMesh(p + "LevelBest", go.transform);
		s.levelLock = Build.part("Lock", go.transform);
		s.playBtn = Build.part("Play", go.transform);
		s.wheel = button("Wheel", go.transform, new Vector3(0f, -1.5f, 0f));
		s.starsPos = Build.obj("Stars", go.transform).transform;
		s.stars = new MeshRenderer[3];
		for (int i = 0; i < 3; i++)
			s.stars[i] = button("Star3D " + (i + 1), s.starsPos, new Vector3(0f, -1.5f, i - 1f)).GetComponent<MeshRenderer>();
		s.leaf = Build.part("Leaf", go.transform);
		s.starMat = star;
		s.starEmptyMat = starEmpty;
		g.li3DSel = s;
		Build.off(go);
		return g;
	}

	static Garage garage(Transform parent)
	{
		Garage g = Build.obj("Garage", parent, new Vector3(0f, -17f, -30f)).AddComponent<Garage>();
		Build.box(Build.part("GarageFloor", g.transform, new Vector3(0f, -0.5f, 0f)), new Vector3(10f, 1f, 10f));

		PaintPalette pp = Build.obj("PaintPalette", g.transform, new Vector3(0f, 3f, -2.5f)).AddComponent<PaintPalette>();
		paints = pp.transform;
		pp.swatchPrefab = prefab(button("PaintSwatch", null, Vector3.zero));
		pp.swatchPrefab.AddComponent<PaintSwatchItem>();
		pp.colors = new Color[20];
		pp.decalColors = new Color[20];
		for (int i = 0; i < 20; i++) {
			pp.colors[i] = new Color((i % 5) / 4f, (i / 5) / 3f, 1f - i / 19f, 1f);
			pp.decalColors[i] = new Color(1f - (i % 5) / 4f, 1f - (i / 5) / 3f, i / 19f, 1f);
		}
		pp.selectFrame = Build.part("SelectFrame", g.transform).transform;
		Build.off(pp.selectFrame.gameObject);
		pp.leftArrow = button("PaletteLeft", pp.transform, new Vector3(0f, -0.6f, -1.4f));
		pp.rightArrow = button("PaletteRight", pp.transform, new Vector3(0f, -0.6f, 1.4f));

		ModsPalette mp = Build.obj("ModsPalette", g.transform, new Vector3(0f, 3f, 2.5f)).AddComponent<ModsPalette>();
		mods = mp.transform;
		mp.swatchPrefab = prefab(button("ModSwatch", null, Vector3.zero));
		mp.swatchPrefab.AddComponent<ModSwatchItem>().iconPlace = Build.obj("IconPlace", mp.swatchPrefab.transform).transform;
		// One mod for each chapter: mod n opens with chapter n complete, mod 0 is open.
		mp.modsIcons = new GameObject[4];
		for (int i = 0; i < 4; i++)
			mp.modsIcons[i] = prefab(Build.part("ModIcon" + i, null));

		g.leavesCounter = Build.obj("LeavesCounter", g.transform, new Vector3(0f, 1.5f, 0f)).AddComponent<Chars3D>();
		g.leavesCounter.digits = Build.textMesh("LeavesCount", g.leavesCounter.transform);
		return g;
	}

	// A settings window of two pages (the back one turned half round), its rows made from Settings'
	// keys, with the next page button and the pad input wizard.
	static GameObject settingsWindow(string name, Transform parent, Vector3 pos, Camera cam, out InputDetection wizard)
	{
		GameObject go = Build.obj(name, parent, pos);
		WindowSettings ws = go.AddComponent<WindowSettings>();
		button("NextPageBtn", go.transform, new Vector3(0f, -3f, 2.5f));
		GameObject wizardWindow = Build.part("WizardWindow", go.transform, new Vector3(-0.5f, 0f, 0f));
		TextMesh title = Build.textMesh("WizardTitle", wizardWindow.transform);
		TextMesh state = Build.textMesh("WizardState", wizardWindow.transform);
		Build.off(wizardWindow);
		wizard = null;

		// A row: "bar KEY", "check KEY", "select KEY" (Settings' keys), "wizard" or "next" (no
		// control: turns the page). The wizard's row shows with a pad in (a selector's row can't hide:
		// StrSelector.updateValue finds its label after the row's hiding).
		string[][] rows = {
			new string[] { "bar sound", "bar music", "bar sensitivity", "bar quality", "check ghost", "next" },
			new string[] { "check gamepad", "check analog", "select device", "select gas_axis", "wizard", "next" } };
		ws.pages = new SettingsPage[rows.Length];
		for (int p = 0; p < rows.Length; p++) {
			SettingsPage page = Build.obj("Page" + (p + 1), go.transform).AddComponent<SettingsPage>();
			ws.pages[p] = page;
			page.transform.localRotation = Quaternion.Euler(0f, 180f * p, 0f);
			page.selection = Build.part("Selection", page.transform).transform;
			page.items = new SettingsItem[rows[p].Length];
			for (int i = 0; i < rows[p].Length; i++) {
				string[] r = rows[p][i].Split(' ');
				string key = r.Length > 1 ? r[1] : r[0];
				SettingsItem item = Build.obj(key + "Row", page.transform, new Vector3(0f, 2f - i, 0f)).AddComponent<SettingsItem>();
				page.items[i] = item;
				Transform t = item.transform;
				if (r[0] == "bar") {
					PB3D bar = Build.obj(key + "Bar", t).AddComponent<PB3D>();
					bar.propertyName = key;
					bar.handler = button("Handle", bar.transform, Vector3.zero).transform;
					bar.handlerScript = bar.handler.gameObject.AddComponent<PB3DHandle>();
					bar.handlerScript.cam = cam;
					bar.fill = Build.part("Fill", bar.transform).transform;
				}
				if (r[0] == "check") {
					Checkboxy c = button(key + "Check", t, Vector3.zero).AddComponent<Checkboxy>();
					c.propertyName = key;
					c.mark = Build.part("Mark", c.transform);
				}
				if (r[0] == "select") {
					StrSelector sel = Build.obj(key + "Select", t).AddComponent<StrSelector>();
					sel.propertyName = key;
					Build.textMesh(key + "Label", sel.transform);
					sel.highlight = Build.part("Highlight", sel.transform).GetComponent<MeshRenderer>();
					button("Left", sel.transform, new Vector3(0f, 0f, -1f)).AddComponent<SelectorArrow>();
					button("Right", sel.transform, new Vector3(0f, 0f, 1f)).AddComponent<SelectorArrow>();
				}
				if (r[0] == "wizard") {
					item.devsToShow = 1;
					wizard = button("PadWizard", t, Vector3.zero).AddComponent<InputDetection>();
					wizard.wizardWindow = wizardWindow;
					wizard.wizardTitle = title;
					wizard.wizardState = state;
				}
			}
		}
		return go;
	}

	// The exit confirm: a one page window whose rows trigger SimpleMenuItems (yes quits).
	static GameObject confirmWindow(Transform parent)
	{
		GameObject go = Build.obj("ConfirmBox", parent, new Vector3(0f, 0f, 8f));
		WindowSettings ws = go.AddComponent<WindowSettings>();
		Build.textMesh("ConfirmText", go.transform, "Exit the game?");
		SettingsPage page = Build.obj("ConfirmPage", go.transform).AddComponent<SettingsPage>();
		page.selection = Build.part("Selection", page.transform).transform;
		string[] names = { "Yes", "No" };
		page.items = new SettingsItem[2];
		for (int i = 0; i < 2; i++) {
			page.items[i] = Build.obj(names[i] + "Row", page.transform, new Vector3(0f, -i, 0f)).AddComponent<SettingsItem>();
			button(names[i], page.items[i].transform, Vector3.zero).AddComponent<SimpleMenuItem>().action = i == 0 ? "exit" : "no";
		}
		ws.pages = new SettingsPage[] { page };
		return go;
	}

	// The win window: four stars (the fourth is the gold wheel's), texts and the menu, restart and
	// next buttons. WinWindow3D hides it in its Start.
	static GameObject winWindow(Transform parent)
	{
		GameObject go = Build.obj("WinBox", parent, new Vector3(0f, 0f, 10f));
		WinWindow3D w = go.AddComponent<WinWindow3D>();
		go.AddComponent<AudioSource>();
		w.stars = new MeshRenderer[4];
		w.starsPS = new ParticleSystem[4];
		for (int i = 0; i < 4; i++) {
			w.stars[i] = Build.part("WinStar" + (i + 1), go.transform, new Vector3(0f, 1.5f, i - 1.5f)).GetComponent<MeshRenderer>();
			w.starsPS[i] = w.stars[i].gameObject.AddComponent<ParticleSystem>();
		}
		w.wheel = Build.part("WinWheel", go.transform);
		w.starMat = Build.material("star");
		w.starEmptyMat = Build.material("starEmpty");
		w.winSound = Build.clip("win");
		w.starSound = Build.clip("star");
		w.title = Build.textMesh("WinTitle", go.transform);
		w.newBest = Build.textMesh("NewBest", go.transform, "New best!");
		w.time = Build.textMesh("WinTime", go.transform);
		w.bestTime = Build.textMesh("WinBestTime", go.transform);
		w.windowMat = Build.material("window");
		w.windowDisMat = Build.material("windowDisabled");
		string[] names = { "ToMenuBox", "RestartBox", "NextBox" };
		w.btns = new MeshRenderer[3];
		for (int i = 0; i < 3; i++)
			w.btns[i] = button(names[i], go.transform, new Vector3(0f, -1.5f, i - 1f), "Button3D").GetComponent<MeshRenderer>();
		return go;
	}

	// The stats panel of the garage: a value Text for each Stat, in the enum's order.
	static Stats stats(Transform parent)
	{
		Stats s = panel("Stats", parent).AddComponent<Stats>();
		s.content = panel("StatsContent", s.transform);
		string[] names = Enum.GetNames(typeof(Stat));
		s.values = new Text[names.Length];
		for (int i = 0; i < names.Length; i++)
			s.values[i] = Build.text("Stat" + names[i], s.content.transform);
		return s;
	}

	// The studio logo splash: it blinks, fades and calls gui.onHideSplash() by itself.
	static GameObject splash(Transform parent)
	{
		GameObject go = Build.obj("Splash", parent);
		go.AddComponent<RectTransform>();
		GARNENOLogo logo = go.AddComponent<GARNENOLogo>();
		logo.back = panel("SplashBack", go.transform).GetComponent<Image>();
		logo.logo = panel("Logo", go.transform);
		logo.eye1 = panel("Eye1", logo.logo.transform).GetComponent<Image>();
		logo.eye2 = panel("Eye2", logo.logo.transform).GetComponent<Image>();
		logo.eyeOpen = new Sprite();
		logo.eyeOpen.name = "eyeOpen";
		logo.eyeClose = new Sprite();
		logo.eyeClose.name = "eyeClose";
		logo.whiteOut = panel("WhiteOut", go.transform).GetComponent<Image>();
		logo.whiteOut.color = new Color(1f, 1f, 1f, 0f);
		return go;
	}

	// The race HUD; the key hints come in a keyboard and a pad version (InGameUI shows one).
	static GameObject inGameUI(Transform parent)
	{
		GameObject go = Build.obj("InGameUI", parent);
		go.AddComponent<RectTransform>();
		InGameUI ui = go.AddComponent<InGameUI>();
		Transform t = go.transform;
		ui.time = Build.text("Time", t);
		ui.checksCount = Build.text("Checks", t);
		ui.bestTime = Build.text("BestTime", t);
		ui.hintTop = Build.text("HintTop", t);
		ui.top = Build.text("Top", t);
		ui.keyHints = panel("KeyHints", t);
		ui.keyHintsBottom = panel("KeyHintsBottom", t);
		Transform k = ui.keyHints.transform, b = ui.keyHintsBottom.transform;
		ui.keyboardHints = new GameObject[] {
			Build.text("DriveKeys", k, "arrows/WASD: drive, Space: handbrake, Z/X: gears, C: camera, R: restart, Esc: pause").gameObject,
			Build.text("WindowKeys", b, "R: restart, Backspace: menu").gameObject };
		ui.gamepadHints = new GameObject[] {
			Build.text("DrivePad", k, "pad: steer and drive, A: handbrake, Y: camera, X: restart, Start: pause").gameObject,
			Build.text("WindowPad", b, "X: restart, B: menu").gameObject };
		ui.nextKeyHint = Build.text("NextKey", b, "Return/A: next level").gameObject;
		return go;
	}

	// Runs once, at the end of the first frame, when every Start (Game's loading of the saved data
	// too) has run. It names the boxes that the grids and palettes made from their prefabs after
	// their place (Level1.., Isle1.., PaintSwatch0.., ModSwatch0..), so that each can be clicked by
	// name, and closes the pause and confirm windows, open until then so that their rows found
	// their controls (SettingsItem.updateValues looks with GetComponentInChildren, which skips
	// inactive objects).
	class FirstFrame : MonoBehaviour
	{
		internal Transform[] parents;
		internal GameObject[] close;

		void LateUpdate()
		{
			string[] names = { "Level", "Isle", "PaintSwatch", "ModSwatch" };
			for (int i = 0; i < parents.Length; i++) {
				int n = i < 2 ? 1 : 0;
				foreach (Transform t in parents[i])
					if (t.name.EndsWith("(Clone)"))
						t.name = names[i] + n++;
			}
			foreach (GameObject go in close)
				go.SetActive(false);
			enabled = false;
		}
	}
}
