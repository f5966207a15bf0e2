// Stand-in for iTween (Pixelplacement): MoveTo/ValueTo/Stop as a component on the moved object, ticking in Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeOutExpo }
    public enum LoopType { none, loop, pingPong }

    Hashtable args;
    string kind;
    float time = 1f, delay, elapsed;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop = LoopType.none;
    bool begun, stopped, local;
    Vector3 from, to;

    /// <summary>
    /// With an odd number of arguments, this stub drops the last key and still returns a table,
    /// whereas iTween logs an error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Only time, delay, easetype, looptype, islocal, position, x, y, z and the callback keys are
    /// read here; other iTween options such as speed or ignoretimescale have no effect in this
    /// stub.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    // Keys are case-insensitive and numbers become floats, as iTween's CleanArgs does.
    static void Launch(GameObject target, Hashtable raw, string kind)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in raw)
            a[e.Key.ToString().ToLower()] = e.Value is int || e.Value is double ? Convert.ToSingle(e.Value) : e.Value;
        iTween t = target.AddComponent<iTween>();
        t.args = a; t.kind = kind;
        if (a.Contains("time")) t.time = (float)a["time"];
        if (a.Contains("delay")) t.delay = (float)a["delay"];
        if (a.Contains("easetype")) t.ease = Named<EaseType>(a["easetype"]);
        if (a.Contains("looptype")) t.loop = Named<LoopType>(a["looptype"]);
        t.local = a.Contains("islocal") && (bool)a["islocal"];
    }

    // An enum argument, given as the value or by its name (any case).
    static T Named<T>(object v) where T : struct, Enum { return v is T e ? e : (T)Enum.Parse(typeof(T), v.ToString(), true); }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun) Begin();
        float p = time > 0 ? (elapsed - delay) / time : 1;
        bool end = loop == LoopType.none && p >= 1;
        if (end) p = 1;
        else if (loop == LoopType.loop) p -= (float)Math.Floor(p);
        else if (loop == LoopType.pingPong) { int n = (int)p; p -= n; if (n % 2 == 1) p = 1 - p; }
        float k = Ease(p);
        Vector3 v = from + (to - from) * k;
        if (kind == "move") { if (local) transform.localPosition = v; else transform.position = v; }
        else args["onupdateparams"] = v.x;
        Call("onupdate");
        if (end) { Call("oncomplete"); Dispose(); }
    }

    // Targets are taken when the tween starts, after its delay.
    void Begin()
    {
        begun = true;
        if (kind == "value") { from = new Vector3((float)args["from"], 0, 0); to = new Vector3((float)args["to"], 0, 0); }
        else
        {
            from = to = local ? transform.localPosition : transform.position;
            if (args.Contains("position")) to = args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"];
            if (args.Contains("x")) to.x = (float)args["x"];
            if (args.Contains("y")) to.y = (float)args["y"];
            if (args.Contains("z")) to.z = (float)args["z"];
        }
        Call("onstart");
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            default: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
        }
    }

    void Dispose() { stopped = true; Destroy(this); }

    // Unity's SendMessage of the callback named in args, with its params, to its target object (this one by default).
    void Call(string cb)
    {
        string name = args[cb] as string;
        if (name != null) Engine.Send(args[cb + "target"] as GameObject ?? gameObject, name, args[cb + "params"]);
    }
}
