using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle result entry of an attack on a map location.
/// </summary>
public class ComponentPanelNPCBattleNotification : MonoBehaviour
{
    public Image resultIcon;
    public Image resultsBanner;
    public Text headerText;
    public Text battleSubHeader;
    public Text troopsLost;
    public Text enemyTroopsDestroyed;
    public Text finalInfoString;
    public Text timeLabel;
    public Image newIndicator;

    public InteractAttackNpcMarchNotification notificationData;
}
