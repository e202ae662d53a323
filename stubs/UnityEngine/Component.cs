// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and coroutines (Unity engine, not available here): components, enabled state, Invoke and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?._transform;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        // Called on each component of an Instantiate clone after its references are remapped.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        // Turning a MonoBehaviour on or off sends OnEnable/OnDisable while its object is active.
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && go != null && !destroyed && go.activeInHierarchy)
                {
                    if (value) EngineHost.Wake(mb);
                    else if (mb.isOn) EngineHost.TurnOff(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;   // Awake called; Start called; OnEnable in effect

        public MonoBehaviour() { }

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);
        public void CancelInvoke() => EngineHost.CancelInvokes(this);

        // Runs the routine to its first yield at once; it then resumes after each Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                EngineHost.Print("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;          // what the routine last yielded
        internal double waitUntil;     // for WaitForSeconds, in scaled game time
        internal int lastFrame;        // a routine moves at most once a frame
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
