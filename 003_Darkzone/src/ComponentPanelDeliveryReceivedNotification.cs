/*
 * Holds UI references for a delivery notification: texts, a new marker, a panel for currency
 * entries and an extra component object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelDeliveryReceivedNotification : MonoBehaviour
{
    public Text title;
    public Text info;
    public Text timeLabel;
    public Image newIndicator;
    public Transform currencyPanel;
    public GameObject currentComponent;

}
