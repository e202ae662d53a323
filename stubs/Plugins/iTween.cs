// Stand-in for iTween (third-party Unity plugin, not available here): ValueTo/MoveTo/MoveBy tweens as components on the target, callbacks sent by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component to the target and lists it in running. While the object is
/// active, that component eases a number or a position every frame, sends onupdate and oncomplete
/// by name, and destroys itself when it finishes. EaseType holds only some of iTween's ease types.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutQuad = 2,
        easeOutSine = 13,
        easeInOutSine = 14,
        easeInExpo = 15,
        easeOutExpo = 16,
        linear = 21,
        easeOutElastic = 30,
    }

    // Frames are 0.0166666 s, so without a little slack a 1 s tween would end a frame late.
    const float Epsilon = 1e-4f;

    // Every running tween, so that Stop and Count find them by GameObject.
    static readonly List<iTween> running = new List<iTween>();

    // The tween's state, in plain fields.
    string kind;                         // "value", "moveto" or "moveby"
    float from, to;                      // ValueTo
    Vector3 start, end;                  // MoveTo (end given, start read when the tween starts)
    Vector3 amount, moved;               // MoveBy: the whole move and the part done so far
    bool isLocal, ignoreTimeScale, pingPong, started, done;
    float time = 1, passed, direction = 1, lastRealtime;
    EaseType ease = EaseType.easeOutExpo;
    string onUpdate, onComplete;
    GameObject onCompleteTarget;
    bool hasCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value");
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "moveto");
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, "moveby");

    public static void Stop(GameObject target)
    {
        foreach (iTween t in running.ToArray())
            if (ReferenceEquals(t.gameObject, target)) t.Finish();
    }

    public static int Count(GameObject target)
    {
        Prune();
        int n = 0;
        foreach (iTween t in running) if (ReferenceEquals(t.gameObject, target)) n++;
        return n;
    }

    static void Prune() => running.RemoveAll(t => t == null || t.gameObject == null);

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        // keys are case-insensitive; numbers may be int, float or double
        var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // Keys not read below, such as delay, speed and onupdatetarget, are ignored here although
        // iTween honours them, and looptype loop plays once here where iTween restarts it.
        foreach (DictionaryEntry e in args) a[e.Key.ToString()] = e.Value;
        Prune();
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.time = Number(a, "time", 1);
        // from and to must be numbers here, while iTween's ValueTo also tweens Vector3, Color and
        // Rect values.
        t.from = Number(a, "from", 0);
        t.to = Number(a, "to", 0);
        t.amount = new Vector3(Number(a, "x", 0), Number(a, "y", 0), Number(a, "z", 0));
        // Only a Vector3 position is taken, and MoveTo ignores x, y and z; iTween also accepts a
        // Transform and single axes.
        if (a.TryGetValue("position", out object position)) t.end = (Vector3)position;
        t.isLocal = a.TryGetValue("islocal", out object local) && (bool)local;
        t.ignoreTimeScale = a.TryGetValue("ignoretimescale", out object ignore) && (bool)ignore;
        t.pingPong = a.TryGetValue("looptype", out object loop) && string.Equals(loop?.ToString(), "pingPong", StringComparison.OrdinalIgnoreCase);
        if (a.TryGetValue("easetype", out object ease))
            t.ease = ease is EaseType et ? et : Enum.TryParse(ease?.ToString(), true, out EaseType parsed) ? parsed : EaseType.easeOutExpo;
        t.onUpdate = a.TryGetValue("onupdate", out object u) ? u as string : null;
        t.onComplete = a.TryGetValue("oncomplete", out object c) ? c as string : null;
        t.hasCompleteTarget = a.TryGetValue("oncompletetarget", out object ct) && ct != null;
        t.onCompleteTarget = ct as GameObject;
        t.lastRealtime = Time.realtimeSinceStartup;
        running.Add(t);
    }

    static float Number(Dictionary<string, object> a, string key, float fallback) =>
        a.TryGetValue(key, out object v) && v != null ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : fallback;

    void OnEnable() => lastRealtime = Time.realtimeSinceStartup;

    // Runs only while the target is active, as iTween's own component does.
    void Update()
    {
        if (done) return;
        float now = Time.realtimeSinceStartup;
        float dt = ignoreTimeScale ? Math.Max(0, now - lastRealtime) : Time.deltaTime;
        lastRealtime = now;
        if (!started)
        {
            started = true;
            if (kind != "value")
                foreach (iTween other in running.ToArray()) // a new move replaces a running one on the same object
                    if (other != this && other.kind != "value" && other.started && ReferenceEquals(other.gameObject, gameObject)) other.Finish();
            start = isLocal ? transform.localPosition : transform.position;
        }
        bool atEnd;
        if (pingPong)
        {
            passed += dt * direction;
            atEnd = direction > 0 ? passed >= time - Epsilon : passed <= Epsilon;
            if (atEnd) { passed = direction > 0 ? time : 0; direction = -direction; }
        }
        else
        {
            passed += dt;
            atEnd = passed >= time - Epsilon;
            if (atEnd) passed = time;
        }
        Apply(Ease(ease, time <= 0 ? 1 : Math.Clamp(passed / time, 0, 1)));
        if (!atEnd) return;
        if (!pingPong) Finish();
        GameObject target = hasCompleteTarget ? onCompleteTarget : gameObject;
        // The message carries no argument, so oncompleteparams is ignored here, unlike iTween,
        // which passes it along.
        if (onComplete != null && target != null) target.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float k)
    {
        if (kind == "value")
        {
            if (onUpdate != null) gameObject.SendMessage(onUpdate, from + (to - from) * k, SendMessageOptions.DontRequireReceiver);
        }
        else if (kind == "moveto")
        {
            Vector3 p = start + (end - start) * k;
            if (isLocal) transform.localPosition = p; else transform.position = p;
        }
        else
        {
            Vector3 now = amount * k;
            transform.Translate(now - moved); // along the object's own axes, as iTween's default Space.Self
            moved = now;
        }
    }

    void Finish()
    {
        done = true;
        running.Remove(this);
        Destroy(this);
    }

    static float Ease(EaseType type, float k)
    {
        switch (type)
        {
            case EaseType.linear: return k;
            case EaseType.easeInOutQuad: return k < 0.5f ? 2 * k * k : 1 - (2 - 2 * k) * (2 - 2 * k) / 2;
            case EaseType.easeOutSine: return MathF.Sin(k * MathF.PI / 2);
            case EaseType.easeInOutSine: return -(MathF.Cos(MathF.PI * k) - 1) / 2;
            case EaseType.easeInExpo: return k <= 0 ? 0 : MathF.Pow(2, 10 * (k - 1));
            case EaseType.easeOutElastic: return LeanTween.Ease(LeanTweenType.easeOutElastic, k);
            default: return k >= 1 ? 1 : 1 - MathF.Pow(2, -10 * k); // easeOutExpo
        }
    }
}
