using UnityEngine;

/// <summary>
/// Interface to specify certain methods for objects spawned on the world map
/// </summary>
public interface IWorldMapPoolable
{
    /// <summary>
    /// Pooled objects are repositioned through SetPosition and toggled with Activate and Deactivate
    /// instead of being recreated.
    /// </summary>
    int GetX();
    int GetY();
    void SetPosition(int x, int y);
    GameObject GetGameObject();
    void Activate();
    void Deactivate();
}
