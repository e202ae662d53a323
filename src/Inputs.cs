/*
 * Reads keyboard, mouse-button and gamepad input each frame and turns it into game and menu
 * actions. Debug keys pause through Time.timeScale, switch cameras and, only in free-camera mode,
 * drive cinematic camera options; Z and X shift gears. Named buttons go to the menu or the running
 * level depending on whether the in-game UI is active, and while a comic plays Submit, Cancel and
 * Escape only skip it. Stick, d-pad and arrow input become one navigation code per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inputs : MonoBehaviour{
	public static bool gamepadEnabled = true;
	
	public CameraSwitcher camSwitcher;
	public Animator testAnim;
	
	public CarAudio carAudio;
	Game game;

	// Use this for initialization
	void Start(){
		game = Globals.game;
	}

	bool captureMode;

	void Update(){
		if(Input.GetKeyDown(KeyCode.N)){
		}
		if(Input.GetKeyDown(KeyCode.P)){
			// A time scale of 0 is the paused state; unpausing goes through the game's own reset
			// so it sets the rate.
			if(Time.timeScale==0){
				game.resetTimeScale();
				carAudio.unmute();
			}else{
				carAudio.mute();
				Time.timeScale=0;
			}
		}
		if(Input.GetKeyDown(KeyCode.Tab)){
			camSwitcher.toggleFreeCams();
		}
		if(Globals.freeCams){
			if(Input.GetKeyDown(KeyCode.T)){
				camSwitcher.cinemaTargetToggle();
			}
			if(Input.GetKeyDown(KeyCode.Y)){
				camSwitcher.cinemaRailedToggle();
			}
			if(Input.GetKeyDown(KeyCode.U)){
				camSwitcher.cinemaDOFToggle();
			}
			if(Input.GetKeyDown(KeyCode.I)){
				camSwitcher.cinemaSSAOToggle();
			}
			if(Input.GetKeyDown(KeyCode.Alpha1)){
				camSwitcher.cinemaRailType(0);
			}
			if(Input.GetKeyDown(KeyCode.Alpha2)){
				camSwitcher.cinemaRailType(1);
			}
			
			if(Input.GetKey(KeyCode.KeypadMinus)){
				camSwitcher.cinemaDOF(false);
			}
			if(Input.GetKey(KeyCode.KeypadPlus)){
				camSwitcher.cinemaDOF(true);
			}
		}
		if(Input.GetKeyDown(KeyCode.Z)){
			Globals.playerCar.shiftDown();
		}
		if(Input.GetKeyDown(KeyCode.X)){
			Globals.playerCar.shiftUp();
		}
		// With the in-game UI hidden the camera button goes to the menu, otherwise it switches the
		// scene camera.
		if(Input.GetButtonDown("Camera") && !Gui3D.comicMode){
			if(!game.gui.inGameUI.activeSelf){
				game.gui.camKey();
			}else{
				game.scene.toggleCamera();
			}
		}
		if(Input.GetButtonDown("Submit")){
 			if(Gui3D.comicMode){
				cancelComic();
			}else{
				game.gui.spaceSignal(false);
			}
		}
		if(Input.GetButtonDown("Restart") && !Gui3D.splashMode){
			if(!game.gui.inGameUI.activeSelf){
				game.gui.forwardToGarage();
			}else{
				game.restartLevel(false);
			}
		}
		if(Input.GetButtonDown("Cancel")){
			if(Gui3D.comicMode){
				cancelComic();
			}else{
 				game.gui.backSignal(false);
			}
			
		}
		
		if(gamepadEnabled){
			if(Input.GetButtonDown("Start")){
 				game.gui.spaceSignal(true);
			}
			
			if(Input.GetButtonDown("LeftShoulder")){
				game.gui.back(true);
			}
			if(Input.GetButtonDown("RightShoulder")){
				game.gui.forward(true);
			}
		}
		
		
		// Gamepad turn and d-pad are summed into h and v, with the d-pad Y subtracted so it runs
		// in the stick's direction.
		float h=0, v=0;
		if(gamepadEnabled){
			 h = GPInput.GetAxis(GameAxes.Turn);
			 v = GPInput.GetAxis(GameAxes.UpDown);
			 
			 float vh = GPInput.GetAxis(GameAxes.LookH);
			 float vv = GPInput.GetAxis(GameAxes.LookV);
			 // Look-stick values under 0.1 count as zero, so stick drift does not send view
			 // actions.
			 if(Mathf.Abs(vh)<0.1)vh=0;
			 if(Mathf.Abs(vv)<0.1)vv=0;
			 
			 if(vh!=0 || vv!=0){
				game.gui.viewStickAction(vh, vv);
			 }
			 
			 h += GPInput.GetAxis(GameAxes.PovX);
			 v -= GPInput.GetAxis(GameAxes.PovY);
		}
		
		float hk = Input.GetAxisRaw("HorizontalKey");
		float vk = Input.GetAxisRaw("VerticalKey");
		
		// Horizontal is tested first, so a diagonal such as h = 0.5, v = -0.6 sends only
		// navigate(0); keys count at any non-zero value, sticks only past 0.3.
		if(h>0.3f || hk>0){
			game.gui.navigate(0);
		}else if(h<-0.3f || hk<0){
			game.gui.navigate(2);
		}else if(v<-0.3f || vk>0){
			game.gui.navigate(1);
		}else if(v>0.3f || vk<0){
			game.gui.navigate(3);
		}else{
			// Sent whenever no direction is held, so the menu sees the input released.
			game.gui.releaseWait();
		}
		
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Gui3D.comicMode){
				cancelComic();
			}else{
 				game.gui.backSignal(true);
			}
			
		}
	}
	
	void cancelComic(){
		// Skips only when the comic object is active; otherwise the press does nothing.
		if(game.comic.gameObject.activeSelf) game.comic.skipComic();
	}
}
