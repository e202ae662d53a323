// Stand-in for UnityEngine.Rigidbody (Unity engine, not available here): a body that Physics.Step moves by gravity, forces and velocity.
namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotation = 112,
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        // In the body's local space, from its transform's position.
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        internal float drag = 0f;
        internal float angularDrag = 0.05f;

        // Forces and torques gathered until the next physics step.
        internal Vector3 force, torque;
        // Velocity of a kinematic body, from how far its transform moved in the last step.
        internal Vector3 kinematicVelocity, lastPosition;
        internal bool seen;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        // Moves at once; a kinematic body's move is seen as its velocity by what stands on it.
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            this.force += force;
            torque += Vector3.Cross(position - WorldCenterOfMass(), force);
        }

        internal Vector3 WorldCenterOfMass() => transform.position + transform.rotation * centerOfMass;

        // Ground velocity this body gives to what stands on it.
        internal Vector3 SurfaceVelocity => isKinematic ? kinematicVelocity : velocity;
    }
}
