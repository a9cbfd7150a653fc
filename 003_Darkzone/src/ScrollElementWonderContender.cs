/*
 * Shows one row in the wonder contenders list: an alliance's tag, name and dropship count, with an
 * optional striped background. Clicking the row opens the read-only information panel for the
 * player's own alliance, or the join panel for any other. Init must run before a click so that
 * allianceUid is set.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Activity;

public class ScrollElementWonderContender : MonoBehaviour
{
	public Text allianceTag;
	public Text allianceName;
	public Text dropshipQuantity;
	public Image background;
	public Button allianceButton;
	
	/// <summary>
	/// Set by Init and read on click to fill whichever alliance panel is opened.
	/// </summary>
	private long allianceUid;

	private void Start()
	{
		allianceButton.onClick.AddListener(OnViewAllianceClick);
	}

	public void Init(WonderContender contender, bool showBackground)
	{
		allianceUid = contender.GetUID();
		allianceName.text = contender.GetName();
		allianceTag.text = "(" + contender.GetTag() + ")";
		// The tag color depends on the current player's relation to this tag.
		allianceTag.color = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), contender.GetTag());
		dropshipQuantity.text = contender.GetNumDropships().ToString();

		// The caller alternates this flag between rows to stripe the list.
		background.gameObject.SetActive(showBackground);
	}

	public void OnViewAllianceClick()
	{
		if (IsPlayersAlliance())
		{
			AllianceInformationPanel readOnlyAlliancePanel = UIController.GetUIController().mainHudPanel.allianceInformationPanel;
			readOnlyAlliancePanel.SetAlliance(allianceUid);
			ActivityManager.Show(readOnlyAlliancePanel);
		}
		else
		{
			AllianceJoinPanel allianceJoinPanel = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();
			allianceJoinPanel.SetAlliance(allianceUid);
			ActivityManager.Show(allianceJoinPanel);
		}
	}

	private bool IsPlayersAlliance()
	{
		Player player = Player.GetCurrentPlayer();
		// HasAlliance is checked first, so allianceUID is only read when the player belongs to an
		// alliance.
		if (player.HasAlliance() && player.allianceUID.GetUniqueId() == allianceUid)
		{
			return true;
		}

		return false;
	}
}
