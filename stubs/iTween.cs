// Small working replacement of the iTween tweening plug-in, written from how this app's scripts call it.
//
// Each tween is an iTween component added to the tweened GameObject. The engine drives it through
// Update(), so tweens advance with scaled time (Time.deltaTime) and pause with their object when it
// is deactivated. Supported: MoveTo (position or path), MoveBy, ScaleTo, RotateTo, RotateBy,
// ColorTo, and Stop / StopByName / Pause / Resume on one object. Tweens run once: the callers only
// ever pass LoopType.none.

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each starter adds one component that reads its hash at launch, then, once the delay has run out,
/// takes its start values, settles conflicts with other tweens of its kind, eases the value each
/// frame and disposes itself before sending the completion message. iTween also honours the
/// looptype, ignoretimescale and islocal options and an onstart callback; this stub reads none of
/// them, so every tween runs once, on scaled time, and MoveTo always sets the world position.
/// </summary>
public class iTween : MonoBehaviour
{
    // ------------------------------------------------------------------------------------------
    // Public enums (names and order follow the plug-in's public API).
    // ------------------------------------------------------------------------------------------

    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        punch
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    // Used when a hash does not name them.
    private const float DefaultTime = 1f;
    private const EaseType DefaultEase = EaseType.easeOutExpo;

    private enum Kind { MoveTo, MoveBy, ScaleTo, RotateTo, RotateBy, ColorTo }

    private Kind kind;
    private Hashtable args;
    private string tweenName;
    private float time;
    private EaseType easeType;
    private bool isPaused;
    private bool started;
    private bool disposed;
    private float elapsed;
    private float delayLeft;

    // Captured at start.
    private Vector3 startVec;
    private Vector3 endVec;
    private float lastEase;
    private Color startColor;
    private Color endColor;
    private Func<Color> getColor;
    private Action<Color> setColor;
    private bool noop;

    // Path movement (arc-length parameterised Catmull-Rom curve through the nodes).
    private float[] pathTable;   // cumulative length at each sample
    private Vector3[] pathSamples;
    private float pathLength;

    // ------------------------------------------------------------------------------------------
    // Hash and tween starters
    // ------------------------------------------------------------------------------------------

    /// <summary>Builds an argument table from name/value pairs; names are lower-cased.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        if (args == null) return h;
        // An odd trailing name is dropped here without a message, while iTween's Hash logs an
        // error for an odd number of arguments and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == null) continue;
            h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveBy);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleTo);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateTo);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateBy);
    }

    /// <summary>Tweens the object's own colour only (the one caller passes includechildren false).</summary>
    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ColorTo);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            Debug.Log("iTween: no target GameObject given for " + kind + ".");
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.tweenName = args["name"] as string;
        tween.time = GetFloat(args, "time", DefaultTime);
        tween.delayLeft = GetFloat(args, "delay", 0f);
        tween.easeType = GetEase(args["easetype"]);
    }

    // ------------------------------------------------------------------------------------------
    // Stop / Pause / Resume
    // ------------------------------------------------------------------------------------------

    public static void Stop(GameObject target)
    {
        foreach (iTween t in TweensOn(target)) t.Dispose();
    }

    /// <summary>Stops the object's tweens whose "name" is the given one.</summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in TweensOn(target))
        {
            if (t.tweenName != null && t.tweenName == name) t.Dispose();
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween t in TweensOn(target)) t.isPaused = true;
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween t in TweensOn(target)) t.isPaused = false;
    }

    private static List<iTween> TweensOn(GameObject target)
    {
        List<iTween> result = new List<iTween>();
        if (target == null) return result;
        foreach (iTween t in target.GetComponents<iTween>())
        {
            // Destroy is deferred to the end of the frame; a stopped tween is skipped until then.
            if (!t.disposed) result.Add(t);
        }
        return result;
    }

    private void Dispose()
    {
        if (disposed) return;
        disposed = true;
        Destroy(this);
    }

    // ------------------------------------------------------------------------------------------
    // Frame update
    // ------------------------------------------------------------------------------------------

    private void Update()
    {
        if (disposed || isPaused) return;

        float dt = Time.deltaTime;
        if (!started)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            Begin();
            if (disposed) return;
        }

        elapsed += dt;
        float p = time > 0f ? elapsed / time : 1f;
        if (p >= 1f)
        {
            Complete();
            return;
        }
        Apply(Ease(easeType, p));
        // The onupdate message goes out with no parameter here, while iTween passes the hash's
        // onupdateparams value with it.
        Send("onupdate", null);
    }

    private void Complete()
    {
        ApplyFinal();
        Send("onupdate", null);
        // Removed before the message goes out, so a tween started from "oncomplete" on the same
        // object is not taken for a running one.
        Dispose();
        Send("oncomplete", args["oncompleteparams"]);
    }

    /// <summary>Takes start values from the object and resolves the target (after the delay).</summary>
    private void Begin()
    {
        started = true;

        // A new tween replaces a running one of the same kind on this object; when the running
        // one has exactly the same arguments the new one is dropped instead.
        foreach (iTween o in gameObject.GetComponents<iTween>())
        {
            if (o == this || o.disposed || !o.started || o.kind != kind) continue;
            if (SameArgs(o.args, args))
            {
                Dispose();
                return;
            }
            o.Dispose();
        }

        Transform tr = transform;
        switch (kind)
        {
            case Kind.MoveTo:
            {
                startVec = tr.position;
                float distance = 0f;
                if (args.Contains("path"))
                {
                    // Only a Vector3 array is read here. A Transform array, which iTween also
                    // accepts as a path, gives null, so the object stays where it is and a line is
                    // logged.
                    Vector3[] nodes = args["path"] as Vector3[];
                    if (nodes == null || nodes.Length == 0)
                    {
                        Debug.Log("iTween.MoveTo: the path is empty or missing; nothing moves.");
                        noop = true;
                    }
                    else
                    {
                        // The path starts from where the object is.
                        Vector3[] pts = new Vector3[nodes.Length + 1];
                        pts[0] = startVec;
                        nodes.CopyTo(pts, 1);
                        BuildPath(pts);
                        endVec = pts[pts.Length - 1];
                        distance = pathLength;
                    }
                }
                else
                {
                    object pos = args["position"];
                    endVec = pos is Transform ? ((Transform)pos).position : ToVector3(pos, startVec);
                    endVec = AxisOverride(endVec);
                    distance = Magnitude(endVec - startVec);
                }
                float speed;
                if (TryFloat(args["speed"], out speed) && speed > 0f) time = distance / speed;
                break;
            }
            case Kind.MoveBy:
                endVec = AxisOverride(ToVector3(args["amount"], Vector3.zero));
                break;
            case Kind.ScaleTo:
                startVec = tr.localScale;
                // A Transform given as "scale" (or as "rotation" for RotateTo below) is not read
                // here and falls back to the current value, so nothing changes, while iTween takes
                // that Transform's scale or rotation as the target.
                endVec = AxisOverride(ToVector3(args["scale"], startVec));
                break;
            case Kind.RotateTo:
                startVec = tr.eulerAngles;
                endVec = AxisOverride(ToVector3(args["rotation"], startVec));
                break;
            case Kind.RotateBy:
                // Amounts are in full turns.
                endVec = AxisOverride(ToVector3(args["amount"], Vector3.zero)) * 360f;
                break;
            case Kind.ColorTo:
            {
                FindColorAccess();
                if (getColor == null)
                {
                    noop = true;
                    break;
                }
                startColor = getColor();
                endColor = startColor;
                float a;
                // Only "a" changes the target colour here. iTween also reads "color", "r", "g" and
                // "b", which this stub ignores, so a ColorTo that passes them tweens alpha at
                // most.
                if (TryFloat(args["a"], out a)) endColor.a = a;
                break;
            }
        }
    }

    private Vector3 AxisOverride(Vector3 v)
    {
        float f;
        if (TryFloat(args["x"], out f)) v.x = f;
        if (TryFloat(args["y"], out f)) v.y = f;
        if (TryFloat(args["z"], out f)) v.z = f;
        return v;
    }

    /// <summary>Sets the tweened value for an eased fraction e (0 = start, 1 = target).</summary>
    private void Apply(float e)
    {
        if (noop) return;
        Transform tr = transform;
        switch (kind)
        {
            case Kind.MoveTo:
                tr.position = pathSamples != null ? PathPoint(e) : Lerp(startVec, endVec, e);
                break;
            case Kind.MoveBy:
            {
                // Relative step in the object's own space, like Translate(delta, Space.Self).
                Vector3 step = endVec * (e - lastEase);
                lastEase = e;
                tr.position = tr.position + tr.rotation * step;
                break;
            }
            case Kind.ScaleTo:
                tr.localScale = Lerp(startVec, endVec, e);
                break;
            case Kind.RotateTo:
                tr.eulerAngles = new Vector3(
                    startVec.x + ShortAngle(startVec.x, endVec.x) * e,
                    startVec.y + ShortAngle(startVec.y, endVec.y) * e,
                    startVec.z + ShortAngle(startVec.z, endVec.z) * e);
                break;
            case Kind.RotateBy:
            {
                // Relative turn in the object's own space, like Rotate(delta, Space.Self).
                Vector3 step = endVec * (e - lastEase);
                lastEase = e;
                tr.localRotation = tr.localRotation * Quaternion.Euler(step.x, step.y, step.z);
                break;
            }
            case Kind.ColorTo:
                setColor(new Color(
                    startColor.r + (endColor.r - startColor.r) * e,
                    startColor.g + (endColor.g - startColor.g) * e,
                    startColor.b + (endColor.b - startColor.b) * e,
                    startColor.a + (endColor.a - startColor.a) * e));
                break;
        }
    }

    /// <summary>Puts the value exactly on the target (or, for punch, back at the start).</summary>
    private void ApplyFinal()
    {
        if (noop) return;
        if (easeType == EaseType.punch || kind == Kind.MoveBy || kind == Kind.RotateBy)
        {
            Apply(Ease(easeType, 1f));
            return;
        }
        Transform tr = transform;
        switch (kind)
        {
            case Kind.MoveTo:
                tr.position = endVec;
                break;
            case Kind.ScaleTo:
                tr.localScale = endVec;
                break;
            case Kind.RotateTo:
                tr.eulerAngles = endVec;
                break;
            case Kind.ColorTo:
                setColor(endColor);
                break;
        }
    }

    // ------------------------------------------------------------------------------------------
    // Callbacks and colour access
    // ------------------------------------------------------------------------------------------

    /// <summary>Sends the method named by "oncomplete" or "onupdate" to its target (default: this object).</summary>
    private void Send(string callback, object param)
    {
        string methodName = args[callback] as string;
        if (string.IsNullOrEmpty(methodName)) return;

        object target = args[callback + "target"];
        GameObject receiver = target == null ? gameObject : target as GameObject;
        if (receiver == null) return; // the target was destroyed

        if (param != null)
            receiver.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
        else
            receiver.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }

    private void FindColorAccess()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            getColor = () => sprite.color;
            setColor = c => sprite.color = c;
            return;
        }

        Renderer rend = GetComponent<Renderer>();
        if (rend != null && rend.material != null)
        {
            getColor = () => rend.material.color;
            setColor = c => rend.material.color = c;
        }
    }

    // ------------------------------------------------------------------------------------------
    // Path
    // ------------------------------------------------------------------------------------------

    private const int SamplesPerSegment = 24;

    /// <summary>Samples the curve through pts (at least two points).</summary>
    private void BuildPath(Vector3[] pts)
    {
        int n = pts.Length;
        int segments = n - 1;
        int count = segments * SamplesPerSegment + 1;
        pathSamples = new Vector3[count];
        pathTable = new float[count];
        int k = 0;
        for (int s = 0; s < segments; s++)
        {
            for (int j = 0; j < SamplesPerSegment; j++)
            {
                pathSamples[k++] = CurvePoint(pts, s, j / (float)SamplesPerSegment);
            }
        }
        pathSamples[k] = pts[n - 1];
        float total = 0f;
        pathTable[0] = 0f;
        for (int i = 1; i < count; i++)
        {
            total += Magnitude(pathSamples[i] - pathSamples[i - 1]);
            pathTable[i] = total;
        }
        pathLength = total;
    }

    /// <summary>Catmull-Rom point on segment s (between pts[s] and pts[s+1]) at u in [0,1].</summary>
    private static Vector3 CurvePoint(Vector3[] pts, int s, float u)
    {
        int n = pts.Length;
        Vector3 p1 = pts[s];
        Vector3 p2 = pts[s + 1];
        Vector3 p0 = s > 0 ? pts[s - 1] : p1 + (p1 - p2);
        Vector3 p3 = s + 2 < n ? pts[s + 2] : p2 + (p2 - p1);
        float u2 = u * u;
        float u3 = u2 * u;
        return 0.5f * (
            (2f * p1) +
            (p2 - p0) * u +
            (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 +
            (3f * p1 - p0 - 3f * p2 + p3) * u3);
    }

    /// <summary>Point at fraction f of the path's length.</summary>
    private Vector3 PathPoint(float f)
    {
        if (pathLength <= 0f || f >= 1f) return pathSamples[pathSamples.Length - 1];
        if (f <= 0f) return pathSamples[0];
        float d = f * pathLength;
        int lo = 0, hi = pathTable.Length - 1;
        while (hi - lo > 1)
        {
            int mid = (lo + hi) / 2;
            if (pathTable[mid] <= d) lo = mid; else hi = mid;
        }
        float segLen = pathTable[hi] - pathTable[lo];
        float t = segLen > 0f ? (d - pathTable[lo]) / segLen : 0f;
        return Lerp(pathSamples[lo], pathSamples[hi], t);
    }

    // ------------------------------------------------------------------------------------------
    // Argument helpers
    // ------------------------------------------------------------------------------------------

    private static bool TryFloat(object o, out float f)
    {
        if (o is float) { f = (float)o; return true; }
        if (o is int) { f = (int)o; return true; }
        f = 0f;
        return false;
    }

    private static float GetFloat(Hashtable a, string key, float fallback)
    {
        float f;
        return TryFloat(a[key], out f) ? f : fallback;
    }

    private static Vector3 ToVector3(object o, Vector3 fallback)
    {
        return o is Vector3 ? (Vector3)o : fallback;
    }

    /// <summary>An EaseType, or its name as a string (any case).</summary>
    private static EaseType GetEase(object o)
    {
        if (o is EaseType) return (EaseType)o;
        EaseType e;
        if (o is string && Enum.TryParse((string)o, true, out e)) return e;
        return DefaultEase;
    }

    private static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a == null || b == null || a.Count != b.Count) return false;
        foreach (DictionaryEntry e in a)
        {
            if (!b.Contains(e.Key)) return false;
            object x = e.Value;
            object y = b[e.Key];
            if (x == null && y == null) continue;
            if (x == null || y == null) return false;
            if (!x.Equals(y)) return false;
        }
        return true;
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    private static float Magnitude(Vector3 v)
    {
        return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
    }

    /// <summary>Signed shortest turn from angle a to angle b, in (-180, 180].</summary>
    private static float ShortAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        else if (d <= -180f) d += 360f;
        return d;
    }

    // ------------------------------------------------------------------------------------------
    // Easing (Penner-style curves on t in [0,1], returning 0 at 0 and 1 at 1)
    // ------------------------------------------------------------------------------------------

    private const float PI = (float)Math.PI;

    private static float Ease(EaseType ease, float t)
    {
        if (ease == EaseType.punch)
        {
            if (t <= 0f || t >= 1f) return 0f;
            return Punch(t);
        }
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        switch (ease)
        {
            case EaseType.linear: return t;

            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);

            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case EaseType.easeInOutCubic:
                if (t < 0.5f) return 4f * t * t * t;
                { float u = 2f * t - 2f; return 0.5f * u * u * u + 1f; }

            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
            case EaseType.easeInOutQuart:
                if (t < 0.5f) return 8f * t * t * t * t;
                { float u = t - 1f; return 1f - 8f * u * u * u * u; }

            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
            case EaseType.easeInOutQuint:
                if (t < 0.5f) return 16f * t * t * t * t * t;
                { float u = 2f * t - 2f; return 0.5f * u * u * u * u * u + 1f; }

            case EaseType.easeInSine: return 1f - (float)Math.Cos(t * PI / 2f);
            case EaseType.easeOutSine: return (float)Math.Sin(t * PI / 2f);
            case EaseType.easeInOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1f);

            case EaseType.easeInExpo: return (float)Math.Pow(2.0, 10.0 * (t - 1.0));
            case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2.0, -10.0 * t);
            case EaseType.easeInOutExpo:
                if (t < 0.5f) return 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0);
                return 1f - 0.5f * (float)Math.Pow(2.0, -20.0 * t + 10.0);

            case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: { float u = t - 1f; return (float)Math.Sqrt(1f - u * u); }
            case EaseType.easeInOutCirc:
                if (t < 0.5f) return 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t));
                { float u = 2f * t - 2f; return 0.5f * ((float)Math.Sqrt(1f - u * u) + 1f); }

            case EaseType.easeInBack:
            {
                const float s = 1.70158f;
                return t * t * ((s + 1f) * t - s);
            }
            case EaseType.easeOutBack:
            {
                const float s = 1.70158f;
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            }
            case EaseType.easeInOutBack:
            {
                const float s = 1.70158f * 1.525f;
                float u = 2f * t;
                if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                u -= 2f;
                return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
            }

            case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
            case EaseType.easeOutBounce: return BounceOut(t);
            case EaseType.easeInOutBounce:
                if (t < 0.5f) return 0.5f * (1f - BounceOut(1f - 2f * t));
                return 0.5f * BounceOut(2f * t - 1f) + 0.5f;

            case EaseType.easeInElastic:
            {
                const float p = 0.3f;
                const float s = p / 4f;
                float u = t - 1f;
                return -(float)(Math.Pow(2.0, 10.0 * u) * Math.Sin((u - s) * 2.0 * Math.PI / p));
            }
            case EaseType.easeOutElastic:
            {
                const float p = 0.3f;
                const float s = p / 4f;
                return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t - s) * 2.0 * Math.PI / p)) + 1f;
            }
            case EaseType.easeInOutElastic:
            {
                const float p = 0.3f * 1.5f;
                const float s = p / 4f;
                float u = 2f * t - 1f;
                if (u < 0f)
                    return -0.5f * (float)(Math.Pow(2.0, 10.0 * u) * Math.Sin((u - s) * 2.0 * Math.PI / p));
                return 0.5f * (float)(Math.Pow(2.0, -10.0 * u) * Math.Sin((u - s) * 2.0 * Math.PI / p)) + 1f;
            }

            case EaseType.spring:
                // Overshoots and settles: a cosine wave decaying towards 1 (exactly 1 at t = 1).
                return 1f - (float)(Math.Cos(t * Math.PI * 4.5) * Math.Exp(-6.0 * t));
        }
        return t;
    }

    private static float BounceOut(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }

    /// <summary>A quick push out to the full amount that shakes back to zero.</summary>
    private static float Punch(float t)
    {
        const float rise = 0.15f;
        if (t < rise) return (float)Math.Sin(t / rise * Math.PI / 2.0);
        float u = (t - rise) / (1f - rise);
        return (float)(Math.Cos(u * Math.PI * 3.0) * Math.Exp(-4.0 * u) * (1.0 - u));
    }
}
