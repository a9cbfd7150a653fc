/*
 * Declares a tagged-tile panel that adds a divider and a tagged label to the base panel and
 * reports its kind as Tagged, with no fill logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class TileInfoPanelTagged : TileInfoPanel {

    public Image divider;
    public Text tagged;


    #region ITileInfoPanel Implementation

    public override TileInfoPanelType GetPanelType() {
        return TileInfoPanelType.Tagged;
    }

    #endregion
}
