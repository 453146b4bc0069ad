// Replacement for the NGUI UI kit: tweens (UITweener, TweenAlpha, TweenPosition) run in Update over Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a factor between 0 and 1 over duration while enabled; Once stops at the end, disables itself and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction = 1f;

    void Update()
    {
        factor += duration > 0f ? direction * Time.deltaTime / duration : direction;
        if (style == Style.Once && (direction > 0f ? factor >= 1f : factor <= 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor);
            // Disabled first so a callback may play the tween again.
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        Sample(factor);
    }

    public void Play()
    {
        direction = 1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play();
    }

    /// <summary>Back to the start of the current direction, applied at once.</summary>
    public void ResetToBeginning()
    {
        factor = direction > 0f ? 0f : 1f;
        Sample(factor);
    }

    protected abstract void Sample(float f);
}

/// <summary>Drives the alpha of the widget, or else the panel, on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        float value = from + (to - from) * f;
        var widget = GetComponent<UIWidget>();
        var panel = GetComponent<UIPanel>();
        if (widget != null) widget.alpha = value;
        else if (panel != null) panel.alpha = value;
    }
}

/// <summary>Drives localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }
}
