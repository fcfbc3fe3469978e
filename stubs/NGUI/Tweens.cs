// Stand-in for NGUI 2.x's tweens: UITweener and TweenPosition, TweenScale and TweenColor. Begin(go, duration, to) tweens
// from the current value to `to` over the duration, on Time.deltaTime (a time scale of 0 holds them), once, looping or
// ping-ponging, with the easing of `method`.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, ElasticOut }
    public enum Style { Once, Loop, PingPong }

    public Method method;
    public Style style;
    public bool steeperCurves;
    public float duration = 1f;
    float factor;
    int direction = 1;

    protected abstract void Sample(float f);

    protected static T Begin<T>(GameObject go, float duration, Action<T> setFromTo) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.direction = 1;
        setFromTo(tween);
        tween.enabled = duration > 0f;
        if (duration <= 0f) tween.Sample(1f);
        return tween;
    }

    void Update()
    {
        // NGUI 2.x tweens have an ignoreTimeScale switch that is on by default, so they step on
        // real time. This stub has no such switch and always steps on Time.deltaTime.
        factor += direction * (duration > 0f ? Time.deltaTime / duration : 1f);
        if (style == Style.Loop && factor > 1f) factor -= Mathf.Floor(factor);
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        Sample(Ease(Mathf.Clamp01(factor)));
        if (style == Style.Once && factor >= 1f) enabled = false;
    }

    float Ease(float f)
    {
        if (method == Method.EaseIn)
        {
            f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
            if (steeperCurves) f *= f;
        }
        else if (method == Method.ElasticOut && f > 0f && f < 1f)
            f = Mathf.Pow(2f, -10f * f) * Mathf.Sin((f * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
        return f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.LerpUnclamped(from, to, f); }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin<TweenPosition>(go, duration, t => { t.from = go.transform.localPosition; t.to = pos; });
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localScale = Vector3.LerpUnclamped(from, to, f); }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        return Begin<TweenScale>(go, duration, t => { t.from = go.transform.localScale; t.to = scale; });
    }
}

// Tweens the colour of the widget on the object (or the first one under it).
public class TweenColor : UITweener
{
    public Color from, to;
    protected override void Sample(float f)
    {
        UIWidget w = GetComponentInChildren<UIWidget>();
        if (w != null) w.color = Color.LerpUnclamped(from, to, f);
    }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        return Begin<TweenColor>(go, duration, t =>
        {
            UIWidget w = go.GetComponentInChildren<UIWidget>();
            t.from = w != null ? w.color : color;
            t.to = color;
        });
    }
}
