// Stand-in for UnityEngine.Object (Unity engine, not available here): names, Unity's null test for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string _name;
        internal bool destroyed;

        // A component's name is its GameObject's name, as in Unity.
        public string name
        {
            get { Component c = this as Component; return c != null && c.go != null ? c.go._name : _name; }
            set { Component c = this as Component; if (c != null && c.go != null) c.go._name = value; else _name = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object CloneRaw() => (Object)MemberwiseClone();

        // Destroyed at the end of the frame (or after t seconds of game time).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null || obj.destroyed) return;
            EngineHost.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
        }

        // Kept when a scene loads, with the whole hierarchy of its root.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go == null) return;
            Transform t = go._transform;
            while (t.parent_ != null) t = t.parent_;
            t.go.keepOnLoad = true;
        }

        // Clones a GameObject with its whole hierarchy (a component: its GameObject, returning the
        // matching component). Fields of the clones that point into the original hierarchy are
        // pointed at the clones; arrays and lists in fields are copied, as Unity's serialization does.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                // A non-GameObject object is a shallow memberwise copy here, so its arrays and
                // lists stay shared with the original, while Unity copies its serialized fields.
                Object copy = original.CloneRaw();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var gos = new List<GameObject>();
            CloneTree(srcGo, map, gos);
            foreach (Object o in map.Values) Remap(o, map);
            GameObject root = (GameObject)map[srcGo];
            Transform rt = root._transform, st = srcGo._transform;
            rt.parent_ = null;
            rt.localPos = st.position; rt.localRot = st.rotation; rt.localScl = st.localScale;
            root._name = srcGo._name + "(Clone)";
            foreach (GameObject g in gos)
            {
                GameObject.all.Add(g);
                foreach (Component c in g.components) c.OnCloned();
            }
            if (root.activeInHierarchy) EngineHost.Activate(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static void CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> gos)
        {
            GameObject g = (GameObject)src.CloneRaw();
            g.destroyed = false; g.isAsset = false; g.keepOnLoad = false;
            map[src] = g;
            gos.Add(g);
            foreach (Component c in src.components)
            {
                // MemberwiseClone keeps every field of the original, private and non-serialized
                // ones included, while Unity's clone carries over only serialized fields and
                // leaves the rest at their initial values.
                Component cc = (Component)c.CloneRaw();
                cc.destroyed = false;
                MonoBehaviour mb = cc as MonoBehaviour;
                if (mb != null) { mb.awoken = false; mb.started = false; mb.isOn = false; }
                map[c] = cc;
            }
            foreach (Transform child in src._transform.children) CloneTree(child.go, map, gos);
        }

        static readonly Dictionary<Type, FieldInfo[]> refFields = new Dictionary<Type, FieldInfo[]>();

        // Every instance field over the type chain that can hold an Object, an array or a list.
        static FieldInfo[] RefFields(Type t)
        {
            if (refFields.TryGetValue(t, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (ft.IsValueType || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft)) continue;
                    list.Add(f);
                }
            return refFields[t] = list.ToArray();
        }

        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in RefFields(o.GetType()))
            {
                object v = f.GetValue(o);
                if (v == null) continue;
                if (v is Object uo) { if (map.TryGetValue(uo, out Object c)) f.SetValue(o, c); }
                else if (v is Array arr)
                {
                    Array copy = (Array)arr.Clone();
                    if (arr.Rank == 1)
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object c)) copy.SetValue(c, i);
                    f.SetValue(o, copy);
                }
                else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(v.GetType(), v);
                    for (int i = 0; i < copy.Count; i++)
                        if (copy[i] is Object e && map.TryGetValue(e, out Object c)) copy[i] = c;
                    f.SetValue(o, copy);
                }
            }
        }
    }
}
