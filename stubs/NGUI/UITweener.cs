// Stand-in for NGUI (Tasharen Entertainment): UITweener with TweenRotation and TweenPosition.
// An enabled tween moves its factor over the simulated clock in Update (linear), after its delay;
// a Once tween then disables itself and runs onFinished; a Loop tween starts over.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction = 1f;
    bool started;
    float startTime;

    void Update()
    {
        if (!started)
        {
            started = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime) return;
        // The factor moves linearly here, unlike NGUI, which passes it through the tween's easing
        // method and animation curve before sampling.
        factor += duration > 0f ? direction * Time.deltaTime / duration : direction;
        if (style == Style.Loop && factor > 1f)
            factor -= Mathf.Floor(factor);
        if (style == Style.Once && (factor >= 1f || factor <= 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
            Sample(factor);
    }

    public void Play(bool forward = true)
    {
        direction = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            started = false;
        }
    }

    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0f ? 1f : 0f;
        Sample(factor);
    }

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(callback));
    }

    protected abstract void Sample(float factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = from * (1f - f) + to * f;
    }
}
