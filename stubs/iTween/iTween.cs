// Stand-in for iTween: each tween is a component on the object it moves, advanced on Time.deltaTime (a time scale of 0
// holds it) after its "delay", for its "time", with its "easetype"; "onupdate" and "oncomplete" are sent by name to
// their targets (or the tweened object) with their params. Also paths through points (Catmull-Rom), Pause and Resume.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutSine, easeOutQuart, easeOutExpo }

    string type;
    Hashtable args;
    float time, delay, elapsed, valueFrom, valueTo;
    EaseType ease;
    bool local, begun;
    Vector3 from, to, moved;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        // An odd count of arguments drops the last one in this stub, whereas iTween logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
    public static void Pause() { foreach (iTween t in FindObjectsOfType<iTween>()) t.enabled = false; }
    public static void Resume() { foreach (iTween t in FindObjectsOfType<iTween>()) t.enabled = true; }

    // A new tween of a kind replaces the one of that kind already running on the object.
    static void Launch(GameObject target, string type, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.type == type) { old.enabled = false; Destroy(old); }
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.args = args;
        // Keys that neither Launch, Begin nor Update reads, such as "speed", "looptype" or
        // "orienttopath", have no effect in this stub, unlike in iTween.
        t.time = Number(args, "time", 1f);
        t.delay = Number(args, "delay", 0f);
        t.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
        t.local = args["islocal"] is bool b && b;
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args[key] == null ? otherwise : System.Convert.ToSingle(args[key]);
    }

    Vector3 Position { get { return local ? transform.localPosition : transform.position; } set { if (local) transform.localPosition = value; else transform.position = value; } }

    void Begin()
    {
        begun = true;
        from = type == "moveby" ? Vector3.zero : Position;
        Vector3 given = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
        if (type == "move") to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
        else to = given;
        valueFrom = Number(args, "from", 0f);
        valueTo = Number(args, "to", 0f);
    }

    void Update()
    {
        if (elapsed == 0f && delay > 0f) { delay -= Time.deltaTime; return; }
        if (!begun) Begin();
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f, e = Ease(p);
        object update = args["onupdateparams"];
        if (type == "move") Position = Vector3.LerpUnclamped(from, to, e);
        else if (type == "moveby") { transform.Translate(to * e - moved, Space.Self); moved = to * e; }
        else if (type == "shake")
            Position = p < 1f ? from + Vector3.Scale(to, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * (1f - p) : from;
        else update = Mathf.LerpUnclamped(valueFrom, valueTo, e);
        Send("onupdate", update);
        if (p < 1f) return;
        enabled = false;
        Destroy(this);
        Send("oncomplete", args["oncompleteparams"]);
    }

    void Send(string callback, object param)
    {
        if (!(args[callback] is string method)) return;
        GameObject target = args[callback + "target"] as GameObject;
        (target != null ? target : gameObject).SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI * 0.5f);
            case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - p, 4f);
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            default: return p;
        }
    }

    public static void PutOnPath(GameObject target, Transform[] path, float percent) { target.transform.position = PointOnPath(path, percent); }

    /// <summary>
    /// A path whose first and last points coincide is not closed into a loop in this stub, as
    /// iTween's PointOnPath does.
    /// </summary>
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        int n = path.Length;
        if (n == 1) return path[0].position;
        Vector3 P(int i) => i < 0 ? 2f * path[0].position - path[1].position : i >= n ? 2f * path[n - 1].position - path[n - 2].position : path[i].position;
        int sections = n - 1, i0 = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
        float u = percent * sections - i0;
        Vector3 a = P(i0 - 1), b = P(i0), c = P(i0 + 1), d = P(i0 + 2);
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    // A gizmo: drawn only in the editor.
    public static void DrawPath(Transform[] path) { }
}
