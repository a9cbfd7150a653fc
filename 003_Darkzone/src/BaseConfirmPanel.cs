/*
 * A Unity UI panel that lists an action's requirements, costs and rewards, and forwards its button
 * clicks to a swappable controller. Setting Controller detaches the old controller and attaches
 * the new one. The controller then drives the panel through PopulateRequirements, PopulateRewards
 * and the Create helpers, and PopulateRewards calls back into the controller for power gain and
 * level rewards. Every row created is tracked so ClearList can destroy all of them before the
 * panel is refilled. The hidden flag notes that the panel was disabled while a controller was
 * attached, so enabling it again asks the controller to refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using MeltaTro.Data;

public class BaseConfirmPanel : StandardPanel
{
	public PanelHeader headerPanel;
	public Text timerText;
	public Image selectedBackgroundImage;
	public Image selectedItemImage;
	public Text descriptionText;
	public Image requirementsNotMetImage;
	public Image requirementScrollImage;
	public Image rewardsScrollImage;
	public Button confirmButton;
	public Button confirmInstantButton;
	public Button assistButton;
	public Text confirmText;
	public Text confirmInstantText;
	public Button extendedInfoButton;
	public Sprite activeButtonSprite;
	public Sprite inactiveButtonSprite;
	public Sprite disabledButtonSprite;
	public Image attentionButtonImage;
	public Image premiumCurrencyImage;
	public GameObject currencyCostComponent;
	public Transform currencyRequirementPanel;
	public GameObject complexRequirementItemPrefab;
	public GameObject complexRequirementResearchPrefab;
	public GameObject complexRequirementStructurePrefab;
	public Transform complexRequirementPanel;
	public GameObject rewardItemComponent;
	public GameObject rewardStructureComponent;
	public Transform rewardItemPanel;
	public ScrollRect requirementsScrollRect;
	public ScrollRect rewardsScrollRect;
	/// <summary>
	/// Holds every row built by CreatePanel, only so ClearList can destroy them; populating again
	/// without clearing first stacks new rows below the old ones.
	/// </summary>
	protected List<GameObject> listObjects;
	private IConfirmPanelController controller;
	/// <summary>
	/// Set by OnDisable while a controller is attached, and cleared by OnEnable or by assigning a
	/// controller; it causes one RefreshUI when the panel reappears.
	/// </summary>
	private bool hidden;

	public IConfirmPanelController Controller
	{
		get
		{
			return this.controller;
		}
		// The outgoing controller is detached before the field changes, so it stops driving this
		// panel. Assigning null only detaches. Reassigning the same controller detaches and then
		// reattaches it.
		set
		{
			if (this.controller != null)
			{
				this.controller.Detach();
			}
			this.controller = value;
			this.hidden = false;
			if (this.controller != null)
			{
				this.controller.Attach(this);
			}
		}
	}

	public BaseConfirmPanel()
	{
		this.listObjects = new List<GameObject>();
	}

	public void Awake()
	{
		// Each handler reaches the controller without a null check, so one must be assigned before
		// these buttons can be clicked.
		this.confirmButton.onClick.AddListener(delegate
		{
			this.OnConfirmClick();
		});
		this.confirmInstantButton.onClick.AddListener(delegate
		{
			this.OnConfirmInstantClick();
		});
		this.assistButton.onClick.AddListener(delegate
		{
			this.OnAssistClick();
		});
		this.extendedInfoButton.onClick.AddListener(delegate
		{
			this.ShowExtendedInfoPopup();
		});
	}

	public void OnEnable()
	{
		// The tutorial is told about every enable and disable, whether or not a controller is
		// attached.
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, true));
		if (this.controller != null && this.hidden)
		{
			this.hidden = false;
			this.controller.RefreshUI();
		}
	}

	public void OnDisable()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		if (this.controller != null)
		{
			this.hidden = true;
		}
	}

	/// <summary>
	/// The inset shrinks the item image equally on all four sides of its parent; inset 8 gives
	/// offsetMin (8,8) and offsetMax (-8,-8).
	/// </summary>
	public void SetBackgroundImage(Sprite sprite, float inset)
	{
		this.selectedBackgroundImage.sprite = sprite;
		RectTransform itemImageRect = this.selectedItemImage.GetComponent<RectTransform>();
		itemImageRect.offsetMin = new Vector2(inset, inset);
		itemImageRect.offsetMax = new Vector2(-inset, -inset);
	}

	/// <summary>
	/// Builds item-cost rows, then requirement rows, then currency rows. Currency rows come last
	/// because they are given the combined met flag. Nothing is built unless both player and
	/// requirements are non-null; in that case the count stays 0 and the not-met image is hidden.
	/// Currency costs are not counted and never clear requirementsMet.
	/// </summary>
	public void PopulateRequirements(Player player, City city, RequirementMold[] requirements, CostMold[] costs)
	{
		bool requirementsMet = true;
		int requirementCount = 0;
		if (player != null && requirements != null)
		{
			if (costs != null)
			{
				foreach (Cost cost in costs)
				{
					if (cost.Subtype.Equals("item") && cost.Quantity > 0L)
					{
						GameObject costBox = this.CreateItemCostRequirementBox();
						ComplexItemRequirementPanel itemCostPanel = costBox.GetComponent<ComplexItemRequirementPanel>();
						itemCostPanel.SetCost(cost);
						requirementCount++;
						// The long quantity is cast to int for the inventory check.
						if (!player.Inventory.HasItem(cost.TargetSubtype, (int)cost.Quantity))
						{
							requirementsMet = false;
						}
					}
				}
			}
			foreach (Requirement requirement in requirements)
			{
				bool isStructure = requirement.Subtype.Equals("structure");
				// Any subtype other than "structure" is shown with the research prefab.
				GameObject requirementBox = (!isStructure) ? this.CreateResearchRequirementBox() : this.CreateStructureRequirementBox();
				IRequirementPanel requirementPanel = requirementBox.GetComponent<IRequirementPanel>();
				requirementPanel.SetRequirement(requirement, city);
				requirementCount++;
				if (!requirement.CheckRequirementMet(player, city))
				{
					requirementsMet = false;
				}
			}
			// Resets the requirement list to normalized scroll position (0,0) after it is filled.
			this.requirementsScrollRect.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.zero;
			if (costs != null)
			{
				foreach (Cost cost in costs)
				{
					if (cost.Subtype.Equals("currency") && cost.Quantity > 0L)
					{
						GameObject currencyBox = this.CreateCurrencyRequirementBox();
						CurrencyRequirementPanel currencyPanel = currencyBox.GetComponent<CurrencyRequirementPanel>();
						currencyPanel.SetCost(cost, requirementsMet);
					}
				}
			}
		}
		// The scroll hint appears at three or more counted rows. For example, two item costs plus
		// one requirement make 3, so it is shown.
		if (requirementCount >= 3)
		{
			this.requirementScrollImage.gameObject.SetActive(true);
		}
		else
		{
			this.requirementScrollImage.gameObject.SetActive(false);
		}
		this.requirementsNotMetImage.enabled = !requirementsMet;
	}

	protected long GetPowerGainReward()
	{
		return this.controller.GetPowerGainReward();
	}

	/// <summary>
	/// A null reward returns early and leaves the existing rows and the scroll hint as they were.
	/// Rows appear in the order currencies, hero XP, power, items, then level rewards.
	/// </summary>
	public void PopulateRewards(RewardMold reward)
	{
		if (reward == null)
		{
			return;
		}
		int rewardCount = 0;
		if (reward.currencies != null)
		{
			for (int i = 0; i < reward.currencies.Length; i++)
			{
				CurrencyMold mold = reward.currencies[i];
				GameObject currencyRewardBox = this.CreateRewardPanel();
				RewardItemPanel currencyReward = currencyRewardBox.GetComponent<RewardItemPanel>();
				currencyReward.Init((Currency)mold);
				rewardCount++;
			}
		}
		if (reward.hero_xp > 0L)
		{
			GameObject heroXpBox = this.CreateRewardPanel();
			RewardItemPanel heroXpReward = heroXpBox.GetComponent<RewardItemPanel>();
			heroXpReward.InitHeroXp(reward.hero_xp);
			rewardCount++;
		}
		// Power gain comes from the controller, not from the reward data, so it is added even when
		// the reward holds nothing else.
		long powerGainReward = this.GetPowerGainReward();
		if (powerGainReward > 0L)
		{
			GameObject powerBox = this.CreateRewardPanel();
			RewardItemPanel powerReward = powerBox.GetComponent<RewardItemPanel>();
			powerReward.InitPower(powerGainReward);
			rewardCount++;
		}
		if (reward.items != null)
		{
			for (int j = 0; j < reward.items.Length; j++)
			{
				ItemMold itemMold = reward.items[j];
				GameObject itemRewardBox = this.CreateRewardPanel();
				RewardItemPanel itemReward = itemRewardBox.GetComponent<RewardItemPanel>();
				itemReward.Init((Item)itemMold);
				rewardCount++;
			}
		}
		// The controller builds the level-reward rows itself and returns how many it added, so
		// they count toward the threshold.
		rewardCount += this.PopulateLevelRewards();
		// For example, 3 currencies, hero XP, power and 2 items make 7, which shows the rewards
		// scroll hint.
		if (rewardCount >= 7)
		{
			this.rewardsScrollImage.gameObject.SetActive(true);
		}
		else
		{
			this.rewardsScrollImage.gameObject.SetActive(false);
		}
		this.rewardsScrollRect.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.zero;
	}

	protected int PopulateLevelRewards()
	{
		return this.controller.PopulateLevelRewards();
	}

	public void OnConfirmClick()
	{
		// The tutorial event names the confirm button of the panel held by UIController, not
		// necessarily this instance's button, and it fires on every click.
		Button confirmButton = UIController.GetUIController().baseConfirmPanel.confirmButton;
		PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(confirmButton));
		this.controller.OnConfirmClick();
	}

	public void OnConfirmInstantClick()
	{
		// Unlike a normal confirm, an instant confirm reports to the tutorial only while a
		// tutorial is in progress.
		if (UIController.GetUIController().tutorialController.IsTutorialInProgress())
		{
			Button confirmInstantButton = UIController.GetUIController().baseConfirmPanel.confirmInstantButton;
			PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(confirmInstantButton));
		}
		this.controller.OnConfirmInstantClick();
	}

	public void OnAssistClick()
	{
		this.controller.OnAssistClick();
	}

	protected void ShowExtendedInfoPopup()
	{
		this.controller.ShowExtendedInfoPopup();
	}

	/// <summary>
	/// Scale and local position are reset after parenting so the row sits at its parent's origin at
	/// unit scale. The row is recorded for ClearList.
	/// </summary>
	protected GameObject CreatePanel(GameObject prefab, Transform offset)
	{
		GameObject createdPanel = UnityEngine.Object.Instantiate(prefab);
		createdPanel.transform.SetParent(offset);
		createdPanel.transform.localScale = Vector3.one;
		createdPanel.transform.localPosition = Vector3.zero;
		this.listObjects.Add(createdPanel);
		return createdPanel;
	}

	public GameObject CreateCurrencyRequirementBox()
	{
		return this.CreatePanel(this.currencyCostComponent, this.currencyRequirementPanel);
	}

	public GameObject CreateItemCostRequirementBox()
	{
		return this.CreatePanel(this.complexRequirementItemPrefab, this.complexRequirementPanel);
	}

	public GameObject CreateResearchRequirementBox()
	{
		return this.CreatePanel(this.complexRequirementResearchPrefab, this.complexRequirementPanel);
	}

	public GameObject CreateStructureRequirementBox()
	{
		return this.CreatePanel(this.complexRequirementStructurePrefab, this.complexRequirementPanel);
	}

	public GameObject CreateRewardPanel()
	{
		return this.CreatePanel(this.rewardItemComponent, this.rewardItemPanel);
	}

	public GameObject CreateStructureRewardPanel()
	{
		return this.CreatePanel(this.rewardStructureComponent, this.rewardItemPanel);
	}

	public void ClearList()
	{
		for (int i = 0; i < this.listObjects.Count; i++)
		{
			// Destroy takes effect at the end of the frame, but the list is emptied at once, so
			// the rows are no longer tracked.
			UnityEngine.Object.Destroy(this.listObjects[i]);
		}
		this.listObjects.Clear();
	}

	/// <summary>
	/// These are the current HUD's main currency panel and the premium currency panel, which this
	/// panel reports as overlapping the main HUD background.
	/// </summary>
	public override GameObject[] GetMainHudBGOverlapObjects()
	{
		MainHUDPanel mainHudPanel = UIController.GetUIController().mainHudPanel;
		return new GameObject[]
		{
			mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject,
			mainHudPanel.premiumCurrencyHUDPanel.gameObject
		};
	}
}
