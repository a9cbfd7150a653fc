/*
 * Shows a wonder tile whose coordinates are set through SetWonderXY; the panel reports its kind as
 * Wonder.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class TileInfoPanelWonder : TileInfoPanel {

    public Text contestTime;
    public Text description;

    #region acces 


    // Set the description
    public void SetWonderXY(int x, int y) {
        // Writes only the coordinate label and the stored position; unlike Set, it leaves the
        // title and bookmark button as they were.
        this.location.text = "[" + x + ", " + y + "]";
        SetPosition(x, y);
    }

    #endregion

    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Wonder;
    }

    #endregion
}
