/*
 * Extends the base car controller with race timing, ghost recording and playback, and a frozen
 * demo pose. Each Move call animates the wheels in demo mode, or lets the car float when off, or
 * during a race records one ghost point, steps both ghosts, advances raceTime by one tick and
 * refreshes the time display, before handing control to the base Move. setTimePlaces needs chTr,
 * which Start assigns, so it must run after Start. The 3D timer then hops between marker
 * transforms as the car passes each marker's z, or x when notz is set. finishRace trims raceTime
 * by an interpolated overshoot and passes the result and the recorded ghostData to Globals.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class CarController : CarSimpleController
{

	public InGameUI inGameUI;
	
 	private Transform start;
    internal bool inPit = false;

    
    
    public const bool enableGhost = true;
    
    /// <summary>
    ///  актувный призрак
    /// </summary>
    public Ghost ghost;
    /// <summary>
    /// первый призрак сохраненный или загруженный
    /// </summary>
    public Ghost ghostLoaded;
    
    public Chars3D ch3D;
    
    [HideInInspector] public BodyMods bodyMods;
    
    /// <summary>
    /// Marker transforms the 3D timer is parented to in turn.
    /// </summary>
    private List<Transform> timePlaces;
    
    /// <summary>
    /// Должно быть по длине одинаковое что и timePlaces
    /// </summary>
    private int[] tpz;
    
    /// <summary>
    /// When true, markers and the car are compared by x instead of z.
    /// </summary>
    private bool notz = false;
    
    /// <summary>
    /// Index of the marker the 3D timer currently sits on; ntp holds the next index.
    /// </summary>
    private int ctp;
    
    private Transform chTr;

    private Vector3 pos;
    
    /// <summary>
    /// последняя позиция по z
    /// </summary>
    private float lastz = 0;


    private List<GhostPoint> ghostData = new List<GhostPoint>();


    /// <summary>
    /// включение 3д или 2д времени
    /// </summary>
    public bool enable3DTime = true;

    private int ntp = 1;


    private bool demoMode = true;

    public bool viewGhost = true;
    
    /// <summary>
    /// максимальное время записи призрачной записи 3 минуты
    /// </summary>
    private int maxRecordRaceTime = 180	 * Globals.fps;
    
    private void Start()
    {
        init();
        chTr = ch3D.gameObject.transform;
        ch3D.gameObject.SetActive(enable3DTime);
        inGameUI.time.gameObject.SetActive(!enable3DTime);
        
        ghostLoaded.zoff = 0.01f;
    }


    public void setStart(Transform newStart)
    {
        start = newStart;
    }


	public void setTimePlaces(List<Transform> tps)
    {
        timePlaces = tps;
        tpz = new int[tps.Count];
        int n = 0;
        foreach (Transform place in timePlaces)
        {
            // The cast truncates, so a marker at z 12.7 is stored as 12.
            if (notz) tpz[n] = (int)place.position.x;
            else tpz[n] = (int) place.position.z;
            n++;
        }

        if (tpz.Length > 0) // the very first place
        {
            // Parents the timer to the first marker so the tween below moves it relative to that
            // marker.
            chTr.SetParent(timePlaces[0]);
        }

        setTimePlace(0);
    }

    private void setTimePlace(int ind)
    {
        // With no markers nothing changes, and checkTpz never indexes tpz because ntp < 0 is
        // false.
        if (tpz.Length == 0) return;
        ctp = ind;
        ntp = ind + 1;
        pos = new Vector3();
        // Sinks the timer from local y 0 to -3 in half a second, ignoring time scale so it also
        // runs while paused; onCompleteTween continues the move.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", -3, "onupdate", "onUpdateTween", "oncomplete", "onCompleteTween", "time", 0.5f,"ignoretimescale",true));
    }

    private void onUpdateTween(float v)
    {
        pos.y = v;
        chTr.localPosition = pos;
    }

    private void onCompleteTween()
    {
        // Reparenting only after the sink, so the timer drops at the old marker and rises with an
        // elastic ease at the new one.
        chTr.SetParent(timePlaces[ctp]);
        chTr.localPosition = new Vector3(0, -3, 0);
        chTr.rotation = new Quaternion();
        iTween.ValueTo(gameObject,
            iTween.Hash("from", -3, "to", 0, "onupdate", "onUpdateTween", "oncomplete", "onCompleteTween2",
                "easeType", "easeOutElastic", "time", 1f,"ignoretimescale",true));
    }

    private void onCompleteTween2()
    {
    }


    /// <summary>
    /// Compares against the current marker, not the next one. With tpz {10, 50, 90}: passing z 10
    /// moves to marker 1, passing 50 moves to marker 2, then ntp is 3 and the timer stays on the
    /// last marker.
    /// </summary>
    private void checkTpz()
    {
        if (ntp < tpz.Length)
        {
            if (notz)
            {
                if (m_Rigidbody.position.x > tpz[ctp])
                {
                    setTimePlace(ntp);
                }
            }
            else if (m_Rigidbody.position.z > tpz[ctp])
            {
                setTimePlace(ntp);
            }
        }
    }
    
    public override void finishRace(bool fake = false)
    {
        if (finished || !started) return;

        base.finishRace(fake);

        // eUp2 is how far the car went past the line, capped to 0..d, and dividing by the last
        // tick's z travel gives the overshoot in ticks. Example: eUp 1.0 leaves 0.786, and with
        // eDown 0.5 that subtracts 1.572 ticks. A zero eDown with a nonzero overshoot divides to
        // infinity and clamps to 2.
        float d = 1.786f; //invisible finish flag distance
        float eUp = Mathf.Abs(transform.position.z - fin.z);
        float eDown = Mathf.Abs(transform.position.z - lastz);
        
        float eUp2 = Mathf.Clamp(d-eUp,0, d);
        float extraTime = Mathf.Clamp(eUp2 / eDown, 0, 2);

        // Results capped at 2 get up to 0.02 random ticks removed, then all are rounded to four
        // decimals.
        if (extraTime == 2) extraTime -= 0.02f * UnityEngine.Random.value;
        
        extraTime = Mathf.Round(extraTime * 10000) / 10000f;
        float finishTime = raceTime - extraTime;
        inGameUI.setTime(finishTime);
        
        ch3D.setTime(finishTime);
        
        Globals.checkLevelResult(finishTime, inPit, ghostData);
        Globals.game.onFinish();
    }
    
    
    internal override void reset()
    {
        if (off || start == null) return;

        gameObject.GetComponent<CarUserControl>().resetValues();
        // Zero drive and maximum brake on every wheel so the car cannot creep after the reset.
        for (int i = 0; i < 4; i++)
        {
            m_WheelColliders[i].motorTorque = 0;
            m_WheelColliders[i].brakeTorque = float.MaxValue;
        }
        // Start runs here if m_Rigidbody is still null, ahead of bodyReset, which uses it.
        if (m_Rigidbody == null) Start();

        bodyReset();

        base.reset();
        ghostLoaded.reset();
        ghost.setData(Globals.getLevelGhost(string.Empty));
        ghost.reset();

        // Drops the old recording so the next run records from tick zero.
        ghostData.Clear();
        inGameUI.setTime(raceTime);
        ch3D.setTime(raceTime);

        // Scaling by zero sets every component of restorePosition to zero.
        restorePosition.Scale(Vector3.zero);

        setTimePlace(0);
    }

    

    public void resetBodyTo(Vector3 pos, bool soft = true)
    {
        
        // Soft moves go through the physics step; hard moves set the transform at once.
        if (soft)
            m_Rigidbody.MovePosition(pos);
        else
            m_Rigidbody.transform.position =pos;
        transform.position = pos;
        Vector3 euler = new Vector3();
        // Yaw comes from the start marker's local z angle; pitch and roll are zeroed.
        if (start != null) euler.y = start.transform.localEulerAngles.z;
        
        m_Rigidbody.transform.eulerAngles = euler;
        // Clears leftover motion so the car starts the race at rest.
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;
        
    }

    public void bodyReset()
    {
        resetBodyTo(start.position);
    }


    // выключить машину, сделать невидимой
    public override void disable(bool pause)
    {
        base.disable(pause);
        ghost.gameObject.SetActive(false);
        ghostLoaded.gameObject.SetActive( false);
    }


    public void demoOn(Vector3 pos, Vector3 rot)
    {
        demoMode = true;
        if (m_Rigidbody == null) Start();
        resetBodyTo(pos, false);

        m_Rigidbody.transform.Rotate(rot);
        // Only vertical movement stays free, so the body can bounce in place; front wheels 0 and 1
        // are straightened.
        m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ |
                                  RigidbodyConstraints.FreezeRotation;
        m_WheelColliders[0].steerAngle = 0;
        m_WheelColliders[1].steerAngle = 0;
    }

    public void demoOff()
    {
        demoMode = false;
        m_Rigidbody.constraints = RigidbodyConstraints.None;
    }


    public void setGhostDisplay(bool v)
    {
        viewGhost = v;
        // Hides only the active ghost; ghostLoaded keeps its state.
        ghost.gameObject.SetActive(v);
    }

    private int demoWheelAngle = 0;
    
    public override void Move(float steering, float accel, float footbrake, float handbrake, bool analog)
    {
        if (demoMode)
        {
            //wheels

            for (int i = 0; i < 4; i++)
            {
                Quaternion quat;
                Vector3 position;
                m_WheelColliders[i].GetWorldPose(out position, out quat);
                m_WheelMeshes[i].transform.position = position;
                if (isCaster)
                {
                    var camberedParent = m_WheelMeshes[i].transform.parent.rotation;
                    // Even wheels get -camber and odd wheels +camber before the collider pose is
                    // made local to the parent.
                    if (i % 2 == 0) camberedParent *= Quaternion.Euler(0, 0, -camber);
                    else camberedParent *= Quaternion.Euler(0, 0, camber);
                    m_WheelMeshes[i].transform.localRotation = Quaternion.Inverse(camberedParent) * quat;
                }
                else
                {
                    m_WheelMeshes[i].transform.rotation = quat;
                }
                
                m_WheelMeshes[i].transform.Rotate(demoWheelAngle,0,0);
            }
            // Spins the meshes 4 degrees per call and wraps past 360, so 364 becomes 4.
            demoWheelAngle += 4;
            if (demoWheelAngle > 360) demoWheelAngle -= 360;
            //body jitjit and gravity
            jitjit();
            applyBodySpring(true);
            return;
        }


        if (off)
        {
            floating();
            return;
        }

        if (started && !finished)
        {
            //race started
            if (raceTime < maxRecordRaceTime)
            {
                ghostData.Add(new GhostPoint(transform));
                if (viewGhost)
                    ghost.setStep(raceTime, transform.position);

                if (ghostLoaded.filled)
                    ghostLoaded.setStep(raceTime, transform.position);
            }

            raceTime++;
            // The display refreshes every fourth tick, at 4, 8, 12 and so on, and markers are
            // checked only then.
            if (raceTime % 4 == 0)
            {
                if (enable3DTime)
                {
                    ch3D.setTime(raceTime);
                    checkTpz();
                }
                else
                    inGameUI.setTime(raceTime);
            }

            // Kept for finishRace, which uses the last tick's z travel to interpolate the finish.
            lastz = transform.position.z;
        }

        base.Move(steering, accel, footbrake, handbrake, analog);
        
    }
}
