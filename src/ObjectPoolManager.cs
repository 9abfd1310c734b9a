using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// One pool per prefab name, made on first request with preload copies resting.
    /// </summary>
    public class ObjectPoolManager : Singleton<ObjectPoolManager>
    {
        Dictionary<string, TObjectPool> mPools = new Dictionary<string, TObjectPool>();

        public TObjectPool GetPool(string name, int preload = 1)
        {
            TObjectPool pool;
            if (!mPools.TryGetValue(name, out pool))
            {
                pool = new TObjectPool(name, preload);
                mPools.Add(name, pool);
            }
            return pool;
        }
    }
}
