/*
 * Turns keyboard, touch-button and gamepad input into steering, throttle and handbrake on each
 * physics step and passes them to the CarController's Move. While a touch button is pressed it
 * fixes turnKey or accKey, and letting go of every pointer clears them. Steering ramps by
 * turnSpeed while a key is held and halves each step after it is released, while throttle takes
 * the key value at once. Gamepad values past the dead zones replace both, and pause stops all
 * processing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarUserControl : MonoBehaviour
{

    private CarController carCont;
    public GameObject wheel;
    public GameObject arrow1;
    public GameObject arrow2;
    public Material backLights;

    public void switchToWheel(){
        Debug.Log("SWITCH TO WHEEL");
    }

    public void switchToArrows(){

    }

    private void Awake()
    {
        carCont = GetComponent<CarController>();
    }

    private bool off = false;
    private bool touchTurn = false;
    private bool touchAcc = false;
    private bool touchRight = false;
    private bool touchLeft = false;
    private bool touchGas = false;
    private bool touchBrake = false;

    [HideInInspector]
    public float wheelAngle = 0;

    //stuff
    private float turnAxis = 0f;
    private float accAxis = 0f;
    private float handbrake = 0;
    internal bool analog = false;
    private bool hb = false;
    private float turnKey = 0;
    private float accKey = 0;
    private float turnSpeed = 0.1f;
    private float accSpeed = 0.1f;


    public void pause(){
        off = true;
    }

    public void resume(){
        off = false;
    }

    void onRelease(){
        touchRight = false;
        touchLeft = false;
        touchGas = false;
        touchBrake = false;
        touchAcc = false;
        touchTurn = false;
        accKey = 0f;
        turnKey = 0f;
    }

    public void swipeButtonRight(bool v){
        // Swipe variants act only while the mouse button or a touch is down, so pointer entry
        // without a press is ignored.
        if (!Input.GetMouseButton(0) && Input.touchCount <= 0) return;
        touchButtonRight(v);
    }

    public void swipeButtonLeft(bool v)
    {
        if (!Input.GetMouseButton(0) && Input.touchCount <= 0) return;
        touchButtonLeft(v);
    }

    public void swipeButtonGas(bool v)
    {
        if (!Input.GetMouseButton(0) && Input.touchCount <= 0) return;
        touchButtonGas(v);
    }

    public void swipeButtonBrake(bool v)
    {
        if (!Input.GetMouseButton(0) && Input.touchCount <= 0) return;
        touchButtonBrake(v);
    }

    public void touchButtonRight(bool v)
    {
        touchRight = v;
        // The newest press decides: releasing right while left is still held gives -1.
        touchTurn = v || touchLeft;
        if (touchTurn){
            turnKey = v ? 1f : -1f;
        }
        else {
            turnKey = 0;
        }
    }

    public void touchButtonLeft(bool v)
    {
        touchLeft = v;
        touchTurn = v || touchRight;
        if (touchTurn)
        {
            turnKey = v ? -1f : 1f;
        }
        else{
            turnKey = 0;
        }
    }

	public void touchButtonGas(bool v)
    {
        touchGas = v;
        // A brake press gives -1, and releasing the brake while gas is held gives +1.
        touchAcc = v || touchBrake;
        if (touchAcc)
        {
            accKey = v ? 1f : -1f;
        }
        else
        {
            accKey = 0;
        }
    }

    public void touchButtonBrake(bool v)
    {
        touchBrake = v;
        touchAcc = v || touchGas;
        if (touchAcc)
        {
            accKey = v ? -1f : 1f;
        }
        else
        {
            accKey = 0;
        }
    }

    public void setSensitivity(float v){
        // Maps 0..1 to a steering step of 0.02 to 0.1 per update. At 0.1, full lock from centre
        // takes 10 steps.
        turnSpeed = 0.02f + 0.08f * Mathf.Clamp(v, 0, 1);
    }

    // Fixed update is called in sync with physics
    private void FixedUpdate()
    {
        // pass the input to the car!
        if (off) return;

        // Detects the step in which every pointer press has ended.
        if (prevPress && !Input.GetMouseButton(0) && Input.touchCount <= 0) {
            onRelease();
		}

        prevPress = Input.GetMouseButton(0) || Input.touchCount > 0;

        // While a touch button is held, its key value stands; the keyboard gives it otherwise.
        if (!touchTurn) turnKey = Input.GetAxis("HorizontalKey");
        if (!touchAcc) accKey = Input.GetAxisRaw("VerticalKey");


        if (turnKey != 0)
        {
            turnAxis += turnKey * turnSpeed;
            turnAxis = Mathf.Clamp(turnAxis, -1f, 1f);
        }
        else{
            // Without a key, steering recentres by halves: 1, then 0.5, then 0.25.
            turnAxis *= 0.5f;
        }

        // Reset each step, so throttle has no ramp.
        accAxis = 0;
        if (accKey != 0)
        {
            accAxis += accKey;
            accAxis = Mathf.Clamp(accAxis, -1f, 1f);
        }

        float ga = GPInput.GetAxis(GameAxes.Turn);
        float ac = GPInput.GetAxis(GameAxes.Gas);
        float turnDeadZone = 0.2f;
        if (analog) turnDeadZone = 0.01f;
        if (Inputs.gamepadEnabled){
			if (Math.Abs(ga) > turnDeadZone || Math.Abs(ac) > 0.1f)
			{
					if (Math.Abs(ga) > turnDeadZone)
					{
						turnAxis = ga;
					}
				if (Math.Abs(ac) > 0.1f){
					accAxis = ac;
					// Gamepad gas beyond ±0.95 snaps to full.
					if (accAxis > 0.95f){
						accAxis = 1;
					}
					if (accAxis < -0.95f)
					{
						accAxis = -1;
					}
				}
			}
		}

        handbrake = Input.GetAxis("Submit");
        // hb holds last step's state, so hbrakeOn and hbrakeOff run once per press and once per
        // release.
        if (handbrake > 0 && !hb)
        {
            carCont.hbrakeOn();
        }

        if (handbrake <= 0 && hb)
        {
            carCont.hbrakeOff();
        }

        if (handbrake > 0) hb = true;else hb = false;

        // Back lights turn on only when accAxis drops below -0.1.
        if (accAxis >= -0.1f){
            backLights.SetFloat("_Power", 0f);
        }else{
            backLights.SetFloat("_Power", 0.5f);
        }

        // The same accAxis is passed as both accel and footbrake.
        carCont.Move(turnAxis,accAxis, accAxis, handbrake, analog);
    }

    public void resetValues(){
        accAxis = 0f;
    }

    private bool prevPress = false;
}
