/*
 * Animator state behaviour that, on entering its state, switches the header to the "You Found..."
 * text and shows the reward grid and divider. Init must set those references first.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

	public class LootBoxRewardPanelBehaviour : StateMachineBehaviour 
{
	private GameObject rewardsList;
	private GameObject divider;
	private Text headerLabel; 

	public void Init(GameObject rewardsList, GameObject divider, Text headerLabel)
	{
		this.rewardsList = rewardsList;
		this.divider = divider;
		this.headerLabel = headerLabel;
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		headerLabel.text = LanguageContext.GetScriptLanguageEntry(LootBoxRewardPanel.youFound);

		rewardsList.SetActive(true);
		divider.SetActive(true);
	}
} 
