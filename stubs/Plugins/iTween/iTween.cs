// Stand-in for the iTween plug-in (as the game's copy has it, with the IMyTweenCallBack completion hook).
using System;
using System.Collections;
using UnityEngine;

/// <summary>Completion hook of the game's iTween: the "myoncomplete" argument.</summary>
public interface IMyTweenCallBack
{
    void DoTweenCallBack(Hashtable hashParam);
}

/// <summary>
/// One tween on its target object. The static calls add one to the target; it waits "delay",
/// takes the start value, runs for "time" (or distance / "speed") along "easetype", repeats with
/// "looptype" loop, then calls "myoncomplete".DoTweenCallBack("myoncompleteparam") and removes
/// itself. A tween that starts stops the running ones of the same kind on the same object.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInBack
    }

    public enum LoopType
    {
        none,
        loop
    }

    enum Kind
    {
        Move,
        Scale,
        ScaleAdd,
        RotateAdd,
        PunchPosition
    }

    Kind kind;
    Hashtable args;
    float delay;
    float time = 1f;
    float elapsed;
    bool running;
    bool done;
    bool isLocal;
    EaseType ease = EaseType.linear;
    LoopType loop = LoopType.none;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    public static void ScaleAdd(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ScaleAdd, args);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, Kind.RotateAdd, args);
    }

    public static void PunchPosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.PunchPosition, args);
    }

    static void Launch(GameObject target, Kind kind, Hashtable source)
    {
        // Argument names are matched whatever their case ("easeType" and "easetype").
        Hashtable a = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in source)
        {
            a[e.Key] = e.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = a;
        tween.delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        if (a.Contains("time"))
        {
            tween.time = Convert.ToSingle(a["time"]);
        }
        tween.isLocal = a.Contains("islocal") && (bool)a["islocal"];
        if (a.Contains("easetype"))
        {
            object e = a["easetype"];
            tween.ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString());
        }
        if (a.Contains("looptype"))
        {
            tween.loop = (LoopType)a["looptype"];
        }
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!running)
        {
            Begin();
        }
        float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        Apply(Evaluate(t));
        if (t < 1f)
        {
            return;
        }
        if (loop == LoopType.loop && time > 0f)
        {
            // Start the next round from the start value, keeping the time past the end.
            elapsed -= time;
            return;
        }
        done = true;
        IMyTweenCallBack callBack = args["myoncomplete"] as IMyTweenCallBack;
        if (callBack != null)
        {
            callBack.DoTweenCallBack(args["myoncompleteparam"] as Hashtable);
        }
        Destroy(this);
    }

    void Begin()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && !other.done && other.kind == kind)
            {
                other.done = true;
                Destroy(other);
            }
        }
        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? transform.localPosition : transform.position;
                to = (Vector3)args["position"];
                break;
            case Kind.Scale:
                from = transform.localScale;
                to = (Vector3)args["scale"];
                break;
            case Kind.ScaleAdd:
                from = transform.localScale;
                to = from + (Vector3)args["amount"];
                break;
            case Kind.RotateAdd:
                from = transform.localEulerAngles;
                to = from + (Vector3)args["amount"];
                break;
            default:
                from = Vector3.zero;
                to = (Vector3)args["amount"];
                break;
        }
        if (args.Contains("speed"))
        {
            time = Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
        }
    }

    float Evaluate(float t)
    {
        if (ease == EaseType.easeInBack)
        {
            const float s = 1.70158f;
            return t * t * ((s + 1f) * t - s);
        }
        return t;
    }

    void Apply(float k)
    {
        switch (kind)
        {
            case Kind.Move:
                Vector3 p = from + (to - from) * k;
                if (isLocal)
                {
                    transform.localPosition = p;
                }
                else
                {
                    if (args.Contains("orienttopath") && (bool)args["orienttopath"] && p != transform.position)
                    {
                        transform.LookAt(p);
                    }
                    transform.position = p;
                }
                break;
            case Kind.Scale:
            case Kind.ScaleAdd:
                transform.localScale = from + (to - from) * k;
                break;
            case Kind.RotateAdd:
                transform.localEulerAngles = from + (to - from) * k;
                break;
            default:
                // A swing to and fro three times, dying away. Moved by the change of offset (kept
                // in from), so a move running at the same time still takes effect.
                float swing = k >= 1f ? 0f : Mathf.Sin(k * Mathf.PI * 6f) * (1f - k);
                transform.localPosition += to * swing - from;
                from = to * swing;
                break;
        }
    }
}
