/*
 * Shows the running research in the bottom bar: its localized name, its icon, a progress slider,
 * the remaining time, and the level being researched. SetCurrentResearch fills the static parts,
 * refreshes once right away, and then starts a repeating refresh every updateRate seconds. The
 * stored research is also read back by the research panel's extended-info handler.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;

public class ResearchProgressPanel : MonoBehaviour
{
	public Image inProgressResearchImage;

	public Image inProgressResearchIcon;

	public Text inProgressResearchText;

	public Slider inProgressResearchSlider;

	public Text inProgressTimeRemainingText;

	public Text researchingLevelText;

	public ResearchSpeedupButtonPanel speedupButtonPanel;

	private Research currentResearch;

	public float updateRate = 0.5f;

	public void SetCurrentResearch(Research research)
	{
		currentResearch = research;
		inProgressResearchText.text = LanguageContext.GetServerLanguageEntry(research.Name);
		ResearchType researchType = EnumUtils.GetResearchType(research.Subtype);
		inProgressResearchIcon.sprite = SpriteUtils.GetSprite(researchType);
		inProgressResearchImage.sprite = ResourceManager.GetResearchUIResource("research_bg_learned");
		UpdateProgress();
		// The IsInvoking check keeps repeated calls from stacking timers; a later call only swaps
		// the research.
		if (!IsInvoking("UpdateProgress"))
		{
			InvokeRepeating("UpdateProgress", updateRate, updateRate);
		}
		speedupButtonPanel.Init();
	}

	public Research GetCurrentResesearch()
	{
		return currentResearch;
	}

	private void UpdateProgress()
	{
		// The refresh runs only while the research is upgrading, so the last values stay on screen
		// after it finishes.
		if (currentResearch != null && currentResearch.IsUpgrading())
		{
			long upgradeTimeRemaining = currentResearch.GetUpgradeTimeRemaining();
			long upgradeDuration = currentResearch.GetUpgradeDuration();
			inProgressResearchSlider.value = UnityUtils.UpdateProgressSlider(upgradeDuration, upgradeTimeRemaining);
			inProgressTimeRemainingText.text = TimeUtils.GetTimeDurationText(upgradeTimeRemaining) + " " + LanguageContext.GetScriptLanguageEntry("research_overview_remaining");
			// Shows the level being worked toward. At level 2 with a maximum of 5, the label reads
			// "3/5".
			int researchingLevel = currentResearch.GetLevel() + 1;
			researchingLevelText.text = LanguageContext.GetScriptLanguageEntry("researching_text") + " <b>" + LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + researchingLevel + "/" + currentResearch.GetMaxLevel() + "</b>";
		}
	}
}
