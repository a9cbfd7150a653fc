/*
 * Resource map holding the upgrade indicator and plot-available prefabs; Count reports one entry.
 */
using UnityEngine;

public class StructureUpgradeResource : AbstractResourceMap
{
    public GameObject structureUpgradeObject;
    public GameObject plotAvailableObject;

    public override int Count()
    {
        return 1;
    }
}
