namespace BeldeVia
{
    /// <summary>
    /// The pool type ObjectPoolManager hands out; callers hold it as either type.
    /// </summary>
    public class TObjectPool : ObjectPool
    {
        public TObjectPool(string name, int preload) : base(name, preload)
        {
        }
    }
}
