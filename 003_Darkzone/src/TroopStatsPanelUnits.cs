/*
 * Fills a unit stats panel for one Unit with six labels: attack, load, power, defense, health and
 * speed. Each label is a localized stat name with its value on the next line in white, bold,
 * size-38 rich text, and the unit is then passed to the graph renderer. It uses the same label
 * layout as the defense panel and adds the load and speed lines.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

public class TroopStatsPanelUnits : MonoBehaviour
{
    public UIUnitGraphRenderer unitGraph;
    public Text attackLabel;
    public Text loadLabel;
    public Text powerLabel;
    public Text defenseLabel;
    public Text healthLabel;
    public Text speedLabel;

    public void SetUnit(Unit unit)
    {
        UpdateStatLabel(attackLabel, LanguageContext.GetScriptLanguageEntry("attack_stat_caps_text"), unit.GetAttack());
        UpdateStatLabel(loadLabel, LanguageContext.GetScriptLanguageEntry("load_stat_caps_text"), unit.GetLoad());
        UpdateStatLabel(powerLabel, LanguageContext.GetScriptLanguageEntry("power_stat_caps_text"), unit.Power);
        UpdateStatLabel(defenseLabel, LanguageContext.GetScriptLanguageEntry("defense_stat_caps_text"), unit.GetDefense());
        UpdateStatLabel(healthLabel, LanguageContext.GetScriptLanguageEntry("health_stat_caps_text"), unit.GetHealth());
        UpdateStatLabel(speedLabel, LanguageContext.GetScriptLanguageEntry("speed_stat_caps_text"), unit.GetSpeed());

        unitGraph.SetUnit(unit);
    }

    void UpdateStatLabel(Text label, string statName, long value)
    {
        label.text = statName + "\n<color=#FFFFFF><size=38><b>" + value + "</b></size></color>";
    }
}
