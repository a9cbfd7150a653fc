using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown on the build outpost panel while the player holds Mobile Outpost Vehicles: how many.
/// </summary>
public class OutpostMovAvailablePanel : MonoBehaviour
{
    public Text quantityText;

    public void Refresh()
    {
        Player player = Player.GetCurrentPlayer();
        quantityText.text = TextUtils.DisplayShortenedValue(player != null ? player.Inventory.Quantity(March.MobileOutpostVehicleItem) : 0);
    }
}
