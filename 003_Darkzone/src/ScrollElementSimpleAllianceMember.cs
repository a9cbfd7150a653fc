/*
 * Fills a compact alliance member row with name, power and rank. Power uses the local Power value
 * for the current player and NetworkPower for everyone else, and a member without a rank gets the
 * localized unranked entry.
 */
using MeltaTro.Data;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Data.Utils;

public class ScrollElementSimpleAllianceMember : UnityEngine.MonoBehaviour
{
    public Text playerName;
    public Text playerPower;
    public Text playerRank;
    public Image background;

    public void SetPlayer(Player player)
    {
        playerName.text = player.GetDisplayName();
        playerPower.text = TextUtils.DisplayShortenedValue((player.UniqueId == Player.GetCurrentPlayer().UniqueId) ? player.Power : player.NetworkPower);
        playerRank.text = player.AllianceRank != null ? LanguageContext.GetServerLanguageEntry(player.AllianceRank.GetName()) : LanguageContext.GetServerLanguageEntry("alliance_unranked");
    }

    public void SetBackgroundColour(UnityEngine.Color color)
    {
        background.color = color;
    }
}
