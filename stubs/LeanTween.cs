// Stand-in for the LeanTween plug-in, which no registry serves: a small replacement written from the
// calls in this repository. Tweens move their values frame by frame on the engine's clock, linearly
// whatever the ease, and call onComplete at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInElastic }

public class LTDescr
{
    internal GameObject target;
    internal float time, elapsed;
    internal Action<float> apply;
    Action onComplete;
    int legs = 1;
    bool back;

    public LTDescr setEase(LeanTweenType ease) => this;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Back and forth for ever.</summary>
    public LTDescr setLoopPingPong() => setLoopPingPong(-1);

    /// <summary>Back and forth that many times; a negative count is for ever.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        legs = loops < 0 ? -1 : loops * 2;
        return this;
    }

    /// <summary>False once the tween has ended.</summary>
    internal bool Step(float deltaTime)
    {
        elapsed = Math.Min(elapsed + deltaTime, time);
        float f = time > 0 ? elapsed / time : 1;
        apply(back ? 1 - f : f);
        if (elapsed < time) return true;
        if (legs > 0 && --legs == 0)
        {
            onComplete?.Invoke();
            return false;
        }
        back = !back;
        elapsed = 0;
        return true;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        var tween = new LTDescr { target = target, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Turns the object by that many degrees about the axis.</summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        float done = 0;
        return Add(gameObject, time, f =>
        {
            gameObject.transform.eulerAngles += axis * (add * f - done);
            done = add * f;
        });
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) =>
        Add(gameObject, time, f => callOnUpdate(Color.Lerp(from, to, f)));

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        Vector3 from = rectTransform.localScale;
        return Add(rectTransform.gameObject, time, f => rectTransform.localScale = from + (to - from) * f);
    }

    /// <summary>Fades the Image of that object.</summary>
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        Image image = rectTransform.GetComponent<Image>();
        float from = image.color.a;
        return Add(rectTransform.gameObject, time, f => image.color = new Color(image.color.r, image.color.g, image.color.b, from + (to - from) * f));
    }

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(tween => tween.target == gameObject);

    internal static void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
            if (tween.target == null || !tween.Step(Time.deltaTime)) tweens.Remove(tween);
    }
}
