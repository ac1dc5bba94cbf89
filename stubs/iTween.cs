// Small working replacement of the iTween tweening plug-in, written from how this app's scripts call it.
//
// Each tween is an iTween component added to the tweened GameObject. The engine drives it through
// Update(), so tweens advance with scaled time (Time.deltaTime) and pause with their object when it
// is deactivated. A finished tween removes itself with Destroy(this) and then delivers its
// "oncomplete" message. Supported: MoveTo (position or path), MoveBy, ScaleTo, RotateTo, RotateBy,
// ColorTo, Stop / StopByName / Pause / Resume, the usual ease curves and loop types.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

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

    /// <summary>Defaults used when a hash does not name them.</summary>
    public static class Defaults
    {
        public static float time = 1f;
        public static float delay = 0f;
        public static EaseType easeType = EaseType.easeOutExpo;
        public static LoopType loopType = LoopType.none;
    }

    // ------------------------------------------------------------------------------------------
    // Per-tween state (visible for inspection, like the plug-in's public fields).
    // ------------------------------------------------------------------------------------------

    /// <summary>"move", "scale", "rotate" or "color".</summary>
    public string type;
    /// <summary>"to" or "by".</summary>
    public string method;
    /// <summary>The "name" given in the hash (used by StopByName).</summary>
    public string _name;
    public float time;
    public float delay;
    public EaseType easeType;
    public LoopType loopType;
    /// <summary>True once the delay is over and the tween is moving its value.</summary>
    public bool isRunning;
    public bool isPaused;

    private enum Kind { MoveTo, MoveBy, ScaleTo, RotateTo, RotateBy, ColorTo }

    private static readonly List<iTween> live = new List<iTween>();

    private Kind kind;
    private Hashtable args;
    private bool configured;
    private bool started;
    private bool disposed;
    private bool reverse;
    private float elapsed;
    private float delayLeft;
    private bool isLocal;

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
    private Vector3[] pathPoints;
    private float[] pathTable;   // cumulative length at each sample
    private Vector3[] pathSamples;
    private float pathLength;

    // ------------------------------------------------------------------------------------------
    // Hash
    // ------------------------------------------------------------------------------------------

    /// <summary>Builds an argument table from name/value pairs; names are lower-cased.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        if (args == null) return h;
        if (args.Length % 2 != 0)
        {
            Debug.Log("iTween.Hash: odd number of arguments; the last one is ignored.");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == null) continue;
            h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return h;
    }

    // ------------------------------------------------------------------------------------------
    // Tween starters
    // ------------------------------------------------------------------------------------------

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        MoveBy(target, Hash("amount", amount, "time", time));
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

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateTo);
    }

    public static void RotateBy(GameObject target, Vector3 amount, float time)
    {
        RotateBy(target, Hash("amount", amount, "time", time));
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateBy);
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        ColorTo(target, Hash("color", color, "time", time));
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Hashtable a = Normalize(args);
        bool includeChildren = GetBool(a, "includechildren", true);
        if (includeChildren && target != null)
        {
            // Children get the same colour tween, without the callbacks (those come once, from
            // the parent's tween).
            Transform t = target.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                Hashtable childArgs = (Hashtable)a.Clone();
                childArgs.Remove("oncomplete");
                childArgs.Remove("onstart");
                childArgs.Remove("onupdate");
                ColorTo(t.GetChild(i).gameObject, childArgs);
            }
        }
        Launch(target, a, Kind.ColorTo);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            Debug.Log("iTween: no target GameObject given for " + kind + ".");
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Configure(kind, Normalize(args));
    }

    private static Hashtable Normalize(Hashtable args)
    {
        Hashtable h = new Hashtable();
        if (args == null) return h;
        foreach (DictionaryEntry e in args)
        {
            if (e.Key == null) continue;
            h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        return h;
    }

    private void Configure(Kind k, Hashtable a)
    {
        kind = k;
        args = a;
        switch (k)
        {
            case Kind.MoveTo: type = "move"; method = "to"; break;
            case Kind.MoveBy: type = "move"; method = "by"; break;
            case Kind.ScaleTo: type = "scale"; method = "to"; break;
            case Kind.RotateTo: type = "rotate"; method = "to"; break;
            case Kind.RotateBy: type = "rotate"; method = "by"; break;
            case Kind.ColorTo: type = "color"; method = "to"; break;
        }
        _name = a["name"] as string;
        time = GetFloat(a, "time", Defaults.time);
        delay = GetFloat(a, "delay", Defaults.delay);
        easeType = GetEase(a["easetype"]);
        loopType = GetLoop(a["looptype"]);
        // MoveTo/RotateTo default to world space, as the plug-in does.
        isLocal = GetBool(a, "islocal", false);
        delayLeft = delay;
        configured = true;
        if (!live.Contains(this)) live.Add(this);
    }

    // ------------------------------------------------------------------------------------------
    // Stop / Pause / Resume
    // ------------------------------------------------------------------------------------------

    /// <summary>Stops every tween in the scene.</summary>
    public static void Stop()
    {
        foreach (iTween t in live.ToArray()) t.Dispose();
    }

    /// <summary>Stops every tween of a type ("move", "scale", "rotate", "color") in the scene.</summary>
    public static void Stop(string type)
    {
        foreach (iTween t in live.ToArray())
        {
            if (t.MatchesType(type)) t.Dispose();
        }
    }

    public static void Stop(GameObject target)
    {
        Stop(target, false);
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (iTween t in TweensOn(target, includechildren)) t.Dispose();
    }

    public static void Stop(GameObject target, string type)
    {
        Stop(target, type, false);
    }

    public static void Stop(GameObject target, string type, bool includechildren)
    {
        foreach (iTween t in TweensOn(target, includechildren))
        {
            if (t.MatchesType(type)) t.Dispose();
        }
    }

    /// <summary>Stops every tween in the scene whose "name" is the given one.</summary>
    public static void StopByName(string name)
    {
        foreach (iTween t in live.ToArray())
        {
            if (t._name != null && t._name == name) t.Dispose();
        }
    }

    public static void StopByName(GameObject target, string name)
    {
        StopByName(target, name, false);
    }

    public static void StopByName(GameObject target, string name, bool includechildren)
    {
        foreach (iTween t in TweensOn(target, includechildren))
        {
            if (t._name != null && t._name == name) t.Dispose();
        }
    }

    public static void Pause()
    {
        foreach (iTween t in live.ToArray()) t.isPaused = true;
    }

    public static void Pause(GameObject target)
    {
        Pause(target, false);
    }

    public static void Pause(GameObject target, bool includechildren)
    {
        foreach (iTween t in TweensOn(target, includechildren)) t.isPaused = true;
    }

    public static void Resume()
    {
        foreach (iTween t in live.ToArray()) t.isPaused = false;
    }

    public static void Resume(GameObject target)
    {
        Resume(target, false);
    }

    public static void Resume(GameObject target, bool includechildren)
    {
        foreach (iTween t in TweensOn(target, includechildren)) t.isPaused = false;
    }

    /// <summary>Number of live tweens on the object.</summary>
    public static int Count(GameObject target)
    {
        return TweensOn(target, false).Count;
    }

    private bool MatchesType(string t)
    {
        if (t == null) return false;
        string s = t.ToLowerInvariant();
        return s == type || s == type + method;
    }

    private static List<iTween> TweensOn(GameObject target, bool includechildren)
    {
        List<iTween> result = new List<iTween>();
        if (target == null) return result;
        Collect(target, includechildren, result);
        return result;
    }

    private static void Collect(GameObject go, bool includechildren, List<iTween> result)
    {
        iTween[] found = go.GetComponents<iTween>();
        if (found != null)
        {
            foreach (iTween t in found)
            {
                if (t != null && !t.disposed) result.Add(t);
            }
        }
        if (includechildren)
        {
            Transform tr = go.transform;
            for (int i = 0; i < tr.childCount; i++) Collect(tr.GetChild(i).gameObject, true, result);
        }
    }

    private void Dispose()
    {
        if (disposed) return;
        disposed = true;
        isRunning = false;
        live.Remove(this);
        Destroy(this);
    }

    private void OnDestroy()
    {
        disposed = true;
        isRunning = false;
        live.Remove(this);
    }

    // ------------------------------------------------------------------------------------------
    // Frame update
    // ------------------------------------------------------------------------------------------

    private void Update()
    {
        if (!configured || disposed || isPaused) return;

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

        if (loopType == LoopType.none || time <= 0f)
        {
            float p = time > 0f ? elapsed / time : 1f;
            if (p >= 1f)
            {
                Complete();
                return;
            }
            Apply(Ease(easeType, p));
            Send("onupdate");
            return;
        }

        if (loopType == LoopType.loop)
        {
            while (elapsed >= time)
            {
                elapsed -= time;
                if (kind == Kind.MoveBy || kind == Kind.RotateBy)
                {
                    // Relative tweens finish this round, then keep going from where they are.
                    Apply(Ease(easeType, 1f));
                    lastEase = 0f;
                }
            }
            Apply(Ease(easeType, elapsed / time));
        }
        else
        {
            while (elapsed >= time)
            {
                elapsed -= time;
                Apply(Ease(easeType, reverse ? 0f : 1f));
                reverse = !reverse;
            }
            float p = elapsed / time;
            Apply(Ease(easeType, reverse ? 1f - p : p));
        }
        Send("onupdate");
    }

    private void Complete()
    {
        ApplyFinal();
        Send("onupdate");
        // Removed before the message goes out, so a tween started from "oncomplete" on the same
        // object is not taken for a running one.
        Dispose();
        Send("oncomplete");
    }

    /// <summary>Takes start values from the object and resolves the target (after the delay).</summary>
    private void Begin()
    {
        started = true;

        // A new tween replaces a running one of the same kind on this object; when the running
        // one has exactly the same arguments the new one is dropped instead.
        iTween[] others = gameObject.GetComponents<iTween>();
        if (others != null)
        {
            foreach (iTween o in others)
            {
                if (o == null || o == this || o.disposed || !o.started || o.kind != kind) continue;
                if (SameArgs(o.args, args))
                {
                    Dispose();
                    return;
                }
                o.Dispose();
            }
        }

        isRunning = true;
        Transform tr = transform;
        float distance = 0f;

        switch (kind)
        {
            case Kind.MoveTo:
            {
                startVec = isLocal ? tr.localPosition : tr.position;
                if (args.Contains("path"))
                {
                    Vector3[] nodes = ToPath(args["path"], isLocal);
                    if (nodes == null || nodes.Length == 0)
                    {
                        Debug.Log("iTween.MoveTo: the path is empty or missing; nothing moves.");
                        noop = true;
                        break;
                    }
                    bool moveToPath = GetBool(args, "movetopath", true);
                    List<Vector3> pts = new List<Vector3>();
                    if (moveToPath) pts.Add(startVec);
                    pts.AddRange(nodes);
                    BuildPath(pts.ToArray());
                    endVec = pathPoints[pathPoints.Length - 1];
                    distance = pathLength;
                }
                else
                {
                    endVec = startVec;
                    object pos = args["position"];
                    if (pos is Transform)
                    {
                        Transform pt = (Transform)pos;
                        endVec = isLocal ? pt.localPosition : pt.position;
                    }
                    else if (pos != null)
                    {
                        endVec = ToVector3(pos, startVec);
                    }
                    endVec = AxisOverride(endVec);
                    distance = Magnitude(endVec - startVec);
                }
                break;
            }
            case Kind.MoveBy:
            {
                Vector3 amount = args.Contains("amount") ? ToVector3(args["amount"], Vector3.zero) : Vector3.zero;
                endVec = AxisOverride(amount);
                lastEase = 0f;
                distance = Magnitude(endVec);
                break;
            }
            case Kind.ScaleTo:
            {
                startVec = tr.localScale;
                endVec = startVec;
                object sc = args["scale"];
                if (sc is Transform) endVec = ((Transform)sc).localScale;
                else if (sc != null) endVec = ToVector3(sc, startVec);
                endVec = AxisOverride(endVec);
                distance = Magnitude(endVec - startVec);
                break;
            }
            case Kind.RotateTo:
            {
                startVec = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 target = startVec;
                object rot = args["rotation"];
                if (rot is Transform)
                {
                    Transform rt = (Transform)rot;
                    target = isLocal ? rt.localEulerAngles : rt.eulerAngles;
                }
                else if (rot != null)
                {
                    target = ToVector3(rot, startVec);
                }
                target = AxisOverride(target);
                endVec = target;
                distance = Magnitude(new Vector3(
                    ShortAngle(startVec.x, endVec.x),
                    ShortAngle(startVec.y, endVec.y),
                    ShortAngle(startVec.z, endVec.z)));
                break;
            }
            case Kind.RotateBy:
            {
                // Amounts are in full turns.
                Vector3 amount = args.Contains("amount") ? ToVector3(args["amount"], Vector3.zero) : Vector3.zero;
                amount = AxisOverride(amount);
                endVec = amount * 360f;
                lastEase = 0f;
                distance = Magnitude(endVec);
                break;
            }
            case Kind.ColorTo:
            {
                FindColorAccess();
                if (getColor == null)
                {
                    noop = true;
                    break;
                }
                startColor = getColor();
                Color target = startColor;
                if (args["color"] is Color) target = (Color)args["color"];
                float f;
                if (TryFloat(args["r"], out f)) target.r = f;
                if (TryFloat(args["g"], out f)) target.g = f;
                if (TryFloat(args["b"], out f)) target.b = f;
                if (TryFloat(args["a"], out f)) target.a = f;
                endColor = target;
                distance = (float)Math.Sqrt(
                    (endColor.r - startColor.r) * (endColor.r - startColor.r) +
                    (endColor.g - startColor.g) * (endColor.g - startColor.g) +
                    (endColor.b - startColor.b) * (endColor.b - startColor.b) +
                    (endColor.a - startColor.a) * (endColor.a - startColor.a));
                break;
            }
        }

        float speed;
        if (TryFloat(args["speed"], out speed) && speed > 0f)
        {
            time = distance / speed;
        }

        Send("onstart");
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
            {
                Vector3 p = pathPoints != null ? PathPoint(e) : Lerp(startVec, endVec, e);
                if (isLocal) tr.localPosition = p; else tr.position = p;
                break;
            }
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
            {
                Vector3 r = new Vector3(
                    startVec.x + ShortAngle(startVec.x, endVec.x) * e,
                    startVec.y + ShortAngle(startVec.y, endVec.y) * e,
                    startVec.z + ShortAngle(startVec.z, endVec.z) * e);
                if (isLocal) tr.localEulerAngles = r; else tr.eulerAngles = r;
                break;
            }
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
                if (isLocal) tr.localPosition = endVec; else tr.position = endVec;
                break;
            case Kind.ScaleTo:
                tr.localScale = endVec;
                break;
            case Kind.RotateTo:
                if (isLocal) tr.localEulerAngles = endVec; else tr.eulerAngles = endVec;
                break;
            case Kind.ColorTo:
                setColor(endColor);
                break;
        }
    }

    // ------------------------------------------------------------------------------------------
    // Callbacks
    // ------------------------------------------------------------------------------------------

    private void Send(string callback)
    {
        object handler = args[callback];
        if (handler == null) return;
        object param = args[callback + "params"];

        if (handler is Action<object>)
        {
            ((Action<object>)handler)(param);
            return;
        }
        if (handler is Action)
        {
            ((Action)handler)();
            return;
        }

        string methodName = handler as string;
        if (string.IsNullOrEmpty(methodName)) return;

        GameObject receiver = args[callback + "target"] as GameObject;
        if (receiver == null)
        {
            if (args.Contains(callback + "target") && args[callback + "target"] != null) return; // target was destroyed
            receiver = gameObject;
        }
        if (receiver == null) return;

        if (param != null)
            receiver.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
        else
            receiver.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }

    // ------------------------------------------------------------------------------------------
    // Colour access
    // ------------------------------------------------------------------------------------------

    private void FindColorAccess()
    {
        GameObject go = gameObject;

        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            getColor = () => sprite.color;
            setColor = c => sprite.color = c;
            return;
        }

        Renderer rend = go.GetComponent<Renderer>();
        if (rend != null && rend.material != null)
        {
            getColor = () => rend.material.color;
            setColor = c => rend.material.color = c;
            return;
        }

        // UI graphics (Image, Text, TextMeshPro...) and anything else with a Color "color" property.
        Component[] comps = go.GetComponents<Component>();
        if (comps != null)
        {
            foreach (Component comp in comps)
            {
                if (comp == null || comp is Transform || comp is iTween) continue;
                PropertyInfo prop = comp.GetType().GetProperty("color", BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.PropertyType == typeof(Color) && prop.CanRead && prop.CanWrite)
                {
                    Component c0 = comp;
                    getColor = () => (Color)prop.GetValue(c0, null);
                    setColor = c => prop.SetValue(c0, c, null);
                    return;
                }
                FieldInfo field = comp.GetType().GetField("color", BindingFlags.Public | BindingFlags.Instance);
                if (field != null && field.FieldType == typeof(Color))
                {
                    Component c0 = comp;
                    getColor = () => (Color)field.GetValue(c0);
                    setColor = c => field.SetValue(c0, c);
                    return;
                }
            }
        }
    }

    // ------------------------------------------------------------------------------------------
    // Path
    // ------------------------------------------------------------------------------------------

    private static Vector3[] ToPath(object value, bool local)
    {
        if (value is Vector3[]) return (Vector3[])value;
        if (value is List<Vector3>) return ((List<Vector3>)value).ToArray();
        if (value is Transform[])
        {
            Transform[] ts = (Transform[])value;
            Vector3[] r = new Vector3[ts.Length];
            for (int i = 0; i < ts.Length; i++) r[i] = local ? ts[i].localPosition : ts[i].position;
            return r;
        }
        return null;
    }

    private const int SamplesPerSegment = 24;

    private void BuildPath(Vector3[] pts)
    {
        pathPoints = pts;
        int n = pts.Length;
        if (n == 1)
        {
            pathSamples = new Vector3[] { pts[0] };
            pathTable = new float[] { 0f };
            pathLength = 0f;
            return;
        }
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
        if (pathSamples.Length == 1 || pathLength <= 0f) return pathPoints[pathPoints.Length - 1];
        if (f <= 0f) return pathSamples[0];
        if (f >= 1f) return pathSamples[pathSamples.Length - 1];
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
        f = 0f;
        if (o == null) return false;
        if (o is float) { f = (float)o; return true; }
        if (o is double || o is int || o is long || o is short || o is byte || o is uint ||
            o is ulong || o is ushort || o is sbyte || o is decimal)
        {
            f = Convert.ToSingle(o);
            return true;
        }
        if (o is string)
        {
            return float.TryParse((string)o, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out f);
        }
        return false;
    }

    private static float GetFloat(Hashtable a, string key, float fallback)
    {
        float f;
        return TryFloat(a[key], out f) ? f : fallback;
    }

    private static bool GetBool(Hashtable a, string key, bool fallback)
    {
        object o = a[key];
        if (o is bool) return (bool)o;
        if (o is string)
        {
            bool b;
            if (bool.TryParse((string)o, out b)) return b;
        }
        return fallback;
    }

    private static Vector3 ToVector3(object o, Vector3 fallback)
    {
        if (o is Vector3) return (Vector3)o;
        if (o is Vector2)
        {
            Vector2 v = (Vector2)o;
            return new Vector3(v.x, v.y, 0f);
        }
        if (o is Transform) return ((Transform)o).position;
        return fallback;
    }

    private static EaseType GetEase(object o)
    {
        if (o is EaseType) return (EaseType)o;
        if (o is string)
        {
            EaseType e;
            if (Enum.TryParse((string)o, true, out e)) return e;
            Debug.Log("iTween: unknown ease type '" + o + "'; using " + Defaults.easeType + ".");
        }
        if (o is int) return (EaseType)(int)o;
        return Defaults.easeType;
    }

    private static LoopType GetLoop(object o)
    {
        if (o is LoopType) return (LoopType)o;
        if (o is string)
        {
            LoopType l;
            if (Enum.TryParse((string)o, true, out l)) return l;
        }
        if (o is int) return (LoopType)(int)o;
        return Defaults.loopType;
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

    public static float Ease(EaseType ease, float t)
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
