using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;

/// <summary>
/// Shows who controls an empty tile in a scout report. Zero or negative territory points show as
/// neutral, with the alliance box hidden. Otherwise the points become a percentage colored friendly
/// or enemy by IsAllianceFriendly, and the alliance box appears when the tile has an owning
/// alliance.
/// </summary>
public class ScoutingReportEmptyTilePanel : MonoBehaviour
{
    // Localization strings
    [Translate("Neutral")]
    private static readonly string territoryNeutral = "scout_report_empty_tile_neutral";
    [Translate("Disbanded Alliance")]
    private static readonly string territoryDisbanded = "scout_report_empty_tile_disbanded";
    
    public Image territoryFlag;
    public Text territoryValue;

    public GameObject allianceBox;
    public Text allianceName;

    public void Init(InteractScoutMarchNotification notification)
    {
        Player player = Player.GetCurrentPlayer();
        bool allyFriendly = IsAllianceFriendly(player, notification);
        Color allianceColor = allyFriendly 
            ? TextUtils.friendlyColor 
            : TextUtils.enemyColor;

        if(notification.territoryPoints <= 0)
        {
            territoryFlag.color = Color.white;
            territoryValue.color = TextUtils.inactiveColor;
            territoryValue.text = LanguageContext.GetScriptLanguageEntry(territoryNeutral);

            allianceBox.SetActive(false);
        }
        else
        {
            territoryFlag.color = allianceColor;
            territoryValue.color = allianceColor;
            
            // Each point is worth 0.1 percent; for example 455 points shows as "45.50%".
            float percent = notification.territoryPoints * 0.1f;
            territoryValue.text = percent.ToString("n2") + "%";

            if(notification.territoryAllianceUid != null)
            {
                allianceBox.SetActive(true);
                // An owning alliance id with no name is labelled as a disbanded alliance.
                if(string.IsNullOrEmpty(notification.territoryAllianceName))
                {
                    allianceName.text = LanguageContext.GetScriptLanguageEntry(territoryDisbanded);
                }
                else
                {
                    allianceName.text = notification.territoryAllianceName + " [" + notification.territoryAllianceTag + "]";
                }

                allianceName.color = allianceColor;
            }
            else
            {
                allianceBox.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The target alliance id takes precedence over the territory alliance id. A player without an
    /// alliance, or a tile with neither id, is never friendly.
    /// </summary>
    private static bool IsAllianceFriendly(Player player, InteractScoutMarchNotification notification)
    {
        if(!player.allianceUID.HasUniqueId())
        {
            return false;
        }

        long allianceUid = player.allianceUID.GetUniqueId();

        if(notification.targetAllianceUid != null)
        {
            return allianceUid == notification.targetAllianceUid;
        }

        if(notification.territoryAllianceUid != null)
        {
            return allianceUid == notification.territoryAllianceUid;
        }

        return false;
    }
}
