// Replaces the LeanTween tweening asset, which no registry serves: the calls the scripts make,
// doing the work on the engine stand-in's frame clock. As the asset does, a hidden kept object
// moves the tweens on in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeInOutSine,
    easeSpring
}

public class LTDescr
{
    internal GameObject target;
    internal Action<float> apply;
    internal float time, passed;
    internal LeanTweenType ease;
    internal int pingPongs;
    internal Action onComplete;

    public LTDescr setEaseInOutSine() { return setEase(LeanTweenType.easeInOutSine); }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    // To the target and back, that many times.
    public LTDescr setLoopPingPong(int loops)
    {
        pingPongs = loops;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // The eased share of the way at a ratio of the time; 0 and 1 stay exact.
    internal float eased(float r)
    {
        if (ease == LeanTweenType.easeInOutSine) return (1 - (float)Math.Cos(Math.PI * r)) / 2;
        if (ease == LeanTweenType.easeSpring) return 1 - (float)Math.Cos(Math.PI * 2.5 * r) * (1 - r) * (1 - r);
        return r;
    }
}

public class LeanTween : MonoBehaviour
{
    static List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    static LTDescr add(GameObject target, float time, Action<float> apply)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
            tweens.Clear();
        }
        LTDescr tween = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.position;
        return add(gameObject, time, r => gameObject.transform.position = from + (to - from) * r);
    }

    // Groups of four points are cubic Bézier segments (start, two handles, end), one after another.
    public static LTDescr move(GameObject gameObject, Vector3[] path, float time)
    {
        int segments = path.Length / 4;
        return add(gameObject, time, r =>
        {
            int s = Math.Min((int)(r * segments), segments - 1);
            float t = r * segments - s, u = 1 - t;
            gameObject.transform.position = path[4 * s] * (u * u * u) + path[4 * s + 1] * (3 * u * u * t)
                + path[4 * s + 2] * (3 * u * t * t) + path[4 * s + 3] * (t * t * t);
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return add(gameObject, time, r => gameObject.transform.localScale = from + (to - from) * r);
    }

    // The alpha of the object's Image colour, where it has one.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        Image image = gameObject.GetComponent<Image>();
        float from = image == null ? 0 : image.color.a;
        return add(gameObject, time, r =>
        {
            if (image != null) image.color.a = from + (to - from) * r;
        });
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tween.target)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.passed += Time.deltaTime;
            float whole = tween.pingPongs > 0 ? tween.time * 2 * tween.pingPongs : tween.time;
            if (tween.passed + 0.0001f >= whole)
            {
                tween.apply(tween.pingPongs > 0 ? 0 : 1);
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
                continue;
            }
            float r = tween.passed / tween.time;
            if (tween.pingPongs > 0)
            {
                r %= 2;
                if (r > 1) r = 2 - r;
            }
            tween.apply(tween.eased(r));
        }
    }
}
