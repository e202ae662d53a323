/*
 * Runs the 3D front-end menu and the in-game overlay, turning mouse clicks, keys and gamepad
 * signals into screen changes, window actions and garage edits. Menu screens are numbered by
 * currentScreen: 0 welcome, 1 chapters, 2 level grid, 3 settings, 4 garage and 5 isle grid. Each
 * camTweenTo* method records the previous screen, sets the new one and stores a target camera
 * pose; tween() then lerps the camera with a LeanTween keyed on this gameObject, and on completion
 * appearObjects pops in that screen's arrows and buttons. The static splashMode and comicMode
 * flags block input, and keyMode switches every child menu between keyboard highlighting and mouse
 * picking. Start must run first, because it caches the component references the other methods use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class Gui3D : MonoBehaviour
{
  /// <summary>
  /// Starts true. spaceSignal, backSignal, navigate and Update all return early while it is set.
  /// onHideSplash clears it, and so does winShown one second after showWin.
  /// </summary>
  static public bool splashMode = true;
  /// <summary>
  /// True while keys or a gamepad drive selection. A left click in Update calls toMouseMode, and
  /// navigate or a non-mouse key calls toKeyMode.
  /// </summary>
  static public bool keyMode = true;
  /// <summary>
  /// Only combined with Inputs.gamepadEnabled, and together they decide whether keyHintsRD is
  /// shown.
  /// </summary>
  static public bool haveGamepad = false;
  static public bool touchMode = false;

  /// <summary>
  /// Set and cleared by comicModeOn and comicModeOff, and it blocks input exactly as splashMode
  /// does.
  /// </summary>
  static public bool comicMode = false;

  public LevelsGrid3D levelsGrid;
  public LevelsGrid3D levelsGridIsle;
  public Welcome3D welcome;
  public Chapters3D chapters;

  public Camera cam;
  public Camera cam3DCanv;
  public Camera cam3D2Canv;

  public Transform camPivot;
  /// <summary>
  /// appearObjects uses indices 1, 2 and 3, so the array needs at least four entries.
  /// </summary>
  public Transform[] arrows;
  public Transform gear;

  public GameObject gui3D;
  public GameObject settingsMenu;
  public GameObject pauseMenu;
  public GameObject winBox;
  public GameObject confirmBox;
  public GameObject garageBtn;
  public GameObject isleBtn;
  public Garage garage;
  public Transform fakeShads;

  public GameObject links;
  public GameObject creditsBtn;

  int currentScreen;
  /// <summary>
  /// Read only by backToPrevious, which is how leaving settings (screen 3) returns to the screen it
  /// was opened from.
  /// </summary>
  int prevScreen;

  AudioSource asc;
  public ComicContent comic;

  public Text uid;

  public GameObject logoScreen;

  public GameObject keyHintsRD;
  public GameObject unlockHint;
  public GameObject inGameUI;

  CarController cc;
  public LayerMask castMask;

  public Transform title;
  /// <summary>
  /// tpos, torigY and phase drive the sine bob of the title on the welcome screen.
  /// </summary>
  Vector3 tpos;
  float torigY;
  float phase;

  public Text rank;
  public Stats stats;

  public InputDetection inputWait;
  public InputDetection inputWaitIG;

  InGameUI inGameUIScript;
  private WindowSettings windowSettings;
  private WindowSettings windowSettingsInG;
  private WindowSettings windowConfirm;

  /// <summary>
  /// Debounce flag for navigate. It stays true for 0.4 s until the invoked releaseWait clears it.
  /// </summary>
  bool wait;
  /// <summary>
  /// mdx and mdy hold the mouse-down position, and pmx holds the previous frame's x for per-frame
  /// drag deltas.
  /// </summary>
  float mdx;
  float mdy;
  float pmx;
  Quaternion quat;

  void Start ()
  {
    cc = Globals.playerCar;
    // Narrow screens get a wider field of view. At 4:3 (ar about 1.333) the FOV is 60 + 24 ×
    // 0.1667 = 64, and at 5:4 (1.25) it is 66. Any ratio of 1.5 or more keeps 60.
    float ar = (float)Screen.width / (float)Screen.height;
    if (ar < 1.5f)
      cam.fieldOfView = 60f + 24f * (1.5f - ar);
    else
      cam.fieldOfView = 60f;
    hideArrowsAndButtons();

    windowSettings = settingsMenu.GetComponent<WindowSettings>();
    windowSettingsInG = pauseMenu.GetComponent<WindowSettings>();
    windowConfirm = confirmBox.GetComponent<WindowSettings>();

    asc = gameObject.GetComponent<AudioSource>();
    inGameUIScript = inGameUI.GetComponent<InGameUI>();
    // The logo screen shows while splashMode is still true, and onHideSplash later moves on to the
    // welcome screen.
    logoScreen.SetActive(true);
    keyHintsRD.SetActive(haveGamepad && Inputs.gamepadEnabled);
    inGameUI.SetActive(false);
    hideObjects();
    // The title's starting height is captured once, so the bob in Update oscillates around it.
    tpos = title.localPosition;
    torigY = tpos.y;

    creditsBtn.SetActive(false);

    unlockHint.SetActive(false);

    stats.gameObject.SetActive(false);
    rank.text = string.Empty;
    rank.gameObject.SetActive(false);
    rank.transform.parent.gameObject.SetActive(false);

    // forward and the IslandBtn click read levelsGrid.isleBtn.isLocked and isSelected, so they
    // depend on this assignment.
    levelsGrid.isleBtn = isleBtn.GetComponent<Welcome3DItem>();
	}

  internal void setStat(Stat stat, float value)
  {
    stats.setStat(stat, value);
  }


  internal void setChecksLeft(int v)
  {
    // v is the number of checks left, and the total is twice the level's ind. For example, ind 3
    // and v 4 give tot 6 and the text "2/6".
    int tot = Globals.currentLevel.ind * 2;
    inGameUIScript.checksCount.text = (tot - v) + "/" + tot;
  }

  public void showInGameUI()
  {
    // The 3D menu is switched off and the overlay on, and hideObjects cancels any camera or appear
    // tween still running on this object.
    gui3D.SetActive(false);
    keyHintsRD.SetActive(false);
    inGameUI.SetActive(true);
    inGameUIScript.onShow();
    hideObjects();
    if (LeanTween.isTweening(gameObject))
    {
      onUpdateTween(1f);
      levelsGrid.rudeShowOffSkiping();
      levelsGridIsle.rudeShowOffSkiping();
    }
    rank.gameObject.SetActive(false);
    unlockHint.SetActive(false);
  }

  /// <summary>
  /// type picks the message: 0 is paint or decal, 1 mods, 2 chapter, 3 previous three levels, 4
  /// chain, 5 first level, 6 first-person stars. p is the swatch index, and -1 gives the generic
  /// paint text.
  /// </summary>
  public void showUnlockHint(int type = 0, int p = -1)
  {
    rank.gameObject.SetActive(false);
    Text t = unlockHint.GetComponentInChildren<Text>(true);
    if (type == 0)
    {
      // PaintPalette.mode 0 is the paint page. The count comes from Globals.paintUnlocks[p], so 1
      // reads "a leaf" and 5 reads "5 leaves". Any other mode shows the decal achievement's title
      // and description.
      if (PaintPalette.mode == 0)
      {
        t.text = "collect leaves to unlock paints";
        if (p != -1)
        {
          int l = Globals.paintUnlocks[p];
          if (l == 1)
            t.text = "collect a leaf to unlock this paint";
          else
            t.text = "collect " + l + " leaves to unlock this paint";
        }
      }
      else
      {
        Achievement d = Globals.getDecalAchievementInfo(p);
        t.text = d.title + ":\n" + d.descr;
      }
    }
    if (type == 1)
      t.text = "complete chapters to unlock mods";
    if (type == 2)
      t.text = "complete all levels in this chapter";
    if (type == 3)
      t.text = "complete the previous three levels";
    if (type == 4)
      t.text = "complete the previous chain";
    if (type == 5)
      t.text = "complete the first level";
    if (type == 6)
      t.text = "Get 3 Stars with first person view";
    // Cached here because onUpdateHintTween writes to it on every tween frame.
    unlockHintRT = unlockHint.GetComponent<RectTransform>();
    unlockHint.SetActive(true);
    unlockHintRT.anchoredPosition = new Vector2(0f, -38f);
    // Cancelling tweens keyed on unlockHint also drops the pending delayed hide, so repeated
    // clicks restart both the slide and the 3 s timer.
    LeanTween.cancel(unlockHint);
    // The hint slides from -38 up to 0 in 0.3 s. Estimated time keeps it moving while the game is
    // paused with timeScale 0.
    LeanTween.value(unlockHint, -38f, 0f, 0.3f).setOnUpdate(onUpdateHintTween).setEase(LeanTweenType.easeOutCirc).setUseEstimatedTime(true);
    // After three seconds the hint slides back out by itself.
    LeanTween.delayedCall(unlockHint, 3f, hideUnlockHint);
  }

  void onUpdateHintTween(float v)
  {
    unlockHintRT.anchoredPosition = new Vector2(0f, v);
  }

  public void hideUnlockHint()
  {
    // Fetched again so the hide also works if it runs before any show has cached the
    // RectTransform.
    unlockHintRT = unlockHint.GetComponent<RectTransform>();
    unlockHintRT.anchoredPosition = new Vector2(0f, 0f);
    LeanTween.cancel(unlockHint);
    // This reverses the show slide, and onHideUnlockHint restores the rank label that
    // showUnlockHint hid.
    LeanTween.value(unlockHint, 0f, -38f, 0.3f)
      .setOnUpdate(onUpdateHintTween)
      .setOnComplete(onHideUnlockHint)
      .setEase(LeanTweenType.easeOutCirc).setUseEstimatedTime(true);
  }

  void onHideUnlockHint()
  {
    rank.gameObject.SetActive(true);
  }

  RectTransform unlockHintRT;

  public void onCarStart()
  {
    inGameUIScript.hideKeyHints();
    inGameUIScript.hideTop(false);
  }

  public void comicModeOn()
  {
    comicMode = true;
    keyHintsRD.SetActive(false);
    hideObjects();
    rank.gameObject.SetActive(false);
  }

  public void comicModeOff()
  {
    comicMode = false;
  }

  public void hideWindows()
  {
    // Both input-rebind wizards are closed as well as the win and pause windows.
    inputWait.stopWizrd();
    inputWaitIG.stopWizrd();
    hideWin();
    hidePause();
  }

  /// <summary>
  /// save=true also persists Settings, which the exit, restart and resume paths pass.
  /// </summary>
  public void hidePause(bool save = false)
  {
    pauseMenu.SetActive(false);
    inGameUIScript.hideKeyHintsBottom();
    if (save)
      Settings.save();
  }

  public void showCredits()
  {
  }

  public void onHideSplash()
  {
    // Clearing the flag enables input, then the welcome menu animates in and the car is placed on
    // the welcome spot.
    splashMode = false;
    welcome.showOff();
    moveToWelcome();
  }

  /// <summary>
  /// Returns from a level to the menu. The key hints come back only when a gamepad is both present
  /// and enabled.
  /// </summary>
  public void exitToMenuFromGame()
  {
    gui3D.SetActive(true);
    if (haveGamepad && Inputs.gamepadEnabled)
      keyHintsRD.SetActive(true);

    chapters.form();
    // A level of type 0 belongs to the main grid and any other type to the isle grid. Only that
    // grid is rebuilt and cleared of selection with index -1.
    if (Globals.currentLevel.type == 0)
    {
      levelsGrid.form();
      levelsGrid.selectInd(-1);
    }
    else
    {
      levelsGridIsle.form();
      levelsGridIsle.selectInd(-1);
    }

    inGameUIScript.onHide();
    inGameUI.SetActive(false);
    unlockHint.SetActive(false);

    // currentScreen still holds the menu screen that was active before the game, so the same
    // screen's arrows and buttons reappear.
    appearObjects();
    moveToWelcome();
  }

  public void setGamepadUsing()
  {
    // Gamepad hints are only for the menu, so they stay hidden while the in-game UI is active.
    if (Inputs.gamepadEnabled && haveGamepad && !inGameUI.activeSelf)
      keyHintsRD.SetActive(true);
    else
      keyHintsRD.SetActive(false);
    inGameUIScript.setGamepadUsing();
  }

  public void showWin()
  {
    Debug.Log("Gui3D Show Win");
    inGameUIScript.showKeyHintsBottom(true);
    inGameUIScript.updateBestTime();
    winBox.SetActive(true);
    winBox.GetComponent<WinWindow3D>().updateContent();
    // Music is muffled while the win box is up.
    Globals.game.music.muffle();
    // splashMode is cleared one second later by winShown.
    LeanTween.delayedCall(1f,winShown);
  }

  void winShown()
  {
    splashMode = false;
  }

  public void hideWin()
  {
    if (winBox.activeSelf)
      winBox.SetActive(false);
    inGameUIScript.hideKeyHintsBottom();
    inGameUIScript.hideHintTop();
    inGameUIScript.hideTop(true);
  }

  public void showKeyHints()
  {
    inGameUIScript.showKeyHints();
  }

  public void showHintUp(int v, string p = "")
  {
    inGameUIScript.showHintTop(v, p);
  }

  public void showTop()
  {
    inGameUIScript.showTop();
  }

  /// <summary>
  /// Confirm or Start input. In game it is ignored while the rebind wizard is open. On the win box
  /// it starts the next level if that level is available. With pause open, the Start button resumes
  /// and other confirms activate the current item; otherwise the Start button opens pause. In the
  /// menus it acts as forward.
  /// </summary>
  public void spaceSignal(bool joystickStartBtn = false)
  {
    if (comicMode || splashMode)
      return;
    if (inGameUI.activeSelf)
    {
      if (inputWaitIG.opened)
        return;
      if (winBox.activeSelf)
      {
        if (Globals.getLevelAvailability(Globals.cLevel + 1))
        {
          Globals.game.nextLevel();
          hideWin();
        }
      }
      else
      if (pauseMenu.activeSelf)
      {
        if (joystickStartBtn)
        {
          hidePause();
          Globals.game.scene.resume();
        }
        else
          windowSettingsInG.navigate(0);
      }
      else
      if (joystickStartBtn)
        togglePauseMenu();

      // Inside a level the click only plays while time is frozen, that is while paused.
      if (Time.timeScale == 0f)
        playClick();
    }
    else
    {
      forward();
      playClick();
    }
  }

  /// <summary>
  /// Back or Escape input. Escape toggles pause unless the win box is up, in which case it exits to
  /// the menu. A plain back exits to the menu only when the win or pause window is open. In the
  /// menus it calls back().
  /// </summary>
  public void backSignal(bool esc = false)
  {
    if (comicMode || splashMode)
      return;
    if (inGameUI.activeSelf)
    {
      if (inputWaitIG.opened)
      {
        inputWaitIG.stopWizrd();
        return;
      }
      if (esc)
      {
        if (winBox.activeSelf)
        {
          Globals.game.exitToMenu();
          hidePause(true);
          hideWin();
        }
        else
          togglePauseMenu();
      }
      else
      if (winBox.activeSelf || pauseMenu.activeSelf)
      {
        Globals.game.exitToMenu();
        hidePause(true);
        hideWin();
      }
    }
    else
      back();
  }

  /// <summary>
  /// Ignored while either rebind wizard is open, during comic or splash, and within 0.4 s of the
  /// previous move.
  /// </summary>
  public void navigate(int dir)
  {
    if (inputWait.opened)
      return;
     if (inputWaitIG.opened)
      return;
    if (comicMode || splashMode)
      return;
    if (wait)
      return;
    wait = true;

    if (!keyMode)
      toKeyMode();
    // Any earlier pending invoke is cleared before scheduling. releaseWait is invoked by its
    // string name, so renaming it would leave wait stuck at true.
    CancelInvoke();
    Invoke("releaseWait", 0.4f);

    if (inGameUI.activeSelf)
    {
      if (pauseMenu.activeSelf)
        windowSettingsInG.navigate(dir);
    }
    else
    {
      // An open exit-confirm dialog takes every move, so the screen behind it doesn't change.
      if (confirmBox.activeSelf)
      {
        windowConfirm.navigate(dir);
        return;
      }
      // The direction goes to the menu that owns the current screen number.
      if (currentScreen == 0)
        welcome.navigate(dir);
      if (currentScreen == 1)
        chapters.navigate(dir);
      if (currentScreen == 2)
        levelsGrid.navigate(dir);
      if (currentScreen == 3)
        windowSettings.navigate(dir);
      if (currentScreen == 4)
        garage.navigate(dir);
      if (currentScreen == 5)
        levelsGridIsle.navigate(dir);
    }
  }

  public void releaseWait()
  {
    wait = false;
  }

  public void updateValues()
  {
    windowSettings.updateValues();
    windowSettingsInG.updateValues();
    windowConfirm.updateValues();
  }

  void playClick()
  {
    asc.PlayOneShot(asc.clip);
  }

  /// <summary>
  /// Pause can't open over the win box. Opening it pauses the scene, and closing it resumes the
  /// scene and saves settings.
  /// </summary>
  public void togglePauseMenu()
  {
    if (winBox.activeSelf)
      return;
    if (!pauseMenu.activeSelf)
    {
      pauseMenu.SetActive(true);
      Globals.game.scene.pause();
      inGameUIScript.showKeyHintsBottom(false);
      pauseMenu.GetComponent<PauseWindow3D>().showOff();
    }
    else
    {
      Globals.game.scene.resume();
      hidePause(true);
    }
  }

  /// <summary>
  /// Every menu switches to keyboard highlighting at once, so they never disagree about the input
  /// mode.
  /// </summary>
  void toKeyMode()
  {
    keyMode = true;
    chapters.keyMode();
    welcome.keyMode();
    windowSettings.keyMode();
    windowSettingsInG.keyMode();
    windowConfirm.keyMode();
    garage.keyMode();
  }

  /// <summary>
  /// Leaves key mode and switches the listed menus to mouse picking.
  /// </summary>
  void toMouseMode()
  {
    keyMode = false;
    chapters.mouseMode();
    welcome.mouseMode();
    windowSettings.mouseMode();
    windowSettingsInG.mouseMode();
    garage.mouseMode();
  }

  void Update ()
  {
    // While comic or splash is on, or the confirm box is open, none of the click, drag or
    // title-bob code runs.
    if (comicMode || splashMode || confirmBox.activeSelf)
      return;

    // Any key other than a mouse button or Escape switches to key mode.
    if (Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2) && !Input.GetKeyDown(KeyCode.Escape) && !keyMode)
      toKeyMode();


    if (Input.GetMouseButtonDown(0))
    {
      // A button still pressed from an earlier click (currentBtn not yet restored) is only reset
      // by this click.
      if (currentBtn != null)
      {
        buttonCalmDown();
        return;
      }

      if (keyMode)
        toMouseMode();

      // Up to three raycasts follow. cam covers the 3D menu world, cam3DCanv the overlay buttons,
      // and cam3D2Canv the in-game windows filtered by castMask. playClickSound gathers hits so
      // one click plays at most one sound.
      Ray ray = cam.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;
      bool playClickSound = false;

      if (cam.gameObject.activeSelf && Physics.Raycast(ray, out hit))
      {
        string n = hit.transform.gameObject.name;
        string tag = hit.transform.gameObject.tag;
        if (tag == "Button3D")
        {
          buttonReaction(hit.transform, 0);
          playClickSound = true;

          // The welcome buttons are told apart by object name.
          if (n == "PlayBtn")
            camTweenToChapters();
          else
          if (n == "SettingsBtn")
            camTweenToSettings();
          else
          if (n == "ExitBtn")
            showExitConfirm();
        }

        if (tag == "GuiSelectItem")
        {
          if (currentScreen == 2 || currentScreen == 5)
          {
            buttonReaction(hit.transform, 0);
            playClickSound = true;
          }
        }

        // forceNavigate moves the highlight to the clicked chapter even when it is locked, but
        // only an available chapter opens its level grid.
        if (tag == "GuiSelectChapter" && currentScreen == 1)
        {
          Chapter3DItem b = hit.transform.gameObject.GetComponent<Chapter3DItem>();
          chapters.forceNavigate(b.ind);
          if (b.available)
          {
            buttonReaction(hit.transform, 0);
            chapters.pickChapter(b.ind);
            camTweenToLevels();
            playClickSound = true;
          }
        }

        if (n == "ArrowLeft")
        {
          levelsGrid.pageLeft();
          playClickSound = true;
        }
        if (n == "ArrowRight")
        {
          levelsGrid.pageRight();
          playClickSound = true;
        }

        // PALETTE
        if (n.Length > 10 && n.Substring(0, 11) == "PaintSwatch")
        {
          PaintSwatchItem b = hit.transform.gameObject.GetComponent<PaintSwatchItem>();
          // An unlocked swatch applies a paint or decal depending on the palette mode. A locked
          // one shows how to unlock it instead.
          if (!b.locked)
          {
            if (PaintPalette.mode == 0)
              garage.confirmPaint(b.index);
            else
              garage.confirmDecal(b.index);
          }
          else
          {
            Globals.game.gui.showUnlockHint(0, b.index);
          }
        }
        // Same prefix test as above with the 9-character "ModSwatch".
        if (n.Length > 8 && n.Substring(0, 9) == "ModSwatch")
        {
          ModSwatchItem b = hit.transform.gameObject.GetComponent<ModSwatchItem>();
          if (!b.locked)
          {
            // The mod goes onto the car body and is also remembered in Garage.confirmedMod.
            cc.bodyMods.setMod(b.index);
            Garage.confirmedMod = b.index;
          }
          else
          {
            Globals.game.gui.showUnlockHint(1);
          }
        }
        if (n == "PaletteRight")
          garage.setPaintMode(1);
        if (n == "PaletteLeft")
          garage.setPaintMode(0);

        if (n == "NextPageBtn")
        {
          buttonReaction(hit.transform, 1);
          playClickSound = true;
          windowSettings.nextPage();
        }
      }
      else
      {
        // A click that hits nothing in the 3D menu clears the selection on whichever level grid is
        // showing.
        if (currentScreen == 2)
          levelsGrid.deselect();
        if (currentScreen == 5)
          levelsGridIsle.deselect();
      }

      ray = cam3DCanv.ScreenPointToRay(Input.mousePosition);
      if (cam3DCanv.gameObject.activeSelf && Physics.Raycast(ray, out hit))
      {
        string n = hit.transform.gameObject.name;
        if (n == "Gear")
        {
          camTweenToSettings();
          playClickSound = true;
        }
        if (n == "Back")
        {
          buttonReaction(hit.transform, 0);
          back();
          playClickSound = true;
        }
        if (n == "GarageBtn")
        {
          buttonReaction(hit.transform, 0);
          camTweenToGarage();
          playClickSound = true;
        }
        if (n == "IslandBtn")
        {
          // The isle opens only when its button is unlocked; otherwise the chapter unlock hint
          // appears.
          if (!levelsGrid.isleBtn.isLocked)
          {
            buttonReaction(hit.transform, 0);
            camTweenToIsle();
            playClickSound = true;
          }
          else
          {
            Globals.game.gui.showUnlockHint(2);
          }
        }
      }
      ray = cam3D2Canv.ScreenPointToRay(Input.mousePosition);
      if (cam3D2Canv.gameObject.activeSelf && Physics.Raycast(ray, out hit, Mathf.Infinity, castMask))
      {
        string n = hit.transform.gameObject.name;
        string tag = hit.transform.gameObject.tag;
        if (tag == "Button3D")
        {
          buttonReaction(hit.transform, 1);
          playClickSound = true;
        }
        if (n == "NextPageBtn")
        {
          buttonReaction(hit.transform, 1);
          playClickSound = true;
          windowSettingsInG.nextPage();
        }
      }
      if (playClickSound)
        playClick();

      // The press position is stored as the origin for the drag code below.
      mdx = Input.mousePosition.x;
      mdy = Input.mousePosition.y;
      pmx = Input.mousePosition.x;
    }

    if (Input.GetMouseButton(0))
    {
      // On welcome the drag is measured from the press point, so dragging 100 px right sets cc.mdx
      // to 0.3.
      if (currentScreen == 0)
      {
        cc.mdx = 0.003f * (Input.mousePosition.x - mdx);
        cc.mdy = 0.005f * (Input.mousePosition.y - mdy);
        fakeShads.rotation = cc.transform.rotation;
      }
      if (currentScreen == 4)
      {
        // In the garage, pmx is last frame's x, so the car turns by a per-frame delta. Moving 50
        // px right rotates it -10° and sets cc.mdy to -2.5.
        cc.transform.Rotate(0f, -0.2f * (Input.mousePosition.x - pmx), 0f);
        cc.mdy = -0.05f * (Input.mousePosition.x - pmx);
        cc.mdx = -0.005f * (Input.mousePosition.y - mdy);
        fakeShads.rotation = cc.transform.rotation;
      }
      pmx = Input.mousePosition.x;
    }

    if (Input.GetMouseButtonUp(0))
    {
      // Drag offsets are zeroed so the car stops following the mouse, and any pressed button is
      // restored.
      cc.mdx = 0f;
      cc.mdy = 0f;
      buttonCalmDown();

      Ray ray = cam.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;

      string n;
      string tag;

      bool playClickSound = false;

      if (cam.gameObject.activeSelf && Physics.Raycast(ray, out hit))
      {
        n = hit.transform.gameObject.name;
        tag = hit.transform.gameObject.tag;

        // v is 1 to 3 for a star, 4 for the wheel and 0 for anything else. Clicking what is
        // already shown toggles it off. If star 2 is showing, clicking it again gives
        // showStarInfo(0).
        int v = 0;

        if (n == "Star3D 1")
          v = 1;
        if (n == "Star3D 2")
          v = 2;
        if (n == "Star3D 3")
          v = 3;
        if (n == "Wheel")
          v = 4;

        if (currentScreen == 2)
        {
          if (levelsGrid.showingStar != v)
            levelsGrid.showStarInfo(v);
          else
            levelsGrid.showStarInfo(0);
        }
        if (currentScreen == 5)
        {
          if (levelsGridIsle.showingStar != v)
            levelsGridIsle.showStarInfo(v);
          else
            levelsGridIsle.showStarInfo(0);
        }

        if (tag == "GuiSelectItem" && !inGameUI.activeSelf)
        {
          // The parent check keeps an item from one grid from being selected while the other grid
          // is on screen.
          if (currentScreen == 2 && hit.transform.parent.gameObject == levelsGrid.gameObject)
          {
            levelsGrid.select(hit.transform.gameObject);
            levelsGrid.showStarInfo(0);
          }
          if (currentScreen == 5 && hit.transform.parent.gameObject == levelsGridIsle.gameObject)
          {
            levelsGridIsle.select(hit.transform.gameObject);
            levelsGridIsle.showStarInfo(0);
          }
        }
      }
      ray = cam3D2Canv.ScreenPointToRay(Input.mousePosition);
      if (cam3D2Canv.gameObject.activeSelf && Physics.Raycast(ray, out hit, Mathf.Infinity, castMask))
      {
        n = hit.transform.gameObject.name;
        // END LEVEL
        if (n == "ToMenuBox")
        {
          if (winBox.activeSelf)
            Globals.game.exitToMenu();
          else
          if (windowSettingsInG.currentPage == 0)
            Globals.game.exitToMenu();
          else
            Globals.game.scene.resume();
          hidePause(true);
          hideWin();
        }
        if (n == "RestartBox")
        {
          // resetButt is set before restartLevel is called.
          Globals.game.scene.resetButt = true;
          Globals.game.restartLevel(false);
          hidePause(true);
        }
        if (n == "ResumeBox")
        {
          if (winBox.activeSelf)
            Globals.game.scene.resume();
          else
          if (windowSettingsInG.currentPage == 0)
            Globals.game.scene.resume();
          else
            Globals.game.exitToMenu();
          hidePause(true);
        }
        if (n == "NextBox")
          Globals.game.nextLevel();
      }
      if (playClickSound)
        playClick();
    }

    if (currentScreen == 0)
    {
      // The title bobs with amplitude 0.15. With 0.02 rad per frame a full cycle takes about 314
      // frames, so its speed follows the frame rate.
      tpos.y = torigY + 0.15f * Mathf.Sin(phase);
      title.localPosition = tpos;
      phase += 0.02f;
    }
  }

  void spin(Transform obj)
  {
    spinedObject = obj;
    // This value tween is keyed on gameObject, the same id tween() and hideObjects cancel, so a
    // screen change stops a spin in progress.
    LeanTween.value(gameObject, 0f, 180f, 0.4f).setOnUpdate(onUpdateSpinTween).setEase(LeanTweenType.easeOutCirc).setUseEstimatedTime(true);
  }

  Transform spinedObject;
  void onUpdateSpinTween(float v)
  {
    spinedObject.localRotation = Quaternion.Euler(new Vector3(0f, 190f, v));
  }
  
  /// <summary>
  /// Back priority runs in this order: close the confirm box, do nothing in game, close a rebind
  /// wizard, then act for the current screen. safe=true keeps welcome from asking to exit and makes
  /// the garage confirm its selection instead of leaving.
  /// </summary>
  public void back(bool safe = false)
  {
    if (confirmBox.activeSelf)
    {
      hideConfirm();
      return;
    }
    if (inGameUI.activeSelf)
      return;
    if (inputWait.opened)
    {
      inputWait.stopWizrd();
      return;
    }
    if (inputWaitIG.opened)
    {
      inputWaitIG.stopWizrd();
      return;
    }
    switch (currentScreen)
    {
      case 0:
        if (!safe)
          showExitConfirm();
        break;
      case 1:
        camTweenToWelcome();
        break;
      case 2:
        camTweenToChapters();
        break;
      case 3:
        // Settings are saved before returning to the screen settings was opened from.
        Settings.save();
        backToPrevious();
        break;
      case 4:
        if (safe)
        {
          garage.navigate(2);
          garage.confirm();
          playClick();
        }
        else
        {
          camTweenToChapters();
          // The garage choices are saved whenever the garage is left.
          Globals.saveGarage();
        }
        break;
      case 5:
        camTweenToLevels();
        break;
    }
  }

  void backToPrevious()
  {
    switch (prevScreen)
    {
      case 0:
        camTweenToWelcome();
        break;
      case 1:
        camTweenToChapters();
        break;
      case 2:
        camTweenToLevels();
        break;
      case 3:
        camTweenToSettings();
        break;
      case 4:
        camTweenToGarage();
        break;
      case 5:
        camTweenToIsle();
        break;
    }
  }

  /// <summary>
  /// Turns the page of whichever settings window is currently active, main or pause.
  /// </summary>
  public void flipSettings()
  {
    if (settingsMenu.gameObject.activeSelf)
      windowSettings.nextPage();
    if (pauseMenu.gameObject.activeSelf)
      windowSettingsInG.nextPage();
  }

  public void showExitConfirm()
  {
    // The main camera is blurred behind the exit dialog, and hideConfirm removes the blur.
    cam.GetComponent<BlurOptimized>().enabled = true;
    confirmBox.SetActive(true);
  }

  public void hideConfirm()
  {
    cam.GetComponent<BlurOptimized>().enabled = false;
    confirmBox.SetActive(false);
  }

  /// <summary>
  /// Confirm in the menus. While the dialog is open it confirms the dialog's current item.
  /// safe=true takes the shortcut for each screen: chapters from welcome, the isle from the grid if
  /// unlocked, and a garage navigate before confirm.
  /// </summary>
  public void forward(bool safe = false)
  {
    if (confirmBox.activeSelf)
    {
      windowConfirm.navigate(0);
      return;
    }
    if (inputWait.opened)
      return;
    switch (currentScreen)
    {
      case 0:
        if (safe)
          camTweenToChapters();
        else
        {
          // welcome.selInd 0 is play, 1 is settings and 2 is exit.
          if (welcome.selInd == 0) camTweenToChapters();
          if (welcome.selInd == 1) camTweenToSettings();
          if (welcome.selInd == 2) showExitConfirm();
        }
        welcome.mouseMode();
        break;
      case 1:
        if (chapters.garageSelected)
          camTweenToGarage();
        else
        if (chapters.isSelectedAvailable())
          camTweenToLevels();
        break;
      case 2:
        if (safe)
        {
          if (!levelsGrid.isleBtn.isLocked)
            camTweenToIsle();
        }
        else
        {
            // When the isle button holds the grid highlight, confirm opens the isle; otherwise it
            // confirms the selected level.
            if (levelsGrid.isleBtn.isSelected)
              camTweenToIsle();
            else
              levelsGrid.confirm();
        }
        break;
      case 3:
        if (settingsMenu.GetComponent<WindowSettings>().gameObject.activeSelf)
          settingsMenu.GetComponent<WindowSettings>().navigate(0);
        if (pauseMenu.GetComponent<WindowSettings>().gameObject.activeSelf)
          pauseMenu.GetComponent<WindowSettings>().navigate(0);
        break;
      case 4:
        if (safe)
        {
          garage.navigate(0);
          playClick();
        }
        // The garage confirm runs in both modes, and safe mode first sends navigate(0).
        garage.confirm();
        break;
      case 5:
        if (!safe)
          levelsGridIsle.confirm();
        break;
    }
  }

  /// <summary>
  /// The camera key is context dependent: in the garage it toggles stats, in settings the credits
  /// hint, and anywhere else it opens or closes settings.
  /// </summary>
  public void camKey()
  {
    if (currentScreen == 4)
      stats.toggle();
    else
    if (currentScreen == 3)
      creditsBtn.GetComponent<CreditsHint>().toggle();
    else
      forwardToSettings();
  }

  public void forwardToSettings()
  {
    if (inputWait.opened)
      return;
    if (confirmBox.activeSelf)
    {
      windowConfirm.navigate(0);
      return;
    }
    // Toggles settings: it opens them from any screen and goes back when already there.
    if (currentScreen != 3)
      camTweenToSettings();
    else
      back();
  }

  public void forwardToGarage()
  {
    if (inputWait.opened)
      return;
    if (confirmBox.activeSelf)
    {
      windowConfirm.navigate(0);
      return;
    }
    // Toggles the garage the same way.
    if (currentScreen != 4)
      camTweenToGarage();
    else
      back();
  }

  Transform currentBtn;
  Vector3 origScale;
  Vector3 origPos;

  /// <summary>
  /// Only one pressed button is tracked, and its scale and position are saved for buttonCalmDown.
  /// Type 0 shrinks it to 80%. Type 1 nudges it 0.1 down on pause page 0 and up on other pages.
  /// </summary>
  void buttonReaction(Transform btn, int type = 0)
  {
    currentBtn = btn;
    origScale = btn.localScale;
    origPos = btn.localPosition;

    if (type == 0)
      btn.localScale *= 0.8f;
    if (type == 1)
    {
      if (windowSettingsInG.currentPage == 0)
        btn.localPosition = new Vector3(btn.localPosition.x, btn.localPosition.y - 0.1f, btn.localPosition.z);
      else
        btn.localPosition = new Vector3(btn.localPosition.x, btn.localPosition.y + 0.1f, btn.localPosition.z);
    }
  }

  void buttonCalmDown()
  {
    if (currentBtn != null)
    {
      currentBtn.localScale = origScale;
      currentBtn.localPosition = origPos;
      currentBtn = null;
    }
  }

  /// <summary>
  /// offz pushes the welcome and chapter camera targets back along z, to -50.75 and -30.
  /// </summary>
  float offz = 30f;
  /// <summary>
  /// World spot where the car is parked for the welcome screen.
  /// </summary>
  Vector3 welcomeCarPos = new Vector3(-46.64f, 0.031f, -44.62f);

  void camTweenToWelcome()
  {
    // The pattern shared by every camTweenTo*: remember the screen, capture the current camera
    // pose as the start, set a target, and tween. Starting from the live pose lets an interrupted
    // transition carry on smoothly.
    prevScreen = currentScreen;
    currentScreen = 0;
    startPos = cam.transform.localPosition;
    startRot = cam.transform.localRotation;
    endPos = new Vector3(19 + 0f, 0.3f, -20.75f - offz);
    endRot = Quaternion.Euler(8f, -122f, 0f);
    tween(onCompleteAnyTween);
    welcome.showOff();
    moveToWelcome();
  }

  void camTweenToChapters()
  {
    // Cancels the grid's pending camera invoke so it can't fire after leaving the levels.
    levelsGrid.cancelCamInvoke();
    prevScreen = currentScreen;
    currentScreen = 1;
    startPos = cam.transform.localPosition;
    startRot = cam.transform.localRotation;
    endPos = new Vector3(15f, 0f, -offz);
    endRot = Quaternion.Euler(0f, 270f, 0f);
    tween(onCompleteAnyTween);
    chapters.showOff();
  }

  public void hideObjects()
  {
    // Stops every tween keyed on this object, including the camera move and the appear pop. A
    // camera interrupted this way stays where it stopped.
    LeanTween.cancel(gameObject);
    hideArrowsAndButtons();
  }

  void hideArrowsAndButtons()
  {
    for (int j = 0; j < arrows.Length; j++)
      arrows[j].gameObject.SetActive(false);
    garageBtn.SetActive(false);
    isleBtn.SetActive(false);
  }

  void onCompleteAnyTween()
  {
    appearObjects();
  }

  void appearObjects()
  {
    if (inGameUI.activeSelf)
      return;
    // The arrow index depends on the screen: 2 for chapters, levels and isle, 3 for settings and 1
    // for the garage.
    if (currentScreen == 2)
      arrows[2].gameObject.SetActive(true);
    if (currentScreen == 1)
      arrows[2].gameObject.SetActive(true);
    if (currentScreen == 3)
      arrows[3].gameObject.SetActive(true);
    if (currentScreen == 4)
      arrows[1].gameObject.SetActive(true);
    if (currentScreen == 5)
      arrows[2].gameObject.SetActive(true);
    if (currentScreen == 2)
    {
      // Index of the last level in the current chapter. For example, chapter 1 with 9 levels per
      // chapter gives 17.
      int starsSum = Globals.getLevelStars((Globals.chapter + 1) * Globals.levelsInChapter - 1, -1f, false);
      if (starsSum > 0 || true) {
        isleBtn.SetActive(true);
        isleBtn.GetComponent<Welcome3DItem>().deselect();
      }
    }
    if (currentScreen == 1)
      garageBtn.SetActive(true);
    if (currentScreen == 0)
      links.SetActive(true);

    if (currentScreen == 4)
      stats.gameObject.SetActive(true);
    if (currentScreen == 3)
      creditsBtn.SetActive(true);
    // The rank panel belongs only to the chapter and level-grid screens.
    if (currentScreen == 1 || currentScreen == 2 || currentScreen == 5)
      rank.transform.parent.gameObject.SetActive(true);

    // Elastic pop from 0.3 to 1 over 0.8 s. onUpdateAppTween applies it to whatever appearObjects
    // enabled.
    LeanTween.value(gameObject, 0.3f, 1f, 0.8f).setOnUpdate(onUpdateAppTween).setEase(LeanTweenType.easeOutElastic).setUseEstimatedTime(true);
  }

  void onUpdateAppTween(float v)
  {
    for (int j = 0; j < arrows.Length; j++)
      if (arrows[j].gameObject.activeSelf)
        arrows[j].localScale = new Vector3(v, v, v);
    if (garageBtn.activeSelf)
      garageBtn.transform.localScale = new Vector3(50f * v, 50f * v, 50f * v);
    if (isleBtn.activeSelf)
      isleBtn.transform.localScale = new Vector3(50f * v, 50f * v, 50f * v);
  }

  void camTweenToLevels()
  {
    prevScreen = currentScreen;
    currentScreen = 2;
    startPos = cam.transform.localPosition;
    startRot = cam.transform.localRotation;
    endPos = new Vector3(16.5f, 0f, 0f);
    endRot = Quaternion.Euler(0f, 270f, 0f);
    tween(onCompleteAnyTween);
    levelsGrid.showOff();
  }

  void camTweenToSettings()
  {
    prevScreen = currentScreen;
    currentScreen = 3;
    startPos = cam.transform.localPosition;
    startRot = cam.transform.localRotation;
    endPos = new Vector3(15f, 20f, -30f);
    endRot = Quaternion.Euler(10f, 270f, 0f);
    tween(onCompleteAnyTween);
  }

  void camTweenToGarage()
  {
    garage.updateUnlocks();
    prevScreen = currentScreen;
    currentScreen = 4;
    startPos = cam.transform.localPosition;
    startRot = cam.transform.localRotation;
    endPos = new Vector3(15f, -15f, -30f);
    endRot = Quaternion.Euler(12f, 267f, 0f);
    tween(onCompleteAnyTween);
    moveToGarage();
  }

  void camTweenToIsle()
  {
    prevScreen = currentScreen;
    currentScreen = 5;
    startPos = cam.transform.localPosition;
    startRot = cam.transform.localRotation;
    endPos = new Vector3(16.5f, 0f, 30f);
    endRot = Quaternion.Euler(0f, 270f, 0f);
    tween(onCompleteAnyTween);
    levelsGridIsle.showOff();
  }

  // TWEENS

  void tween(Action onComplete = null)
  {
    // Clears the previous screen's extras before moving, so only the target screen's items come
    // back in appearObjects.
    hideObjects();
    if (currentScreen != 0)
      links.SetActive(false);
    if (currentScreen != 4)
      stats.gameObject.SetActive(false);
    if (currentScreen != 3)
      creditsBtn.SetActive(false);

    if (currentScreen != 1 && currentScreen != 2 && currentScreen != 5)
      rank.transform.parent.gameObject.SetActive(false);

    // The level grid's camera pivot rotates back to zero during the same move.
    pivRotEnd = Quaternion.Euler(0f, 0f, 0f);
    pivRot = levelsGrid.camPivot.localRotation;
    LeanTween.cancel(gameObject);
    // The camera moves over 0.4 s with circ easing and unscaled time. onComplete runs once the
    // move ends.
    LeanTween.value(gameObject, 0f, 1f, 0.4f).setOnUpdate(onUpdateTween).setOnComplete(onComplete).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
  }

  Vector3 startPos;
  Quaternion startRot;

  Vector3 endPos;
  Quaternion endRot;

  Quaternion pivRot;
  Quaternion pivRotEnd;

  void onUpdateTween(float v)
  {
    // An already zero pivot yaw skips the pivot lerp.
    if (pivRot.eulerAngles.y != 0f)
      levelsGrid.camPivot.localRotation = Quaternion.Lerp(pivRot, pivRotEnd, v);
    cam.transform.localPosition = Vector3.Lerp(startPos, endPos, v);
    cam.transform.localRotation = Quaternion.Lerp(startRot, endRot, v);
  }

  [ContextMenu("ToWelcome")]
  public void moveToWelcome()
  {
    // The car goes into demo mode 0.15 above the welcome spot, and the fake shadow sits 0.035
    // below the ground line.
    cc.demoOn(new Vector3(welcomeCarPos.x, welcomeCarPos.y + 0.15f, welcomeCarPos.z), new Vector3(0f, 90f, 0f));
    fakeShads.position = new Vector3(cc.transform.position.x, welcomeCarPos.y - 0.035f, cc.transform.position.z);
    fakeShads.rotation = cc.transform.rotation;
  }

  [ContextMenu("ToGarage")]
  public void moveToGarage()
  {
    // The car is parked relative to the garage transform, offset 0.4 up and 0.71 along x, and
    // faces 150°.
    Vector3 p = garage.transform.position;
    p.y += 0.4f;
    p.x += 0.71f;
    cc.demoOn(p, new Vector3(0, 150f, 0));
    fakeShads.position = new Vector3(cc.transform.position.x, garage.transform.position.y - 0.035f, cc.transform.position.z);
    fakeShads.rotation = cc.transform.rotation;
  }

  internal void viewStickAction(float sx, float sy)
  {
    // The stick is a live value rather than a drag delta, so welcome maps it straight to the car's
    // look offsets.
    if (currentScreen == 0)
    {
      cc.mdx = 1f * sx;
      cc.mdy = 1f * sy;
      fakeShads.rotation = cc.transform.rotation;
    }
    if (currentScreen == 4)
    {
      // In the garage a full stick deflection turns the car 3° per call.
      cc.transform.Rotate(0f, 3f * sx, 0f);
      cc.mdy = 2f * sx;
      cc.mdx = 1f * sy; // fake WHEEL TURNING!
      fakeShads.rotation = cc.transform.rotation;
    }
  }

  internal void setRank(string str)
  {
    // "0" means there is no rank, so the label hides. A real rank shows only in the menus, not
    // during a level.
    if (str != "0")
    {
      rank.text = "Global rank: " + str;
      if (!inGameUI.activeSelf)
        rank.gameObject.SetActive(true);
    }
    else
      rank.gameObject.SetActive(false);
  }
}
