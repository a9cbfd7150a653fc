/*
 * Tile info panel that reports its panel type and its GameObject.
 */
using UnityEngine;

public interface ITileInfoPanel {
    TileInfoPanelType GetPanelType();
    GameObject GetGameObject();
}
