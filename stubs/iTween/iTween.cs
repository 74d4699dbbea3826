// Stand-in for the iTween tweening library (outside package): only the members the game calls.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One running tween: a component added to the tweened object. After its delay it moves the value
/// from where it stands towards the target each frame, lands exactly on the target, sends
/// "oncomplete" and removes itself. Callbacks are SendMessage calls on "&lt;name&gt;target" (else the
/// tweened object) with "&lt;name&gt;params"; a ValueTo's "onupdate" gets the current value.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInExpo, easeOutExpo, easeOutElastic, easeInBack }

    string type;
    Hashtable args;
    float delay, time, runTime;
    bool realTime, running, stopped, disposed;
    EaseType ease;
    Vector3 from, to;
    Quaternion fromRotation;
    float fromValue, toValue;
    Renderer[] renderers;
    Color[] fromColors;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>"scale" or "x"/"y"/"z": the local scale to reach.</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

    /// <summary>"position" or "x"/"y"/"z" (local with "islocal"); "speed" in units a second replaces "time".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

    /// <summary>Eases a float from "from" to "to", sending it to "onupdate" each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

    /// <summary>Shakes the local scale by "x"/"y"/"z" and settles back where it started.</summary>
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punchscale"); }

    /// <summary>Shakes the local rotation by "x"/"y"/"z" degrees and settles back where it started.</summary>
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punchrotation"); }

    /// <summary>Eases the material alpha of the renderers on the object and its children to "amount".</summary>
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }

    /// <summary>Stops and removes every tween on the object, leaving the values where they are.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, string type)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        tween.time = tween.Number("time", 1f);
        tween.delay = tween.Number("delay", 0f);
        tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween.realTime = args["ignoretimescale"] is bool real && real;
    }

    void Update()
    {
        if (stopped)
            return;
        float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!running)
        {
            delay -= dt;
            if (delay > 0f)
                return;
            dt = -delay;
            Begin();
            if (stopped)
                return;
        }
        runTime += dt;
        float p = time > 0f ? Math.Min(runTime / time, 1f) : 1f;
        Apply(p);
        CallBack("onupdate");
        if (stopped || p < 1f)
            return;
        stopped = true;
        running = false;
        CallBack("oncomplete");
        Dispose();
    }

    /// <summary>Reads the start values; a newer tween of the same kind replaces a running one (an identical one is dropped).</summary>
    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || !other.running || other.type != type || type == "value")
                continue;
            if (SameArgs(other.args, args))
            {
                Dispose();
                return;
            }
            other.Dispose();
        }
        running = true;
        bool local = args["islocal"] is bool isLocal && isLocal;
        switch (type)
        {
            case "move":
                from = local ? transform.localPosition : transform.position;
                to = args["position"] is Vector3 position ? position : from;
                break;
            case "scale":
                from = transform.localScale;
                to = args["scale"] is Vector3 scale ? scale : from;
                break;
            case "punchscale":
            case "punchrotation":
                from = transform.localScale;
                fromRotation = transform.localRotation;
                to = Vector3.zero;
                break;
            case "value":
                fromValue = Number("from", 0f);
                toValue = Number("to", 0f);
                break;
            case "fade":
                renderers = GetComponentsInChildren<Renderer>();
                fromColors = new Color[renderers.Length];
                for (int i = 0; i < renderers.Length; i++)
                    fromColors[i] = renderers[i].material.color;
                toValue = Number("amount", 0f);
                break;
        }
        to = new Vector3(Number("x", to.x), Number("y", to.y), Number("z", to.z));
        if (type == "move" && args.Contains("speed"))
            time = Vector3.Distance(from, to) / Number("speed", 1f);
    }

    void Apply(float p)
    {
        float e = Ease(p);
        switch (type)
        {
            case "move":
                if (args["islocal"] is bool local && local)
                    transform.localPosition = from + (to - from) * e;
                else
                    transform.position = from + (to - from) * e;
                break;
            case "scale":
                transform.localScale = from + (to - from) * e;
                break;
            case "punchscale":
                transform.localScale = from + to * Punch(p);
                break;
            case "punchrotation":
                transform.localRotation = fromRotation * Quaternion.Euler(to * Punch(p));
                break;
            case "value":
                args["onupdateparams"] = fromValue + (toValue - fromValue) * e;
                break;
            case "fade":
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] == null)
                        continue;
                    Color c = fromColors[i];
                    c.a = fromColors[i].a + (toValue - fromColors[i].a) * e;
                    renderers[i].material.color = c;
                }
                break;
        }
    }

    /// <summary>iTween's curves as a 0..1 progress factor; every one gives exactly 1 at the end.</summary>
    float Ease(float p)
    {
        if (p >= 1f)
            return 1f;
        switch (ease)
        {
            case EaseType.easeInExpo:
                return MathF.Pow(2f, 10f * (p - 1f));
            case EaseType.easeOutExpo:
                return 1f - MathF.Pow(2f, -10f * p);
            case EaseType.easeOutElastic:
                return p <= 0f ? 0f : MathF.Pow(2f, -10f * p) * MathF.Sin((p - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
            case EaseType.easeInBack:
                return p * p * (2.70158f * p - 1.70158f);
            default:
                return p;
        }
    }

    /// <summary>A decaying swing that is 0 at the start and at the end.</summary>
    static float Punch(float p)
    {
        if (p <= 0f || p >= 1f)
            return 0f;
        return MathF.Pow(2f, -10f * p) * MathF.Sin(p * 2f * MathF.PI / 0.3f);
    }

    float Number(string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
            return false;
        foreach (DictionaryEntry entry in b)
            if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
                return false;
        return true;
    }

    void CallBack(string name)
    {
        if (!(args[name] is string method))
            return;
        GameObject target = args[name + "target"] as GameObject ?? gameObject;
        if (target == null)
            return;
        object value = args[name + "params"];
        if (!target.activeInHierarchy)
        {
            // SendMessage skips inactive objects; a callback still reaches them (GameOverDialog opens itself so).
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, value == null ? null : new[] { value });
        }
        else if (value == null)
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        else
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    void Dispose()
    {
        if (disposed)
            return;
        disposed = true;
        stopped = true;
        running = false;
        Destroy(this);
    }
}
