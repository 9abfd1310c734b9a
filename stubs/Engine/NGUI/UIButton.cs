// Stand-in for NGUI's UIButtonColor and UIButton: button state, collider switching and state sprites.
using UnityEngine;

/// <summary>
/// Tracks a button's state, which the OnPress message sets to Pressed and back to Normal; on
/// UIButton each state change swaps the node's UISprite to that state's sprite, and isEnabled
/// toggles the collider. In this stub UIButtonColor.SetState only records the state, unlike NGUI's,
/// which also tweens the target widget's color toward that state's color.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }

    // Sent by UICamera on press and release.
    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }
}

public class UIButton : UIButtonColor
{
    public bool pixelSnap;

    private string mNormalSprite;
    private string mHoverSprite;
    private string mPressedSprite;
    private string mDisabledSprite;
    private UISprite mSprite;

    /// <summary>Enabled with an enabled collider; setting it switches the collider and the state.</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return (col != null) ? col.enabled : mState != State.Disabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    /// <summary>The widget on the button's node (project name kept as spelled by the callers).</summary>
    public UIWidget WIdegt
    {
        get { return GetComponent<UIWidget>(); }
    }

    public string normalSprite
    {
        get { Init(); return mNormalSprite; }
        set { Init(); mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
    }

    public string hoverSprite
    {
        get { return mHoverSprite; }
        set { Init(); mHoverSprite = value; if (mState == State.Hover) SetSprite(value); }
    }

    public string pressedSprite
    {
        get { return mPressedSprite; }
        set { Init(); mPressedSprite = value; if (mState == State.Pressed) SetSprite(value); }
    }

    public string disabledSprite
    {
        get { return mDisabledSprite; }
        set { Init(); mDisabledSprite = value; if (mState == State.Disabled) SetSprite(value); }
    }

    void Start()
    {
        Init();
    }

    // The normal sprite defaults to the sprite the node shows while still in the normal state.
    private void Init()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        if (mNormalSprite == null && mSprite != null && mState == State.Normal) mNormalSprite = mSprite.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        Init();
        base.SetState(state, instant);
        switch (state)
        {
            case State.Normal: SetSprite(mNormalSprite); break;
            case State.Hover: SetSprite(mHoverSprite ?? mNormalSprite); break;
            case State.Pressed: SetSprite(mPressedSprite); break;
            case State.Disabled: SetSprite(mDisabledSprite); break;
        }
    }

    private void SetSprite(string sp)
    {
        if (mSprite == null || string.IsNullOrEmpty(sp) || mSprite.spriteName == sp) return;
        mSprite.spriteName = sp;
        if (pixelSnap) mSprite.MakePixelPerfect();
    }
}
