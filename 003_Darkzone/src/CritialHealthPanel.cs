/*
 * Warns that an attack left the facility's health low. The given value is inserted into the
 * localized message exactly as passed, and the percent sign comes from the text, so 12.5 reads
 * "12.5%!".
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine.UI;

public class CritialHealthPanel : WindowPanel
{
    public Text message;

    [Translate("The last attack on your Facility reduced your Health to <b><color=#9AD5FE>{0}%!</color></b> If it reaches 0, your Facility will be teleported to a new location.\n\nUse a Shield or build more Defenses and Troops to protect yourself from defeat!")]
    public const string facilityCritical = "attack_report_critical_health";

    public void Init(float healthPercentage)
    {
        message.text = string.Format(LanguageContext.GetScriptLanguageEntry(facilityCritical), healthPercentage);
    }

    public void CloseOnClick()
    {
        BelsaNex.ClientUnity.Activity.ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
