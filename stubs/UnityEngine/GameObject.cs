// Stand-in for UnityEngine.GameObject (Unity engine, not available here): name, tag, layer, active state, components, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject in creation order (destroyed ones are removed).
        internal static List<GameObject> all = new List<GameObject>();

        internal List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool activeSelf_ = true;
        internal bool isAsset;      // registered as a resource: a prefab, never part of the scene
        internal bool keepOnLoad;   // DontDestroyOnLoad
        string _tag = "Untagged";

        public GameObject(string name)
        {
            _name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            all.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        public string tag { get => _tag; set => _tag = value; }
        public int layer { get; set; }
        public bool activeSelf => activeSelf_;

        public bool activeInHierarchy
        {
            get
            {
                for (GameObject g = this; ; g = g._transform.parent_.go)
                {
                    if (g.destroyed || !g.activeSelf_) return false;
                    if (g._transform.parent_ == null) return !g.isAsset;
                }
            }
        }

        // Active by its own flags and its parents', ignoring whether it is an asset.
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parent_)
                    if (!t.go.activeSelf_) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineHost.Activate(this);
            else if (was && !now) EngineHost.Deactivate(this);
        }

        public bool CompareTag(string tag) => _tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the Transform, keeping its values and hierarchy.
                _transform.ReplaceWith(t);
                components[0] = t;
                _transform = t;
                return t;
            }
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive, true);
            return found.Length > 0 ? found[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive, false);

        T[] GetComponentsInChildren<T>(bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain) Collect(_transform, includeInactive, firstOnly, list);
            return list.ToArray();
        }

        // Depth first: the object's own components, then each child's in sibling order.
        static void Collect<T>(Transform t, bool includeInactive, bool firstOnly, List<T> list)
        {
            foreach (Component c in t.go.components)
                if (c is T x) { list.Add(x); if (firstOnly) return; }
            foreach (Transform child in t.children)
            {
                if (!includeInactive && !child.go.activeSelf_) continue;
                Collect(child, includeInactive, firstOnly, list);
                if (firstOnly && list.Count > 0) return;
            }
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent_)
            {
                if (!t.go.ActiveChain) continue;
                foreach (Component c in t.go.components) if (c is T x) return x;
            }
            return default(T);
        }

        // An active object by name; a name with '/' is a path from a root ("/a/b" or "a/b").
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject g in all)
            {
                if (!g.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (g._name == name) return g;
                }
                else if (g._transform.parent_ == null && g._name == path.Substring(0, slash))
                {
                    Transform t = g._transform.Find(path.Substring(slash + 1));
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
            }
            return null;
        }

        // Calls the method of that name (any visibility, 0 or 1 parameter) on every MonoBehaviour of
        // the object, enabled or not, as Unity does. Inactive objects get no messages.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && Messages.Send(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                EngineHost.Print("SendMessage " + methodName + " has no receiver!");
        }
    }
}
