/*
 * Builds the main scene in code and wires its references by hand. build makes the game services,
 * music and sounds, then calls buildCar and buildCameras, then hooks in the menu from MenuBuild,
 * the comics, input and the demo switcher, and ends with the placeholder level and Build.activate.
 * The order matters: buildCameras sets scene.camSwitcher, which the panel-wheel step reads, and it
 * leaves camera slots 3 and 4 empty until the menu and comic cameras exist. The car goes first
 * because the cameras and the panel wheels hang on car.body.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

// The main scene (build index 1), made as the editor's scene held it: the game object with its
// services, the car and its cameras, the scene controller, the menu, the comics and the level
// served for every model. Art is blank.
public static class MainScene
{
	public static void build()
	{
		// This one object carries Game and the services it reaches through fields; Inputs joins it
		// later, once the camera switcher exists.
		GameObject gameGo = Build.obj("Game");
		Game game = gameGo.AddComponent<Game>();
		QualityControl qc = gameGo.AddComponent<QualityControl>();
		game.ga = gameGo.AddComponent<GoogleAnalyticsV4>();
		game.steams = gameGo.AddComponent<Steams>();
		gameGo.AddComponent<Sender>();

		GameObject musicGo = Build.obj("Music");
		musicGo.AddComponent<AudioSource>().loop = true;
		game.music = musicGo.AddComponent<Music>();
		// clips asks Build.clip for "track0" to "track7"; the ambient list gets "ambient0" and
		// "ambient1".
		game.music.tracks = clips("track", 8);
		game.music.aasc = Build.obj("Ambient", musicGo.transform).AddComponent<AudioSource>();
		game.music.atracks = clips("ambient", 2);

		GameObject soundsGo = Build.obj("SceneSounds");
		soundsGo.AddComponent<AudioSource>();
		SceneSounds sounds = soundsGo.AddComponent<SceneSounds>();
		sounds.checkpointClip = Build.clip("checkpoint");
		sounds.collectableClip = Build.clip("collectable");

		CarController car = buildCar();
		game.carAudio = car.GetComponent<CarAudio>();
		// A one-element array holding only the car body's renderer.
		qc.bodies = new MeshRenderer[] { car.body.GetComponent<MeshRenderer>() };

		GameObject scGo = Build.obj("Scene");
		Scene scene = scGo.AddComponent<Scene>();
		game.scene = scene;
		scene.carController = car;
		scene.sceneSounds = sounds;
		scene.levelHolder = Build.obj("Level", scGo.transform).transform;
		// This must come after the Scene is made, because buildCameras stores the switcher,
		// autoCam and turnCam on it.
		CameraSwitcher cs = buildCameras(car, scene);

		GameObject splash = Build.obj("WaterSplash", null, new Vector3(0f, -2.8f, 0f));
		splash.AddComponent<ParticleSystem>();
		scene.waterSplash = splash.AddComponent<WaterSplash>();

		// The gold wheels won hang in the cabin, where the first-person camera turns to a new one.
		GameObject wheels = Build.obj("PanelWheels", car.body, new Vector3(0f, 1.2f, 0.8f));
		scene.panelWheels = wheels.AddComponent<PanelWheels>();
		// Slot 0 is the first-person camera, the only one given an AutoFPCam.
		scene.camSwitcher.cameras[0].GetComponent<AutoFPCam>().watchTarget = wheels.transform;
		GameObject wheelPref = Build.part("GoldWheel", null);
		// The prefab is both registered as a resource and held directly by PanelWheels.
		EngineHost.RegisterResource("Prefabs/GoldWheel", wheelPref);
		scene.panelWheels.wheelPref = wheelPref;

		Gui3D gui = MenuBuild.build(game);
		game.gui = gui;
		// The gauges sit under the HUD object, next to what MenuBuild put there.
		car.inGameUI = gui.inGameUI.GetComponent<InGameUI>();
		GameObject gaugesGo = Build.obj("Gauges", gui.inGameUI.transform);
		car.gauges = gaugesGo.AddComponent<Gauges>();
		car.gauges.speed = Build.text("Speed", gaugesGo.transform);
		car.gauges.gear = Build.text("Gear", gaugesGo.transform);
		car.gauges.rpm = Build.obj("Rpm", gaugesGo.transform).AddComponent<RectTransform>();
		game.comic = ComicBuild.build("Comic", 0);
		game.comicCredits = ComicBuild.build("ComicCredits", 1);
		gui.comic = game.comic;

		// Filling the two null slots gives five cameras: 0 first person, 1 chase, 2 cinema, 3
		// menu, 4 comic.
		cs.cameras[3] = gui.cam;
		cs.cameras[4] = game.comic.cam;

		Inputs inputs = gameGo.AddComponent<Inputs>();
		inputs.camSwitcher = cs;
		inputs.carAudio = game.carAudio;

		GameObject demoGo = Build.obj("DemoMode");
		DemoModeSwitcher demo = demoGo.AddComponent<DemoModeSwitcher>();
		scene.demoSwitcher = demo;
		demo.camSwitcher = cs;
		demo.gui3DCamera = gui.cam;
		demo.ground = Build.obj("Ground", demoGo.transform);
		demo.environ = Build.obj("Environment", demoGo.transform);
		// The three water variants are children of Environment, so they start inactive when it is
		// switched off below.
		qc.complexWater = Build.obj("ComplexWater", demo.environ.transform);
		qc.simpleWater = Build.obj("SimpleWater", demo.environ.transform);
		qc.fastWater = Build.obj("FastWater", demo.environ.transform);
		demo.inGameLight = Build.obj("InGameLight", demoGo.transform);
		demo.demoLight = Build.obj("DemoLight", demoGo.transform);
		demo.title = gui.title.gameObject;
		Build.off(demo.ground);
		Build.off(demo.environ);

		// The level comes last; LevelBuild registers this one object for every level's model name.
		LevelBuild.build();
		Build.activate();
	}

	/// <summary>
	/// Returns name0 to name(n-1), so an n of 0 gives an empty array.
	/// </summary>
	static AudioClip[] clips(string name, int n)
	{
		AudioClip[] a = new AudioClip[n];
		for (int i = 0; i < n; i++)
			a[i] = Build.clip(name + i);
		return a;
	}

	/// <summary>
	/// This order must match the collider layout: even indexes on the left, indexes 0 and 1 in
	/// front.
	/// </summary>
	static readonly string[] wheelNames = { "FL", "FR", "RL", "RR" };

	// The player's car: a rigidbody with a body box and four wheel colliders, 0 and 1 steered in
	// front, 2 and 3 behind, even on the left.
	static CarController buildCar()
	{
		GameObject go = Build.obj("Car");
		go.AddComponent<Rigidbody>().mass = 1000f;
		Build.box(go, new Vector3(1.8f, 0.8f, 4f)).center = new Vector3(0f, 0.5f, 0f);

		GameObject body = Build.part("Body", go.transform);
		GameObject wheelsGo = Build.obj("Wheels", go.transform);
		WheelCollider[] colliders = new WheelCollider[4];
		GameObject[] meshes = new GameObject[4];
		TireEffects[] effects = new TireEffects[4];
		for (int i = 0; i < 4; i++) {
			// For i = 0 this gives (-0.8, 0.3, 1.3), front left; for i = 3 it gives (0.8, 0.3,
			// -1.3), rear right.
			Vector3 p = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.3f : -1.3f);
			colliders[i] = Build.obj("Wheel" + wheelNames[i], go.transform, p).AddComponent<WheelCollider>();
			colliders[i].radius = 0.35f;
			colliders[i].suspensionDistance = 0.2f;
			// The visible mesh hangs under its own hub in the separate Wheels object, not under
			// the collider.
			meshes[i] = Build.part("WheelMesh" + wheelNames[i], Build.obj("Hub" + wheelNames[i], wheelsGo.transform, p).transform);
			GameObject fx = Build.obj("TireFX" + wheelNames[i], go.transform, p);
			Build.obj("Smoke", fx.transform).AddComponent<ParticleSystem>();
			effects[i] = fx.AddComponent<TireEffects>();
		}

		CarController car = go.AddComponent<CarController>();
		// These fields are set through Build.set by their names, so each string has to match a
		// CarController field.
		Build.set(car, "m_WheelColliders", colliders);
		Build.set(car, "m_WheelMeshes", meshes);
		Build.set(car, "tireEffects", effects);
		Build.set(car, "m_CentreOfMassOffset", new Vector3(0f, 0.2f, 0f));
		car.body = body.transform;
		car.wheel = Build.obj("SteeringWheel", body.transform).transform;
		car.driverAnim = Build.obj("Driver", body.transform).AddComponent<Animator>();
		car.collideParticles = Build.obj("CollideParticles", go.transform).AddComponent<ParticleSystem>();
		GameObject tires = Build.obj("TireAudio", go.transform);
		tires.AddComponent<AudioSource>();
		car.tireAudio = tires.AddComponent<TireAudio>();
		car.tireAudio.skid = Build.clip("skid");
		car.tireAudio.sand = Build.clip("sand");

		car.ghost = ghost("Ghost");
		car.ghostLoaded = ghost("GhostLoaded");
		GameObject counter = Build.obj("TimeCounter3D");
		car.ch3D = counter.AddComponent<Chars3D>();
		car.ch3D.digits = counter.AddComponent<TextMesh>();
		BodyMods mods = body.AddComponent<BodyMods>();
		car.bodyMods = mods;
		mods.body = body.GetComponent<MeshRenderer>();
		// There are twenty decals, the same count as the SkinIcon resources MenuBuild registers.
		mods.decals = new Texture[20];
		for (int i = 0; i < mods.decals.Length; i++)
			mods.decals[i] = Build.texture("decal" + i);
		// There are four mods, matching the four mod icons in the garage palette.
		mods.mods = new GameObject[4];
		for (int i = 0; i < mods.mods.Length; i++)
			mods.mods[i] = Build.part("Mod" + i, body.transform);

		go.AddComponent<CarUserControl>().backLights = Build.material("backLights");
		CarAudio ca = go.AddComponent<CarAudio>();
		ca.engineLoop = Build.clip("engineLoop");
		ca.engineStart = Build.clip("engineStart");
		ca.engineOff = Build.clip("engineOff");
		ca.crashSmall = Build.clip("crashSmall");
		ca.crashBig = Build.clip("crashBig");
		ca.hbrake = Build.clip("hbrake");
		ca.gshift = Build.clip("gshift");
		ca.splash = Build.clip("splash");
		ca.bump = Build.clip("bump");
		ca.engineSource = go.AddComponent<AudioSource>();
		// Only the engine source gets a clip and loops; the effects and rear sources are left
		// without a clip here.
		ca.engineSource.clip = ca.engineLoop;
		ca.engineSource.loop = true;
		ca.effectsSource = go.AddComponent<AudioSource>();
		ca.rearSource = go.AddComponent<AudioSource>();
		// The tire sound plays through the same AudioSource that sits beside TireAudio on the
		// "TireAudio" object.
		ca.tireSource = tires.GetComponent<AudioSource>();
		return car;
	}

	/// <summary>
	/// Each ghost is a root object whose only child is a blank "Model" part.
	/// </summary>
	static Ghost ghost(string name)
	{
		GameObject go = Build.obj(name);
		Ghost g = go.AddComponent<Ghost>();
		g.model = Build.part("Model", go.transform);
		return g;
	}

	// The race cameras: first person on the seat, the chase rig, the free cinema camera; the menu
	// and comic cameras are added by the caller.
	static CameraSwitcher buildCameras(CarController car, Scene scene)
	{
		GameObject go = Build.obj("Cameras");
		CameraSwitcher cs = go.AddComponent<CameraSwitcher>();
		scene.camSwitcher = cs;

		// Parenting the camera to car.body makes it ride with the car.
		Camera first = Build.camera("FirstPersonCam", car.body);
		first.transform.localPosition = new Vector3(-0.35f, 1.1f, 0.1f);
		// Each camera's image effects are added disabled.
		first.gameObject.AddComponent<BlurOptimized>().enabled = false;
		AutoFPCam fp = first.gameObject.AddComponent<AutoFPCam>();

		// The chase rig is a root object rather than a child of the car, and it follows the car
		// through SimpleAutoCam's target.
		GameObject rig = Build.obj("ChaseRig");
		SimpleAutoCam auto = rig.AddComponent<SimpleAutoCam>();
		auto.target = car.transform;
		GameObject pivot = Build.obj("Pivot", rig.transform);
		Camera third = Build.camera("ChaseCam", pivot.transform);
		third.transform.localPosition = new Vector3(0f, 2.5f, -6f);
		third.gameObject.AddComponent<BlurOptimized>().enabled = false;
		TurnCam turn = rig.AddComponent<TurnCam>();
		turn.autofpcam = fp;
		turn.cam = third.gameObject;
		turn.pivot = pivot.transform;
		scene.autoCam = auto;
		scene.turnCam = turn;

		Camera cinema = Build.camera("CinemaCam", null);
		cinema.transform.position = new Vector3(10f, 10f, 10f);
		cinema.gameObject.AddComponent<BlurOptimized>().enabled = false;
		cinema.gameObject.AddComponent<DepthOfField>().enabled = false;
		cinema.gameObject.AddComponent<ScreenSpaceAmbientOcclusion>().enabled = false;
		cinema.gameObject.AddComponent<LookAtSimple>().target = car.transform;
		cinema.gameObject.AddComponent<MouseControl>().enabled = false;
		CameraRails rails = cinema.gameObject.AddComponent<CameraRails>();
		rails.postarget = car.transform;
		rails.enabled = false;

		cs.cameras = new Camera[] { first, third, cinema, null, null };
		// All three race cameras start switched off.
		Build.off(first.gameObject);
		Build.off(third.gameObject);
		Build.off(cinema.gameObject);

		// The "Slow" objects and the skinned renderer hang on the car body and go to the switcher.
		cs.slow = Build.obj("Slow", car.body);
		cs.slowAnim = Build.obj("SlowAnim", car.body);
		cs.slowFace = Build.obj("SlowFace", cs.slowAnim.transform);
		cs.slowSkin = Build.obj("SlowSkin", cs.slowAnim.transform).AddComponent<SkinnedMeshRenderer>();
		cs.slowSkin.sharedMaterials = new Material[] { Build.material("slowBody"), Build.material("slowFace") };
		cs.nothing = Shader.Find("Nothing");
		return cs;
	}
}
