// Stand-in for NGUI's UIGrid and UITable: lay out the active children in cells / rows.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Positions are set at once; there is no animation to smooth headless.
    public bool animateSmoothly = false;

    private bool mReposition;

    /// <summary>Asks for a Reposition on the next Update (enables the grid, as NGUI does).</summary>
    public bool repositionNow
    {
        get { return mReposition; }
        set
        {
            if (!value) return;
            mReposition = true;
            enabled = true;
        }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (!mReposition) return;
        mReposition = false;
        Reposition();
    }

    /// <summary>All children in child order, inactive ones included.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            list.Add(transform.GetChild(i));
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return (index >= 0 && index < list.Count) ? list[index] : null;
    }

    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.parent = transform;
        Reposition();
    }

    /// <summary>Lays out the other children without this one; it stays parented to the grid.</summary>
    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }

    public void Reposition()
    {
        mReposition = false;
        ResetPosition(GetChildList());
    }

    // Left to right, then top to bottom, maxPerLine cells a row (0 = one row).
    private void ResetPosition(List<Transform> list)
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            if (t == null || !t.gameObject.activeSelf) continue;
            float depth = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UITable : MonoBehaviour
{
    void Start()
    {
        Reposition();
    }

    /// <summary>Places the active children in one row by their widget sizes.</summary>
    public void Reposition()
    {
        float x = 0f;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            UIWidget w = t.GetComponent<UIWidget>();
            float width = (w != null) ? w.width : 0f;
            float height = (w != null) ? w.height : 0f;
            t.localPosition = new Vector3(x + width * 0.5f, -height * 0.5f, t.localPosition.z);
            x += width;
        }
    }
}
