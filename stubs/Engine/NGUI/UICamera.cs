// Stand-in for NGUI's UICamera, UIEventListener, UIRoot, UIViewport and NGUITools: event sending and small helpers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>Raised for every press (true) and release (false), before the object's own OnPress.</summary>
    public static Action<GameObject, bool> onPress;

    private static readonly List<UICamera> mList = new List<UICamera>();
    private static GameObject mPressed;
    private static Camera mCurrentCamera;

    void Awake()
    {
        mList.Add(this);
    }

    void OnDestroy()
    {
        mList.Remove(this);
    }

    /// <summary>The camera of the first enabled UICamera; else the camera under the UI root; else Camera.main.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera uc in mList)
            {
                if (uc != null && uc.enabled)
                {
                    Camera cam = uc.GetComponent<Camera>();
                    if (cam != null) return cam;
                }
            }
            UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
            if (root != null)
            {
                Camera cam = root.GetComponentInChildren<Camera>(true);
                if (cam != null) return cam;
            }
            return Camera.main;
        }
    }

    /// <summary>The camera that sent the last event.</summary>
    public static Camera currentCamera
    {
        get { return (mCurrentCamera != null) ? mCurrentCamera : mainCamera; }
    }

    /// <summary>True while <paramref name="go"/> is the object being pressed (through its release and click).</summary>
    public static bool IsPressed(GameObject go)
    {
        return go != null && mPressed != null && mPressed == go;
    }

    /// <summary>A tap on <paramref name="go"/>, sent in NGUI's order: press, release, click.</summary>
    public static void Click(GameObject go)
    {
        try
        {
            Press(go);
            Release(go);
        }
        finally
        {
            mPressed = null;
        }
    }

    /// <summary>A finger goes down on <paramref name="go"/>: it is pressed until <see cref="Release"/>.</summary>
    public static void Press(GameObject go)
    {
        if (go == null) return;
        mCurrentCamera = mainCamera;
        mPressed = go;
        if (onPress != null) onPress(go, true);
        Notify(go, "OnPress", true);
    }

    /// <summary>The finger lifts from <paramref name="go"/>: release, then click.</summary>
    public static void Release(GameObject go)
    {
        if (go == null) return;
        mCurrentCamera = mainCamera;
        try
        {
            if (onPress != null) onPress(go, false);
            Notify(go, "OnPress", false);
            Notify(go, "OnClick", null);
        }
        finally
        {
            mPressed = null;
        }
    }

    // As NGUI: only an object still active receives the message (a handler may have hidden it).
    private static void Notify(GameObject go, string funcName, object arg)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

public class UIRoot : MonoBehaviour
{
    // Fixed-size UI: the virtual screen height all widgets are laid out against.
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }
}

public class UIViewport : MonoBehaviour
{
    // The UI camera whose screen area this viewport's camera follows (nothing is drawn headless).
    public Camera sourceCamera;
}

public static class NGUITools
{
    /// <summary>True when <paramref name="child"/> is <paramref name="parent"/> or below it.</summary>
    public static bool IsChild(Transform parent, Transform child)
    {
        if (parent == null || child == null) return false;
        for (Transform t = child; t != null; t = t.parent)
        {
            if (t == parent) return true;
        }
        return false;
    }

    // The nearest component of type T on this node or above.
    internal static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    // Position of <trans> in the local space of its ancestor <space> (scale applied, rotation ignored).
    internal static Vector3 PositionIn(Transform trans, Transform space)
    {
        Vector3 p = Vector3.zero;
        for (Transform t = trans; t != null && t != space; t = t.parent)
        {
            p = Vector3.Scale(p, t.localScale) + t.localPosition;
        }
        return p;
    }
}
