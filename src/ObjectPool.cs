/*
 * Keeps inactive copies of the prefab named at construction, loaded through ResourceManager. Spawn
 * takes the most recently unspawned copy and only makes a new one when the free list runs out. A
 * prefab that cannot be loaded makes Spawn return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Copies of one prefab, reused: Unspawn deactivates a copy, Spawn hands out a resting
    /// one before making a new one.
    /// </summary>
    public class ObjectPool
    {
        string mName;
        List<GameObject> mFree = new List<GameObject>();

        public ObjectPool(string name, int preload)
        {
            mName = name;
            for (int i = 0; i < preload; ++i)
            {
                GameObject go = Create();
                if (go == null)
                {
                    // A prefab that cannot load stops the preload early, leaving fewer resting
                    // copies than asked for.
                    break;
                }
                Unspawn(go);
            }
        }

        public GameObject Spawn(Vector3 position)
        {
            GameObject go = null;
            while (go == null && mFree.Count > 0)
            {
                // Copies destroyed with their scene are dropped.
                go = mFree[mFree.Count - 1];
                mFree.RemoveAt(mFree.Count - 1);
            }
            if (go == null)
            {
                go = Create();
            }
            if (go != null)
            {
                go.transform.position = position;
                go.SetActive(true);
            }
            return go;
        }

        public void Unspawn(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            go.SetActive(false);
            // Unspawning a copy twice keeps only one entry, so Spawn cannot hand the same object
            // out twice.
            if (!mFree.Contains(go))
            {
                mFree.Add(go);
            }
        }

        GameObject Create()
        {
            GameObject prefab = Singleton<ResourceManager>.Instance.LoadGameObject(mName) as GameObject;
            if (prefab == null)
            {
                return null;
            }
            GameObject go = Object.Instantiate<GameObject>(prefab);
            // Named after the prefab, so copies carry its plain name rather than Unity's clone
            // suffix.
            go.name = mName;
            return go;
        }
    }
}
