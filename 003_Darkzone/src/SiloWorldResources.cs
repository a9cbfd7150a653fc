/*
 * Holds the silo's warning light, falling nuke and explosion prefabs, and Count reports one.
 */
using UnityEngine;

public class SiloWorldResources : AbstractResourceMap {
    
    public GameObject warningLightPrefab;
    public GameObject fallingNukePrefab;
    public GameObject nukeExplosionPrefab;

    public override int Count()
    {
        return 1;
    }
}
