/*
 * Shows one mission objective as a row that can expand to list its rewards. CreateMissionExpanded
 * resets the row through Cleanup, then fills in the header, icon and counter progress. It starts a
 * one-second timer when the player's running research or structure upgrade is the one the
 * objective targets, and wires either a collect button (level complete) or a help button. Rewards
 * are built lazily on the first expand and kept until the next CreateMissionExpanded. The sizing
 * methods rewrite maxHeight and minHeight, and the expand toggle compares against them.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentMissionExpanded : MonoBehaviour
{
	public Image objectiveImage;

	public Text objectiveHeaderText;

	public Text rewardsText;

	public Text collectButtonText;

	public Button infoButton;
	public Image collapsedIndicator;


	public Button collectButton;


	public Button showMeButton;

	public Text showMeLabel;

	public Image showMeIcon;


	public Slider progressBar;

	public Text progressLabel;

	public Transform currencyRewardPanelTranform;

	public Transform largeRewardPanelTransform;


	public GameObject currencyRewardsPanel;

	public GameObject largeRewardPanel;

	public GameObject currencyRewardComponent;

	public GameObject largeRewardComponent;

	public GameObject powerRewardComponent;

	public Text powerRewardValue;

    public LayoutElement layoutElement;
    /// <summary>
    /// Expanded and collapsed heights. CreateMissionExpanded replaces them with 340/180 when
    /// tracking progress, or 265/130 when not.
    /// </summary>
    protected int maxHeight = 340;
    protected int minHeight = 180;


	public Sprite objectiveTypeBuilding;

	public Sprite objectiveTypeDefenses;

	public Sprite objectiveTypeTroops;

	public Sprite objectiveTypeResearch;

	public Sprite objectiveTypeKey;

	public Sprite objectiveTypeHero;


	private Objective objective;

	private int level;

	private IUpgradeable targetUpgradeable;

	/// <summary>
	/// True while the progress bar shows live data. It decides the row size and whether OnEnable
	/// restarts the timer.
	/// </summary>
	private bool trackingProgress;

	/// <summary>
	/// Set by CacheRewards so reward widgets are built once per CreateMissionExpanded; Cleanup
	/// resets it.
	/// </summary>
	private bool cachedRewards;

	/// <summary>
	/// Kept so the next CreateMissionExpanded can remove the previous listener before adding a new
	/// one.
	/// </summary>
	private UnityEngine.Events.UnityAction collectAction;

	private UnityEngine.Events.UnityAction showAction;

	private List<GameObject> currencyComponents;

	private List<GameObject> largeRewardComponents;

	[Translate("{0} Hero XP", false)]
	public const string objectiveComponentHeroXp = "objective_component_hero_xp";

    public void Awake()
    {
        // This listener is added once per component, whereas the collect and help listeners are
        // replaced on every CreateMissionExpanded.
        infoButton.onClick.AddListener(InfoToggleOnClick);
    }

    private void OnDisable()
	{
		// CancelInvoke with no argument stops every pending Invoke on this component, including
		// the repeating timer. OnEnable can restart it.
		CancelInvoke();
	}

	private void OnEnable()
	{
		// trackingProgress only becomes true inside CreateMissionExpanded, so objective is set
		// whenever this path runs. SetupTimerProgressBar rechecks whether the upgrade still
		// matches.
		if (!IsInvoking("UpdateTimerProgressBar") && trackingProgress)
		{
			SetupTimerProgressBar();
		}
	}

	public Objective GetObjective()
	{
		return objective;
	}

	public int GetLevel()
	{
		return level;
	}

	public void CreateMissionExpanded(Objective objective, int value, int missionLevel, MissionPanel missionPanel)
	{
		// Runs first so a reused row collapses, drops its cached-reward flag and clears its old
		// reward widget lists before new data is applied.
		Cleanup();
		this.objective = objective;
		level = missionLevel;
		ObjectiveLevel objectiveLevel = objective.GetLevelAt(missionLevel);
		if (objectiveLevel.HasCounter())
		{
			// Counter objectives start as tracked. The flag is turned off if the counter target is
			// 1 or less.
			trackingProgress = true;
			for (int i = 0; i < objectiveLevel.requirements.Count; i++)
			{
				Requirement requirement = objectiveLevel.requirements[i];
				if (requirement.Subtype.Equals("counter"))
				{
					int targetQuantity = requirement.Quantity;
					long quantity = Player.GetCurrentPlayer().GetCounterQuantity(requirement.TargetSubtype);
					if (targetQuantity <= 1)
					{
						trackingProgress = false;
						break;
					}
					if (EnumUtils.GetObjectiveType(objective.Category.Subtype) == ObjectiveType.Hero)
					{
						// Hero objectives add one step to the target, and one to the count when
						// the player has a hero. For example, target 5 with count 3 becomes 6 and
						// 4.
						targetQuantity++;
						if (Player.GetCurrentPlayer().GetHero() != null)
						{
							quantity += 1L;
						}
					}
					// Clamps the count so the bar and label never go past full. For example, 12 of
					// 10 shows as 10/10.
					if (quantity > targetQuantity)
					{
						quantity = targetQuantity;
					}
					// Passes the total and the remaining amount. Target 10 with count 4 passes 10
					// and 6.
					progressBar.value = UnityUtils.UpdateProgressSlider(targetQuantity, targetQuantity - quantity);
					progressLabel.text = TextUtils.DisplayShortenedValue(quantity) + "/" + TextUtils.DisplayShortenedValue(targetQuantity);
					progressBar.gameObject.SetActive(true);
					break;
				}
			}
		}
		// Runs after the counter loop and can overwrite trackingProgress. For research and
		// structure objectives, it is set only by whether the matching upgrade is running.
		SetupTimerProgressBar();
		string arg = value.ToString();
		string headerFormat = LanguageContext.GetServerLanguageEntry(objective.Name);
		if (headerFormat == null)
		{
			headerFormat = LanguageContext.GetScriptLanguageEntry("unknown_text", null);
		}
		// The value argument fills the {0} placeholder of the header format.
		objectiveHeaderText.text = string.Format(headerFormat, arg);
		// Types not listed here keep whatever sprite the image already had.
		switch (EnumUtils.GetObjectiveType (objective.Category.Subtype)) {
		case ObjectiveType.Structure:
			objectiveImage.sprite = objectiveTypeBuilding;
			break;
		case ObjectiveType.Research:
			objectiveImage.sprite = objectiveTypeResearch;
			break;
		case ObjectiveType.Troops:
			objectiveImage.sprite = objectiveTypeTroops;
			break;
		case ObjectiveType.Defenses:
			objectiveImage.sprite = objectiveTypeDefenses;
			break;
		case ObjectiveType.Hero:
			objectiveImage.sprite = objectiveTypeHero;
			break;
		case ObjectiveType.Key:
			objectiveImage.sprite = objectiveTypeKey;
			break;
		}

		// Old listeners are removed first so a reused row does not also fire for its previous
		// objective.
		if (collectAction != null)
		{
			collectButton.onClick.RemoveListener(collectAction);
		}
		if (showAction != null)
		{
			showMeButton.onClick.RemoveListener(showAction);
		}
		if (objective.GetLevelAt(missionLevel).IsComplete())
		{
			// The lambda captures this call's objective and missionLevel, not the fields.
			collectAction = delegate
			{
				MissionCollectOnClick(objective, missionLevel);
			};
			collectButton.onClick.AddListener(collectAction);
			collectButton.gameObject.SetActive(true);
			showMeButton.gameObject.SetActive(false);
		}
		else
		{
			showAction = delegate
			{
				MissionUtils.MissionHelpOnClick(objective, missionLevel);
			};
			showMeButton.onClick.AddListener(showAction);
			collectButton.gameObject.SetActive(false);
			// The listener is added even when MissionUtils hides the button.
			showMeButton.gameObject.SetActive(MissionUtils.CanShowHelpButton(objective, level));
			SetButtonColor(showMeButton);
		}

		// Sizing comes last because it depends on the final trackingProgress. Both sizing methods
		// call SetCollapsed, so every new row starts collapsed.
		if (!trackingProgress) {
            UpdateNoTrackingSize();
        } else {
            UpdateTrackingSize();
        }
	}

    /// <summary>
    /// Virtual so subclasses can use their own heights and header placement.
    /// </summary>
    protected virtual void UpdateNoTrackingSize() {
        maxHeight = 265;
        minHeight = 130;
        SetCollapsed();
        progressBar.gameObject.SetActive(false);
        RectTransform rt = objectiveHeaderText.GetComponent<RectTransform>();
        // The header sits at y -33.5 without the bar and at -22.5 with it.
        rt.localPosition = new Vector3(rt.localPosition.x, -33.5f, rt.localPosition.z);
    }

    protected virtual void UpdateTrackingSize() {
        maxHeight = 340;
        minHeight = 180;
        SetCollapsed();
        RectTransform rt = objectiveHeaderText.GetComponent<RectTransform>();
        rt.localPosition = new Vector3(rt.localPosition.x, -22.5f, rt.localPosition.z);
    }

	private void SetupTimerProgressBar()
	{
		ObjectiveType objectiveType = EnumUtils.GetObjectiveType(objective.Category.Subtype);
		if (objectiveType == ObjectiveType.Research)
		{
			Research currentResearch = ResearchUtils.GetCurrentResearch();
			// Reads the first requirement as the target subtype, so this level needs at least one
			// requirement.
			string targetSubtype = objective.GetLevelAt(level).requirements [0].TargetSubtype;
			// Matches only when the running research is one level below the objective's level. For
			// example, objective level 5 tracks research going from 4 to 5.
			if (currentResearch != null && currentResearch.Subtype.Equals(targetSubtype) && currentResearch.Level + 1 == level)
			{
				trackingProgress = true;
				targetUpgradeable = currentResearch;
			}
			else
			{
				trackingProgress = false;
			}
		}
		else if (objectiveType == ObjectiveType.Structure)
		{
			Structure currentlyUpgradingBuilding = StructureUtils.GetCurrentlyUpgradingBuilding ();
			string targetSubtype = objective.GetLevelAt (level).requirements[0].TargetSubtype;
			if (currentlyUpgradingBuilding != null && currentlyUpgradingBuilding.Subtype.Equals (targetSubtype) && currentlyUpgradingBuilding.Level + 1 == level) {
				trackingProgress = true;
				targetUpgradeable = currentlyUpgradingBuilding;
			} else {
				trackingProgress = false;
			}
		}
			
		if (trackingProgress)
		{
			progressBar.gameObject.SetActive(true);
			// Cancelled first so repeated setups never stack two repeating timers.
			CancelInvoke("UpdateTimerProgressBar");
			// trackingProgress can still be true from the counter loop for other types. Those rows
			// show the counter bar without a timer.
			if (objectiveType == ObjectiveType.Structure || objectiveType == ObjectiveType.Research)
			{
				InvokeRepeating("UpdateTimerProgressBar", 0f, 1f);
			}
		}
		else
		{
			CancelInvoke();
		}
	}

	/// <summary>
	/// Invoked by name each second from InvokeRepeating and checked by name in OnEnable, so
	/// renaming this method breaks both.
	/// </summary>
	private void UpdateTimerProgressBar()
	{
		if (this.targetUpgradeable == null)
		{
			return;
		}
		long upgradeTimeRemaining = this.targetUpgradeable.GetUpgradeTimeRemaining();
		UpgradeTimer upgradeTimer = this.targetUpgradeable.GetUpgradeTimer();
		if (upgradeTimer == null)
		{
			return;
		}
		long duration = upgradeTimer.GetDuration();
		// For example, a 600-second upgrade with 150 left passes 600 and 150, and the label shows
		// 150 seconds as duration text.
		progressBar.value = UnityUtils.UpdateProgressSlider(duration, upgradeTimeRemaining);
		progressLabel.text = BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(upgradeTimeRemaining);
	}

    public void InfoToggleOnClick()
    {
        // Expanded means the height equals maxHeight exactly. Any other height expands the row.
        if (GetHeight() == maxHeight)
        {
            SetCollapsed();
        }
        else
        {
            // Builds the reward widgets only on the first expand after CreateMissionExpanded.
            CacheRewards();
            rewardsText.gameObject.SetActive(true);
            currencyRewardsPanel.SetActive(true);
            largeRewardPanel.SetActive(true);
            powerRewardComponent.SetActive(true);
            SetHeight(maxHeight);
            collapsedIndicator.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 90);
        }
    }

    /// <summary>
    /// Shared by the sizing methods, Cleanup and the toggle. It hides every reward element and sets
    /// the minimum height.
    /// </summary>
    protected void SetCollapsed()
    {
        rewardsText.gameObject.SetActive(false);
        currencyRewardsPanel.SetActive(false);
        largeRewardPanel.SetActive(false);
        powerRewardComponent.SetActive(false);
        SetHeight(minHeight);
        collapsedIndicator.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 180);
    }

	private void CacheRewards()
	{
		if (this.cachedRewards)
		{
			return;
		}
		this.cachedRewards = true;
		Reward reward = CalculateReward();
		PopulateRewards(reward);
		powerRewardValue.text = CalculatePowerGain().ToString();
	}

	private long CalculatePowerGain()
	{
		long result = 0L;
		ObjectiveLevel objectiveLevel = objective.GetLevelAt(level);
		// Shows only the difference from the previous level. A level 3 value of 120 against a
		// level 2 value of 80 gives 40.
		if (level > 1)
		{
			ObjectiveLevel previousLevel = objective.GetLevelAt(level - 1);
			result = objectiveLevel.GetPowerGain() - previousLevel.GetPowerGain();
		}
		else
		{
			result = objectiveLevel.GetPowerGain();
		}
		return result;
	}

	private Reward CalculateReward()
	{
		ObjectiveLevel objectiveLevel = objective.GetLevelAt(level);
		Reward reward = objectiveLevel.Reward;
		// A computed fallback exists only for Structure and Research. Other types with no reward
		// return null, and PopulateRewards then adds nothing.
		if (reward == null)
		{
			switch (EnumUtils.GetObjectiveType(objective.Category.Subtype))
			{
			case ObjectiveType.Structure:
				reward = Objective.CalculateReward(objectiveLevel, level, Objective.GetStructureObjectiveRewardPercentage());
				break;
			case ObjectiveType.Research:
				reward = Objective.CalculateReward(objectiveLevel, level, Objective.GetResearchObjectiveRewardPercentage());
				break;
			}
		}
		return reward;
	}

	private void PopulateRewards(Reward reward)
	{
		if (reward == null)
		{
			return;
		}
		if (reward.GetCurrencies() != null)
		{
			if (currencyComponents == null)
			{
				currencyComponents = new List<GameObject>();
			}
			foreach (MeltaTro.Data.Currency currency in reward.GetCurrencies())
			{
				// SetParent keeps the world transform by default, so localScale is reset to one
				// after parenting.
				GameObject currencyRewardObject = Instantiate(currencyRewardComponent);
				currencyRewardObject.transform.SetParent(currencyRewardPanelTranform);
				currencyRewardObject.transform.localScale = Vector3.one;
				currencyComponents.Add(currencyRewardObject);
				CurrencyRewardPanel currencyReward = currencyRewardObject.GetComponent<CurrencyRewardPanel>();
				currencyReward.currencyIcon.sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currency.Subtype));
				currencyReward.currencyValue.text = TextUtils.DisplayShortenedValue(currency.Quantity);
			}
		}
		if (reward.HeroXpGain > 0L)
		{
			if (largeRewardComponents == null)
			{
				largeRewardComponents = new List<GameObject>();
			}
			GameObject xpRewardObject = Instantiate(largeRewardComponent);
			xpRewardObject.transform.SetParent(largeRewardPanelTransform);
			xpRewardObject.transform.localScale = Vector3.one;
			largeRewardComponents.Add(xpRewardObject);
			ComponentPanelLargeReward xpReward = xpRewardObject.GetComponent<ComponentPanelLargeReward>();
			xpReward.rewardIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_xp");
			xpReward.rewardValue.color = ColorExtensions.FromRGBHex(12832486u);
			// The hero XP number is wrapped in a white rich-text tag and placed into the
			// translated "{0} Hero XP" format.
			xpReward.rewardValue.text = string.Format(LanguageContext.GetScriptLanguageEntry(objectiveComponentHeroXp, null), "<color=white>" + reward.HeroXpGain + "</color>");
		}
		if (reward.GetItems() != null)
		{
			if (largeRewardComponents == null)
			{
				largeRewardComponents = new List<GameObject>();
			}
			foreach (MeltaTro.Data.Item item in reward.GetItems())
			{
				GameObject itemRewardObject = Instantiate(largeRewardComponent);
				itemRewardObject.transform.SetParent(largeRewardPanelTransform);
				itemRewardObject.transform.localScale = Vector3.one;
				largeRewardComponents.Add(itemRewardObject);
				ComponentPanelLargeReward itemReward = itemRewardObject.GetComponent<ComponentPanelLargeReward>();
				itemReward.rewardIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
				itemReward.rewardIcon.rectTransform.sizeDelta = new Vector2(60f, 60f);
				string quantitySuffix = string.Empty;
				// The suffix appears only for more than one: quantity 3 gives "Name x 3", and
				// quantity 1 gives just the name.
				if (item.Quantity > 1)
				{
					quantitySuffix = " x " + item.Quantity;
				}
				itemReward.rewardValue.text = LanguageContext.GetServerLanguageEntry(item.Name) + quantitySuffix;
			}
		}
	}

	public void MissionCollectOnClick(Objective objective, int level)
	{
		// Collecting sends the objective's subtype and the level to a new ObjectiveCollectTask.
		ObjectiveCollectTask objectiveCollectTask = new ObjectiveCollectTask(objective.Subtype, level);
		objectiveCollectTask.Execute();
	}

	/// <summary>
	/// Height access is virtual so subclasses can store it elsewhere. All expand and collapse
	/// checks go through these two methods.
	/// </summary>
	protected virtual float GetHeight()
    {
        return layoutElement.minHeight;
    }

    protected virtual void SetHeight(float newHeight)
    {
        layoutElement.minHeight = newHeight;
    }

	private void SetButtonColor(Button button)
	{
		ObjectiveType objectiveType = EnumUtils.GetObjectiveType(objective.Category.Subtype);
		// The button style follows the state MissionUtils reports. A state not listed here leaves
		// the style unchanged.
		switch (MissionUtils.GetShowMeButtonState(objectiveType, level, objective.GetLevelAt(level).requirements))
		{
		case MissionUtils.ShowMeButtonType.ShowMe:
			SetupShowMeButton();
			break;
		case MissionUtils.ShowMeButtonType.SpeedUp:
			SetupSpeedupButton();
			break;
		case MissionUtils.ShowMeButtonType.FreeComplete:
			SetupFreeButton();
			break;
		}
	}

	protected virtual void SetupShowMeButton()
	{
		ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, showMeButton);
		showMeIcon.enabled = false;
		showMeLabel.enabled = true;
		showMeLabel.text = LanguageContext.GetScriptLanguageEntry("show_me_recommended_mission", null);
	}

	private void SetupSpeedupButton()
	{
		ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, showMeButton);
		showMeIcon.enabled = true;
		showMeIcon.color = Color.white;
		showMeLabel.enabled = false;
	}

	private void SetupFreeButton()
	{
		ButtonUtils.ChangeButtonType(ButtonType.GreenActive, showMeButton);
		showMeIcon.enabled = false;
		showMeLabel.enabled = true;
		showMeLabel.text = LanguageContext.GetScriptLanguageEntry("free_recommended_mission", null);
	}

	private void Cleanup()
	{
		// Collapses only if the row is currently expanded.
		if (GetHeight() == maxHeight)
		{
			SetCollapsed();
		}
		trackingProgress = false;
		cachedRewards = false;
		UnityUtils.ClearGameObjectList(currencyComponents);
		UnityUtils.ClearGameObjectList(largeRewardComponents);
	}
}
