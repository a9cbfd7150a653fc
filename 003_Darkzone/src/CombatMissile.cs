/*
 * Puts the missile trail on the UI sorting layer and clears leftover points on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatMissile : MonoBehaviour
{
    public Image missileImage;

    public Image flareImage;

    public TrailRenderer trail;

    // Use this for initialization
    void Start ()
    {
        trail.sortingLayerName = "UI";
        trail.sortingOrder = 2;
        trail.Clear();
    }
}
