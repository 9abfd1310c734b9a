// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): state only, nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    /// <summary>One anchored edge: a point at <c>relative</c> (0 bottom .. 1 top) of the target.</summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;

        public AnchorPoint(float relative) { this.relative = relative; }

        // Edge height in the space of <paramref name="space"/> (the widget's parent).
        internal float GetVertical(Transform space)
        {
            Vector3 p = NGUITools.PositionIn(target, space);
            UIWidget w = target.GetComponent<UIWidget>();
            float h = (w != null) ? w.height : 0f;
            return p.y - h * 0.5f + relative * h;
        }
    }

    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    protected Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Math.Max(value, 2); }
    }

    /// <summary>The UIRoot this widget sits under, or null.</summary>
    public UIRoot root
    {
        get { return NGUITools.FindInParents<UIRoot>(transform); }
    }

    /// <summary>Moves the anchored top/bottom edges onto their targets (centre pivot).</summary>
    public void UpdateAnchors()
    {
        bool hasBottom = bottomAnchor != null && bottomAnchor.target != null;
        bool hasTop = topAnchor != null && topAnchor.target != null;
        if (!hasBottom && !hasTop) return;

        Vector3 pos = transform.localPosition;
        float bottom = pos.y - mHeight * 0.5f;
        float top = pos.y + mHeight * 0.5f;
        if (hasBottom) bottom = bottomAnchor.GetVertical(transform.parent);
        if (hasTop) top = topAnchor.GetVertical(transform.parent);

        height = (int)Math.Round(top - bottom);
        pos.y = (top + bottom) * 0.5f;
        transform.localPosition = pos;
    }

    /// <summary>Rounds the position to whole units and resets the scale to +-1.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
    }
}

public class UILabel : UIWidget
{
    private string mText = "";

    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISprite : UIWidget
{
    private float mFillAmount = 1f;

    public string spriteName;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    private Texture mTexture;

    /// <summary>The texture shown; a blank placeholder until one is set (art is not shipped).</summary>
    public Texture mainTexture
    {
        get
        {
            if (mTexture == null) mTexture = new Texture2D();
            return mTexture;
        }
        set { mTexture = value; }
    }
}
