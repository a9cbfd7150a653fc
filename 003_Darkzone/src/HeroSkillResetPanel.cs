/*
 * Offers a reset of the hero's spent skill points in one category. The player either uses a reset
 * item they own or buys one with premium currency, which is then used at once. Init must run
 * before the panel is shown: it stores the category, picks the item for it and decides which of
 * the two containers is visible. A successful reset refreshes the matching HeroSkillPanel through
 * its OnEnable and goes back.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using Facebook.Unity;


public class HeroSkillResetPanel : WindowPanel
{
	public Text skillPointString;
	public Text skillPointsValue;

	public GameObject itemHaveContainer;
	public Text itemHaveValue;
	public Button itemHaveButton;

	public GameObject itemBuyContainer;
	public Text itemBuyCostValue;
	public Button itemBuyButton;

	private MeltaTro.Data.Item skillResetItem;
	private HeroSkillCategoryType skillCategory;

	private void Start()
	{
		itemHaveButton.onClick.AddListener(OnUseClick);
		itemBuyButton.onClick.AddListener(OnBuyClick);
	}

	public void Init(int skillPoints, HeroSkillCategoryType categoryType)
	{
		Player player = Player.GetCurrentPlayer();
		skillCategory = categoryType;

		skillPointsValue.text = skillPoints.ToString();

		string ItemToCheck = categoryType == HeroSkillCategoryType.Saviors ? "hero_skill_reset" : "hero_monster_skill_reset";

		skillResetItem = player.Inventory.Get(ItemToCheck);
		bool doPlayerHaveItem = true;
		skillPointString.text = categoryType == HeroSkillCategoryType.Saviors ? LanguageContext.GetGuiLanguageEntry("gui_hero_skill_points", null) : LanguageContext.GetScriptLanguageEntry("invader_skill_points");
		// Without the item in the inventory, its mold is used instead, so the buy path still has a
		// subtype, name and costs.
		if (skillResetItem == null)
		{
			doPlayerHaveItem = false;
			MoldManager moldManager = MoldManager.Get();
			ItemMold itemMold = moldManager.GetMold<ItemMold>(ItemToCheck);
			skillResetItem = (MeltaTro.Data.Item)itemMold;
		}
		
		itemHaveContainer.SetActive(doPlayerHaveItem);
		itemBuyContainer.SetActive(!doPlayerHaveItem);
		
		if (doPlayerHaveItem)
		{
			itemHaveValue.text = skillResetItem.Quantity.ToString();
		}
		else
		{
			// The price is the premium-currency cost in the first cost set. The buy button turns
			// green only if the player can pay for one item; otherwise it is disabled and the
			// price shows in the problem color.
			Cost cost = skillResetItem.GetCosts(0).GetCostTargetSubtype("currency", EnumUtils.GetCurrencyKey(Currency.PremiumCurrency));
			itemBuyCostValue.text = cost.Quantity.ToString();

			if (cost.CheckCostMet(player, 1))
			{
				itemBuyCostValue.color = Color.white;
				ButtonUtils.ChangeButtonType(ButtonType.GreenActive, itemBuyButton);
			}
			else
			{
				itemBuyCostValue.color = TextUtils.problemColor;
				ButtonUtils.ChangeButtonType(ButtonType.Disabled, itemBuyButton);
			}
		}
	}

	/// <summary>
	/// A successful purchase is followed straight away by using the item, so one click buys and
	/// resets.
	/// </summary>
	private void OnBuyClick()
	{
		BaseTask buyTask = new BuyItemTask(skillResetItem.Subtype, 0);
		if (buyTask.Execute())
		{
			OnUseClick();
			SoundManager.instance.PlayBuyPressSFX();
		}
		else
		{
			LogUtils.LogWarning("Failed to buy item: " + skillResetItem.Name);
			SoundManager.instance.PlayErrorSFX();
		}
	}

	private void OnUseClick()
	{
		//This is the way they execute a 'Use' of an item.
		BaseTask resetTask = new HeroItemUseTask(skillResetItem.Subtype, Player.GetCurrentHero());

		if (resetTask.Execute())
		{	
			UIController uiController = UIController.GetUIController();
			// The refreshed panel is the one for the category given to Init.
			HeroSkillPanel heroSkillPanel = skillCategory == HeroSkillCategoryType.Saviors ? uiController.mainHudPanel.heroPanel.heroSkillPanel : uiController.mainHudPanel.heroPanel.heroInvaderSkillPanel;
			heroSkillPanel.OnEnable();
			ActivityManager.Back();
		}
		else
		{			
			LogUtils.LogWarning("Failed to reset hero skill points");
		}
	}

	public void OnCloseClick()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
