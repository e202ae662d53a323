/*
 * Switches the scene between a demo view and the game view. The demo view hides the ground and
 * environment, uses the Gui camera and makes sure the player car is active. The game view turns
 * demo mode off on the car, restores the scenery and ends cinema mode on the camera switcher.
 */
using UnityEngine;

public class DemoModeSwitcher : MonoBehaviour {
	public GameObject ground;
	public GameObject environ;
    public CameraSwitcher camSwitcher;
    public GameObject inGameLight;
    public GameObject demoLight;
    public Camera gui3DCamera;
    public GameObject title;
	
	public void switchToDemo() {
		ground.SetActive(false);
        environ.SetActive(false);
        camSwitcher.setCamera(Cams.Gui);
        // The car is activated here because the demo view needs it visible.
        if (!Globals.playerCar.gameObject.activeSelf) {
            Globals.playerCar.gameObject.SetActive(true);
        }
	}
	
	public void switchToGame() {
        Globals.playerCar.demoOff();
        ground.SetActive(true);
        environ.SetActive(true);
        camSwitcher.cinemaOff();
    }
}
