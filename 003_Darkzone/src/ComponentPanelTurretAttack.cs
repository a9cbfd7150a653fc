/*
 * Shows a city's turret attack, floored to an integer and formatted; cityAttack must not be null.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;

public class ComponentPanelTurretAttack : MonoBehaviour
{
    public Text turretAttackValue;

    public void setTurretData(double? cityAttack)
    {
        turretAttackValue.text = CostUtils.LargeValueFormat(Mathf.FloorToInt((float)cityAttack.Value));
    }
}
