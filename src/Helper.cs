using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Scene-tree helpers used by windows and units.
    /// </summary>
    public static partial class Helper
    {
        /// <summary>
        /// The first node of that name in root's subtree (root included), depth first; null if
        /// none. Without includeInactive an active node is preferred, and an inactive one is
        /// returned only when no active node has that name.
        /// </summary>
        public static Transform Find(Transform root, string name, bool includeInactive = true)
        {
            if (root == null)
            {
                return null;
            }
            Transform inactive = null;
            Transform found = FindIn(root, name, includeInactive, ref inactive);
            return found != null ? found : inactive;
        }

        static Transform FindIn(Transform node, string name, bool includeInactive, ref Transform inactive)
        {
            if (node.name == name)
            {
                if (includeInactive || node.gameObject.activeInHierarchy)
                {
                    return node;
                }
                if (inactive == null)
                {
                    inactive = node;
                }
            }
            for (int i = 0; i < node.childCount; ++i)
            {
                Transform found = FindIn(node.GetChild(i), name, includeInactive, ref inactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts child under parent with a local identity transform, as NGUI adds children.
        /// </summary>
        public static void AddChild(GameObject child, GameObject parent)
        {
            if (child == null || parent == null)
            {
                return;
            }
            Transform t = child.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }
}
