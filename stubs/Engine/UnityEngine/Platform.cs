// Stand-in for Unity's platform services (Screen, Application, Input, LayerMask, SystemLanguage): headless, fixed phone screen, a finger only while the host holds a widget.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, Thai = 36, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Touch(int fingerId, TouchPhase phase, Vector2 position)
        {
            this.fingerId = fingerId;
            this.phase = phase;
            this.position = position;
        }
        public int fingerId { get; }
        public TouchPhase phase { get; }
        public Vector2 position { get; }
    }

    // The host sends clicks through NGUI; a finger touches the screen only while the host holds a widget (SetTouch).
    public static class Input
    {
        static Touch? sTouch;
        public static int touchCount => sTouch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => index == 0 && sTouch.HasValue ? sTouch.Value : throw new System.ArgumentOutOfRangeException(nameof(index), "no touch " + index);
        // The host's one finger, or null when it is lifted.
        public static void SetTouch(Touch? touch) => sTouch = touch;
    }

    public struct LayerMask
    {
        static readonly List<string> sLayers = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        // Layers named by the project get the free slots from 8 on, in the order first asked.
        static int NameToLayer(string layerName)
        {
            int i = sLayers.IndexOf(layerName);
            if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
            if (sLayers.Count >= 32) return -1;
            sLayers.Add(layerName);
            return sLayers.Count - 1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
