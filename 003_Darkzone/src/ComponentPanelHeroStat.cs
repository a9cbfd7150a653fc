/*
 * Fills one hero stat row with a name and value, and greys out both when the hero is dead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelHeroStat : MonoBehaviour
{
    public Image statIcon;
    public Text statName;
    public Text statValue;

    public void Init(string name, string valueString, bool isDead)
    {
        statName.text = name;
        statValue.text = valueString;
        
        // A dead hero gets inactive colours and normal weight, and a living one gets white,
        // highlighted and bold.
        statName.color = isDead ? TextUtils.inactiveColor : Color.white;
        statValue.color = isDead ? TextUtils.inactiveColor : TextUtils.highlightedColor;
        statValue.fontStyle = isDead ? FontStyle.Normal : FontStyle.Bold;
    }
}
