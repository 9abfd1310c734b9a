// Stand-in for the Unity player on a phone: runs the game headless and lets a user act on the screen by text commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BeldeVia;
using UnityEngine;

namespace Player
{
    // Commands (one a line): frames N | click NAME [N] | hold NAME N [X Y] | type NAME TEXT | scroll NAME ROW | show | quit.
    public class Host
    {
        public bool Finished { get; private set; }

        // The start scene: one GameObject carrying GameManager, which does the rest; PlayerPrefs come from the
        // working folder (or $GAME_PREFS).
        public Host()
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            EngineLoop.Frame();
        }

        // Runs one command; returns what it prints (lines ending in '\n', or "" when it prints nothing).
        // As on a phone, an exception thrown by game code is logged (stderr) and play goes on.
        public string Execute(string line)
        {
            try { return Run(line); }
            catch (Exception e) { Debug.LogException(e); return ""; }
        }

        string Run(string line)
        {
            string[] parts = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string name = parts.Length > 1 ? parts[1] : null;
            string arg = parts.Length > 2 ? parts[2] : null;
            int n = 1;
            switch (parts[0])
            {
                case "frames":
                    if (name == null || !int.TryParse(name, out n) || n < 0) return "usage: frames N\n";
                    for (int i = 0; i < n; i++) EngineLoop.Frame();
                    return "";
                case "click":
                    if (name == null || (arg != null && (!int.TryParse(arg, out n) || n < 1))) return "usage: click NAME [N]\n";
                    // N picks the Nth of several widgets of that name (list rows), in the order show prints them.
                    GameObject go = FindWidget(name, g => HasEnabledCollider(g), n);
                    if (go == null) return "no such widget: " + name + "\n";
                    UICamera.Click(MaskOver(go) ?? go);
                    EngineLoop.Frame();
                    return "";
                case "hold":
                    string[] hold = (arg ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    float x = 0, y = 0;
                    if (name == null || hold.Length == 0 || !int.TryParse(hold[0], out n) || n < 0 || (hold.Length > 1 && (hold.Length != 3
                        || !float.TryParse(hold[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        || !float.TryParse(hold[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))))
                        return "usage: hold NAME N [X Y]\n";
                    GameObject held = FindWidget(name, g => HasEnabledCollider(g));
                    if (held == null) return "no such widget: " + name + "\n";
                    Hold(MaskOver(held) ?? held, n, x, y);
                    EngineLoop.Frame();
                    return "";
                case "type":
                    if (name == null) return "usage: type NAME TEXT\n";
                    GameObject input = FindWidget(name, g => g.GetComponent<UIInput>() != null);
                    if (input == null) return "no such widget: " + name + "\n";
                    input.GetComponent<UIInput>().value = arg ?? "";
                    return "";
                case "scroll":
                    if (name == null || arg == null || !int.TryParse(arg, out n)) return "usage: scroll NAME ROW\n";
                    GameObject drag = FindWidget(name, g => g.GetComponent<UILoopDrag>() != null);
                    if (drag == null) return "no such widget: " + name + "\n";
                    drag.GetComponent<UILoopDrag>().ScrollTo(n);
                    EngineLoop.Frame();
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Finished = true;
                    EngineLoop.Quit();
                    return "";
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
        }

        // A finger goes down on the widget's centre (press), slides x, y pixels, stays for the frames and lifts (release,
        // click). Code that follows the finger (Input.GetTouch) sees it all along.
        static void Hold(GameObject go, int frames, float x, float y)
        {
            Vector3 at = UICamera.mainCamera.WorldToScreenPoint(go.transform.position);
            Vector3 to = new Vector3(at.x + x, at.y + y, 0);
            Input.SetTouch(new Touch(0, TouchPhase.Began, at));
            try
            {
                UICamera.Press(go);
                for (int i = 0; i < frames; i++)
                {
                    Input.SetTouch(new Touch(0, i == 0 && (x != 0 || y != 0) ? TouchPhase.Moved : TouchPhase.Stationary, to));
                    EngineLoop.Frame();
                }
                Input.SetTouch(new Touch(0, TouchPhase.Ended, to));
            }
            finally
            {
                UICamera.Release(go);
                Input.SetTouch(null);
            }
        }

        static bool HasEnabledCollider(GameObject go)
        {
            foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) return true;
            return false;
        }

        static IEnumerable<WindowBase> VisibleWindows()
        {
            foreach (WindowBase w in WindowBase.OpenWindows.ToArray())
                if (w != null && w.IsVisible && w.WndObject != null) yield return w;
        }

        // The nth node NAME, active in hierarchy and passing the test, in the newest visible window that has one.
        static GameObject FindWidget(string name, Predicate<GameObject> test, int nth = 1)
        {
            List<WindowBase> windows = new List<WindowBase>(VisibleWindows());
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                int left = nth;
                GameObject go = FindNode(windows[i].WndObject.transform, name, test, ref left);
                if (go != null) return go;
            }
            return null;
        }

        // As on a phone, an active mask laid right over a widget (its next sibling "..Mask", with a collider) takes the touch.
        static GameObject MaskOver(GameObject go)
        {
            Transform parent = go.transform.parent;
            if (parent == null) return null;
            for (int i = 0; i + 1 < parent.childCount; i++)
            {
                if (parent.GetChild(i) != go.transform) continue;
                GameObject next = parent.GetChild(i + 1).gameObject;
                return next.activeInHierarchy && next.name.EndsWith("Mask") && HasEnabledCollider(next) ? next : null;
            }
            return null;
        }

        static GameObject FindNode(Transform t, string name, Predicate<GameObject> test, ref int left)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return null;
            if (go.name == name && test(go) && --left == 0) return go;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = FindNode(t.GetChild(i), name, test, ref left);
                if (found != null) return found;
            }
            return null;
        }

        string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (WindowBase w in VisibleWindows())
            {
                sb.Append("== ").Append(w.PrefabName).Append('\n');
                ShowNode(w.WndObject.transform, 0, sb);
            }
            return sb.ToString();
        }

        static void ShowNode(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            List<string> states = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UILabel label) states.Add("label " + Quote(label.text));
                else if (c is UISprite sprite) states.Add("sprite " + sprite.spriteName);
                else if (c is UIButton button) states.Add("button " + (button.isEnabled ? "on" : "off"));
                else if (c is UIInput input) states.Add("input " + Quote(input.value));
                else if (c is UIProgressBar bar) states.Add("progress " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is UITexture tex) states.Add("texture " + (tex.mainTexture != null ? tex.mainTexture.name : ""));
            }
            if (states.Count > 0)
                sb.Append(' ', depth * 2).Append(go.name).Append(": ").Append(string.Join(", ", states)).Append('\n');
            for (int i = 0; i < t.childCount; i++) ShowNode(t.GetChild(i), depth + 1, sb);
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
    }
}
