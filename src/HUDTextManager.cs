/*
 * Keeps a pool of inactive GameObjects named "HUDText" for floating damage numbers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 飘字(伤害数字)的缓存
    /// </summary>
    public class HUDTextManager : Singleton<HUDTextManager>
    {
        private List<GameObject> mHUDTextList = new List<GameObject>();

        /// <summary>
        /// 预先创建飘字对象
        /// </summary>
        public void LoadHUDText(int num)
        {
            // Tops the pool up to num from its current size, so repeated calls add only what is
            // missing and a smaller num adds nothing.
            for (int i = mHUDTextList.Count; i < num; i++)
            {
                GameObject go = new GameObject("HUDText");
                go.SetActive(false);
                mHUDTextList.Add(go);
            }
        }
    }
}
