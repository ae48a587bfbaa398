// Stand-in for NGUI's tweens (TweenPosition, TweenRotation, TweenVolume, EventDelegate); written from the callers.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    internal Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }
}

// While enabled, moves from `from` to `to` over duration; at the end disables itself and runs its finished list once.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float elapsed;
    bool finished;
    List<EventDelegate> onFinished = new List<EventDelegate>();

    protected abstract void Sample(float t);

    public void ResetToBeginning()
    {
        elapsed = 0f;
        finished = false;
        Sample(0f);
    }

    // The list is kept between runs; the same method on the same target is listed once.
    public void AddOnFinished(EventDelegate del)
    {
        foreach (EventDelegate d in onFinished)
        {
            if (d.callback == del.callback)
            {
                return;
            }
        }
        onFinished.Add(del);
    }

    protected void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < duration)
        {
            Sample(elapsed / duration);
            return;
        }
        Sample(1f);
        enabled = false;
        if (finished)
        {
            return;
        }
        finished = true;
        // A copy: the callbacks may add to the list and restart this tween.
        foreach (EventDelegate d in onFinished.ToArray())
        {
            d.callback();
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, t);
    }
}

public class TweenVolume : UITweener
{
    public float from;
    public float to = 1f;

    protected override void Sample(float t)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source)
        {
            source.volume = Mathf.Lerp(from, to, t);
        }
    }
}
