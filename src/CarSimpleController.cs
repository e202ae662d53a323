/*
 * Simulates a four-wheeled car with a Rigidbody and four WheelColliders, advanced one step per
 * call to Move. init has to run first because it fetches the Rigidbody and caches wheel rotations,
 * friction curves and torque. Move does the following in order: it holds the car during resetTime,
 * starts the race on the first throttle, and copies collider poses onto the wheel meshes. It then
 * tracks ground, skid, two-wheel and jump states for audio, effects and Globals calls, and passes
 * steering, throttle and brake to either the geared Drive model (properEngine) or the ApplyDrive,
 * CapSpeed, CalculateRevs and GearChanging chain. Below waterLevel the car gets buoyancy and, two
 * seconds later, is moved to the last saved restore point or reported through fallInWaterDelegate.
 * The shift end, the shift-sound re-arm and the water reset all use LeanTween with this gameObject
 * as target, so each LeanTween.cancel clears whichever of them is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSimpleController : MonoBehaviour
{
		[SerializeField] CarDriveType m_CarDriveType = CarDriveType.FourWheelDrive;
		/// <summary>
		/// The code assumes exactly four entries. Indices 0 and 1 steer and are read for engine
		/// rpm, 2 and 3 take the handbrake and give the ground speed. Even indices camber one way
		/// and odd the other, and 0 with 2 or 1 with 3 form a side for the two-wheel check.
		/// </summary>
		[SerializeField] protected WheelCollider[] m_WheelColliders = new WheelCollider[4];
		[SerializeField] protected GameObject[] m_WheelMeshes = new GameObject[4];
		[SerializeField] Vector3 m_CentreOfMassOffset;
		[SerializeField] float m_MaximumSteerAngle = 45f;
		[SerializeField] float m_FullTorqueOverAllWheels = 800;
		[SerializeField] TireEffects[] tireEffects = new TireEffects[4];

		/// <summary>
		/// Handbrake input multiplies this value, so any handbrake above zero gives an effectively
		/// unbounded brake torque on the rear wheels.
		/// </summary>
		float m_MaxHandbrakeTorque = float.MaxValue;
		Quaternion[] m_WheelMeshLocalRotations;
		Vector3 m_Prevpos, m_Pos;
		float m_SteerAngle;
		/// <summary>
		/// Zero-based gear of the simple model, from 0 to NoOfGears-1. Gauges show it as
		/// m_GearNum+1.
		/// </summary>
		int m_GearNum;
		float m_GearFactor;
		float m_OldRotation;
		/// <summary>
		/// Compared against the Rigidbody velocity magnitude, so it is in the same units. CapSpeed
		/// and the gear bands in GearChanging and CalculateRevs are based on it.
		/// </summary>
		internal float topSpeed = 30;
		int NoOfGears = 6;
		float m_RevRangeBoundary = 0.8f;
		float m_BrakeTorque = 250;
		/// <summary>
		/// Starts true and is cleared only by enable. While it is set, collisions, the trigger
		/// delegate, hbrakeOn and the water-reset scheduling are skipped.
		/// </summary>
		internal bool off = true;
		public bool properEngine = false;


    protected Rigidbody m_Rigidbody;
		/// <summary>
		/// Per-wheel torque share set in init and used by ApplyDrive.
		/// </summary>
		float maxTorque;

    private WheelFrictionCurve hbrakeFrict = new WheelFrictionCurve();
    /// <summary>
    /// Smoothed ground speed taken from rear wheel rpm; it decays while airborne. It feeds the gear
    /// bands, the gauges, sand audio, tire bumps and the speed achievement.
    /// </summary>
    private float onGroundSpeed = 0;
    internal float Revs = 0;
    private float travelDist = 0;
    private Vector3 jumpPos;
    private Vector3 twoWheelsPos;
    private bool prevTwoWheels = false;
    /// <summary>
    /// A zero vector means no restore point is saved. resetFromWater checks its magnitude, and
    /// restoreFromWater clears it again after use.
    /// </summary>
    protected Vector3 restorePosition = new Vector3();
    protected float camber = 20;
    private bool checkSpeedAchievements = true;
    private const float waterLevel = -2.8f;
    private const float floatHeight = 2f;
    private const float bounceDamp = 0.05f;
    protected Vector3 fin = new Vector3();
    protected int raceTime = 0;
    private Vector3 lastPos = Vector3.zero;
    /// <summary>
    /// Number of raceTime steps before Move starts saving restore points.
    /// </summary>
    private int timeToEnableRestores = 60 * Globals.fps;
    /// <summary>
    /// Step countdown and direction for the body shake, shared by Move and jitjit.
    /// </summary>
    private int framesToJit = 0;
    private bool jitUp = false;
    internal bool started;
    protected bool finished;
    private Vector3 buoyancyCentreOffset = new Vector3(0, 0.2f, 0);
    /// <summary>
    /// Steps since the last tire-bump sound. A new bump on a "Check" surface is only noticed after
    /// more than 5 steps.
    /// </summary>
    private int timeFromBump = 0;
    private bool flying = false;
    private bool prevFlying = false;

    public Transform wheel;
    public Animator driverAnim;
    public Transform body;
    private bool driveWheelsInAir = false;

    internal CarAudio carAudio;

    private Vector3 wheelRot;
    private WheelFrictionCurve normalFrict;

    /// <summary>
    /// When applyBodySpring is called with forced, these replace the measured pitch force and yaw.
    /// </summary>
    internal float mdx = 0;
    internal float mdy = 0;

    internal CarDelegate carStartDelegate;

    public CarSimpleController()
    {

    }

    internal float CurrentSpeed {
        // Speed without direction, so it is the same forwards and in reverse.
        get { return m_Rigidbody.velocity.magnitude; }
    }

    protected void init(){
        // Runs only once: a non-null m_Rigidbody marks init as done.
        if (m_Rigidbody != null) return;

		carAudio = gameObject.GetComponent<CarAudio>();
		
        m_Rigidbody = GetComponent<Rigidbody>();
		m_WheelMeshLocalRotations = new Quaternion[4];
		for (int i = 0; i < 4; i++)
		{
			m_WheelMeshLocalRotations[i] = m_WheelMeshes[i].transform.localRotation;
		}
		m_WheelColliders[0].attachedRigidbody.centerOfMass = m_CentreOfMassOffset;

		m_MaxHandbrakeTorque = float.MaxValue;

		// The full torque is split over 4 or 2 wheels. With the default 800 this gives 200 for
		// FourWheelDrive and 400 otherwise.
		if (m_CarDriveType == CarDriveType.FourWheelDrive)
		{
			maxTorque = m_FullTorqueOverAllWheels / 4.0f;
		}
		else
		{
			maxTorque = m_FullTorqueOverAllWheels / 2.0f;
		}

		// WheelFrictionCurve is a struct, so both fields are copies of wheel 0's curve. hbrakeOff
		// puts normalFrict back on the rear wheels, and hbrakeOn uses the copy with stiffness 1.2.
		normalFrict = m_WheelColliders[0].sidewaysFriction;
        hbrakeFrict = m_WheelColliders[0].sidewaysFriction;
        hbrakeFrict.stiffness = 1.2f;
        // Base Euler angles of the steering wheel. Move replaces only z and writes the vector
        // back.
        wheelRot = wheel.localEulerAngles;
        driverAnim.playbackTime = 0;

        checkSpeedAchievements = Globals.needCheckSpeed();
        travelDist = Globals.getTravelDist();
	}

    internal delegate void CarCollideDelegate(Collider coll);
    internal CarCollideDelegate triggerDelegate;

    void OnTriggerEnter(Collider coll)
    {
        // The finish position is recorded even while the car is off. The delegate is only called
        // once the car has been enabled.
        if (coll.gameObject.name == "Finish")
        {
            fin = coll.transform.position;
        }
        if (!off) triggerDelegate(coll);
    }

    internal delegate void CarDelegate();
    internal CarDelegate fallInWaterDelegate;



    public virtual void finishRace(bool fake = false)
    {
        // Ignored before the race starts or after it has finished. Once finished is set, Move
        // zeroes accel, but steering and braking still work.
        if (finished || !started) return;
        Revs = 0;
        finished = true;

        carAudio.off();
    }

    public ParticleSystem collideParticles;

    void OnCollisionEnter(Collision coll)
    {
        if (finished || off) return;
        if (coll.gameObject.CompareTag("Silent")) return;
        // Particles are emitted at the first contact above 1.2. Above 15 a big crash plays.
        // Between 2 and 15 a small crash plays with volume scaled by speed, for example 10 gives
        // 0.66.
        if (coll.relativeVelocity.magnitude > 1.2)
        {
            ContactPoint contact = coll.contacts[0];
            collideParticles.transform.position = contact.point;
            collideParticles.Emit(30);
        }
        if (coll.relativeVelocity.magnitude > 15)
        {
            carAudio.bigCrash(1f);
        }
        else if (coll.relativeVelocity.magnitude > 2)
        {
            carAudio.smallCrash(0.066f * coll.relativeVelocity.magnitude);
        }
    }

    public void hbrakeOn()
    {
		// Only the on path has this guard, so hbrakeOff restores normal friction even while the
		// car is off.
		if (off || !started) return;
		carAudio.handBrake();
		m_WheelColliders[2].sidewaysFriction = hbrakeFrict;
        m_WheelColliders[3].sidewaysFriction = hbrakeFrict;
    }

    public void hbrakeOff()
    {
        m_WheelColliders[2].sidewaysFriction = normalFrict;
        m_WheelColliders[3].sidewaysFriction = normalFrict;
    }

    protected void syncDriver(){
        // Maps the steer angle to normalized animation time: -45 gives 1, 0 gives 0.5 and 45 gives
        // 0. This matches the default m_MaximumSteerAngle.
        driverAnim.Play("Take 001", 0, 1f - 0.5f * (1 + m_SteerAngle/45f));
    }

    public void enable(bool pause)
    {
        off = false;
        // enable can be called before init, so carAudio is fetched here when it is still null.
        if (carAudio == null) carAudio = gameObject.GetComponent<CarAudio>();
        if (pause)
        {
            carAudio.unmute();
        }
        else
        {
            carAudio.on();
        }
    }

    public virtual void disable(bool pause)
    {
        off = true;
        // Without carAudio, the tire audio and effects below are left untouched.
        if (carAudio == null) return;
        if (pause)
        {
            carAudio.mute();
        }
        else
        {
            carAudio.off();
        }

        tireAudio.skidding = false;
        tireAudio.sanding = false;
        tireAudio.stop();
        for (int i = 0; i < 4; i++){
            tireEffects[i].playing = false;
        }
    }

    internal virtual void reset()
    {
        // Move will hold the car with full brakes and zero velocity for the next 10 calls.
        // Clearing started means the next throttle restarts the race.
        resetTime = 10;
        started = false;
        finished = false;
        raceTime = 0;
        isFloating = false;
        // The cancel has to come before resetEngine. resetEngine calls startShift, which schedules
        // doneShift; cancelling afterwards would drop that call and leave shifting stuck at true.
        LeanTween.cancel(gameObject);
        syncDriver();
        resetEngine();
        // Resetting these origins keeps the teleport out of the travel distance and the jump and
        // two-wheel measurements.
        lastPos = m_Rigidbody.position;
        jumpPos = m_Rigidbody.position;
        twoWheelsPos = m_Rigidbody.position;
    }

    internal void setCamber(float v = 0)
    {
        isCaster = v != 0;
        camber = v;
    }

    public bool isStarted()
    {
        return started;
    }


    public TireAudio tireAudio;

    protected int resetTime = 0;
    protected bool isCaster = false;
    public Gauges gauges;


    public virtual void Move(float steering, float accel, float footbrake, float handbrake, bool analog)
    {
        // A finished car coasts but can still steer and brake.
        if (finished) accel = 0;
        // During the hold the method returns before anything else runs, including the wheel mesh
        // sync.
        if (resetTime > 0)
        {
            for(int i = 0; i < 4; i++)
            m_WheelColliders[i].brakeTorque = float.MaxValue;
            m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.angularVelocity = Vector3.zero;
            resetTime -= 1;
            return;
        }

        // Tested before clamping, so negative (reverse) input of magnitude above 0.1 also starts
        // the race. The start releases the brakes and fires carStartDelegate once.
        if (!started && resetTime <= 0 && Mathf.Abs(accel) > 0.1){
            started = true;
            for (int i = 0; i < 4; i++)
                m_WheelColliders[i].brakeTorque = 0;
            if (carStartDelegate != null) carStartDelegate();
        }

        // Set to true here and cleared as soon as any wheel is grounded in the loop below.
        flying = true;
        bool grounded = true;
        bool skidding = false;
        bool sanding = false;
        bool tireBump = false;
        bool onPlatform = false;

        // True when wheel 0 or wheel 1 is off the ground. Drive then cuts throttle and stops
        // automatic shifting, and startShift skips the shift sound.
        driveWheelsInAir = !(m_WheelColliders[0].isGrounded && m_WheelColliders[1].isGrounded);

        for (int i = 0; i < 4; i++)
        {
            Quaternion quat;
            Vector3 position;
            m_WheelColliders[i].GetWorldPose(out position, out quat);
            m_WheelMeshes[i].transform.position = position;
            if (isCaster)
            {
                // With camber on, the collider's world pose is turned into a local rotation
                // relative to the parent rotation tilted by -camber for even wheels and +camber
                // for odd wheels.
                var camberedParent = m_WheelMeshes[i].transform.parent.rotation;
                if (i % 2 == 0)
                {
                    camberedParent = camberedParent * Quaternion.Euler(0, 0, -camber);
                }
                else
                {
                    camberedParent = camberedParent * Quaternion.Euler(0, 0, camber);
                }
                m_WheelMeshes[i].transform.localRotation = Quaternion.Inverse(camberedParent) * quat;
            }
            else
            {
                m_WheelMeshes[i].transform.rotation = quat;
            }



            if (m_WheelColliders[i].isGrounded)
            {
                flying = false;

                WheelHit hit = new WheelHit();
                m_WheelColliders[i].GetGroundHit(out hit);

                // Any wheel on "Ground" makes the sand sound possible. onPlatform stays set for
                // the wheels checked later in the loop, which then get no skid effect.
                if (hit.collider.gameObject.CompareTag("Ground"))
                {
                    sanding = true;
                }

                if (hit.collider.gameObject.CompareTag("Platform"))
                {
                    onPlatform = true;
                }

                if (m_Rigidbody.velocity.magnitude > 1 && !onPlatform)
                {
                    // A wheel skids when forward slip is at least 0.75 or sideways slip is at
                    // least 0.3, and only above 1 m/s.
                    if (Mathf.Abs(hit.forwardSlip) >= 0.75 || Mathf.Abs(hit.sidewaysSlip) >= 0.3)
                    {
                        skidding = true;
                        tireEffects[i].playing = true;
                    }
                    else
                    {
                        tireEffects[i].playing = false;
                    }
                }
                else
                {
                    tireEffects[i].playing = false;
                }

                // At most one bump per step is noticed, and only after the spacing set by
                // timeFromBump.
                if (timeFromBump > 5 && !tireBump && hit.collider.gameObject.CompareTag("Check"))
                {
                    tireBump = true;
                }
            }
            else
            {
                grounded = false;
                tireEffects[i].playing = false;
            }
        }

        bool twoWheels = false;
        // True when exactly one side of the car is grounded: wheels 0 and 2 without 1 and 3, or
        // the reverse.
        if ((m_WheelColliders[0].isGrounded && m_WheelColliders[2].isGrounded && !m_WheelColliders[1].isGrounded && !m_WheelColliders[3].isGrounded)
            || (!m_WheelColliders[0].isGrounded && !m_WheelColliders[2].isGrounded && m_WheelColliders[1].isGrounded && m_WheelColliders[3].isGrounded))
        {
            twoWheels = true;
        }

        // Entering two-wheel driving records its start point. Leaving it reports the distance
        // covered to Globals, and the jump tracking below does the same.
        if (!prevTwoWheels)
        {
            if (twoWheels)
            {
                twoWheelsPos = m_Rigidbody.position;
            }
        }
        if (prevTwoWheels && !twoWheels)
        {
            var d = m_Rigidbody.position - twoWheelsPos;
            Globals.checkTwoWheelsAchievement(d.magnitude);
        }
        prevTwoWheels = twoWheels;

        if (!prevFlying && flying)
        {
            jumpPos = m_Rigidbody.position;
        }

        if (prevFlying && !flying)
        {
            var d = m_Rigidbody.position - jumpPos;
            Globals.checkJumpAchievement(d.magnitude);
        }
        prevFlying = flying;

        travelDist += (m_Rigidbody.position - lastPos).magnitude;
        lastPos = m_Rigidbody.position;
        // The accumulated distance is saved every 10*Globals.fps steps of raceTime, but not at
        // raceTime 0.
        if (raceTime != 0 && raceTime % (10*Globals.fps) == 0)
        {
            Globals.setTravelDist(travelDist);
        }

        tireAudio.skidding = skidding;
        tireAudio.sanding = sanding && onGroundSpeed > 1;

        if (tireBump && onGroundSpeed > 2)
        {
            carAudio.tireBump();
            timeFromBump = 0;
        }

        timeFromBump++;

        // A restore point is taken every 2*Globals.fps steps, but only while all four wheels are
        // grounded and after timeToEnableRestores.
        if (grounded && raceTime > timeToEnableRestores)
        {
            if (raceTime % (2 * Globals.fps) == 0)
            {
                restorePosition = m_Rigidbody.transform.position;
            }
        }

        // A single signed throttle is split in two. For example, input -0.6 gives accel 0 and
        // footbrake 0.6, and input 0.7 gives accel 0.7 and footbrake 0.
        steering = Mathf.Clamp(steering, -1, 1);
        accel = Mathf.Clamp(accel, 0, 1);
        footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
        handbrake = Mathf.Clamp(handbrake, 0, 1);

        if (analog)
        {
            // The speed factor clamp(1 - 0.0725*v, 0.2, 1) is 0.275 at 10 m/s. Analog input eases
            // toward the full target by 42% of the gap per step, times that factor. Digital input
            // jumps straight to the target times the factor, so full lock at 10 m/s is 45*0.275,
            // about 12.4 degrees.
            m_SteerAngle += ((steering * m_MaximumSteerAngle) - m_SteerAngle) * 0.42f * Mathf.Clamp(1 - 0.0725f * m_Rigidbody.velocity.magnitude, 0.2f, 1);
        }
        else
        {
            m_SteerAngle = steering * m_MaximumSteerAngle * Mathf.Clamp(1 - 0.0725f * m_Rigidbody.velocity.magnitude, 0.2f, 1);
        }

        // The steering wheel turns three times the wheel steer angle.
        wheelRot.z = 3f * m_SteerAngle;

        syncDriver();
        wheel.localEulerAngles = wheelRot;

        m_WheelColliders[0].steerAngle = m_SteerAngle;
        m_WheelColliders[1].steerAngle = m_SteerAngle;

        if (properEngine)
        {
            Drive(accel, footbrake);
        }
        else
        {
            ApplyDrive(accel, footbrake);
            CapSpeed();
            CalculateRevs();
            GearChanging();
        }


        // 3.6 converts m/s to km/h. The achievement completes once, above 50 km/h.
        if (checkSpeedAchievements && 3.6f*onGroundSpeed > 50)
        {
            Globals.completeAchievement("speed_50");
            checkSpeedAchievements = false;
        }

        // After the clamp, handbrake is in 0..1, so this runs on each step that gets here. It
        // overwrites the rear brake torque set by Drive or ApplyDrive, and with handbrake 0,
        // wheels 2 and 3 get zero brake torque.
        if (handbrake >= 0.0f)
        {
            var hbTorque = handbrake * m_MaxHandbrakeTorque;
            m_WheelColliders[2].brakeTorque = hbTorque;
            m_WheelColliders[3].brakeTorque = hbTorque;
        }

        // In the air the speed decays by 4% per step. On the ground it eases 2% toward 0.026 times
        // the smaller rear rpm, so rpm 400 gives a target of 10.4. Negative rpm marks reverse.
        if (flying)
        {
            onGroundSpeed *= 0.96f;
        }
        else
        {
            float wheelsRpm = Mathf.Min(m_WheelColliders[2].rpm, m_WheelColliders[3].rpm);
            reverse = wheelsRpm < 0;
            onGroundSpeed = Mathf.Lerp(onGroundSpeed, Mathf.Abs(0.026f * wheelsRpm), 0.02f);
        }


        // Every fourth call moves the body up or down by 0.002 in turn, so the net offset returns
        // to zero.
        if (framesToJit <= 0)
        {
            if (jitUp)
            {
                body.Translate(0, 0.002f, 0);
            }
            else
            {
                body.Translate(0, -0.002f, 0);
            }
            jitUp = !jitUp;
            framesToJit = 4;
        }
        framesToJit -= 1;

        if (!flying){
            applyBodySpring();
        }


        if (m_Rigidbody.position.y < waterLevel)
        {
            floating();
        }
    }

    private void resetFromWater()
    {
        // A stored point takes priority; only without one is the delegate told about the fall.
        if (restorePosition.magnitude != 0)
        {
            restoreFromWater();
        }
        else if (fallInWaterDelegate != null)
        {
            fallInWaterDelegate();
        }
    }


    protected void applyBodySpring(bool forced = false){
        // xVel is the local forward speed, and its per-step change times -23, clamped to ±2,
        // drives the pitch. Yaw rate drives the roll. Each axis is a spring: acceleration
        // k*(2*input - angle) builds velocity, the angle adds that velocity and is then damped by
        // 0.95. For example, input 2 from rest gives acceleration 0.04. The forced mode swaps in
        // mdx and mdy with k 0.03.
        float xVel = transform.InverseTransformDirection(m_Rigidbody.velocity).z;
        float xForce = -23 * (xVel - lastVel);
        xForce = Mathf.Clamp(xForce, -2, 2);
        lastVel = xVel;

        float yaw = m_Rigidbody.angularVelocity[1];

        float k = 0.01f;
        if (forced)
        {
            xForce = mdx;
            yaw = mdy;
            k = 0.03f;
        }

        //pitch
        springAngleAccX = k * (2 * xForce - springAngleX);
        springAngleVelX += springAngleAccX;
        springAngleX += springAngleVelX;
        springAngleX *= 0.95f;

        //roll
        springAngleAccY = k * (2 * yaw - springAngleY);
        springAngleVelY += springAngleAccY;
        springAngleY += springAngleVelY;
        springAngleY *= 0.95f;

        Quaternion quat = new Quaternion();
        quat.eulerAngles = new Vector3(springAngleX, 0, springAngleY);
        // The body rotation is rebuilt from the two spring angles, in degrees, each call,
        // replacing any other local rotation.
        body.localRotation = quat;
    }

    private float lastVel = 0;
    private float springAngleX = 0;
    private float springAngleVelX = 0;
    private float springAngleAccX = 0;
    private float springAngleY = 0;
    private float springAngleVelY = 0;
    private float springAngleAccY = 0;

    private void restoreFromWater()
    {
        // The car is placed upright at the saved point with no torque, full brakes and no
        // velocity.
        m_Rigidbody.MovePosition(restorePosition);
        m_Rigidbody.MoveRotation(Quaternion.identity);


        for (int i = 0; i < 4; i++)
        {
            m_WheelColliders[i].motorTorque = 0;
            m_WheelColliders[i].brakeTorque = float.MaxValue;
        }

        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;

        // Scaling by zero clears the saved point, so a later fall without a new one goes to
        // fallInWaterDelegate.
        restorePosition.Scale(Vector3.zero);
        // Holds the car for 10 steps, as after reset. The next fall schedules its own reset, and
        // the camera follows the car again.
        resetTime = 10;
        isFloating = false;
        Globals.game.scene.autoCam.resume();
    }

    protected void floating()
    {
        // Only the first call while enabled does this: it detaches the camera, cancels pending
        // tweens and schedules resetFromWater after 2 seconds. The buoyancy below runs on every
        // call.
        if (!off && !isFloating)
        {
            isFloating = true;
            Globals.game.scene.unbindCamera();
            LeanTween.cancel(gameObject);
            LeanTween.delayedCall(gameObject, 2f, resetFromWater);
        }
        Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
        // Force grows with depth below waterLevel, and the vertical velocity damps it. For
        // example, an action point at -3.8 gives 1 - (-1/2) = 1.5 times the car's weight, minus
        // 0.05 times vy. At 2 units above the water the force reaches zero.
        float forceFactor = 1.0f - ((actionPoint.y - waterLevel) / floatHeight);
        if (forceFactor > 0f)
        {
            Vector3 uplift = -Physics.gravity * m_Rigidbody.mass * (forceFactor - (m_Rigidbody.velocity.y * bounceDamp));
            m_Rigidbody.AddForceAtPosition(uplift, actionPoint);
            m_Rigidbody.velocity *= 0.99f;
        }
    }

    private bool isFloating = false;

    /// <summary>
    /// Shares framesToJit and jitUp with the shake in Move, but with a larger step.
    /// </summary>
    protected void jitjit(){
        if (framesToJit <= 0)
        {
            if (jitUp)
            {
                body.Translate(0, 0.005f, 0);
            }
            else
            {
                body.Translate(0, -0.005f, 0);
            }
            jitUp = !jitUp;
            framesToJit = 4;
        }
        framesToJit -= 1;
    }

    /// <summary>
    /// Index 0 has ratio 0. Indices 1 to 5 are forward gears, and 6 is a negative ratio used for
    /// reverse. Automatic and manual up-shifts stop at gearsCount.
    /// </summary>
    public float[] gearRatios = new float[] { 0, 2.7f, 2.1f, 1.6f, 1.4f, 1.2f, -2.3f };
    private int gearsCount = 4;
    private int currentGear = 1;
    private bool autoGearBox = true;
    /// <summary>
    /// Torque curve in torqueFromRPM: it rises from minValue at 0 rpm to peakValue at peak, then
    /// falls by peakValue per over rpm. At the cap of 1300 this gives 480 - 480*300/500 = 192.
    /// </summary>
    private float peak = 1000;
    private float over = 500;
    private float engineMaxRPM = 1300;
    public float minValue = 200;
    public float peakValue = 480;
    private float engineRPM = 0;
    /// <summary>
    /// Counts consecutive steps that meet a shift condition.
    /// </summary>
    private int wantShift = 0;
    private bool shifting = false;
    private bool reverse = false;

    private void Drive(float throttle, float footbrake)
    {
		// Gears 1 and 2 get only 40% and 60% of the throttle.
		if (shifting || driveWheelsInAir)
		{
			throttle = 0;
		}
		if (currentGear == 1)
		{
			throttle *= 0.4f;
		} else if (currentGear == 2)
		{
			throttle *= 0.6f;
		}

        float torque = 0;
        // In reverse gear, throttle above 0.05 returns to gear 1 at full, unscaled throttle.
        // Otherwise the foot brake acts as throttle through the negative ratio.
        if (autoGearBox && currentGear == 6){
            if (throttle > 0.05f){
                currentGear = 1;
                gauges.setGear(currentGear);
            }
            else
            {
                throttle = footbrake;
            }
        }

		float wheelsRpm = Mathf.Min(m_WheelColliders[0].rpm, m_WheelColliders[1].rpm);
		// The rpm eases 10% per step toward the absolute value of the slower front wheel's rpm
		// times the gear ratio. For example, wheel rpm 300 in gear 2 gives a target of 630.
		engineRPM = Mathf.Lerp(engineRPM, Mathf.Abs(wheelsRpm * gearRatios[currentGear]), 0.1f);
		if (engineRPM > engineMaxRPM){
            engineRPM = engineMaxRPM;
        }
		// Example in gear 1 at 630 rpm with full input: the curve gives 376.4, times throttle 0.4,
		// ratio 2.7 and 0.5, which is about 203.
		torque = torqueFromRPM(engineRPM)*throttle*gearRatios[currentGear]*0.5f;
        gauges.setRPM(engineRPM / engineMaxRPM);
        gauges.setSpeed(3.6f * m_Rigidbody.velocity.magnitude);

        float brakeTorque = 0;
        if (footbrake > 0){
            brakeTorque = m_BrakeTorque * footbrake;
            // Below 1 m/s the foot brake stops braking and instead engages gear 6 and drives
            // backward.
            if (autoGearBox && m_Rigidbody.velocity.magnitude < 1){
				if (currentGear != 6)
				{
					currentGear = 6;
					gauges.setGear(currentGear);
				}
                torque = torqueFromRPM(engineRPM) * footbrake * gearRatios[currentGear]*0.5f;
                brakeTorque = 0;
            }
        }

        // Torque goes to wheels 0 and 1 for FourWheelDrive and to 2 and 3 for RearWheelDrive; the
        // brake torque goes to all four.
        for (int i = 0; i < 4; i++){
            if (m_CarDriveType == CarDriveType.FourWheelDrive){
                if (i == 0 || i == 1){
                    m_WheelColliders[i].motorTorque = torque;
                }
            }
            else if (m_CarDriveType == CarDriveType.RearWheelDrive){
                if (i == 2 || i == 3){
                    m_WheelColliders[i].motorTorque = torque;
                }
            }
            m_WheelColliders[i].brakeTorque = brakeTorque;
        }
        
        Revs = 0.8f * engineRPM / engineMaxRPM;


        // Down-shift threshold as a fraction of peak. Later lines take precedence: throttle 0.4,
        // foot brake 0.8, airborne 0.7.
        float backshiftBound = 0.6f;
        if (throttle > 0) backshiftBound = 0.4f;
        if (footbrake > 0) backshiftBound = 0.8f;
        if (driveWheelsInAir) backshiftBound = 0.7f;

		if (autoGearBox && !shifting && !driveWheelsInAir) {
            // An up-shift needs rpm above 980 for more than 60 consecutive steps. A down-shift
            // needs rpm below the threshold for more than 10 steps, and never happens from gear 1
            // or 6. A step that meets neither condition resets the counter.
            if (engineRPM > 0.98f*peak && currentGear < gearsCount){
                wantShift++;
                if (wantShift > 60){
                    wantShift = 0;
                    currentGear++;
                    startShift();
                }
            }
            else if (engineRPM < backshiftBound * peak && currentGear > 1 && currentGear != 6){
                wantShift++;
                if (wantShift > 10)
                {
                    wantShift = 0;
                    currentGear--;
                    startShift();
                }
            }else{
                wantShift = 0;
            }
        }
    }

    private int gearFromSpeed(){
        // Below 70 m/s this gives gear 1; from 70 m/s upward, 5 is clamped to gearsCount.
        return Mathf.Clamp(5 * Mathf.FloorToInt(m_Rigidbody.velocity.magnitude / 70), 1, gearsCount);
    }



    internal void shiftUp(){
        // Manual shifts are ignored during a shift and stay within gears 1 to gearsCount.
        if (!shifting && currentGear < gearsCount){
            currentGear += 1;
            startShift();
        }
    }

    internal void shiftDown()
    {
        if (!shifting && currentGear > 1)
        {
            currentGear -= 1;
            startShift();
        }
    }

    void startShift()
    {
        gauges.setGear(currentGear);
        shifting = true;
        if (!driveWheelsInAir)
        {
            carAudio.gearShift();
        }
        // The cancel clears every pending LeanTween call on this gameObject. doneShift then ends
        // the shift after 0.1 s, and until then Drive gives no throttle and no automatic shifts.
        LeanTween.cancel(gameObject);
        LeanTween.delayedCall(gameObject, 0.1f, doneShift);
    }

    void doneShift()
    {
        shifting = false;
    }

    private float torqueFromRPM(float rpm)
    {
        if (rpm <= peak){
            // A linear rise from minValue to peakValue up to peak, then a linear fall; beyond
            // engineMaxRPM the torque is zero.
            return minValue + (peakValue - minValue) * rpm / peak;
        }else if (rpm <= engineMaxRPM){
            return peakValue - (peakValue) * (rpm - peak) / (over);
        }
        return 0;
    }

    protected void resetEngine(){
        currentGear = 1;
        // startShift also marks the reset as a 0.1 s shift.
        startShift();
        engineRPM = 0;
        Revs = 0;
        onGroundSpeed = 0;
        gauges.setGear(currentGear);
    }

    private void ApplyDrive(float accel, float footbrake)
    {
        float thrustTorque = 0f;
        float brakeTorque = 0f;

        // With the foot brake held while already reversing or below 0.5 m/s, braking switches to
        // reverse drive at half torque. For example, footbrake 1 with maxTorque 200 gives -100.
        thrustTorque = accel * maxTorque;

        if (footbrake > 0)
        {
            brakeTorque = m_BrakeTorque * footbrake;
            //car moves backward

            if (reverse || m_Rigidbody.velocity.magnitude < 0.5f)
            {
                brakeTorque = 0;
                thrustTorque = -0.5f * maxTorque * footbrake;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (m_CarDriveType == CarDriveType.FourWheelDrive)
            {
                if (i == 0 || i == 1)
                {
                    m_WheelColliders[i].motorTorque = thrustTorque;
                }
            }
            else if (m_CarDriveType == CarDriveType.RearWheelDrive)
            {
                if (i == 2 || i == 3)
                {
                    m_WheelColliders[i].motorTorque = thrustTorque;
                }
            }
            m_WheelColliders[i].brakeTorque = brakeTorque;
        }
        carAudio.reverse = reverse;
    }

    private void GearChanging()
    {
        // Each gear covers a band of 1/NoOfGears of topSpeed. For example, with topSpeed 30 and
        // speed 12, f is 0.4. Gear index 1 has its upper limit at 0.333, so it shifts to index 2.
        float f = Mathf.Abs(onGroundSpeed / topSpeed);
        float upgearlimit = (1 / (float)NoOfGears) * (m_GearNum + 1);
        float downgearlimit = (1 / (float)NoOfGears) * m_GearNum;

        playShiftSound = false;

        if (m_GearNum > 0 && f < downgearlimit)
        {
            m_GearNum--;
            gauges.setGear(m_GearNum + 1);
            playShiftSound = true;
        }

        if (f > upgearlimit && (m_GearNum < (NoOfGears - 1)))
        {
            m_GearNum++;
            gauges.setGear(m_GearNum + 1);
            playShiftSound = true;
        }

        // The sound and the pitch kick play at most once per 0.5 s and not while airborne. The
        // cancel also clears a pending doneShift or water reset.
        if (playShiftSound && !cancelShiftSound && !flying)
        {
            carAudio.gearShift();
            cancelShiftSound = true;
            springAngleVelX += 0.1f;
            LeanTween.cancel(gameObject);
            LeanTween.delayedCall(gameObject, 0.5f, enableShiftSound);
        }
    }

    void enableShiftSound(){
        cancelShiftSound = false;
    }

    private bool playShiftSound = false;
    private bool cancelShiftSound = false;

    // unit gear related cool stuff
    private static float CurveFactor(float factor)
    {
        // Ease-out curve 1-(1-x)^2, so 0.5 maps to 0.75.
        return 1 - (1 - factor) * (1 - factor);
    }

    // unit gear related cool stuff
    private static float ULerp(float from, float to, float value)
    {
        return Mathf.Lerp(from, to, value);
    }

    private void CalculateRevs()
    {
        // calculate engine revs (for display / sound)
        // (this is done in retrospect - revs are not used in force/power calcs)
        float gearNumFactor = 1/(float) NoOfGears;
        // shiftFactor is the position of the speed within the current gear's band, from 0 to 1. It
        // eases at 10*deltaTime. Revs then blends between a low point, 0.8*CurveFactor(gear/6),
        // and a high point from 0.8 to 1. In gear index 3 this is 0.6 and 0.9.
        float f = Mathf.Abs(onGroundSpeed / topSpeed);
        float shiftFactor = Mathf.InverseLerp(gearNumFactor * m_GearNum, gearNumFactor * (m_GearNum + 1), f);
        m_GearFactor = Mathf.Lerp(m_GearFactor, shiftFactor, Time.deltaTime * 10);
        float gearF = (float)m_GearNum / (float)NoOfGears;
        Revs = ULerp(ULerp(0f, m_RevRangeBoundary, CurveFactor(gearF)), ULerp(m_RevRangeBoundary, 1f, gearF), m_GearFactor);

        gauges.setRPM(Revs);
        gauges.setSpeed(3.6f * onGroundSpeed);
    }

    private void CapSpeed()
    {
        float velocity = m_Rigidbody.velocity.magnitude;

        if (reverse)
        {
            if (velocity > topSpeed)
            {
                // The speed is limited to topSpeed and the direction is kept.
                m_Rigidbody.velocity = topSpeed * m_Rigidbody.velocity.normalized;
            }
        }
        else
        {
            if (velocity > topSpeed)
            {
                m_Rigidbody.velocity = topSpeed * m_Rigidbody.velocity.normalized;
            }
        }
    }
}
