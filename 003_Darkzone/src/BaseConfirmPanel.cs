using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using MeltaTro.Data;

/// <summary>
/// Confirm panel for an action: lists item costs, requirements, currency costs and rewards, and
/// hands every tap to the attached controller.
/// </summary>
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
	protected List<GameObject> listObjects;
	private IConfirmPanelController controller;
	private bool hidden;

	public IConfirmPanelController Controller
	{
		get
		{
			return this.controller;
		}
		// The old controller is detached before the new one is attached, so only one controller is
		// ever bound to this panel.
		set
		{
			if (this.controller != null)
			{
				this.controller.Detach();
			}
			this.controller = value;
			// A fresh controller starts as not hidden, so the next OnEnable does not trigger an
			// extra refresh.
			this.hidden = false;
			if (this.controller != null)
			{
				(this.controller as IController<BaseConfirmPanel>).Attach(this);
			}
		}
	}

	public BaseConfirmPanel()
	{
		this.listObjects = new List<GameObject>();
	}

	public void Awake()
	{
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
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, true));
		// Refresh only when the panel was disabled while a controller was attached, so the UI
		// catches up on changes made while it was hidden.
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

	public void SetBackgroundImage(Sprite sprite, float inset)
	{
		this.selectedBackgroundImage.sprite = sprite;
		RectTransform component = this.selectedItemImage.GetComponent<RectTransform>();
		component.offsetMin = new Vector2(inset, inset);
		component.offsetMax = new Vector2(-inset, -inset);
	}

	/// <summary>
	/// Every created box is tracked in listObjects, so ClearList must be called before repopulating
	/// or the old boxes stay on screen.
	/// </summary>
	public void PopulateRequirements(Player player, City city, RequirementMold[] requirements, CostMold[] costs)
	{
		bool flag = true;
		int num = 0;
		// With a null player or null requirements nothing is built, the count stays 0 and the
		// not-met marker is hidden.
		if (player != null && requirements != null)
		{
			if (costs != null)
			{
				CostMold[] array = costs;
				foreach (Cost cost in array)
				{
					if (cost.Subtype.Equals("item") && cost.Quantity > 0L)
					{
						GameObject gameObject = this.CreateItemCostRequirementBox();
						ComplexItemRequirementPanel component = gameObject.GetComponent<ComplexItemRequirementPanel>();
						component.SetCost(cost);
						num++;
						// Quantity is cast to int for the inventory check, so values above int
						// range do not compare as their full long value.
						if (!player.Inventory.HasItem(cost.TargetSubtype, (int)cost.Quantity))
						{
							flag = false;
						}
					}
				}
			}
			RequirementMold[] array2 = requirements;
			foreach (Requirement requirement in array2)
			{
				bool flag2 = requirement.Subtype.Equals("structure");
				GameObject gameObject2 = (!flag2) ? this.CreateResearchRequirementBox() : this.CreateStructureRequirementBox();
				IRequirementPanel component2 = gameObject2.GetComponent<IRequirementPanel>();
				component2.SetRequirement(requirement, city);
				num++;
				if (!requirement.CheckRequirementMet(player, city))
				{
					flag = false;
				}
			}
			this.requirementsScrollRect.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.zero;
			// Currency boxes are built last because they receive the final met flag, which by then
			// covers every item cost and requirement.
			if (costs != null)
			{
				CostMold[] array3 = costs;
				foreach (Cost cost2 in array3)
				{
					if (cost2.Subtype.Equals("currency") && cost2.Quantity > 0L)
					{
						GameObject gameObject3 = this.CreateCurrencyRequirementBox();
						CurrencyRequirementPanel component3 = gameObject3.GetComponent<CurrencyRequirementPanel>();
						component3.SetCost(cost2, flag);
					}
				}
			}
		}
		// The scroll hint shows from 3 entries: for example 1 item cost plus 2 requirements is 3
		// and turns it on. Currency boxes are not counted.
		if (num >= 3)
		{
			this.requirementScrollImage.gameObject.SetActive(true);
		}
		else
		{
			this.requirementScrollImage.gameObject.SetActive(false);
		}
		this.requirementsNotMetImage.enabled = !flag;
	}

	protected long GetPowerGainReward()
	{
		return this.controller.GetPowerGainReward();
	}

	/// <summary>
	/// A null reward leaves the reward list untouched, including the scroll hint and scroll
	/// position.
	/// </summary>
	public void PopulateRewards(RewardMold reward)
	{
		if (reward == null)
		{
			return;
		}
		int num = 0;
		if (reward.currencies != null)
		{
			for (int i = 0; i < reward.currencies.Length; i++)
			{
				CurrencyMold mold = reward.currencies[i];
				GameObject gameObject = this.CreateRewardPanel();
				RewardItemPanel component = gameObject.GetComponent<RewardItemPanel>();
				component.Init((Currency)mold);
				num++;
			}
		}
		if (reward.hero_xp > 0L)
		{
			GameObject gameObject2 = this.CreateRewardPanel();
			RewardItemPanel component2 = gameObject2.GetComponent<RewardItemPanel>();
			component2.InitHeroXp(reward.hero_xp);
			num++;
		}
		// Power gain comes from the controller, so a controller must be attached before this runs.
		long powerGainReward = this.GetPowerGainReward();
		if (powerGainReward > 0L)
		{
			GameObject gameObject3 = this.CreateRewardPanel();
			RewardItemPanel component3 = gameObject3.GetComponent<RewardItemPanel>();
			component3.InitPower(powerGainReward);
			num++;
		}
		if (reward.items != null)
		{
			for (int j = 0; j < reward.items.Length; j++)
			{
				ItemMold itemMold = reward.items[j];
				GameObject gameObject4 = this.CreateRewardPanel();
				RewardItemPanel component4 = gameObject4.GetComponent<RewardItemPanel>();
				component4.Init((Item)itemMold);
				num++;
			}
		}
		// Level rewards are added by the controller, and the count it returns is included in the
		// total for the scroll hint.
		num += this.PopulateLevelRewards();
		// The scroll hint shows from 7 entries, for example 3 currencies, hero xp and 3 items.
		if (num >= 7)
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
		// The tutorial is told about the shared panel's button from UIController, not this
		// instance's, so tutorial steps match on that button.
		Button confirmButton = UIController.GetUIController().baseConfirmPanel.confirmButton;
		PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(confirmButton));
		this.controller.OnConfirmClick();
	}

	public void OnConfirmInstantClick()
	{
		// The instant-confirm click reaches the tutorial only while a tutorial is running; the
		// plain confirm click always does.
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
	/// Scale and position are reset after parenting because SetParent keeps the world transform,
	/// which would leave the box scaled or offset under the layout.
	/// </summary>
	protected GameObject CreatePanel(GameObject prefab, Transform offset)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
		gameObject.transform.SetParent(offset);
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		this.listObjects.Add(gameObject);
		return gameObject;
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
			UnityEngine.Object.Destroy(this.listObjects[i]);
		}
		this.listObjects.Clear();
	}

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
