// Stand-in for UnityEngine.Transform and RectTransform (Unity engine, not available here): the parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = new Vector3(1f, 1f, 1f);

        public Transform parent { get => parent_; set => SetParent(value, true); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parent_ == null ? localPos : parent_.TransformPoint(localPos);
            set => localPos = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent_ == null ? localRot : parent_.rotation * localRot;
            set => localRot = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward
        {
            get => rotation * new Vector3(0f, 0f, 1f);
            set => rotation = Quaternion.LookRotation(value, Vector3.up);
        }
        // World scale as the product of the local scales (rotation skew ignored, as Unity's lossyScale).
        internal Vector3 lossyScale => parent_ == null ? localScl : Mul(parent_.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = localPos + localRot * Mul(localScl, position);
            return parent_ == null ? v : parent_.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parent_ == null ? position : parent_.InverseTransformPoint(position);
            return Div(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void Translate(Vector3 translation) =>
            position = position + TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers);
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            Rotate(new Vector3(xAngle, yAngle, zAngle));

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // A child by name; "a/b" goes down a path. Inactive children count.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go._name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        // Moving into or out of an inactive parent sends OnEnable/OnDisable (and Awake) as Unity does.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // Making this transform or one of its descendants the parent is silently ignored here;
            // Unity also leaves the hierarchy as it was, but logs an error.
            for (Transform a = p; a != null; a = a.parent_) if (a == this) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScl = p == null ? ws : Div(ws, p.lossyScale);
            }
            bool now = go.activeInHierarchy;
            if (!was && now) EngineHost.Activate(go);
            else if (was && !now) EngineHost.Deactivate(go);
        }

        // Hands this transform's place, values and children to a replacement (AddComponent<RectTransform>).
        internal void ReplaceWith(Transform t)
        {
            t.parent_ = parent_;
            t.children = children;
            t.localPos = localPos; t.localRot = localRot; t.localScl = localScl;
            foreach (Transform c in children) c.parent_ = t;
            if (parent_ != null) parent_.children[parent_.children.IndexOf(this)] = t;
            children = new List<Transform>();
            parent_ = null;
            destroyed = true;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    // Holds its layout values; the anchored position is the local position's x and y.
    public sealed class RectTransform : Transform
    {
        Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }
        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        /// <summary>
        /// This stub centres the rectangle on the middle and ignores anchors, unlike Unity, where
        /// the pivot sets the offset and the anchor spread adds to the width and height.
        /// </summary>
        public Rect rect => new Rect(-0.5f * _sizeDelta.x, -0.5f * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y);
    }
}
