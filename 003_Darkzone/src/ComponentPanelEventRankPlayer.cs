using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;

public class ComponentPanelEventRankPlayer : MonoBehaviour {

	public Text rankPosition;
	public Text rankPlayerName;
	public Text rankPlayerAllianceTag;
	public Text rankPlayerScore;
	public GameObject background;
    public Button leaderboardButton;

	int playerRank;

	Player listPlayer;

    string friendlyColor = "<color=#" + "50D8FF" + ">";
	string enemyColor    = "<color=#" + "FF2717" + ">";
	
	/// <summary>
	/// A tag shares the player's colour when both have the same alliance id. The player's own row
	/// is bold with its view button disabled.
	/// </summary>
	public void SetPlayerWithAlliance(Player eventPlayer, int position,string playerName, string allianceTag, long playerScore, bool showBackground) {
		playerRank = position;
		
		listPlayer = eventPlayer;
		
		background.SetActive(showBackground);
		
		string streakColor = enemyColor;

        Player player = Player.GetCurrentPlayer();
        if(player.allianceUID.GetUniqueId() == listPlayer.allianceUID.GetUniqueId()) {
            streakColor = friendlyColor;
		}

		rankPosition.text = position.ToString();

        if(listPlayer.UniqueId == player.UniqueId) {
			rankPlayerName.fontStyle = FontStyle.Bold;
            leaderboardButton.interactable = false;
		}

        rankPlayerName.text = playerName;

		// The tag text is hidden when the listed player has no tag, and the allianceTag argument
		// is not checked. A reused row that was hidden earlier is never shown again here.
		if(listPlayer.AllianceTag == null || listPlayer.AllianceTag.Length == 0) {
			rankPlayerAllianceTag.gameObject.SetActive(false);
		}
		else {
            rankPlayerAllianceTag.text = streakColor + "[" + allianceTag + "]</color>";
        }

        rankPlayerScore.text = CostUtils.LargeValueFormat(playerScore);
    }

	public void OnViewPlayerButtonPress() {

        UIController uiController = UIController.GetUIController();
        // Without a UI controller the button press does nothing.
        if(uiController == null) {
            return;
        }

        PlayerProfileCompact prof = uiController.playerProfileCompact;

        prof.Init(listPlayer);

		ActivityManager.Show(prof, PanelType.LeaderBoard, false);
	}
	
	public int GetPlayerRank() {
		return playerRank;
	}
}
