/*
 * Same screen switching as the older menu, but choosing a chapter slides that chapter's panel and
 * the level-select panel sideways together with an iTween value tween instead of swapping screens.
 * The chapter buttons set Globals.chapter, and the tween callbacks move both panels from the one
 * value they receive. showWelcome undoes the slide by restoring the saved panel x and the level
 * select's start x. Start must run first to record the starting x and cache components.
 */
using UnityEngine;
using UnityEngine.EventSystems; 

public class GuiNew : MonoBehaviour {
	public static void cleanFocus(){
			EventSystem.current.SetSelectedGameObject(Globals.game.gameObject);
	}
	
	public GameObject logoScreen;
	public GameObject welcomeScreen;
	public RectTransform chapter1Panel;
	public RectTransform chapter2Panel;
	/// <summary>
	/// Taken from chapter 1's panel in Start and used to reset both chapter panels, so both must
	/// start at the same x.
	/// </summary>
	private float chaptersInitX;
	
	public GameObject inGameUI;
	public GameObject levelSelectScreen;
	private RectTransform levelSelectRect;
	
	public DemoModeSwitcher modeSwitcher;
	
	private InGameUI inGameUIScript;
	private LevelSelectScreen levelSelectScreenScript;
	private AudioSource asc;

	public void Chapter1Click(){
		Debug.Log("CHAPTER1CLCIK");
		Globals.chapter = 1;
		slide(chapter1Panel);
	}
	public void Chapter2Click(){
		Globals.chapter = 2;
		slide(chapter2Panel);
	}


	/// <summary>
	/// Tweens the target's x from where it is to -960 minus half its width over 0.5 s;
	/// ignoretimescale keeps it moving when Time.timeScale is 0. For an 800 wide panel at 0 the end
	/// is -1360.
	/// </summary>
	void slide(RectTransform target){
		Debug.Log("SLIDE");
		
		slideTarget = target;
		
		asc.mute = false;
		asc.PlayOneShot(asc.clip);
		levelSelectScreenScript.updateData();
		
		// The "onupdate" and "oncomplete" values are method names on this object, so renaming
		// onUpdateTween or onCompleteTween stops the slide silently.
		iTween.ValueTo(gameObject, iTween.Hash("from", slideTarget.anchoredPosition.x, "to", -960-0.5f*slideTarget.sizeDelta.x, "onupdate", "onUpdateTween", "oncomplete","onCompleteTween",
		 "easeType", "linear", "time",0.5, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Set by slide before the tween starts; onUpdateTween reads it each frame.
	/// </summary>
	RectTransform slideTarget;
	void onUpdateTween(float v){
		Vector3 xy = slideTarget.anchoredPosition;
		xy.x = v;
		slideTarget.anchoredPosition = xy;
		
		xy = levelSelectRect.anchoredPosition;
		// Keeps the level select a fixed offset after the panel: for width 800 it goes from 1360
		// at v = 0 to 0 at v = -1360, where the tween ends.
		xy.x = v + 0.5f*slideTarget.sizeDelta.x + 960;
		levelSelectRect.anchoredPosition = xy;
	}
	void onCompleteTween(){
	}
	
	private void showWelcome(){
		Vector3 xy = chapter1Panel.anchoredPosition;
		xy.x = chaptersInitX;
		chapter1Panel.anchoredPosition = xy;
		
		xy = chapter2Panel.anchoredPosition;
		xy.x = chaptersInitX;
		chapter2Panel.anchoredPosition = xy;
		
		xy = levelSelectRect.anchoredPosition;
		// Back to the same off-side x that Start gives it, so the next slide starts from the
		// original layout.
		xy.x = 960;
		levelSelectRect.anchoredPosition = xy;
		
		welcomeScreen.SetActive (true);
	}
	
	private void hideWelcome(){
		welcomeScreen.SetActive (false);
	}
	
	public void showLevelSelect(){
		if(welcomeScreen.activeSelf){
			hideWelcome();
		};
		
		inGameUIScript.onHide();
		inGameUI.SetActive (false);
		levelSelectScreen.SetActive (true);
		levelSelectScreenScript.updateData();
	}
	
	public void showInGameUI(){
		if(welcomeScreen.activeSelf){
			hideWelcome();
		};
		
		levelSelectScreen.SetActive (false);
		inGameUI.SetActive (true);
		inGameUIScript.onShow();
	}
	
	public void showCredits(){
		levelSelectScreenScript.showCredits();
 	} 
	
	public void showWin(){
		inGameUIScript.showWin();
	}
	
	public void hideWindow(){
		inGameUIScript.hideWindow(true);
	}
	
	public void togglePause(){
	}
	
	public void showPause(){
	}
	
	public void hidePause(bool wait = true){
	}
	
	public void spaceSignal(){
		if(inGameUI.activeSelf){
			inGameUIScript.spaceSignal();
		}else{
			asc.PlayOneShot(asc.clip);
			// Unlike the older menu, space on the welcome screen only plays the click; leaving it
			// needs a chapter button.
			if(!welcomeScreen.activeSelf){
				levelSelectScreenScript.spaceSignal();	
			}
		}
	}
	
	public void backSignal(){
		 if(inGameUI.activeSelf){
			inGameUIScript.backSignal();
		}else{
			if(welcomeScreen.activeSelf){
				Application.Quit();
			}
			
			if(levelSelectScreen.activeSelf){
				showWelcome();	
			}
		}
	}
	
	void Start () {
		chaptersInitX = chapter1Panel.anchoredPosition.x;
		
		asc = gameObject.GetComponent<AudioSource>();
		inGameUIScript = inGameUI.GetComponent<InGameUI>();
		levelSelectScreenScript = levelSelectScreen.GetComponent<LevelSelectScreen>();
		
		inGameUI.SetActive(false);
		levelSelectScreen.SetActive (true);
		
		// Must be fetched before the x is set below and before any slide or showWelcome uses it.
		levelSelectRect = levelSelectScreen.GetComponent<RectTransform>();

		Vector3 xy = levelSelectRect.anchoredPosition;
		xy.x = 960;
		levelSelectRect.anchoredPosition = xy;

		welcomeScreen.SetActive (true);
		logoScreen.SetActive(true);
		
		// Called last, once the level select is active and placed.
		levelSelectScreenScript.SlowInit();
	}
	void Update () {
	}
}
