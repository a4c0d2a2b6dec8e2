// Stand-in for NGUI's UITweener and its TweenFill, TweenAlpha and TweenPosition: value tweens that run while enabled.
using UnityEngine;

// Runs while enabled, on unscaled time (NGUI tweens ignore the time scale by default), linearly
// from `from` to `to`. Style.Once sets exactly `to` at the end and disables itself; Loop starts
// over; PingPong goes back and forth.
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;

    float factor;
    bool backward;

    public void ResetToBeginning()
    {
        factor = 0f;
        backward = false;
        Sample(0f, false);
    }

    public void PlayForward()
    {
        backward = false;
        enabled = true;
    }

    void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        factor += backward ? -step : step;
        if (style == Style.Once && factor >= 1f)
        {
            factor = 1f;
            Sample(1f, true);
            enabled = false;
            return;
        }
        if (style == Style.Loop && factor > 1f)
            factor -= System.MathF.Floor(factor);
        if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            backward = !backward;
        }
        Sample(Mathf.Clamp01(factor), false);
    }

    // factor on 0..1; at the end of a Once tween `finished` is true and the value must be exactly `to`.
    protected abstract void Sample(float factor, bool finished);
}

// The fillAmount of the UISprite or UITexture on its object.
public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor, bool finished)
    {
        float value = finished ? to : from + (to - from) * factor;
        var sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.fillAmount = value;
        var texture = GetComponent<UITexture>();
        if (texture != null) texture.fillAmount = value;
    }
}

// The alpha of the UILabel on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor, bool finished)
    {
        var label = GetComponent<UILabel>();
        if (label != null) label.alpha = finished ? to : from + (to - from) * factor;
    }
}

// The localPosition of its object.
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor, bool finished)
    {
        transform.localPosition = finished ? to : from + (to - from) * factor;
    }
}
