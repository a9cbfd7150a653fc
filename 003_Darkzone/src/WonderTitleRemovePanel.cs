/*
 * Asks for confirmation before revoking a player's wonder title. Init sets the target player and
 * the info text and resets the checkbox, and the remove button becomes active only while the
 * checkbox is ticked. Clicking remove sends a revoke task for the target's title on the mothership
 * and shows a spinner until the success event closes the activity.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Utils;
using Scripts.UI.Wonder;

public class WonderTitleRemovePanel : MonoBehaviour
{
	public Button checkbox;
	public Image checkboxImage;
	public Button removeTitleButton;
	public GameObject spinner;
	public Text infoLabel;

	[Translate("This title is already assigned to this player.", false)]
	private static readonly string alreadyAssignedinfoString = "wonder_already_assigned_info";
	[Translate("You must remove this title from {0}{1} before you can assign it to another player.", false)]
	private static readonly string infoString = "wonder_remove_title_info";

	private Player targetPlayer;


	private void Start()
	{
		this.checkbox.onClick.AddListener(OnCheckboxClick);
		this.removeTitleButton.onClick.AddListener(OnRemoveTitleClick);
	}

	public void Init(Player player, bool doesTargetOwnTitle)
	{
		this.targetPlayer = player;

		if (doesTargetOwnTitle) {
			this.infoLabel.text = LanguageContext.GetScriptLanguageEntry(WonderTitleRemovePanel.alreadyAssignedinfoString, null);
		}
		else {
			// Fills {0} with the player's name in bold white and {1} with the bold alliance tag
			// coloured by relation to the current player, or with an empty string when the player
			// has no alliance.
			string playerName = "<color=#FFFFFF><b>" + player.GetDisplayName() + "</b></color>";
			Player currentPlayer = Player.GetCurrentPlayer();
			string allianceColor = AllianceUtils.AllianceColorHex(currentPlayer, player);
			string allianceTag = (player.HasAlliance()) ? " <b><color=" + allianceColor + ">(" + player.AllianceTag + ")</color></b>" : string.Empty;
			string infoFormat = LanguageContext.GetScriptLanguageEntry(WonderTitleRemovePanel.infoString, null);
			this.infoLabel.text = string.Format(infoFormat, playerName, allianceTag);
		}

		// Every Init clears the tick and disables the button, so a confirmation from an earlier
		// opening does not carry over.
		this.ResetCheckbox();
	}

	private void ResetCheckbox()
	{
		this.checkboxImage.gameObject.SetActive(false);
		ButtonUtils.ChangeButtonType(ButtonType.Disabled, this.removeTitleButton);
	}

	private void OnCheckboxClick()
	{
		// The checkmark image's active state serves as the checkbox value, and the button is
		// enabled only while it is shown.
		this.checkboxImage.gameObject.SetActive(!this.checkboxImage.gameObject.activeSelf);
		var buttonType = (this.checkboxImage.gameObject.activeSelf) ? ButtonType.PrimaryActive : ButtonType.Disabled;
		ButtonUtils.ChangeButtonType(buttonType, this.removeTitleButton);
	}

	private void OnRemoveTitleClick()
	{
		Location mothership = WorldMapSecurableController.Get().GetMothership();
		AllianceRevokeTitleTask revokeTitleTask = new AllianceRevokeTitleTask(mothership, this.targetPlayer, this.targetPlayer.Title.Subtype);
		// The handler, the disabled button and the spinner are set up only when Execute returns
		// true; otherwise the panel stays as it was and the button remains active.
		if (revokeTitleTask.Execute()) {
			revokeTitleTask.RequestReceivedEvent += this.OnSuccessRecieved;
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, this.removeTitleButton);
			this.spinner.SetActive(true);
		}
	}

	private void OnSuccessRecieved(object sender, System.EventArgs e)
	{
		// Hides the spinner and re-enables the button before closing the activity.
		this.spinner.SetActive(false);
		ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, this.removeTitleButton);

		ActivityManager.Close(true);
	}
}
