/*
 * Shows a target player's avatar, name and alliance tag, with a button that grants them a title
 * subtype. Init stores the player and the subtype and sets the button label to "assign" or
 * "change", depending on whether the player already has a title. A click sends
 * AllianceGrantTitleTask for the current mothership and disables the button with a spinner. On
 * success the button is made active again and the panel is closed.
 */
using System;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

public class WonderTitleAssignPanel : MonoBehaviour
{
    public Image heroAvatar;
    public Text playerName;
    public Text allianceTag;
    public Button assignTitleButton;
    public Text assignTitleLabel;
    public GameObject spinner;
    private Player targetPlayer;
    private String titleSubtype;

    /// <summary>
    /// These constants are the keys that Init passes to GetScriptLanguageEntry for the button
    /// label.
    /// </summary>
    [BelsaNex.ClientUnity.Localization.Translate.Translate ("Assign Title", false)]
    public const string assignTitle = "assign_title_label";
    [BelsaNex.ClientUnity.Localization.Translate.Translate ("Change Title", false)]
    public const string changeTitle = "change_title_label";

    void Start ()
    {
        assignTitleButton.onClick.AddListener (OnAssignTitleClick);
    }

    public void Init (Player player, String titleSubtype)
    {
        this.targetPlayer = player;
        this.titleSubtype = titleSubtype;

        string heroAvatarSpriteName = EnumUtils.GetHeroThumbnailAvatarSpriteName ((HeroAvatarType) player.HeroIcon);
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource (heroAvatarSpriteName);
        playerName.text = player.GetDisplayName ();
        // The tag object is hidden when the player has no alliance; its text and colour are set
        // only when there is one.
        allianceTag.gameObject.SetActive (player.HasAlliance ());

        if (targetPlayer.Title == null) {
            assignTitleLabel.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry (WonderTitleAssignPanel.assignTitle);
        } else {
            assignTitleLabel.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry (WonderTitleAssignPanel.changeTitle);
        }

        if (player.HasAlliance ()) {
            allianceTag.text = "(" + player.NetworkAlliance.Tag + ")";
            Player currentPlayer = Player.GetCurrentPlayer ();
            // The tag colour depends on how the current player relates to the target player.
            allianceTag.color = AllianceUtils.AllianceColor (currentPlayer, player);
        }
    }

    private void OnAssignTitleClick ()
    {
        // The mothership is read when the button is clicked, not stored by Init.
        Location mothership = WorldMapSecurableController.Get ().GetMothership ();
        AllianceGrantTitleTask request = new AllianceGrantTitleTask (mothership, targetPlayer, titleSubtype);
        // The button is disabled and the handler subscribed only when the request started; if
        // Execute fails, the button stays active.
        if (request.Execute ()) {
            request.RequestReceivedEvent += OnSuccessRecieved;
            ButtonUtils.ChangeButtonType (ButtonType.Disabled, assignTitleButton);
            spinner.SetActive (true);
        }
    }

    private void OnSuccessRecieved (object sender, EventArgs e)
    {
        spinner.SetActive (false);
        // The button is made active again before closing, so the panel is usable the next time it
        // opens.
        ButtonUtils.ChangeButtonType (ButtonType.PrimaryActive, assignTitleButton);
        ActivityManager.Close (true);
    }
}
