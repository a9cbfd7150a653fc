/*
 * Minimal world-map pool entry. It remembers the grid coordinates given to SetPosition and is
 * activated or deactivated by toggling its GameObject's active state.
 */
using UnityEngine;

public class SimplePoolableObject : MonoBehaviour, IWorldMapPoolable {

    int x;
    int y;
    
    public void SetPosition(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }
    
    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
