// Stand-in for NGUI's UIPanel, UIScrollView, SpringPanel and UICenterOnChild: scrolling moves the panel node and its clip offset.
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;

    private Vector2 mClipOffset;

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// <summary>Height of the UI root (panels are not clipped).</summary>
    public float height
    {
        get
        {
            UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
            return (root != null) ? root.activeHeight : 0f;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public delegate void OnDragNotification();

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public OnDragNotification onDragFinished;

    private UIPanel mPanel;
    private bool mStartSaved;
    private Vector3 mStartPos;
    private Vector2 mStartOffset;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    /// <summary>True when the active widgets below are taller than the panel.</summary>
    public bool shouldMoveVertically
    {
        get
        {
            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(false))
            {
                if (!w.enabled) continue;
                float y = NGUITools.PositionIn(w.transform, transform).y;
                min = Math.Min(min, y - w.height * 0.5f);
                max = Math.Max(max, y + w.height * 0.5f);
            }
            if (min > max) return false;
            return Math.Round(max - min - panel.height) > 0;
        }
    }

    void Start()
    {
        SaveStart();
    }

    // The layout as built is the scroll's start position.
    private void SaveStart()
    {
        if (mStartSaved) return;
        mStartSaved = true;
        mStartPos = transform.localPosition;
        mStartOffset = panel.clipOffset;
    }

    /// <summary>Scrolls back to the start, stopping any spring in progress.</summary>
    public void ResetPosition()
    {
        SaveStart();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        panel.clipOffset = mStartOffset;
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        float dt = Math.Min(Time.unscaledDeltaTime, 1f);
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * dt));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;

        // Content moves one way, the clip window the other, as NGUI keeps them in step.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }
    }

    /// <summary>Springs the panel node <paramref name="go"/> to the local position <paramref name="pos"/>.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;

    /// <summary>Springs the enclosing panel so <paramref name="target"/> sits at its centre, then reports it.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        UIPanel panel = (sv != null) ? sv.panel : NGUITools.FindInParents<UIPanel>(transform);
        if (panel != null)
        {
            Transform panelTrans = panel.transform;
            Vector3 cp = NGUITools.PositionIn(target, panelTrans);
            float cx = panel.clipOffset.x;
            float cy = panel.clipOffset.y;
            Vector3 offset = new Vector3(cp.x - cx, cp.y - cy, 0f);
            SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength);
        }
        if (onCenter != null) onCenter(target.gameObject);
    }
}
