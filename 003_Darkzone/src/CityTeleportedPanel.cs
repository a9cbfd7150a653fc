/*
 * Tells the player their defeated facility was teleported. Init chooses the message by whether the
 * player has a realm id. With one, the home city's new X and Y are inserted bold and highlighted,
 * for example "12, 40"; without one, a fixed message is shown. Init must run before the panel is
 * shown, since nothing else sets the text.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine.UI;

public class CityTeleportedPanel : WindowPanel
{
    public Text message;

    [Translate("An enemy attack has <b>reduced your Health to 0</b>. Your defeated facility has been teleported.")]
    public const string facilityTeleportedNoRealm = "attack_report_city_teleported_norealm";

    [Translate("An enemy attack has <b>reduced your Health to 0</b>. Your defeated facility has teleported to the new coordinates - {0} - on the World Map.")]
    public const string facilityTeleported = "attack_report_city_teleported";

	public void Init()
    {
        Player player = Player.GetCurrentPlayer();

        City home = player.GetHome();
        if (player.realmUID.HasUniqueId())
        {
            int x = home.X;
            int y = home.Y;
            string value = "<b>" + TextUtils.AddColorTags(x + ", " + y, TextUtils.highlightedHex) + "</b>";
            message.text = string.Format(LanguageContext.GetScriptLanguageEntry(facilityTeleported), value);
        }
        else
        {
            message.text = LanguageContext.GetScriptLanguageEntry(facilityTeleportedNoRealm);
        }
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
