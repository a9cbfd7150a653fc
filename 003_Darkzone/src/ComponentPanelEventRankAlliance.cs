using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class ComponentPanelEventRankAlliance : MonoBehaviour {

	public Text rankPosition;
	public Text rankAllianceName;
	public Text rankAllianceTag;
	public Text rankAllianceScore;
	public GameObject background;
    public Button leaderboardButton;

    string friendlyColor = "<color=#" + "50D8FF" + ">";
	string enemyColor    = "<color=#" + "FF2717" + ">";
	
	Alliance listAlliance;

	/// <summary>
	/// Tags are red for other alliances. The player's own alliance gets a blue tag, a bold name and
	/// a disabled view button.
	/// </summary>
	public void SetAllianceWithTag(Alliance eventAlliance, int position, string allianceName, string allianceTag, long allianceScore, bool showBackground) {
		
		listAlliance = eventAlliance;
		
		background.SetActive(showBackground);
		
		string allianceColor = enemyColor;
		
		rankPosition.text = position.ToString();

        Player player = Player.GetCurrentPlayer();

        // Compares unique ids, so a different object for the same alliance still counts as the
        // player's own.
        if(listAlliance.GetUniqueIdObject().GetUniqueId() == player.allianceUID.GetUniqueId()) {
			allianceColor = friendlyColor;
			rankAllianceName.fontStyle = FontStyle.Bold;
			leaderboardButton.interactable = false;
		}
		
		rankAllianceName.text = allianceName;
		rankAllianceTag.text = allianceColor + "[" + allianceTag + "]</color>";

        rankAllianceScore.text = CostUtils.LargeValueFormat(allianceScore);
	}

	/// <summary>
	/// Opens the join panel for the alliance stored by the last SetAllianceWithTag call.
	/// </summary>
	public void OnViewAllianceButtonPress() {
        AllianceJoinPanel panel = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();

		panel.SetAlliance(listAlliance.GetUniqueIdObject().GetUniqueId());
        BelsaNex.ClientUnity.Activity.ActivityManager.Show(panel, false);
	}
}
