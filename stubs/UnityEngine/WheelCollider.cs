// Stand-in for UnityEngine.WheelCollider, WheelHit and WheelFrictionCurve (Unity engine, not available here): a ray-cast wheel that Physics.Step drives.
namespace UnityEngine
{
    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
    }

    public struct WheelHit
    {
        public Collider collider { get; set; }
        public float forwardSlip { get; set; }
        public float sidewaysSlip { get; set; }
    }

    // The suspension hangs from transform.position + center along the body's down axis: the wheel
    // centre is at most suspensionDistance below it, and the ground counts within radius more.
    public sealed class WheelCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public Vector3 center { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };
        public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };

        // State of the last physics step.
        internal bool grounded;
        internal float hitDistance, rpmValue, spin;
        internal WheelHit hit;

        public bool isGrounded => grounded;
        public float rpm => rpmValue;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = grounded ? this.hit : new WheelHit();
            return grounded;
        }

        // The top of the suspension in world space.
        internal Vector3 Top() => transform.position + transform.rotation * Vector3.Scale(center, LossyScale());

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            Quaternion body = transform.rotation;
            float drop = grounded ? Mathf.Clamp(hitDistance - radius, 0f, suspensionDistance) : suspensionDistance;
            pos = Top() - (body * Vector3.up) * drop;
            quat = body * Quaternion.Euler(0f, steerAngle, 0f) * Quaternion.Euler(spin, 0f, 0f);
        }
    }
}
