// Small working replacement for the iTween tweening library: the "from" tweens the scripts use.
// A "from" tween sets the given axes at once, then after its delay brings them back to where they
// were over its time, along its curve, in the frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutSine, easeInBounce, easeOutBounce, easeOutElastic }

    enum Kind { Move, Rotate, Scale }

    Kind kind;
    Vector3 from;
    Vector3 to;
    float time;
    float delay;
    EaseType ease;
    float elapsed;

    /// <summary>
    /// A trailing argument without a pair is dropped here, whereas iTween's Hash logs an error and
    /// returns null when it gets an odd count.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        From(target, args, Kind.Move, target.transform.position);
    }

    public static void RotateFrom(GameObject target, Hashtable args)
    {
        From(target, args, Kind.Rotate, target.transform.eulerAngles);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        From(target, args, Kind.Scale, target.transform.localScale);
    }

    static void From(GameObject target, Hashtable args, Kind kind, Vector3 current)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.to = current;
        tween.from = new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        // When no easeType is given this falls back to easeOutSine, whereas iTween defaults to
        // easeOutExpo, and this stub accepts only an EaseType value, not iTween's string names.
        tween.ease = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.easeOutSine;
        tween.Apply(tween.from);
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = time <= 0f ? 1f : Mathf.Clamp((elapsed - delay) / time, 0f, 1f);
        float e = Ease(ease, t);
        Apply(new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e));
        if (t >= 1f)
        {
            Apply(to);
            Destroy(this);
        }
    }

    void Apply(Vector3 value)
    {
        switch (kind)
        {
            case Kind.Move:
                transform.position = value;
                break;
            case Kind.Rotate:
                transform.eulerAngles = value;
                break;
            default:
                transform.localScale = value;
                break;
        }
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInBounce:
                return 1f - OutBounce(1f - t);
            case EaseType.easeOutBounce:
                return OutBounce(t);
            default:
                return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
        }
    }

    static float OutBounce(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d)
        {
            return n * t * t;
        }
        if (t < 2f / d)
        {
            t -= 1.5f / d;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
