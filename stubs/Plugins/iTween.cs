// Stand-in for the iTween tweening library: a tween is a component that moves, scales or rotates
// its object (or counts a value) over the frames, then sets the exact end value and sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { linear, easeInOutQuad, easeOutBounce, easeInBack }

    enum Kind { Move, Scale, Rotate, Value }

    Kind kind;
    Hashtable args;
    float time, delay, elapsed;
    /// <summary>
    /// Without an easetype a tween is linear here, whereas real iTween defaults to easeOutExpo.
    /// </summary>
    EaseType ease = EaseType.linear;
    bool local, started, stopped;
    Vector3 from, to, end;

    public static Hashtable Hash(params object[] args) {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
            h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

    public static int Count(GameObject target) {
        int n = 0;
        foreach (iTween t in target.GetComponents<iTween>())
            if (!t.stopped) n++;
        return n;
    }

    public static void Stop(GameObject target) {
        foreach (iTween t in target.GetComponents<iTween>())
            t.Halt();
    }

    // A new tween replaces a running one of the same kind on the object, as the last call wins.
    static void Launch(GameObject target, Kind kind, Hashtable args) {
        foreach (iTween t in target.GetComponents<iTween>())
            if (t.kind == kind) t.Halt();
        Hashtable h = Hash();
        foreach (DictionaryEntry e in args)
            h[e.Key] = e.Value;
        iTween tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = h;
        tw.time = h.ContainsKey("time") ? Convert.ToSingle(h["time"]) : 1f;
        tw.delay = h.ContainsKey("delay") ? Convert.ToSingle(h["delay"]) : 0f;
        tw.local = h.ContainsKey("islocal") && Convert.ToBoolean(h["islocal"]);
        object type = h["easetype"];
        if (type != null) tw.ease = type is EaseType ? (EaseType)type : (EaseType)Enum.Parse(typeof(EaseType), type.ToString(), true);
    }

    void Halt() {
        stopped = true;
        Destroy(this);
    }

    // Start values are read when the tween begins (after its delay), so a parent set meanwhile counts.
    void Begin() {
        switch (kind) {
            case Kind.Move:
                from = local ? transform.localPosition : transform.position;
                end = Target("position", from, t => local ? t.localPosition : t.position);
                break;
            case Kind.Scale:
                from = transform.localScale;
                end = Target("scale", from, t => t.localScale);
                break;
            case Kind.Rotate:
                from = local ? transform.localEulerAngles : transform.eulerAngles;
                end = Target("rotation", from, t => local ? t.localEulerAngles : t.eulerAngles);
                break;
            default:
                // Only numeric from and to values work here, and anything else makes Convert
                // throw. Real iTween's ValueTo also accepts vectors, colours and rects.
                from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
                end = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
                break;
        }
        to = end;
        if (kind == Kind.Rotate) {
            to.x = from.x + Turn(end.x - from.x);
            to.y = from.y + Turn(end.y - from.y);
            to.z = from.z + Turn(end.z - from.z);
        }
    }

    Vector3 Target(string key, Vector3 current, Func<Transform, Vector3> of) {
        object o = args[key];
        Vector3 v = o is Transform ? of((Transform)o) : o is Vector3 ? (Vector3)o : current;
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    static float Turn(float d) {
        d %= 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    void Update() {
        if (stopped) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) {
            Begin();
            started = true;
        }
        float p = time <= 0f ? 1f : (elapsed - delay) / time;
        if (p >= 1f) {
            Set(end);
            Halt();
            Complete();
        } else {
            Set(from + (to - from) * Ease(p));
        }
    }

    void Set(Vector3 v) {
        switch (kind) {
            case Kind.Move:
                if (local) transform.localPosition = v; else transform.position = v;
                break;
            case Kind.Scale:
                transform.localScale = v;
                break;
            case Kind.Rotate:
                if (local) transform.localEulerAngles = v; else transform.eulerAngles = v;
                break;
            default:
                Send("onupdate", v.x);
                break;
        }
    }

    void Complete() {
        Send("oncomplete", args["oncompleteparams"]);
    }

    void Send(string key, object value) {
        string method = args[key] as string;
        if (method == null) return;
        GameObject target = args.ContainsKey(key + "target") ? args[key + "target"] as GameObject : gameObject;
        if (target != null)
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float t) {
        switch (ease) {
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInBack:
                return t * t * (2.70158f * t - 1.70158f);
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}
