/*
 * Holds the icon and value display slots for one large reward entry.
 */
using BelsaNex.ClientUnity.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelLargeReward : MonoBehaviour {
    public Image rewardIcon;
    public Text rewardValue;
}
