/*
 * Fills a defense stats panel for one Unit with four labels: attack, power, defense and health.
 * Each label is a localized stat name with the value on the next line in white, bold, size-38 rich
 * text. The same unit is then passed to the graph renderer.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

public class TroopStatsPanelDefenses : MonoBehaviour
{
    public UIUnitGraphRenderer unitGraph;
    public Text attackLabel;
    public Text powerLabel;
    public Text defenseLabel;
    public Text healthLabel;

    public void SetUnit(Unit unit)
    {
        UpdateStatLabel(attackLabel, LanguageContext.GetScriptLanguageEntry("attack_stat_caps_text"), unit.GetAttack());
        UpdateStatLabel(powerLabel, LanguageContext.GetScriptLanguageEntry("power_stat_caps_text"), unit.Power);
        UpdateStatLabel(defenseLabel, LanguageContext.GetScriptLanguageEntry("defense_stat_caps_text"), unit.GetDefense());
        UpdateStatLabel(healthLabel, LanguageContext.GetScriptLanguageEntry("health_stat_caps_text"), unit.GetHealth());

        unitGraph.SetUnit(unit);
    }

    void UpdateStatLabel(Text label, string statName, long value)
    {
        // For a value of 1200 the label reads the stat name, a line break, then 1200 wrapped in
        // the color, size and bold tags.
        label.text = statName + "\n<color=#FFFFFF><size=38><b>" + value + "</b></size></color>";
    }
}
