using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
	public GoogleAnalyticsV4 ga;
	public Scene scene;
	public Gui3D gui;
    public ComicContent comic;
    public ComicContent comicCredits;
    public AudioSource guiSource;
    public CarAudio carAudio;
    public Slider soundsSlider;
    public Slider musicSlider;
    public Slider visualSlider;
    public SimpleToggle soundsToggle;
    public SimpleToggle musicToggle;
    public Steams steams;
	public Music music;
    private bool inDaLevel;
    private bool startComicShown;
    public Text debugOut;
	bool sfirst= true;
	bool mfirst= true;

    internal void prewarmLevel() {
    }

    public void startLevel()
    {
		if (Globals.cLevel == 0 && !startComicShown) {
			if (comicCredits.gameObject.activeSelf )
				comicCredits.gameObject.SetActive (false);
			comic.startComic();
			gui.hideObjects();
			startComicShown=true;
			return;
		}
		startComicShown = false;
		gui.showInGameUI();
        scene.initLevel();
        restartLevel(true);
        inDaLevel = true;
        music.playAmbient(0);
    }

    public void setMusicVolume( float v ) {
        SoundControl.musicVolume = v;
        updateMusic();
	}
	public void setSoundVolume( float v ) {
		SoundControl.effectsVolume = v;
		updateSounds();
	}

	void updateSounds() {
		guiSource.volume = SoundControl.effectsVolume;
		carAudio.updateVolume();
		music.updVolume ();
	}

    void updateMusic() {
		music.updVolume();
	}

	public void restartLevel(bool firstLoad=false) {
		if(!gui.inGameUI.activeSelf) return;
        scene.restartLevel(firstLoad);
        gui.hideWindows();
        if (firstLoad) {
            Sender.getTop(Globals.currentLevel.model, onGetTop);
        } else {
            gui.showTop();
        }
        updateMusic();
        ga.LogEvent("InGame", "Start", "Level_"+Globals.cLevel, 0);
    }
	void onGetTop(string res, bool error) {
		if(!error) {
			Top.setTopData(res);
			if (!scene.riding)
				gui.showTop ();
		} else {
			Debug.Log("can't get top");
		}
	}

	public void nextLevel() {
		int maxLevel = 47;
		if (Globals.dv)
			maxLevel = 23;
		LevelData ld = Globals.currentLevel;
		if (Globals.cLevel == maxLevel || ld.type == 1 && ld.ind == 3) {
			gui.hideWindows();
			if (Globals.cLevel == maxLevel)
				showEndComic ();
			else
				exitToMenu();
		} else {
			scene.endLevel(false);
			Globals.cLevel++;
			Globals.chapter = Globals.currentLevel.chapter - 1;
			startLevel();
		}
	}

	public void exitToMenu()
	{
        inDaLevel = false;
        music.playMenuMusic();
        scene.endLevel(true);
        gui.exitToMenuFromGame();
        gui.showKeyHints();
        Sender.getRank(onGetRank);
	}

    void onGetRank(string res, bool error) {
        if(!error) {
            gui.setRank(res);
        }
    }

	public void onFinish()
	{
        Globals.game.ga.LogEvent("InGame", "Finish", "Level_" + Globals.cLevel, (long)(Globals.lastRace.time*1000));
        scene.unbindCamera();
        scene.disableScene(false);
        Gui3D.splashMode = true;
        LeanTween.delayedCall(0.7f, showWin);
	}

	void showEndComic() {
		if (comic.gameObject.activeSelf )
			comic.gameObject.SetActive (false);
		comicCredits.startComic();
		gui.inGameUI.SetActive(false);
	}

	public void showWin() {
        gui.showWin();
        scene.camSwitcher.pauseBlur(true);
    }

	public void gotoPage(string url) {
		#if UNITY_EDITOR

		#else
		Application.OpenURL(url);
		#endif

	}

    void Start() {
		if(Input.GetJoystickNames().Length > 0)
			Gui3D.haveGamepad = true;
		Settings.qc = GetComponent<QualityControl>();
        Globals.game = this;
        Globals.loadData();
        ga.StartSession();
	}

    void Awake() {
        Globals.playerCar = scene.carController;
        Globals.ifps = Time.fixedDeltaTime;
		Globals.fps = (int)(1 / Globals.ifps);
		// Seconds per frame from the whole frame rate, so frame and second conversions agree.
		Globals.ifps = 1f / Globals.fps;
        resetTimeScale();
        comic.gameObject.SetActive(false);
        comicCredits.gameObject.SetActive(false);
    }

    public void resetTimeScale() {
        Time.timeScale = 1;
    }

    public void getOutOfHere() {
        ga.StopSession();
        Application.Quit();
    }

    public void addDebugOnScreen(string str) {
        debugOut.text += "\n"+str;
    }

    public void setDebugOnScreen(string str) {
        debugOut.text = str;
    }
}
