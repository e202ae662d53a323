// Stand-in for UnityEngine.Ray and RaycastHit (Unity engine, not available here): a ray, and what a raycast hit.
namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 origin, direction;
        // Set by Camera.ScreenPointToRay: a click ray, resolved against Input.clickTarget.
        internal Camera camera;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin; this.direction = direction.normalized; camera = null;
        }
    }

    public struct RaycastHit
    {
        internal Collider collider;

        public Transform transform => collider != null ? collider.transform : null;
    }
}
