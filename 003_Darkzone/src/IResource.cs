using UnityEngine;

/// <summary>
/// Interface to define some methods for the resources components of the world map.
/// </summary>
public interface IResource {

    /// <summary>
    /// Returns a resource sprite at the specified index without clamping.
    /// </summary>
    /// <param name="index">Required index of the sprite</param>
    /// <returns>GameObject specified</returns>
    GameObject GetByIndex(int index);

    /// <summary>
    /// Returns a resource sprite at the specified index.
    /// </summary>
    /// <param name="index">Required index of the sprite</param>
    /// <param name="clamp">Will clamp the index between 0 and max value when true</param>
    /// <returns>GameObject specified</returns>
    GameObject GetByIndex(int index, bool clamp);
}
