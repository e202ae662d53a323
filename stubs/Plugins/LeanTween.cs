// Stand-in for LeanTween (third-party Unity plugin, not available here): tweens values, moves, rotations and scales over time, run by a hidden runner each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens run on a hidden "~LeanTween" runner that the first tween creates. Each LTDescr holds one
/// tween's timing, plus a begin action that reads the start value once any delay has passed. The
/// runner steps every tween once a frame and drops it when it finishes, is cancelled or loses its
/// object; a finished tween's onComplete runs after it is removed. This enum keeps only some of
/// LeanTween's ease and loop types, with the library's numbers.
/// </summary>
public enum LeanTweenType
{
    linear = 1,
    easeInCirc = 20,
    easeOutCirc = 21,
    easeInOutCirc = 22,
    easeOutBounce = 24,
    easeOutElastic = 30,
    pingPong = 37,
}

public class LTDescr
{
    internal GameObject owner;          // the object the tween belongs to (cancel, isTweening)
    internal bool hasOwner;             // false for a delayedCall without an object
    internal float time, delay, passed;
    internal float direction = 1;
    internal bool started, done, pingPong, useEstimatedTime;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action begin;              // reads the start value when the tween starts (after its delay)
    internal Action<float> apply;       // sets the value for an eased ratio (0..1, may overshoot)
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<Color> onUpdateColor;
    internal Action<Vector3> onUpdateVector;

    // Frames are 0.0166666 s, so without a little slack a 1 s tween would end a frame late.
    const float Epsilon = 1e-4f;

    internal LTDescr() { }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setLoopType(LeanTweenType loopType) { pingPong = loopType == LeanTweenType.pingPong; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }

    // Advances the tween by dt seconds; true when it has finished.
    internal bool Step(float dt)
    {
        if (!started)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > Epsilon) return false;
                dt = Math.Max(0, -delay);
            }
            started = true;
            begin?.Invoke();
        }
        bool finished = false;
        if (pingPong)
        {
            // back and forth for ever
            passed += dt * direction;
            if (passed >= time - Epsilon) { passed = Math.Clamp(2 * time - passed, 0, time); direction = -1; }
            else if (passed <= Epsilon) { passed = Math.Clamp(-passed, 0, time); direction = 1; }
        }
        else
        {
            passed += dt;
            finished = passed >= time - Epsilon;
        }
        float ratio = time <= 0 || finished ? 1 : passed / time;
        apply?.Invoke(LeanTween.Ease(ease, ratio));
        return finished;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static float lastRealtime;

    // A LeanTween component on a hidden object is the runner: it ticks every tween once a frame.
    void Update()
    {
        if (runner != this) return;
        float now = Time.realtimeSinceStartup;
        float unscaled = Math.Max(0, now - lastRealtime);
        lastRealtime = now;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done) continue;
            if (d.hasOwner && d.owner == null) { Remove(d); continue; } // its object was destroyed
            if (d.Step(d.useEstimatedTime ? unscaled : Time.deltaTime))
            {
                Remove(d);
                d.onComplete?.Invoke();
            }
        }
    }

    static void Remove(LTDescr d)
    {
        d.done = true;
        tweens.Remove(d);
    }

    // Tweens belong to the runner: once it has been destroyed (EngineHost.Reset), they are dropped.
    static void DropIfRunnerGone()
    {
        if (runner == null) { foreach (LTDescr d in tweens) d.done = true; tweens.Clear(); }
    }

    static LTDescr Add(GameObject gameObject, float time)
    {
        DropIfRunnerGone();
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
            lastRealtime = Time.realtimeSinceStartup;
        }
        var d = new LTDescr { owner = gameObject, hasOwner = !ReferenceEquals(gameObject, null), time = time };
        tweens.Add(d);
        return d;
    }

    static float Lerp(float a, float b, float k) => a + (b - a) * k;
    static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));

    // The target angle nearest to from (so a rotation takes the short way round), as LeanTween does.
    static float ClosestRot(float from, float to)
    {
        float minusWhole = 0 - (360 - to);
        float plusWhole = 360 + to;
        float toDiffAbs = Math.Abs(to - from);
        if (Math.Abs(minusWhole - from) < toDiffAbs) return minusWhole;
        if (Math.Abs(plusWhole - from) < toDiffAbs) return plusWhole;
        return to;
    }

    internal static float Ease(LeanTweenType type, float k)
    {
        switch (type)
        {
            case LeanTweenType.easeInCirc: return 1 - MathF.Sqrt(Math.Max(0, 1 - k * k));
            case LeanTweenType.easeOutCirc: return MathF.Sqrt(Math.Max(0, 1 - (k - 1) * (k - 1)));
            case LeanTweenType.easeInOutCirc:
                return k < 0.5f
                    ? (1 - MathF.Sqrt(Math.Max(0, 1 - 4 * k * k))) / 2
                    : (MathF.Sqrt(Math.Max(0, 1 - (2 * k - 2) * (2 * k - 2))) + 1) / 2;
            case LeanTweenType.easeOutBounce:
                if (k < 1 / 2.75f) return 7.5625f * k * k;
                if (k < 2 / 2.75f) { k -= 1.5f / 2.75f; return 7.5625f * k * k + 0.75f; }
                if (k < 2.5f / 2.75f) { k -= 2.25f / 2.75f; return 7.5625f * k * k + 0.9375f; }
                k -= 2.625f / 2.75f; return 7.5625f * k * k + 0.984375f;
            case LeanTweenType.easeOutElastic:
                if (k <= 0) return 0;
                if (k >= 1) return 1;
                const float p = 0.3f;
                return MathF.Pow(2, -10 * k) * MathF.Sin((k - p / 4) * (2 * MathF.PI) / p) + 1;
            default: return k;
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr d = Add(gameObject, delayTime);
        d.onComplete = callback;
        return d;
    }

    public static void cancel(GameObject gameObject)
    {
        DropIfRunnerGone();
        foreach (LTDescr d in tweens.ToArray())
            if (d.hasOwner && ReferenceEquals(d.owner, gameObject)) Remove(d);
    }

    // Without an object: whether any tween is running.
    public static bool isTweening(GameObject gameObject = null)
    {
        DropIfRunnerGone();
        foreach (LTDescr d in tweens)
            if (!d.done && (ReferenceEquals(gameObject, null) || ReferenceEquals(d.owner, gameObject))) return true;
        return false;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => MoveLocal(gameObject, 0, to, time);
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => MoveLocal(gameObject, 1, to, time);
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) => MoveLocal(gameObject, 2, to, time);

    static LTDescr MoveLocal(GameObject gameObject, int axis, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Transform t = gameObject.transform;
        float from = 0;
        d.begin = () => from = t.localPosition[axis];
        d.apply = k =>
        {
            Vector3 p = t.localPosition;
            p[axis] = Lerp(from, to, k);
            t.localPosition = p;
        };
        return d;
    }

    // Rotates by add degrees about a local axis (built with Euler: exact for an axis along x, y or z).
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr d = Add(gameObject, time);
        Transform t = gameObject.transform;
        Quaternion from = Quaternion.identity;
        Vector3 unit = axis.normalized;
        d.begin = () => from = t.localRotation;
        d.apply = k => t.localRotation = from * Quaternion.Euler(unit * (add * k));
        return d;
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero, target = to;
        d.begin = () =>
        {
            from = t.localEulerAngles;
            target = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
        };
        d.apply = k => t.localEulerAngles = Lerp(from, target, k);
        return d;
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Transform t = gameObject.transform;
        float from = 0, target = to;
        d.begin = () => { from = t.eulerAngles.z; target = ClosestRot(from, to); };
        d.apply = k => { Vector3 e = t.eulerAngles; e.z = Lerp(from, target, k); t.eulerAngles = e; };
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        d.begin = () => from = t.localScale;
        d.apply = k => t.localScale = Lerp(from, to, k);
        return d;
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time) => ScaleAxis(gameObject, 0, to, time);
    public static LTDescr scaleZ(GameObject gameObject, float to, float time) => ScaleAxis(gameObject, 2, to, time);

    static LTDescr ScaleAxis(GameObject gameObject, int axis, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        Transform t = gameObject.transform;
        float from = 0;
        d.begin = () => from = t.localScale[axis];
        d.apply = k =>
        {
            Vector3 s = t.localScale;
            s[axis] = Lerp(from, to, k);
            t.localScale = s;
        };
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.apply = k => d.onUpdateFloat?.Invoke(Lerp(from, to, k));
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        value(gameObject, from, to, time).setOnUpdate(callOnUpdate);

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.apply = k => d.onUpdateColor?.Invoke(new Color(Lerp(from.r, to.r, k), Lerp(from.g, to.g, k), Lerp(from.b, to.b, k), Lerp(from.a, to.a, k)));
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) =>
        value(gameObject, from, to, time).setOnUpdate(callOnUpdate);

    public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.onUpdateVector = callOnUpdate;
        d.apply = k => d.onUpdateVector?.Invoke(Lerp(from, to, k));
        return d;
    }
}
