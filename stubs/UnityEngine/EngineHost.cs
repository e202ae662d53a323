// Stand-in for Unity's player (Unity engine, not available here): the frame loop, lifecycle messages, timers, coroutines, scenes and the typed commands.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested { get; internal set; }

        internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
        internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Invocation> invokes = new List<Invocation>();
        static Action beforeUpdate;     // the mouse events of a click, sent before Update as Unity does
        static bool quitSent;
        static bool realtime;
        static Stopwatch clock;
        static double nextFrameAt;

        const double Eps = 1e-5;        // float frame times add up to a hair under whole seconds

        class Invocation { internal MonoBehaviour owner; internal string method; internal double due; internal bool done; }

        static EngineHost() { SetCulture(); }

        static void SetCulture()
        {
            // Number parsing and formatting then ignore the machine's locale, whereas Unity leaves
            // the system culture as it is, so a Unity player follows the user's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public static void Reset()
        {
            SetCulture();
            foreach (GameObject g in GameObject.all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            GameObject.all.Clear();
            scenes.Clear(); resources.Clear(); pendingLoads.Clear(); pendingDestroy.Clear();
            pendingStart.Clear(); coroutines.Clear(); invokes.Clear();
            beforeUpdate = null;
            quitSent = false;
            QuitRequested = false;
            Input.Reset();
            Time.Reset();
            Physics.Reset();
            Random.Reset();
            executionOrder.Clear();
            PlayerPrefs.Reload();
        }

        // The project's Script Execution Order: types with a lower number run their messages first.
        static Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        public static void SetExecutionOrder(Type type, int order) => executionOrder[type] = order;
        static int OrderOf(MonoBehaviour mb) => executionOrder.TryGetValue(mb.GetType(), out int o) ? o : 0;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        // A GameObject registered here is an asset (a prefab): never awake, found or shown, kept
        // across scene loads; Instantiate makes scene objects of it.
        public static void RegisterResource(string path, Object asset)
        {
            resources.Add(new KeyValuePair<string, Object>(path, asset));
            if (asset is GameObject g && !g.isAsset)
            {
                bool was = g.activeInHierarchy;
                g.isAsset = true;
                if (was) Deactivate(g);
            }
        }

        public static void DefineAxis(string name, KeyCode negative, KeyCode positive,
            KeyCode altNegative = KeyCode.None, KeyCode altPositive = KeyCode.None, int joystickAxis = 0)
        {
            Input.axes[name] = new Input.Axis { neg = negative, pos = positive, altNeg = altNegative, altPos = altPositive, joy = joystickAxis };
        }

        public static void DefineButton(string name, params KeyCode[] keys) => Input.axes[name] = new Input.Axis { buttons = keys };

        // ---- the frame ----

        public static void Step()
        {
            if (realtime) Pace();
            Time.frames++;
            // Each frame lasts exactly fixedDt times the time scale in game time, and unscaled
            // time grows by fixedDt, even in realtime mode. Unity measures deltaTime and unscaled
            // time from the real time between frames.
            Time.dt = Time.fixedDt * Time.scale;
            Time.timeD += Time.dt;
            Time.unscaledD += Time.fixedDt;

            LoadPendingScenes();
            RunStarts();
            if (Time.scale > 0f)
            {
                // FixedUpdate and the physics step run exactly once per frame here. Unity runs
                // them as many times as whole fixed steps fit into the elapsed time, which can be
                // none or several.
                Phase("FixedUpdate");
                try { Physics.Step(Time.fixedDt * Time.scale); }
                catch (Exception e) { LogException(e); }
            }
            RunStarts();
            Action mouse = beforeUpdate;
            beforeUpdate = null;
            try { mouse?.Invoke(); }
            catch (Exception e) { LogException(e); }
            RunStarts();
            Phase("Update");
            RunInvokes();
            RunCoroutines();
            RunStarts();
            Phase("LateUpdate");
            RunDestroys();
            Input.EndFrame();
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (MonoBehaviour mb in ActiveBehaviours(false)) Messages.Send(mb, "OnApplicationQuit", null);
            }
        }

        // Frames for that much game time.
        public static void Wait(float seconds) => Steps(Frames(seconds));

        // Stops early once the game has quit, as the program would have ended.
        static void Steps(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        static int Frames(float seconds) => Math.Max(0, (int)Math.Ceiling(seconds / Time.fixedDt - 1e-3));

        static void Pace()
        {
            if (clock == null) { clock = Stopwatch.StartNew(); nextFrameAt = 0; }
            double now = clock.Elapsed.TotalSeconds;
            if (nextFrameAt > now) Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
            else if (now - nextFrameAt > 0.25) nextFrameAt = now;   // far behind: don't rush to catch up
            nextFrameAt += 1.0 / 60.0;
        }

        static List<MonoBehaviour> ActiveBehaviours(bool startedOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in GameObject.all.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is MonoBehaviour mb && (!startedOnly || (mb.started && mb.isOn))) list.Add(mb);
            }
            return list.OrderBy(OrderOf).ToList();
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours(true))
                if (mb.isOn && !mb.destroyed) Messages.Send(mb, message, null);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] list = pendingStart.OrderBy(OrderOf).ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                    if (!mb.started && mb.isOn && !mb.destroyed)
                    {
                        mb.started = true;
                        Messages.Send(mb, "Start", null);
                    }
            }
        }

        // ---- activation ----

        // Awake (once) and OnEnable for a MonoBehaviour on an active object.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb.isOn && !mb.destroyed && mb.go.activeInHierarchy) TurnOn(mb);
        }

        internal static void TurnOn(MonoBehaviour mb)
        {
            mb.isOn = true;
            if (!mb.started) pendingStart.Add(mb);
            Messages.Send(mb, "OnEnable", null);
        }

        internal static void TurnOff(MonoBehaviour mb)
        {
            mb.isOn = false;
            Messages.Send(mb, "OnDisable", null);
        }

        // The object just became active in the hierarchy: wake it and its active children.
        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed && mb.go == g) Wake(mb);
            }
            foreach (Transform child in g._transform.children.ToArray())
                if (child.parent_ == g._transform && child.go.activeInHierarchy) Activate(child.go);
        }

        // The object just became inactive in the hierarchy: OnDisable, and its coroutines and
        // Invokes stop; the same for its children.
        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb.isOn) TurnOff(mb);
                    StopCoroutines(mb);
                    CancelInvokes(mb);
                }
            foreach (Transform child in g._transform.children.ToArray())
                if (child.go.activeSelf_) Deactivate(child.go);
        }

        // ---- destruction ----

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = new List<Object>();
                pendingDestroy.RemoveAll(p => { if (p.Value <= Time.timeD + Eps) { due.Add(p.Key); return true; } return false; });
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                Subtree(g._transform, tree);
                if (g.activeInHierarchy) Deactivate(g);
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy", null);
                g._transform.parent_?.children.Remove(g._transform);
                g._transform.parent_ = null;
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvokes(mb); }
                    }
                }
                GameObject.all.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;   // Unity refuses too: destroy the GameObject instead
                if (c is MonoBehaviour mb)
                {
                    if (mb.isOn) TurnOff(mb);
                    if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
                    StopCoroutines(mb);
                    CancelInvokes(mb);
                }
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Subtree(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform c in t.children) Subtree(c, list);
        }

        // ---- scenes ----

        // A scene asked for in an earlier frame replaces the current one: every object but those kept
        // by DontDestroyOnLoad (and assets) is destroyed, then the scene's build action runs.
        static void LoadPendingScenes()
        {
            foreach (AsyncOperation op in pendingLoads.ToArray())
            {
                if (op.frameQueued >= Time.frames) continue;
                pendingLoads.Remove(op);
                foreach (GameObject g in GameObject.all.ToArray())
                    if (g._transform.parent_ == null && !g.keepOnLoad && !g.isAsset) DestroyNow(g);
                try { scenes[op.sceneIndex](); }
                catch (Exception e) { LogException(e); }
                op.prog = 1f;
                op.done = true;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time) =>
            invokes.Add(new Invocation { owner = mb, method = method, due = Time.timeD + time });

        internal static void CancelInvokes(MonoBehaviour mb)
        {
            foreach (Invocation i in invokes) if (i.owner == (object)mb) i.done = true;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.done || i.due > Time.timeD + Eps) continue;
                if (i.owner.destroyed) { i.done = true; continue; }
                i.done = true;
                if (!Messages.Send(i.owner, i.method, null, true))
                    Print("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            invokes.RemoveAll(i => i.done);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frames;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; LogException(e); return; }
            object y = co.routine.Current;
            if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested);
            co.wait = y;
            if (y is WaitForSeconds w) co.waitUntil = Time.timeD + w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (co.lastFrame == Time.frames) continue;
                bool ready = co.wait is WaitForSeconds ? Time.timeD + Eps >= co.waitUntil
                    : co.wait is Coroutine c ? c.done
                    : co.wait is AsyncOperation a ? a.done
                    : true;   // null, WWW (done at once) and anything else: the next frame
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- output ----

        internal static void Print(string line) => Output.WriteLine(line);

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // As Unity's console shows it: the exception, then the stack without the reflection frames.
            Print(e.GetType().Name + ": " + e.Message);
            foreach (string l in (e.StackTrace ?? "").Split('\n'))
                if (l.Trim().Length > 0 && !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_")) Print(l.TrimEnd());
        }

        // ---- the typed commands ----

        public static void Command(string line)
        {
            if (line == null) return;
            string l = line.Trim();
            if (l.Length == 0 || l.StartsWith("#")) return;
            string[] w = l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = l.Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "press":
                    if (w.Length == 2 && TryKey(w[1], out KeyCode pk))
                    {
                        Input.Press(pk); Steps(1);
                        Input.Release(pk); Steps(1);
                        return;
                    }
                    break;
                case "hold":
                    if (w.Length == 3 && TryKey(w[1], out KeyCode hk) && TryNumber(w[2], out float hs))
                    {
                        Input.Press(hk);
                        Steps(Math.Max(1, Frames(hs)));
                        Input.Release(hk); Steps(1);
                        return;
                    }
                    break;
                case "wait":
                    if (w.Length == 2 && TryNumber(w[1], out float ws)) { Wait(ws); return; }
                    break;
                case "click":
                    if (rest.Length > 0) { Click(rest); return; }
                    break;
                case "axis":
                    if (w.Length == 3 && int.TryParse(w[1], out int ax) && ax >= 1 && ax <= 10 && TryNumber(w[2], out float av))
                    {
                        Input.joyAxes[ax] = av;
                        return;
                    }
                    break;
                case "pad":
                    if (rest.Length > 0) { Input.pads.Add(rest); return; }
                    break;
                case "show":
                    if (w.Length == 1) { Show(); return; }
                    break;
            }
            Print("unknown command: " + l);
        }

        static bool TryKey(string s, out KeyCode k) =>
            Enum.TryParse(s, true, out k) && k != KeyCode.None && Enum.IsDefined(typeof(KeyCode), k) && !char.IsDigit(s[0]) && s[0] != '-';

        static bool TryNumber(string s, out float v) =>
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

        // Roots in creation order, then each one's children depth first in sibling order.
        static List<GameObject> HierarchyOrder(bool activeOnly)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in GameObject.all.ToArray())
                if (g._transform.parent_ == null) Walk(g._transform, list, activeOnly);
            return list;
        }

        static void Walk(Transform t, List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !t.go.activeInHierarchy) return;
            list.Add(t.go);
            foreach (Transform c in t.children) Walk(c, list, activeOnly);
        }

        static void Click(string name)
        {
            GameObject target = null;
            foreach (GameObject g in HierarchyOrder(true)) if (g._name == name) { target = g; break; }
            if (target == null) { Print("no object " + name); return; }

            // The mouse messages go straight to the object picked by name, with no collider or
            // raycast, where Unity sends OnMouseDown only to a collider under the pointer. A
            // Button or Toggle on the object also reacts through these same messages rather than
            // through an EventSystem as in Unity.
            Input.clickTarget = target;
            Input.Press(KeyCode.Mouse0);
            beforeUpdate = () => target.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            Steps(1);
            Input.Release(KeyCode.Mouse0);
            beforeUpdate = () =>
            {
                target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                if (!target.activeInHierarchy) return;
                UI.Button b = target.GetComponent<UI.Button>();
                if (b != null && b.enabled && b.interactable) b.onClick.Invoke();
                UI.Toggle tg = target.GetComponent<UI.Toggle>();
                if (tg != null && tg.enabled && tg.interactable) tg.isOn = !tg.isOn;
            };
            Steps(1);
            beforeUpdate = null;
            Input.clickTarget = null;
        }

        static void Show()
        {
            var cams = new List<string>();
            var lines = new List<string>();
            foreach (GameObject g in HierarchyOrder(true))
                foreach (Component c in g.components)
                {
                    if (c is Camera cam && cam.enabled) cams.Add(g._name);
                    else if (c is UI.Text tx && tx.enabled && !string.IsNullOrEmpty(tx.text)) lines.Add(g._name + ": " + OneLine(tx.text));
                    else if (c is TextMesh tm && !string.IsNullOrEmpty(tm.text)) lines.Add(g._name + ": " + OneLine(tm.text));
                }
            Print("cameras: " + string.Join(", ", cams));
            foreach (string s in lines) Print(s);
        }

        static string OneLine(string s) => s.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", " / ");

        // Commands until the end of input or a quit. Realtime: about 60 frames a second, the lines
        // read on a thread of their own and run between frames; frames go on while none is ready.
        public static void Run(TextReader input, bool realtime)
        {
            if (!realtime)
            {
                string line;
                while (!QuitRequested && (line = input.ReadLine()) != null) Command(line);
                return;
            }
            var queue = new ConcurrentQueue<string>();
            bool eof = false;
            var reader = new Thread(() =>
            {
                try { string s; while ((s = input.ReadLine()) != null) queue.Enqueue(s); }
                catch (Exception) { }
                Volatile.Write(ref eof, true);
            }) { IsBackground = true };
            reader.Start();
            EngineHost.realtime = true;
            clock = null;
            try
            {
                while (!QuitRequested)
                {
                    if (queue.TryDequeue(out string line)) { Command(line); continue; }
                    if (Volatile.Read(ref eof) && queue.IsEmpty) break;
                    Step();
                }
            }
            finally { EngineHost.realtime = false; }
        }
    }

    // Unity's messages: methods found by name on the behaviour's type chain, any visibility.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (!cache.TryGetValue(type, out Dictionary<string, MethodInfo[]> byName))
                cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (byName.TryGetValue(name, out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) break;   // the most derived declaration wins
            }
            return byName[name] = list.ToArray();
        }

        // Calls the method if the type has it (a 1-parameter one gets the value); false if it has none.
        // An exception is printed, as Unity logs it, and the frame goes on. A method returning an
        // IEnumerator (IEnumerator Start) runs as a coroutine.
        internal static bool Send(MonoBehaviour mb, string name, object value, bool noArgsOnly = false)
        {
            MethodInfo[] ms = Find(mb.GetType(), name);
            MethodInfo m = null;
            foreach (MethodInfo x in ms)
            {
                int n = x.GetParameters().Length;
                if (noArgsOnly && n != 0) continue;
                if (m == null || (n == 1) == (value != null)) m = x;
            }
            if (m == null) return false;
            try
            {
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e && mb.go != null && mb.go.activeInHierarchy) EngineHost.StartCoroutine(mb, e);
            }
            catch (Exception e) { EngineHost.LogException(e); }
            return true;
        }
    }
}
