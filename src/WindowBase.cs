using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Base of windows and window items: the instantiated prefab, widget look-ups by node name,
    /// and the hooks that clicks, presses, tweens, inputs and loop drags are routed to.
    /// </summary>
    public abstract class WindowBase
    {
        /// <summary>
        /// Open windows (not items) in opening order.
        /// </summary>
        public static List<WindowBase> OpenWindows = new List<WindowBase>();

        protected GameObject mWndObject;

        // Node names of the prefab as instantiated, first node of each name in depth-first order.
        Dictionary<string, GameObject> mNodes = new Dictionary<string, GameObject>();

        public abstract string PrefabName { get; }

        public GameObject WndObject
        {
            get { return mWndObject; }
        }

        /// <summary>
        /// Open and its root active; false on a closed or never opened window.
        /// </summary>
        public bool IsVisible
        {
            get { return mWndObject != null && mWndObject.activeSelf; }
        }

        #region Hooks

        protected virtual bool OnOpen()
        {
            return true;
        }

        protected virtual bool OnClose()
        {
            return true;
        }

        protected virtual bool OnShow()
        {
            return true;
        }

        protected virtual bool OnHide()
        {
            return true;
        }

        protected virtual void OnDispose()
        {
        }

        protected virtual void OnClicked(GameObject go)
        {
        }

        protected virtual void OnPressed(GameObject go, bool state)
        {
        }

        protected virtual void OnTweenFinished(GameObject go, UITweener tween)
        {
        }

        protected virtual void OnInputChanged(UIInput input)
        {
        }

        protected virtual void OnLoopDragChanged(GameObject parent, WindowItem item, int dataIndex)
        {
        }

        protected virtual void OnLoopDragDeleteChanged(GameObject parent, WindowItem item, int deleteIndex, int dataIndex, bool realDel)
        {
        }

        #endregion

        public virtual void Dispose()
        {
            OnDispose();
        }

        #region Widget look-ups

        public UILabel Label(string name)
        {
            return FindWidget<UILabel>(name);
        }

        public UISprite Sprite(string name)
        {
            return FindWidget<UISprite>(name);
        }

        public UIButton UButton(string name)
        {
            return FindWidget<UIButton>(name);
        }

        public UIWidget UWidget(string name)
        {
            return FindWidget<UIWidget>(name);
        }

        public BoxCollider Button(string name)
        {
            return FindWidget<BoxCollider>(name);
        }

        public UIGrid Grid(string name)
        {
            return FindWidget<UIGrid>(name);
        }

        public UILoopDrag LoopDrag(string name)
        {
            return FindWidget<UILoopDrag>(name);
        }

        public UIProgressBar Progressbar(string name)
        {
            return FindWidget<UIProgressBar>(name);
        }

        public UIScrollView ScrollView(string name)
        {
            return FindWidget<UIScrollView>(name);
        }

        public UITexture GetUITexture(string name)
        {
            return FindWidget<UITexture>(name);
        }

        public UIInput Input(string name)
        {
            return FindWidget<UIInput>(name);
        }

        public UIPanel Panel(string name)
        {
            return FindWidget<UIPanel>(name);
        }

        public UITable Table(string name)
        {
            return FindWidget<UITable>(name);
        }

        /// <summary>
        /// The component T on the node of that name: the prefab's own node first, else any node
        /// added below the root later. Null, with a warning, when either is missing.
        /// </summary>
        T FindWidget<T>(string name) where T : Component
        {
            if (mWndObject == null)
            {
                Debug.LogWarning(PrefabName + ": look-up of '" + name + "' before the prefab exists");
                return null;
            }

            GameObject node;
            if (!mNodes.TryGetValue(name, out node) || node == null)
            {
                Transform found = Helper.Find(mWndObject.transform, name, true);
                node = found != null ? found.gameObject : null;
            }
            if (node == null)
            {
                Debug.LogWarning(PrefabName + ": no node '" + name + "'");
                return null;
            }

            T component = node.GetComponent<T>();
            if (component == null)
            {
                Debug.LogWarning(PrefabName + ": node '" + name + "' has no " + typeof(T).Name);
            }
            return component;
        }

        #endregion

        #region Building and routing

        /// <summary>
        /// Loads the prefab "UI/" + PrefabName and instantiates it under parent, indexes its node
        /// names and routes its events to this window or item.
        /// </summary>
        protected void CreateObject(GameObject parent, string rename)
        {
            GameObject prefab = Resources.Load<GameObject>("UI/" + PrefabName);
            if (prefab != null)
            {
                mWndObject = Object.Instantiate<GameObject>(prefab);
            }
            else
            {
                Debug.LogError(PrefabName + ": no prefab UI/" + PrefabName);
                mWndObject = new GameObject(PrefabName);
            }
            mWndObject.name = string.IsNullOrEmpty(rename) ? PrefabName : rename;
            if (parent != null)
            {
                Helper.AddChild(mWndObject, parent);
            }

            mNodes.Clear();
            IndexNodes(mWndObject.transform);
            BindEvents(mWndObject.transform);
        }

        void IndexNodes(Transform node)
        {
            if (!mNodes.ContainsKey(node.name))
            {
                mNodes.Add(node.name, node.gameObject);
            }
            for (int i = 0; i < node.childCount; ++i)
            {
                IndexNodes(node.GetChild(i));
            }
        }

        /// <summary>
        /// Routes every node of the subtree to this object: clicks and presses through a
        /// WindowEventListener, tweens' onFinished, inputs' onChange and loop drags' defaults.
        /// An item binding its own subtree takes it over from its window.
        /// </summary>
        void BindEvents(Transform node)
        {
            GameObject go = node.gameObject;
            WindowEventListener listener = WindowEventListener.Get(go);
            listener.Bind(this);

            UITweener[] tweens = go.GetComponents<UITweener>();
            UIInput[] inputs = go.GetComponents<UIInput>();
            if (!listener.Routed && (tweens.Length > 0 || inputs.Length > 0))
            {
                listener.Routed = true;
                for (int i = 0; i < tweens.Length; ++i)
                {
                    UITweener tween = tweens[i];
                    EventDelegate.Add(tween.onFinished, delegate { listener.RouteTweenFinished(tween); });
                }
                for (int i = 0; i < inputs.Length; ++i)
                {
                    UIInput input = inputs[i];
                    EventDelegate.Add(input.onChange, delegate { listener.RouteInputChanged(input); });
                }
            }

            UILoopDrag loopDrag = go.GetComponent<UILoopDrag>();
            if (loopDrag != null)
            {
                loopDrag.onItemDragChange = OnLoopDragChanged;
                loopDrag.onItemDeleteChange = OnLoopDragDeleteChanged;
            }

            for (int i = 0; i < node.childCount; ++i)
            {
                BindEvents(node.GetChild(i));
            }
        }

        internal void RouteClick(GameObject go)
        {
            OnClicked(go);
        }

        internal void RoutePress(GameObject go, bool state)
        {
            OnPressed(go, state);
        }

        internal void RouteTweenFinished(GameObject go, UITweener tween)
        {
            OnTweenFinished(go, tween);
        }

        internal void RouteInputChanged(UIInput input)
        {
            OnInputChanged(input);
        }

        #endregion
    }
}
