/*
 * Shows a city's attack value in a scout report and keeps a separate header visible only while
 * this panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutingReportCityAttackPanel : MonoBehaviour
{
    public GameObject cityAttackHeader;
    public Text cityAttackValue;

    public void Init(long cityAttack)
    {
        cityAttackValue.text = CostUtils.LargeValueFormat(cityAttack);
    }

    private void OnEnable()
    {
        cityAttackHeader.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        cityAttackHeader.gameObject.SetActive(false);
    }
}
