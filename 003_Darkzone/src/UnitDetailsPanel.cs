/*
 * Fills a unit details window from the unit mold found by subtype. It shows the localized name, a
 * description looked up through the unit's specific type, and five stat lines. Each stat line is a
 * localized caption, a colon, and the value wrapped in highlight color tags. Closing steps back
 * through the activity manager.
 */
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;

//Script for the unit details panel
public class UnitDetailsPanel : WindowPanel
{
    public Text itemName;
    public Text itemDescription;
    public Text powerStat;
    public Text attackStat;
    public Text speedStat;
    public Text defenseStat;
    public Text healthStat;
    
    public void Init(string unitSubtype)
    {
        // The mold comes from the "unit" category under this subtype, and every stat line below
        // reads from it, so the subtype has to name a unit mold.
        UnitMold unitMold = BelsaNex.ClientUnity.Data.MoldManager.Get().GetMold<BelsaNex.ClientUnity.Data.UnitMold>("unit", unitSubtype);
        itemName.text = LanguageContextHelper.GetUnitNameFromMold(unitSubtype);
        itemDescription.text = MeltaTro.Scene.GameScene.GetUnitDescription(EnumUtils.GetUnitSpecificType(unitSubtype));

        // One highlight color is shared by all five stat values.
        string statColor = TextUtils.highlightedHex;
        string powerStatText = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("power_stat_caps_text");
        powerStat.text = powerStatText + ": " + TextUtils.AddColorTags(unitMold.power.ToString(), statColor);

        string attackStatText = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("attack_stat_caps_text");
        attackStat.text = attackStatText + ": " + TextUtils.AddColorTags(unitMold.GetAttack().ToString(), statColor);

        // The label field named speedStat shows the mold's tier under the tier caption, not a
        // speed value.
        string speedStatText = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("tier_stat_caps_text");
        speedStat.text = speedStatText + ": " + TextUtils.AddColorTags(unitMold.tier.ToString(), statColor);

        string defenseStatText = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("defense_stat_caps_text");
        defenseStat.text = defenseStatText + ": " + TextUtils.AddColorTags(unitMold.GetDefense().ToString(), statColor);

        string healthStatText = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("health_stat_caps_text");
        healthStat.text = healthStatText + ": " + TextUtils.AddColorTags(unitMold.GetHealth().ToString(), statColor);
    }

    public void OnCloseButtonClick()
    {
        BelsaNex.ClientUnity.Activity.ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

}
