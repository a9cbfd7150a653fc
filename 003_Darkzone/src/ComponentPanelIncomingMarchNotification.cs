/*
 * Adds an intent label and resource and reinforcement panels to the basic button notification
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelIncomingMarchNotification : ComponentPanelBasicButtonNotification
{
    public Text intentLabel;
    public GameObject resourcesPanel;
    public GameObject reinforcementsPanel;
}
