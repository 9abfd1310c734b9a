using System;

namespace BeldeVia
{
    /// <summary>
    /// One lazily created instance per type, reached as Singleton&lt;T&gt;.Instance or T.Instance.
    /// </summary>
    public class Singleton<T> where T : class
    {
        static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    // Non-public constructors are allowed, so a manager may hide its own.
                    mInstance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return mInstance;
            }
        }
    }
}
