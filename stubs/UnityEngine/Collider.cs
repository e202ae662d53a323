// Stand-in for UnityEngine.Collider and BoxCollider (Unity engine, not available here): box shapes in world space for the plain physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent, as in Unity.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // Scale of the transform in world space (parents' local scales multiplied; no skew).
        internal Vector3 LossyScale()
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent) s.Scale(t.localScale);
            return s;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
