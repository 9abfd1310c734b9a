using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BeldeVia
{
    /// <summary>
    /// Loads game assets from Resources. Art is not shipped: a model that has no file is a
    /// blank object of that name, kept as a template to instantiate.
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        GameObject mTemplateRoot;
        Dictionary<string, GameObject> mTemplates = new Dictionary<string, GameObject>();

        public T LoadAsset<T>(string path) where T : Object
        {
            return LoadObject(path, typeof(T)) as T;
        }

        /// <summary>
        /// The asset at path of that type; null (logged) when there is none, except for models.
        /// </summary>
        public Object LoadObject(string path, Type type)
        {
            Object asset = Resources.Load(path, type);
            if (asset == null && type == typeof(GameObject))
            {
                asset = GetTemplate(path);
            }
            if (asset == null)
            {
                Debug.LogWarning("ResourceManager: no " + type.Name + " at " + path);
            }
            return asset;
        }

        /// <summary>
        /// A model prefab to instantiate.
        /// </summary>
        public Object LoadGameObject(string path)
        {
            return LoadObject(path, typeof(GameObject));
        }

        GameObject GetTemplate(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            GameObject template;
            if (mTemplates.TryGetValue(path, out template) && template != null)
            {
                return template;
            }
            if (mTemplateRoot == null)
            {
                // Inactive, so the templates get no updates and are found by no search.
                mTemplateRoot = new GameObject("ResourceTemplates");
                mTemplateRoot.SetActive(false);
                Object.DontDestroyOnLoad(mTemplateRoot);
            }
            int slash = path.LastIndexOf('/');
            template = new GameObject(slash >= 0 ? path.Substring(slash + 1) : path);
            template.transform.SetParent(mTemplateRoot.transform, false);
            mTemplates[path] = template;
            return template;
        }
    }
}
