using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Model stages of the windows, one per key: each shows the models of the items given
    /// (blank models named by the item's ResID) until hidden.
    /// </summary>
    public class ModelViewer : Singleton<ModelViewer>
    {
        GameObject mRoot;
        Dictionary<string, GameObject> mStages = new Dictionary<string, GameObject>();

        public void Show(string key, params IBagItem[] items)
        {
            GameObject stage = GetStage(key);
            for (int i = 0; i < items.Length; ++i)
            {
                if (items[i] != null)
                {
                    AddModel(stage, items[i].ResID);
                }
            }
        }

        /// <summary>
        /// The player's role, and with weapon also the primary weapon.
        /// </summary>
        public void ShowCurPlayer(string key, bool weapon)
        {
            if (weapon)
            {
                Show(key, Data.Global.Player, Data.Global.PriWeapon);
            }
            else
            {
                Show(key, Data.Global.Player);
            }
        }

        public void ShowMonster(string key)
        {
            AddModel(GetStage(key), "Monster");
        }

        public void Hide(string key)
        {
            GameObject stage;
            if (mStages.TryGetValue(key, out stage) && stage != null)
            {
                stage.SetActive(false);
            }
        }

        /// <summary>
        /// The key's stage, emptied and shown.
        /// </summary>
        GameObject GetStage(string key)
        {
            if (mRoot == null)
            {
                mRoot = new GameObject("ModelViewer");
                Object.DontDestroyOnLoad(mRoot);
            }
            GameObject stage;
            if (!mStages.TryGetValue(key, out stage) || stage == null)
            {
                stage = new GameObject(key);
                Helper.AddChild(stage, mRoot);
                mStages[key] = stage;
            }
            for (int i = stage.transform.childCount - 1; i >= 0; --i)
            {
                Object.DestroyImmediate(stage.transform.GetChild(i).gameObject);
            }
            stage.SetActive(true);
            return stage;
        }

        void AddModel(GameObject stage, string name)
        {
            Helper.AddChild(new GameObject(name), stage);
        }
    }
}
