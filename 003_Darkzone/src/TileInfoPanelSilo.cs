/*
 * Shows a silo tile with a name taken from the static silo description for its coordinates and a
 * localized status label. SetSilo is a one-shot fill with no refresh loop.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Utils;
using MeltaTro.Data;
using MeltaTro.Scene;

public class TileInfoPanelSilo : TileInfoPanel {

    public Text status;
    

    // Set the description
    public void SetSilo(WorldMapSilo silo, int x, int y) {
        // The title comes from GetSiloName, which maps the coordinates to a silo type and then to
        // that type's description text.
        Set(GetSiloName(x, y), x, y);

        // active
        if (silo != null && silo.IsActive()) {
            status.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("secured_text");

            // special color for my alliance to display
            if (silo.GetLeadingAllianceUid() == Player.GetCurrentPlayer().allianceUID.GetUniqueId()) {
                status.color = TextUtils.friendlyColor;
            } else {
                status.color = TextUtils.enemyColor;
            }
        // inactive, do not override the label 
        } else {
            // For a null or inactive silo the status text changes, but its color stays as set by
            // the previous fill.
            status.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("active_text");
        }

        SetPosition(x, y);
    }

    private string GetSiloName(int x, int y) {
        SiloType siloType = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(x, y);
        return GameScene.GetSiloDescription(siloType);
    }

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Silo;
    }

    #endregion

}
