// Stand-in for NGUI's UIInput and UIProgressBar: the typed value and the bar's fill value.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private UILabel mLabel;
    private string mValue = "";

    /// <summary>The label showing the text (set by the view, else the first one on this node or below).</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(true);
            return mLabel;
        }
        set { mLabel = value; }
    }

    /// <summary>The typed text; a new value is shown on the label and fires onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            if (label != null) label.text = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
