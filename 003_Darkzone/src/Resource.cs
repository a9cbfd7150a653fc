/*
 * Base component that holds one prefab and lets subclasses register resources when Unity wakes it;
 * index 0 returns the prefab, and any other index returns null.
 */
using UnityEngine;

public abstract class Resource : MonoBehaviour, IResource
{
    protected abstract void RegisterResources();

    public GameObject prefab;

    void Awake()
    {
        RegisterResources();
    }

    public GameObject GetByIndex(int index)
    {
        if (index == 0)
        {
            return prefab;
        }

        return null;
    }

    /// <summary>
    /// When clamp is true, every index returns the prefab.
    /// </summary>
    public GameObject GetByIndex(int index, bool clamp)
    {
        if (clamp || index == 0)
        {
            return prefab;
        }

        return null;
    }
}
