/*
 * Drives one collapsible daily mission row. CreateMissionDailyAlliance stores the mission and
 * panel, fills in the name and rarity icon, and wires the expand button to InfoToggleOnClick. That
 * toggle switches the reward panels and the row height between 250 and 130.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentDailyMissionBase : MonoBehaviour
{

	public Button expandButton;

	public Image missionIcon;

	public Text missionName;

	public Text missionRewardText;

	public Transform currencyRewardPanelTransform;

	public Transform largeRewardPanelTransform;

	public GameObject currencyRewardsPanel;

	public GameObject largeRewardPanel;

	public GameObject componentCurrencyReward;

	public GameObject componentLargeReward;

    public Image collapsedIndicator;
    public LayoutElement layoutElement;

	[Translate("Start", false)]
	public static readonly string buttonStartTag = "button_start";

	[Translate("VIP Complete", false)]
	public static readonly string buttonVIPCompleteTag = "button_vip_complete";

	[Translate("Collect Reward", false)]
	public static readonly string buttonCollectRewardTag = "button_collect_reward";

	protected Mission mission;

	protected MissionPanel missionPanel;

	protected MissionCategoryType missionCategory;
    /// <summary>
    /// Each call adds one more click listener to expandButton, and every listener toggles the row
    /// once per click.
    /// </summary>
    public virtual void CreateMissionDailyAlliance(Mission mission, MissionPanel missionPanel)
	{
		this.mission = mission;
		this.missionPanel = missionPanel;
		missionName.text = LanguageContext.GetServerLanguageEntry(mission.Name);
		expandButton.onClick.AddListener(delegate
		{
			this.InfoToggleOnClick();
		});
		// The category is worked out before the icon because the sprite depends on both rarity and
		// category. It is kept in a protected field so subclasses can read it.
		missionCategory = EnumUtils.GetMissionCategoryType(mission.Category.Subtype);
		missionIcon.sprite = ResourceManager.GetMissionRaritySpriteResource(EnumUtils.GetMissionRarityType(mission.Rarity.Subtype), missionCategory);
	}

	private void InfoToggleOnClick()
	{
		// Only a height of exactly 250 counts as expanded. Any other value, including the layout's
		// starting one, counts as collapsed, so the first click expands.
		if (layoutElement.minHeight == 250f)
		{
			currencyRewardsPanel.SetActive(false);
			missionRewardText.gameObject.SetActive(false);
			largeRewardPanel.SetActive(false);
			layoutElement.minHeight = 130f;
			// The indicator is rotated to 180 degrees when collapsed and to 90 degrees when
			// expanded.
			collapsedIndicator.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 180f);
		}
		else
		{
			currencyRewardsPanel.SetActive(true);
			missionRewardText.gameObject.SetActive(true);
			largeRewardPanel.SetActive(true);
			layoutElement.minHeight = 250f;
			collapsedIndicator.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 90f);
		}
	}
}
