/*
 * Switches the menu between the welcome, level-select and in-game screens by turning their
 * GameObjects on and off, and sends space and back input to whichever screen is showing. Start
 * caches the screen scripts and the AudioSource, and every other method uses them, so Start must
 * run before any of them. The welcome screen is drawn above an already active level select, so
 * hiding the welcome reveals it.
 */
using UnityEngine;
using UnityEngine.EventSystems; 

public class Gui : MonoBehaviour {
	public static void cleanFocus(){
			// Moving UI selection onto the game object takes keyboard or gamepad focus off any
			// button.
			EventSystem.current.SetSelectedGameObject(Globals.game.gameObject);
	}
	public GameObject logoScreen;
	public GameObject welcomeScreen;
	public GameObject inGameUI;
	public GameObject levelSelectScreen;
	
	private InGameUI inGameUIScript;
	private LevelSelectScreen levelSelectScreenScript;
	private AudioSource asc;
	
	public void welcomeClick(){
		asc.mute = false;
		welcomeScreen.GetComponent<Welcome>().stopAnim();
		levelSelectScreen.SetActive (true);
		// Invoke finds the method by its string name, so renaming hideWelcome stops this call
		// without a compile error; the 0.25 s delay keeps the welcome visible over the already
		// active level select.
		Invoke("hideWelcome",0.25f);
	}
	
	private void showWelcome(){
		welcomeScreen.SetActive (true);
		welcomeScreen.GetComponent<Welcome>().reset();
	}
	
	private void hideWelcome(){
		welcomeScreen.SetActive (false);
	}
	
	public void showLevelSelect(){
		if(welcomeScreen.activeSelf){
			hideWelcome();
		};
		
		// The in-game script gets onHide before its object is deactivated, and onShow only after
		// activation in showInGameUI.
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
			// Outside a level, every space press plays the click, whether it closes the welcome or
			// goes to the level select.
			asc.PlayOneShot(asc.clip);
			if(welcomeScreen.activeSelf){
				hideWelcome();
			}else{
				levelSelectScreenScript.spaceSignal();	
			}
		}
	}
	
	public void backSignal(){
		 if(inGameUI.activeSelf){
			inGameUIScript.backSignal();
		}else{
			if(welcomeScreen.activeSelf){
				// On the welcome screen back quits, while on the level select, which stays active
				// under the welcome, it brings the welcome back with its animation reset.
				Application.Quit();
			}
			
			if(levelSelectScreen.activeSelf){
				showWelcome();	
			}
		}
	}
	
	void Start () {
		asc = gameObject.GetComponent<AudioSource>();
		inGameUIScript = inGameUI.GetComponent<InGameUI>();
		levelSelectScreenScript = levelSelectScreen.GetComponent<LevelSelectScreen>();
		
		inGameUI.SetActive(false);
		levelSelectScreen.SetActive (true);
		
		welcomeScreen.SetActive (true);
		logoScreen.SetActive(true);

	}

	void Update () {
	}
}
