/*
 * Header for one group of assisting units in a scout report; it formats the troop count and
 * attaches a collapse click handler in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutingReportAssistingUnitsHeader : MonoBehaviour
{
    public Image portrait;
    public Text playerName;
    public Text troopQuantity;
    public Button collapseToggle;
    public Image collapseIndicator;

    public void Init(long ownerUID)
    {
        // Every Init call adds another listener.
        collapseToggle.onClick.AddListener(Collapse);
    }

    public void SetTroopQuantity(long quantity)
    {
        troopQuantity.text = CostUtils.LargeValueFormat(quantity);
    }

    private void Collapse()
    {

    }
}
