using GOP.Manager;
using GOP.Pool;
using GOP.Pool.Desc;
using UnityEngine;

/// <summary>
/// The pools of the chat rows, shared by all chat areas through the PoolManager and keyed by the
/// row's prefab: the first area that asks makes the pool.
/// </summary>
public static class ChatPoolHelper
{
    public static IPool GetPlayerChatPool(GameObject prefab, string name)
    {
        return GetPool(prefab, name, 5, 5);
    }

    public static IPool GetOtherChatPool(GameObject prefab, string name)
    {
        return GetPool(prefab, name, 10, 5);
    }

    public static IPool GetSpecialChatPool(GameObject prefab, string name)
    {
        return GetPool(prefab, name, 2, 2);
    }

    /// <summary>
    /// Every chat row stands as a placeholder while out of view, so this pool grows the most.
    /// </summary>
    public static IPool GetGuiPlaceholderPool(GameObject prefab, string name)
    {
        return GetPool(prefab, name, 25, 10);
    }

    private static IPool GetPool(GameObject prefab, string name, int initialSize, int growBy)
    {
        PoolManager poolManager = PoolManager.Instance;
        IPool pool;
        poolManager.TryGetPool(prefab, out pool);
        if (pool == null)
        {
            ExpandingPoolDesc poolDesc = new ExpandingPoolDesc(poolManager, () => Object.Instantiate(prefab), name, initialSize, growBy);
            pool = new ExpandingPool(poolDesc);
            poolManager.Add(prefab, pool);
        }
        return pool;
    }
}
