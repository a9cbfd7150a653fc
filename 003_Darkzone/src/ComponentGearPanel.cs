/*
 * Draws one gear item as a card with a rarity glow, icon, name, a rarity-and-level line, up to two
 * attribute lines with comparison arrows, a buff count, and view and equip buttons. SetGear is the
 * entry point: it stores the item and the top-equipped flag, calls SetGearImage, then SetStats,
 * and SetStats calls CompareStats for each attribute it shows. While the panel is enabled it
 * listens to button clicks and hero events, and a matching hero event redraws the card through
 * SetGear with the stored values, so SetGear must already have stored an item. EquipGear equips
 * through tasks and raises EquipClicked when an equip succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using Attribute = MeltaTro.Data.Attribute;

public class ComponentGearPanel : MonoBehaviour
{
	// ui components
	public Image backgroundGlow;
	public Image gearIcon;
	public Image newItemIndicator;
	public Text topEquippedText;
	public Text gearName;
	public Text rarityAndLevel;
	public Text[] stats;
	public Image[] arrowStat;
	public Text[] buffs;
	public Button viewButton;
	public Button equipButton;
	public GameObject equippedHolder;
	public Image bottomDivider;
	/// <summary>
	/// The item last passed to SetGear. Every drawing method and both button handlers read it.
	/// </summary>
	private Item gear;
	public VerticalLayoutGroup verticalLayoutGroup;
	public LayoutElement layoutElement;
	/// <summary>
	/// Kept so that OnHeroEvent can redraw the card with the same layout variant it was given.
	/// </summary>
	private bool showTopEquip;

	//events
	public Item Gear { get { return gear; } }
	/// <summary>
	/// Raised only after an EquipItemTask reports success in EquipGear.
	/// </summary>
	public event Action EquipClicked;

	public void OnEnable()
	{
		viewButton.onClick.AddListener(ViewGear);
		equipButton.onClick.AddListener(EquipGear);

		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent += OnHeroEvent;
		}
	}

	public void OnDisable()
	{
		viewButton.onClick.RemoveListener(ViewGear);
		equipButton.onClick.RemoveListener(EquipGear);

		// Hides every comparison arrow so that none stays visible from a previous item.
		// CompareStats switches on only the arrows it needs.
		for (int i = 0; i < arrowStat.Length; i++)
		{
			arrowStat[i].gameObject.SetActive(false);
		}

		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent -= OnHeroEvent;
		}
	}

	/// <summary>
	/// Non-hero events and the unlisted event types are ignored. The listed ones redraw the card
	/// with the stored item and flag, because SetGear and CompareStats read the current hero (own
	/// or captured) and the button state afresh from player state.
	/// </summary>
	private void OnHeroEvent(object sender, EventArgs e)
	{
		var args = e as HeroEventArgs;

		if (args == null) { return; }

		switch (args.EventType)
		{
			case HeroEventArgs.HeroEventType.Executed:
			case HeroEventArgs.HeroEventType.Died:
			case HeroEventArgs.HeroEventType.Revived:
			case HeroEventArgs.HeroEventType.Captured:
			case HeroEventArgs.HeroEventType.Released:
			case HeroEventArgs.HeroEventType.Rescued:
				SetGear(gear, showTopEquip);
				break;

		}
	}

	/// <summary>
	/// Needs gear to be set. The glow colour is indexed by rarity, the icon comes from the slot
	/// subtype, the material comes from the slot subtype plus rarity, and the name is a server
	/// language entry.
	/// </summary>
	public void SetGearImage()
	{
		backgroundGlow.color = TextUtils.rarityColors[gear.Rarity];
		gearIcon.sprite = ResourceManager.GetGearIconSpriteResource(EnumUtils.GetGearNameType(gear.Slot.Subtype));
		gearIcon.material = ResourceManager.GetGearMaterial(EnumUtils.GetMaterialRarityName(gear.Slot.Subtype, gear.Rarity));
		gearName.text = LanguageContext.GetServerLanguageEntry(gear.Name);
	}

	public void SetGear(Item item, bool isTopEquipped)
	{
		gear = item;
		showTopEquip = isTopEquipped;
		// If the player has no own hero, the hero captured by the enemy is used instead. The
		// equipped check further down reads this hero.
		var player = Player.GetCurrentPlayer();
		var hero = player.GetHero();
		if (hero == null)
		{
			hero = player.GetHeroCapturedByEnemy();
		}
		SetGearImage();

		// Builds the coloured rarity name, a bullet, the localized level label and the level
		// number, for example "<rarity> • <level label> 3".
		rarityAndLevel.text = TextUtils.ColorRarityText(EnumUtils.GetItemRarityName(gear.Rarity), gear.Rarity) + " • " + LanguageContext.GetGuiLanguageEntry("~gui_level_1") + " " + gear.Level;
		SetStats();

		var city = Player.GetCurrentPlayer().GetHome();
		// Without a CommandPost in the home city the method stops here. It skips the max-level
		// star, the equipped state and the equip button type, and styles both buttons as disabled.
		if (city.GetStructureByBuildingType(StructureType.CommandPost) == null)
		{
			// A card with a single attribute line gets a fixed minimum height of 180.
			if (gear.levels[gear.Level].attributes.Count == 1)
			{
				layoutElement.minHeight = 180f;
			}

			DisableButtons();
			return;
		}

		// The star marks the last level. For example, with 5 entries in levels (indices 0–4) and
		// Level 4, the test 4 + 1 == 5 holds.
		if (gear.Level + 1 == gear.levels.Count)
		{
			rarityAndLevel.text += TextUtils.ColorRarityText(" ★", gear.Rarity);
		}

		// if we have the gear equipped then don't show the equip button
		if (hero.equipped.Contains(gear))
		{
			// In the top-equipped variant the card shows the header text, hides the bottom divider
			// and drops the top padding. A single attribute line raises the minimum height to 200
			// instead of 180.
			if (showTopEquip)
			{
				topEquippedText.gameObject.SetActive(true);
				bottomDivider.gameObject.SetActive(false);
				verticalLayoutGroup.padding.top = 0;

				if (gear.levels[gear.Level].attributes.Count == 1)
				{
					layoutElement.minHeight = 200f;
				}
			}
			else
			{
				equippedHolder.SetActive(true);

				if (gear.levels[gear.Level].attributes.Count == 1)
				{
					layoutElement.minHeight = 180f;
				}
			}
			// An equipped item never shows the equip button, in either variant.
			equipButton.gameObject.SetActive(false);
		}
		else
		{
			if (gear.levels[gear.Level].attributes.Count == 1)
			{
				layoutElement.minHeight = 180f;
			}

			equippedHolder.SetActive(false);
			equipButton.gameObject.SetActive(true);
		}

		// The equip button is styled disabled while the player's hero is held by an enemy, and
		// primary-active otherwise.
		if (player.GetHeroCapturedByEnemy() != null)
		{
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, equipButton);
		}
		else
		{
			ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, equipButton);
		}
	}

	/// <summary>
	/// Reached only when the home city has no CommandPost. It changes the style of both buttons
	/// through ButtonUtils.
	/// </summary>
	private void DisableButtons()
	{
		ButtonUtils.ChangeButtonType(ButtonType.Disabled, equipButton);
		ButtonUtils.ChangeButtonType(ButtonType.Disabled, viewButton);
	}

	public void SetStats()
	{
		// Each attribute line reads "name +shortened value". The buff line then goes into buffs[0]
		// when there is one attribute, taking the second stat line's place, or into buffs[1] when
		// there are two.
		for (int i = 0; i < gear.levels[gear.Level].attributes.Count; i++)
		{
			//we should only show us two attributes at the same time
			if (i > 1) { return; }

			// With three or more attributes, indices 0 and 1 are drawn and the return at i = 2
			// leaves the method, so the buff handling below does not run for that item.
			Attribute statAttribute = gear.levels[gear.Level].attributes[i];
			stats[i].text = GameScene.GetAttributeNames(EnumUtils.GetAttributeNameType(statAttribute.Subtype)) + " +" + TextUtils.DisplayShortenedValue(statAttribute.Value);
			CompareStats(statAttribute, gear.Slot.Subtype, i);
		}

		// Zero or one attribute hides the second stat line.
		if (gear.levels[gear.Level].attributes.Count < 2)
		{
			stats[1].gameObject.SetActive(false);

			if (gear.levels[gear.Level].stats.Count > 0)
			{
				// N in "+N <buffs label>" is the number of entries BuffUtils.ConcatenateStats
				// returns for the current level's stats.
				buffs[0].text = "+" + BuffUtils.ConcatenateStats(gear.GetCurrentLevel().stats).Count + " " + LanguageContext.GetGuiLanguageEntry("~gui_buffs");
				buffs[1].gameObject.SetActive(false);
			}
			else
			{
				buffs[0].gameObject.SetActive(false);
			}
		}
		else
		{
			// Two attribute lines get a bottom padding of 10, and the buff text uses the second
			// buff slot.
			verticalLayoutGroup.padding.bottom = 10;
			if (gear.levels[gear.Level].stats.Count > 0)
			{
				buffs[1].text = "+" + BuffUtils.ConcatenateStats(gear.GetCurrentLevel().stats).Count + " " + LanguageContext.GetGuiLanguageEntry("~gui_buffs");
				buffs[0].gameObject.SetActive(false);
			}
			else
			{
				buffs[1].gameObject.SetActive(false);
				buffs[0].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Without a HeroArmory in the home city, both arrows are hidden. With nothing equipped, an
	/// increase-coloured arrow is shown.
	/// </summary>
	private void CompareStats(Attribute gearAttribute, string gearSlot, int position)
	{
		var player = Player.GetCurrentPlayer();
		var hero = player.GetHero();
		if (hero == null)
		{
			hero = player.GetHeroCapturedByEnemy();
		}
		var city = Player.GetCurrentPlayer().GetHome();
		if (city.GetStructureByBuildingType(StructureType.HeroArmory) == null)
		{
			arrowStat[0].gameObject.SetActive(false);
			arrowStat[1].gameObject.SetActive(false);
			return;
		}

		bool hasItemEquipped = false;

		if (hero.equipped.Count == 0)
		{
			arrowStat[position].gameObject.SetActive(true);
			arrowStat[position].color = TextUtils.increaseColor;
			return;
		}
		else
		{
			var attributeSubtype = gearAttribute.Subtype;
			var attributeValue = gearAttribute.Value;

			// The first equipped item in the same slot with an attribute of this subtype is
			// compared. Its level total comes from the getter for that subtype, and unknown
			// subtypes count as 0. Example: equipped attack 50 against this gear's 80 gives an up
			// arrow in the increase colour; 80 against 50 gives an arrow rotated 180 in the
			// decrease colour; equal values hide the arrow.
			for (int i = 0; i < hero.equipped.Count; i++)
			{
				if (hero.equipped[i].Slot.Subtype == gearSlot)
				{
					Item equippedItem = hero.equipped[i];
					hasItemEquipped = true;

					int itemLevel = equippedItem.Level;

					for (int j = 0; j < equippedItem.levels[itemLevel].attributes.Count; j++)
					{
						if (equippedItem.levels[itemLevel].attributes[j].Subtype == attributeSubtype)
						{
							int statPoints;
							switch (attributeSubtype)
							{
								case "attack":
									statPoints = equippedItem.levels[itemLevel].GetAttack();
									break;

								case "defense":
									statPoints = equippedItem.levels[itemLevel].GetDefense();
									break;

								case "speed":
									statPoints = equippedItem.levels[itemLevel].GetSpeed();
									break;

								case "health":
									statPoints = equippedItem.levels[itemLevel].GetHealth();
									break;

								case "load":
									statPoints = equippedItem.levels[itemLevel].GetLoad();
									break;

								case "monster_attack":
									statPoints = equippedItem.levels[itemLevel].GetMonsterAttack();
									break;

								default:
									statPoints = 0;
									break;
							}

							if (statPoints < attributeValue)
							{
								arrowStat[position].gameObject.SetActive(true);
								arrowStat[position].color = TextUtils.increaseColor;
								arrowStat[position].rectTransform.rotation = Quaternion.Euler(0, 0, 0);
								return;
							}
							else if (statPoints == attributeValue)
							{
								arrowStat[position].gameObject.SetActive(false);
								return;
							}
							else if (statPoints > attributeValue)
							{
								arrowStat[position].gameObject.SetActive(true);
								arrowStat[position].color = TextUtils.decreaseColor;
								arrowStat[position].rectTransform.rotation = Quaternion.Euler(0, 0, 180);
								return;
							}
						}
					}
				}
			}

			// Applies only when no equipped item shares the slot. If one shares the slot but has
			// no matching attribute, the arrow keeps its previous state.
			if (!hasItemEquipped)
			{
				arrowStat[position].gameObject.SetActive(true);
				arrowStat[position].color = TextUtils.increaseColor;
				arrowStat[position].rectTransform.rotation = Quaternion.Euler(0, 0, 0);
				return;
			}
		}
	}

	// show gear view panel
	private void ViewGear()
	{
		// The shared view-gear panel is shown first and then filled with this item, without the
		// top-equipped variant.
		var controller = UIController.GetUIController();

		ActivityManager.Show(controller.mainHudPanel.viewGearPanel);
		controller.mainHudPanel.viewGearPanel.SetGear(gear, false);
	}

	// display a new item on indicator
	public void SetNewItem()
	{
		newItemIndicator.gameObject.SetActive(true);
		gearName.fontStyle = FontStyle.Bold;
	}

	/// <summary>
	/// Example: with a slot Quantity of 2 and one item equipped there, the gear is equipped
	/// directly. With two items equipped, the item GetEquippedItem returns is unequipped first and
	/// this gear is equipped in its place. On success the equip button gives way to the equipped
	/// marker. A failed direct equip is only logged, and a failed unequip or swap equip changes
	/// nothing.
	/// </summary>
	private void EquipGear()
	{
		var player = Player.GetCurrentPlayer();
		var hero = player.GetHero();
		int gearQuantityEquipped = hero.GetEquipCount(gear.Slot);

		//Setup command and execute to equip gear
		Slot slot = hero.slots.Get(gear.Slot.Subtype);

		//A free slot exists
		if (slot != null && gearQuantityEquipped < slot.Quantity)
		{
			var equipTask = new EquipItemTask(gear);
			var executed = equipTask.Execute();

			if (executed)
			{
				equipButton.gameObject.SetActive(false);
				equippedHolder.SetActive(true);

				if (EquipClicked != null)
				{
					EquipClicked();
				}
			}
			else
			{
				LogUtils.Log("execute failed");
			}
		}
		else
		{
			var equippedItem = hero.GetEquippedItem(gear.Slot);

			//Create an unequip Task for the equipped item
			var unequipTask = new UnequipItemTask(equippedItem);
			//Execute unequip
			var unequipped = unequipTask.Execute();

			if (unequipped)
			{
				//Create an equip Task for the new item
				var equipTask = new EquipItemTask(gear);
				//Execute equip
				var executed = equipTask.Execute();

				if (executed)
				{
					equipButton.gameObject.SetActive(false);
					equippedHolder.SetActive(true);
					if (EquipClicked != null)
					{
						EquipClicked();
					}
				}
			}
		}
	}
}
