/*
 * Fills one player row of a leaderboard. Init colours the alliance tag by the listed player's
 * relation to the current player, shows a medal for ranks 1 to 3 or else the rank number, and
 * writes the stat for the chosen top list. InitValue picks the cached field that matches the list
 * type, and SetValue formats it for that type. The player's weekly position entry for the same
 * list drives rankChange. The stored player is opened later in the compact profile.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRankPlayer : MonoBehaviour
{	
	public Text playerRankText;
	public Text playerNameText;
	public Text playerTagText;
	public Text playerPowerText;
	
	public Image powerIcon;
	public Image playerMedal;
	
    public RankChangeComponent rankChange;

	/// <summary>
	/// Kept from Init so that InitValue and OnViewPlayerButtonPress can read this player's data
	/// later.
	/// </summary>
	private Player listPlayer;

	public void Init(int playerRank, Player listPlayer, RealmTopListType toplistType)
	{
		this.listPlayer = listPlayer;

		string playerColor = string.Empty;
		Player currentPlayer = Player.GetCurrentPlayer();
		// Players whose alliance unique id matches the current player's get the friendly colour.
		// This includes the current player's own row.
		if( currentPlayer.allianceUID.GetUniqueId() == listPlayer.allianceUID.GetUniqueId() )
		{
			playerColor = "<color=" + TextUtils.friendlyHex + ">";
		}
		else if( currentPlayer.HasAlliance() && currentPlayer.NetworkAlliance != null 
		         && currentPlayer.NetworkAlliance.napAlliances.Find(na => na.Alliance == listPlayer.allianceUID.GetUniqueId()) != null)
		{
			playerColor = "<color=" + TextUtils.pactHex + ">";
		}
		else
		{
			playerColor = "<color=" + TextUtils.enemyHex + ">";
		}
	

        
		// Ranks 1 to 3 replace the rank text with a tinted medal. Any other rank is written out as
		// a number.
		if(playerRank == 1)
		{
			playerMedal.gameObject.SetActive(true);
			playerMedal.color = TextUtils.goldMedal;
			playerRankText.enabled = false;
		}
		else if(playerRank == 2)
		{
			playerMedal.gameObject.SetActive(true);
            playerMedal.color = TextUtils.silverMedal;
            playerRankText.enabled = false;
		}
		else if(playerRank == 3)
		{
			playerMedal.gameObject.SetActive(true);
			playerMedal.color = TextUtils.bronzeMedal;
			playerRankText.gameObject.SetActive(false);
		}
		else
		{
			playerRankText.text = playerRank.ToString();
		}

		playerNameText.text = listPlayer.Name;

		// A null or empty alliance tag hides the tag text entirely rather than showing empty
		// brackets.
		if(listPlayer.AllianceTag == null || listPlayer.AllianceTag.Length == 0)
		{
			playerTagText.gameObject.SetActive(false);
		}
		else
		{
			playerTagText.text = playerColor + "[" + listPlayer.AllianceTag + "]</color>";
		}

		InitValue(toplistType);

        // get rid of profile that might overlap untill the profilePanel can be opened properly from the rankings panel.
        PlayerProfileMenu ppm = UIController.GetUIController().mainHudPanel.rankingsPanel.playerProfile;
        ppm.gameObject.SetActive(false);

        // Find returns null when the player has no weekly entry for this list. That null is passed
        // to rankChange.Init as it is.
        ToplistPosition posChange = listPlayer.weeklyPositions.Find(p => p.Toplist == (int)toplistType);

        rankChange.Init(playerRank, posChange); 
	}
	
	private void InitValue(RealmTopListType topListType)
	{
		// Each player list type reads its own cached field. A type with no case here, such as an
		// alliance list, leaves the value text unchanged.
		switch(topListType)
		{
			case RealmTopListType.PlayerPower:
				SetValue(listPlayer.NetworkPower, topListType);
				break;
            case RealmTopListType.PlayerLocationsDefeated:
                SetValue(listPlayer.toplist3CachedValue, topListType);
                break;
            case RealmTopListType.PlayerEnemyUnitsDefeated:
                SetValue(listPlayer.toplist4CachedValue, topListType);
                break;
			case RealmTopListType.PlayerEnemyPowerDefeated:
				SetValue(listPlayer.toplist5CachedValue, topListType);
				break;
			case RealmTopListType.PlayerCombatWinLossRatio:
                SetWinLossRatio(listPlayer.toplist6CachedValue);
				break;
			case RealmTopListType.PlayerCombatWins:
                SetValue(listPlayer.toplist7CachedValue, topListType);
				break;
			case RealmTopListType.PlayerHuntsDefeated:
                SetValue(listPlayer.toplist8CachedValue, topListType);
				break;
            case RealmTopListType.PlayerPlatinumTiers:
                SetValue(listPlayer.toplist9CachedValue, topListType);
                break;
            case RealmTopListType.PlayerGathered:
                SetValue(listPlayer.toplist10CachedValue, topListType);
                break;
            case RealmTopListType.PlayerGearBought:
                SetValue(listPlayer.toplist11CachedValue, topListType);
                break;
            case RealmTopListType.PlayerHeroXpEarned:
                SetValue(listPlayer.toplist12CachedValue, topListType);
                break;
		}
	}

    // ratio doesnt use format small value or power symbol, so it needs a different function.
    private void SetWinLossRatio(double ratio)
    {
        // The format keeps exactly two decimals, so 1.5 shows as "1.50" and 2 shows as "2.00".
        playerPowerText.text = ratio.ToString("0.00");
        powerIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Power-type lists show the large-value format with the power icon. Territory and enemy-units
    /// lists append a localized label in white. The remaining player lists show the plain formatted
    /// number with the icon hidden.
    /// </summary>
    private void SetValue(long toplistValue, RealmTopListType toplistType)
	{
		switch (toplistType)
		{
			case RealmTopListType.PlayerPower:
			case RealmTopListType.AlliancePower:
			case RealmTopListType.PlayerEnemyPowerDefeated:
				playerPowerText.text = CostUtils.LargeValueFormat(toplistValue);
				powerIcon.gameObject.SetActive(true);
				break;
			case RealmTopListType.AllianceTerritory:
				playerPowerText.text = CostUtils.LargeValueFormat(toplistValue) + " <color=#FFFFFFFF>" + LanguageContext.GetScriptLanguageEntry("sectors_ranking_text") + "</color>";
				powerIcon.gameObject.SetActive(false);
				break;
		    case RealmTopListType.PlayerEnemyUnitsDefeated:
                playerPowerText.text = CostUtils.LargeValueFormat(toplistValue) + " <color=#FFFFFFFF>" + LanguageContext.GetScriptLanguageEntry("units_ranking_text") + "</color>";
                powerIcon.gameObject.SetActive(false);
                break;
            case RealmTopListType.PlayerLocationsDefeated:
            case RealmTopListType.PlayerCombatWinLossRatio:
            case RealmTopListType.PlayerCombatWins:
            case RealmTopListType.PlayerHuntsDefeated:
            case RealmTopListType.PlayerPlatinumTiers:
            case RealmTopListType.PlayerGathered:
            case RealmTopListType.PlayerGearBought:
            case RealmTopListType.PlayerHeroXpEarned:
                playerPowerText.text = CostUtils.LargeValueFormat(toplistValue);
                powerIcon.gameObject.SetActive(false);
                break;
		}		
	}
	
	public void OnViewPlayerButtonPress()
	{
		// Returns early when no UIController is available. Otherwise it initialises the shared
		// compact profile with this row's player before showing it.
		UIController uiController = UIController.GetUIController();
		if( uiController == null )
		{
			return;
		}

		PlayerProfileCompact playerProfileCompact = uiController.playerProfileCompact;
		playerProfileCompact.Init(listPlayer);
		ActivityManager.Show(playerProfileCompact, PanelType.Undefined);

	}
}
