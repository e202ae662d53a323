// Stand-in for UnityEngine.Camera (Unity engine, not available here): keeps its settings and projects points, draws nothing.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float depth;
        float _fieldOfView = 60f;
        float _aspect = -1f;   // below 0: follows the screen
        Rect _rect = new Rect(0f, 0f, 1f, 1f);
        DepthTextureMode _depthTextureMode;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get {
                foreach (GameObject go in GameObject.all) {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float fieldOfView { get => _fieldOfView; set => _fieldOfView = value; }
        public Rect rect { get => _rect; set => _rect = value; }
        public DepthTextureMode depthTextureMode { get => _depthTextureMode; set => _depthTextureMode = value; }

        public float aspect
        {
            get => _aspect >= 0f ? _aspect : Screen.width * _rect.width / Math.Max(1f, Screen.height * _rect.height);
            set => _aspect = value;
        }

        // Screen and viewport points are (x, y, depth along the camera's forward axis).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewport(position);
            return new Vector3((_rect.x + v.x * _rect.width) * Screen.width, (_rect.y + v.y * _rect.height) * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3((position.x / Screen.width - _rect.x) / _rect.width,
                (position.y / Screen.height - _rect.y) / _rect.height, position.z));

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight();
            Vector3 local = new Vector3((position.x * 2f - 1f) * h * aspect * position.z, (position.y * 2f - 1f) * h * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        // The ray carries this camera, so that Physics.Raycast can find the clicked object.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The ray starts at the camera's own position, while Unity's ScreenPointToRay starts
            // it on the near clip plane.
            Vector3 origin = transform.position;
            Vector3 far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 1f));
            Ray ray = new Ray(origin, (far - origin).normalized);
            ray.camera = this;
            return ray;
        }

        Vector3 WorldToViewport(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight();
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3((local.x / (z * h * aspect) + 1f) / 2f, (local.y / (z * h) + 1f) / 2f, local.z);
        }

        float HalfHeight() => (float)Math.Tan(_fieldOfView * Math.PI / 360.0);
    }
}
