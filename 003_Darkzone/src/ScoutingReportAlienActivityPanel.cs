/*
 * Fills a scout report's alien activity section with the location's translated name, its level and
 * its health percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;

public class ScoutingReportAlienActivityPanel : MonoBehaviour
{
    // Localization strings
    [Translate("Level")]
    private static readonly string alienActivityLevelLabel = "scout_report_alien_activity_level";
    [Translate("Health")]
    private static readonly string alienActivityHealthLabel = "scout_report_alien_activity_health";
    
    public Text locationName;
    public Text level;
    public Text health;

    public void Init(InteractScoutMarchNotification notification)
    {
        this.locationName.text = LanguageContext.GetServerLanguageEntry(notification.location.Name);
        // Each value follows its translated label inside rich-text tags, so it renders white, and
        // the level is also bold.
        this.level.text = LanguageContext.GetScriptLanguageEntry(alienActivityLevelLabel) + " <color=white><b>" + notification.location.Level + "</b></color>";
        this.health.text = LanguageContext.GetScriptLanguageEntry(alienActivityHealthLabel) + " <color=white>" + CostUtils.DisplayPercentageUnsigned(AlienActivityCanvas.GetHealthValueFromLocation(notification.location)) + "</color>";
    }
}
