/*
 * Fills one alliance row of a leaderboard. InitPower and InitTerritory write the name, tag and
 * formatted rank value, let HandleRank choose a medal or a number, and pass the rank to
 * rankChange. They differ only in the value label and whether the power symbol shows. The stored
 * alliance id is what the view button later opens.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class LeaderboardRankAlliance : MonoBehaviour
{	
	public Text allianceRankText;
	public Text allianceNameText;
	public Text allianceTagText;
	public Text allianceTilesText;

	public Image medalImage;
	public Image powerSymbol;

    public RankChangeComponent rankChange;

	/// <summary>
	/// Set by either Init method and read by OnViewAllianceButtonPress, so the row must be
	/// initialised before its button can show the right alliance.
	/// </summary>
	private long allianceUid;
	
	public void InitPower
		(int allianceRank, long allianceUid, string allianceName, string allianceTag, int allianceMemberCount, long allianceRankValue, ToplistPosition toplistPosition)
	{
		HandleRank(allianceRank);
			
		this.allianceUid = allianceUid;
		allianceNameText.text = allianceName;
		allianceTagText.text = allianceTag;
		// The power list shows the value in bold next to the power symbol, e.g. a formatted value
		// X becomes "<b>X</b>".
		allianceTilesText.text = "<b>" + CostUtils.LargeValueFormat(allianceRankValue) + "</b>";
		powerSymbol.gameObject.SetActive(true);
		
		this.rankChange.Init(allianceRank, toplistPosition);
	}

	public void InitTerritory
		(int allianceRank, long allianceUid, string allianceName, string allianceTag, int allianceMemberCount, long allianceRankValue, ToplistPosition toplistPosition)
	{
		HandleRank(allianceRank);
			
		this.allianceUid = allianceUid;
		allianceNameText.text = allianceName;
		allianceTagText.text = allianceTag;
		allianceTilesText.text = "<b>" + CostUtils.LargeValueFormat(allianceRankValue) + "</b> <color=white>" + LanguageContext.GetScriptLanguageEntry("sectors_text") + "</color>";
		powerSymbol.gameObject.SetActive(false);
		
		this.rankChange.Init(allianceRank, toplistPosition);
	}

	/// <summary>
	/// Ranks 1 to 3 show the medal tinted gold, silver or bronze and hide the numeric rank text.
	/// Any other rank, including 0 or negative values, is written as plain text.
	/// </summary>
	private void HandleRank(int allianceRank)
	{
		if(allianceRank == 1)
		{
			medalImage.gameObject.SetActive(true);
			medalImage.color = TextUtils.goldMedal;
			allianceRankText.enabled = false;
		}
		else if(allianceRank == 2)
		{
			medalImage.gameObject.SetActive(true);
			medalImage.color = TextUtils.silverMedal;
			allianceRankText.enabled = false;
		}
		else if(allianceRank == 3)
		{
			medalImage.gameObject.SetActive(true);
			medalImage.color = TextUtils.bronzeMedal;
			allianceRankText.gameObject.SetActive(false);
		}
		else
		{
			allianceRankText.text = allianceRank.ToString();
		}	
	}

	public void OnViewAllianceButtonPress()
	{
		// The alliance id is handed to the join panel before ActivityManager.Show, so the panel
		// can load that alliance when it opens.
		AllianceJoinPanel allianceJoinPanel = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();
		allianceJoinPanel.SetAlliance(allianceUid);
		ActivityManager.Show(allianceJoinPanel, false);
	}	
}
