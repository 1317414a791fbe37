/*
 * Holds the callback that TObjectPool sets on creation; Pool hands this object back through it.
 */
using System;

class TPoolObject<T> : MonoBehaviourBase
{
    private Action<TPoolObject<T>> backToPool = null;

    public Action<TPoolObject<T>> BackToPool
    {
        get
        {
            return backToPool;
        }
        set { backToPool = value; }
    }

    public void Pool()
    {
        backToPool(this);
    }
}
