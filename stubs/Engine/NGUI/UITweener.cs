// Stand-in for NGUI's UITweener and TweenPosition/TweenScale/TweenRotation/TweenAlpha: linear tweens on unscaled time.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private bool mForward = true;

    /// <summary>Factor change per second; the sign is the play direction.</summary>
    public float amountPerDelta
    {
        get
        {
            float amount = (duration > 0f) ? 1f / duration : 1000f;
            return mForward ? amount : -amount;
        }
    }

    // Runs while enabled: enabled means playing.
    void Update()
    {
        mFactor += amountPerDelta * Time.unscaledDeltaTime;
        if (duration <= 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    /// <summary>Puts the tween back at its start for the current direction and applies it.</summary>
    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // The widget on this node, or else the first one below it.
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null) widget = GetComponentInChildren<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * factor;
    }
}
