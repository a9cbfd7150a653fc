/*
 * Sets the header label of a troop results section to the given text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelTroopResultsHeader : MonoBehaviour
{
    public Text headerLabel;

    public void SetHeader(long playerId, string text)
    {
        headerLabel.text = text;
    }
}
