using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the current level in place and runs its tries: from the start marker, past the checkpoints
/// and the leaf, to the finish. The level model is loaded from Resources "Levels/" + model.
/// </summary>
public class Scene : MonoBehaviour
{
	public CameraSwitcher camSwitcher;
	public CarController carController;
	public PanelWheels panelWheels;
	public DemoModeSwitcher demoSwitcher;
	public TurnCam turnCam;
	public SimpleAutoCam autoCam;
	public WaterSplash waterSplash;
	public SceneSounds sceneSounds;
	public Transform levelHolder;

	internal bool riding;
	internal bool resetButt;

	GameObject level;
	List<GameObject> checks = new List<GameObject>();
	int checksLeft;
	GameObject leaf;
	Platform[] platforms = new Platform[0];
	Stone[] stones = new Stone[0];

	void Awake()
	{
		carController.triggerDelegate = onTrigger;
		carController.carStartDelegate = onCarStart;
		carController.fallInWaterDelegate = onFallInWater;
	}

	public void initLevel()
	{
		removeLevel();
		level = Instantiate(Resources.Load<GameObject>("Levels/" + Globals.currentLevel.model));
		level.transform.SetParent(levelHolder, false);
		level.SetActive(true);

		Transform start = level.transform.Find("Start");
		List<Transform> timePlaces = new List<Transform>();
		// Time places and checkpoints are taken in hierarchy order, which is their order along the road.
		foreach (Transform t in level.GetComponentsInChildren<Transform>(true)) {
			if (t.name == "TimePlace") timePlaces.Add(t);
			if (t.name == "Checkpoint") checks.Add(t.gameObject);
			if (t.name == "Leaf") leaf = t.gameObject;
		}
		platforms = level.GetComponentsInChildren<Platform>();
		stones = level.GetComponentsInChildren<Stone>();
		foreach (Stone s in stones) s.init();

		demoSwitcher.switchToGame();
		carController.setStart(start);
		carController.setTimePlaces(timePlaces);
		// The win window marks a new best against the level's best before this visit.
		Globals.game.gui.winBox.GetComponent<WinWindow3D>().setOldTime(Globals.getLevelTime());
	}

	public void restartLevel(bool firstLoad)
	{
		// A restart from a window or by key leaves no pause or blur behind.
		resume();
		resetButt = false;
		riding = false;
		Globals.addTry();

		foreach (GameObject c in checks) c.SetActive(true);
		checksLeft = checks.Count;
		Globals.game.gui.setChecksLeft(checksLeft);
		if (leaf != null) leaf.SetActive(!Globals.isCollectedHere());
		foreach (Platform p in platforms) p.resetAndStop();
		foreach (Stone s in stones) s.reset();

		carController.enable(false);
		carController.reset();
		carController.setGhostDisplay(carController.viewGhost);
		autoCam.resume();
		turnCam.reset(firstLoad);
	}

	public void endLevel(bool toMenu)
	{
		riding = false;
		resume();
		carController.disable(false);
		removeLevel();
		if (toMenu) demoSwitcher.switchToDemo();
	}

	void removeLevel()
	{
		// The time counter rides on the level's time places: it is taken off before the level goes.
		carController.ch3D.transform.SetParent(null);
		if (level != null) Destroy(level);
		level = null;
		leaf = null;
		checks.Clear();
		platforms = new Platform[0];
		stones = new Stone[0];
	}

	public void pause()
	{
		Time.timeScale = 0;
		carController.GetComponent<CarUserControl>().pause();
		carController.carAudio.mute();
		camSwitcher.pauseBlur(true);
	}

	public void resume()
	{
		Globals.game.resetTimeScale();
		carController.GetComponent<CarUserControl>().resume();
		carController.carAudio.unmute();
		camSwitcher.pauseBlur(false);
	}

	/// <summary>
	/// At the finish the car rolls out with its camera let go; v pauses instead of switching off.
	/// </summary>
	public void disableScene(bool v)
	{
		carController.disable(v);
	}

	public void unbindCamera()
	{
		autoCam.stop();
	}

	public void toggleCamera()
	{
		camSwitcher.toggleFirstThird();
		// The gold wheel needs the whole run in first person.
		if (camSwitcher.current != camSwitcher.cameras[0]) carController.inPit = false;
	}

	void onCarStart()
	{
		riding = true;
		carController.inPit = camSwitcher.current == camSwitcher.cameras[0];
		Globals.game.gui.onCarStart();
		Globals.game.music.onCarStart();
		foreach (Platform p in platforms) p.play();
	}

	void onTrigger(Collider coll)
	{
		string n = coll.gameObject.name;
		if (n == "Finish" && riding) {
			riding = false;
			carController.finishRace();
		}
		if (n == "Checkpoint" && coll.gameObject.activeSelf) {
			coll.gameObject.SetActive(false);
			checksLeft--;
			Globals.game.gui.setChecksLeft(checksLeft);
			sceneSounds.playCheckpoint();
		}
		if (n == "Leaf" && coll.gameObject.activeSelf) {
			coll.gameObject.SetActive(false);
			Globals.collectHere();
			sceneSounds.playCollectable();
		}
		if (n == "Water") {
			Vector3 p = carController.transform.position;
			carController.carAudio.waterSplash();
			waterSplash.splashAt(p.x, p.z);
		}
	}

	void onFallInWater()
	{
		Globals.game.restartLevel(false);
	}
}
