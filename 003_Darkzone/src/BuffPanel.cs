/*
 * Builds the buff list window by filling a scroll view with one row for each active player buff.
 * It also adds rows for the player title, the base shield, anti-scout and fake-army states, and
 * merged rows that stand in for a full set of attack boosts, a full set of defense boosts, or the
 * four nuclear-fallout resource debuffs. GetCompleteBuffList copies the buff manager's buffs. Each
 * Add or Substitute step instantiates its own row directly into scrollElements and removes the
 * buffs it replaces, so Init only creates rows for the buffs left over. Every row lives in
 * scrollElements: its count feeds the header label, and OnDisable destroys all of them.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;

public class BuffPanel : WindowPanel
{
	/// <summary>
	/// Each field holds a key that LanguageContext.GetScriptLanguageEntry resolves, and the
	/// attribute above it carries the matching display text.
	/// </summary>
	[Translate("+25% Attack Boost")]
	static readonly string dummyBuffAttackName = "ui_dummy_buff_attack_name";
	[Translate("Increases all your attack related attriubutes")]
	static readonly string dummyBuffAttackDescription = "ui_dummy_buff_attack_description";

	[Translate("+25% Defense Boost")]
	static readonly string dummyBuffDefenseName = "ui_dummy_buff_defense_name";
	[Translate("Increases all your defense related attriubutes")]
	static readonly string dummyBuffDefenseDescription = "ui_dummy_buff_defense_description";

	[Translate("Shield")]
	static readonly string dummyShieldBuffName = "ui_dummy_buff_shield_name";
	[Translate("Protects your base from incoming attacks")]
	static readonly string dummyShieldBuffDescription = "ui_dummy_buff_shield_description";

	[Translate("Anti-Scout")]
	static readonly string dummyAntiScoutBuffName = "ui_dummy_buff_anti_scout_name";
	[Translate("Protects your base from scouting")]
	static readonly string dummyAntiScoutBuffDescription = "ui_dummy_buff_anti_scout_description";

	[Translate("Fake Army")]
	static readonly string dummyFakeArmyBuffName = "ui_dummy_buff_fake_army_name";
	[Translate("Makes your army seem larger than it is when scouted")]
	static readonly string dummyFakeArmyBuffDescription = "ui_dummy_buff_fake_army_description";

	[Translate("Buffs Activated:")]
	static readonly string buffsActivatedString = "ui_buffs_activated";


	[Translate("Nuclear Fallout")]
	static readonly string dummyNuclearFalloutName = "ui_debuff_nuclearfallout";
	[Translate("You have been hit by a Nuclear strike, facility health regeneration is disabled and resource production is reduced by 60%.")]
	static readonly string dummyNuclearFalloutDescription = "ui_debuff_nuclearfallout_description";

	/// <summary>
	/// Four row prefabs: the buff row is used for real buffs and the merged boost rows, the debuff
	/// row for nuclear fallout, the pseudo row for shield, anti-scout and fake army, and the title
	/// row for the player title.
	/// </summary>
	public GameObject buffScrollElement;
	public GameObject debuffScrollElement;
	public GameObject pseudoBuffScrollElement;
	public GameObject titleBuffScrollElement;
	/// <summary>
	/// Parent transform for every instantiated row.
	/// </summary>
	public RectTransform buffsTransform;
	public Text buffsActivatedLabel;

	public Button moreBuffsButton;

	public BuffPurchasePanel buffPurchasePanel;

	/// <summary>
	/// Every row currently shown, across all row kinds; Init empties it first, and OnDisable
	/// destroys its contents.
	/// </summary>
	List<GameObject> scrollElements = new List<GameObject>();


	/// <summary>
	/// Twenty-two attack subtypes that are merged into one "+25% Attack Boost" row only when all of
	/// them are active. The first entry's buff supplies the merged row's duration and expiry.
	/// </summary>
	public static BuffType[] attackBoostSubtypes = new BuffType[]
	{
		BuffType.AttackStructure,
		BuffType.AttackLightInfantry,
		BuffType.AttackHeavyInfantry,
		BuffType.AttackVehicle,
		BuffType.AttackAir,
		BuffType.AttackBasicDefense,
		BuffType.AttackAdvancedDefense,
		BuffType.AttackExperimentalDefense,
		BuffType.AttackAirDefense,
		BuffType.AttackMechInfantry,
		BuffType.AttackMechVehicle,
		BuffType.AttackAntiAirAttack,
		BuffType.AttackAntiPersonnelAttack,
		BuffType.PrototypeInfantryAttack,
		BuffType.PrototypeSniperAttack,
		BuffType.PrototypeVehicleAttack,
		BuffType.PrototypeAirAttack,
		BuffType.AlienLightInfantryAttack,
		BuffType.AlienHeavyInfantryAttack,
		BuffType.AlienVehicleAttack,
		BuffType.AlienAirVehicleAttack,
		BuffType.HeroAttack
	};
	/// <summary>
	/// Twenty-one defense subtypes merged the same way as the attack set; the first entry's buff
	/// supplies the timing.
	/// </summary>
	public static BuffType[] defenseBoostSubtypes = new BuffType[]
	{
		BuffType.DefenseLightInfantry,
		BuffType.DefenseHeavyInfantry,
		BuffType.DefenseVehicle,
		BuffType.DefenseAir,
		BuffType.DefenseBasicDefense,
		BuffType.DefenseAdvancedDefense,
		BuffType.DefenseExperimentalDefense,
		BuffType.DefenseAirDefense,
		BuffType.DefenseMechInfantry, 
		BuffType.DefenseMechVehicle,
		BuffType.DefenseMechAntiAir,
		BuffType.DefenseMechAntiPersonnel,
		BuffType.PrototypeInfantryDefense,
		BuffType.PrototypeSniperDefense,
		BuffType.PrototypeVehicleDefense,
		BuffType.PrototypeAirDefense,
		BuffType.AlienLightInfantryDefense,
		BuffType.AlienHeavyInfantryDefense,
		BuffType.AlienVehicleDefense,
		BuffType.AlienAirVehicleDefense,
		BuffType.HeroDefense
	};
	/// <summary>
	/// Runs on every enable. Rows appear in this order: title, then shield, anti-scout, fake army,
	/// nuke and boost rows (created inside GetCompleteBuffList), then the remaining individual
	/// buffs.
	/// </summary>
	public void Init()
	{
		UnityUtils.ClearGameObjectList(scrollElements);
		// OnDisable removes this listener, so each enable and disable pair adds it exactly once.
		moreBuffsButton.onClick.AddListener(OnMoreBuffsButtonClick);

		//Get Player for Title
		var player = Player.GetCurrentPlayer();
		// A player without a title gets no title row.
		if(player.Title != null)
		{
			var titleElement = UnityUtils.InstantiateFromPrefab(titleBuffScrollElement, buffsTransform);
			var titleScript = titleElement.GetComponent<BuffScrollTitleElement>();
			scrollElements.Add(titleElement);
			
			titleScript.Init(player.Title);
		}

		//Load the Buffs
		var buffsList = GetCompleteBuffList();
		
		foreach(Buff buff in buffsList)
		{
			// The source filter runs only on buffs that survived substitution. A hidden-source
			// buff can still be consumed by a merged row, since the merge checks subtypes only.
			var source = (BuffSourceType)buff.Source;
			if(source == BuffSourceType.None || source == BuffSourceType.Research || source == BuffSourceType.Admin)
				continue;

			var element = UnityUtils.InstantiateFromPrefab(buffScrollElement, buffsTransform);
			var elementScript = element.GetComponent<BuffScrollElement>();
			scrollElements.Add(element);
			
			elementScript.Init(buff);
		}

		// The count covers every row, including title and merged rows. For example: title + shield
		// + attack boost + 3 other buffs gives 6.
		buffsActivatedLabel.text = LanguageContext.GetScriptLanguageEntry(buffsActivatedString) + " <b><color=#FFAC4B>" + scrollElements.Count + "</color></b>";
	}
	
	/// <summary>
	/// Besides returning the filtered list, this instantiates the pseudo, nuke and boost rows as a
	/// side effect, so each call adds more rows. The buff manager's list is copied first, so the
	/// removals below leave the manager unchanged.
	/// </summary>
	public List<Buff> GetCompleteBuffList()
	{
		var currentPlayer = Player.GetCurrentPlayer();
		var playerHome = currentPlayer.GetHome();

		var buffsList = new List<Buff>(currentPlayer.BuffManager.GetBuffs());
		
		buffsList = AddDummyShieldBuff(playerHome, buffsList);
		buffsList = AddDummyAntiScoutBuff(playerHome, buffsList);
		buffsList = AddDummyFakeArmyBuff(playerHome, buffsList);
		// The nuke step uses resource-generation subtypes and the boost steps use attack or
		// defense subtypes, so the order of these steps does not change which buffs get merged.
		buffsList = SubstituteNukeDebuff(buffsList);

		buffsList = SubstituteBoostBuffs(buffsList, attackBoostSubtypes, dummyBuffAttackName, dummyBuffAttackDescription);
		buffsList = SubstituteBoostBuffs(buffsList, defenseBoostSubtypes, dummyBuffDefenseName, dummyBuffDefenseDescription);

		return buffsList;
	}

	/// <summary>
	/// Returns the buff types in the same order as buffsList. The index of a type here is the index
	/// of its buff there, which SubstituteBoostBuffs relies on.
	/// </summary>
	private List<BuffType> GenerateListOfBuffTypes(List<Buff> buffsList)
	{
		var buffTypeList = new List<BuffType>();

		for (int i = 0; i < buffsList.Count; i++)
		{
			buffTypeList.Add(EnumUtils.GetBuffType(buffsList[i].Subtype));
		}
	
		return buffTypeList;
	}

	/// <summary>
	/// Adds a pseudo row carrying only the shield's expiry and returns buffsList unchanged. The
	/// return value only keeps the call chain uniform.
	/// </summary>
	private List<Buff> AddDummyShieldBuff(City home, List<Buff> buffsList)
	{
		if(home.HasShield() == true)
		{
			var buffMold = new BuffMold();
			buffMold.expire_ts = home.TimeUntilShield;

			var shieldElement = UnityUtils.InstantiateFromPrefab(pseudoBuffScrollElement, buffsTransform);
			var shieldScript = shieldElement.GetComponent<BuffScrollElement>();
			scrollElements.Add(shieldElement);

			shieldScript.Init((Buff)buffMold, LanguageContext.GetScriptLanguageEntry(dummyShieldBuffName), LanguageContext.GetScriptLanguageEntry(dummyShieldBuffDescription));
		}

		return buffsList;
	}

	/// <summary>
	/// Same pattern as the shield row, using the anti-scout expiry time.
	/// </summary>
	private List<Buff> AddDummyAntiScoutBuff(City home, List<Buff> buffsList)
	{
		if (home.HasAntiScout() == true)
		{
			var buffMold = new BuffMold();
			buffMold.expire_ts = home.AntiScoutExpireTime;

			var antiScoutElement = UnityUtils.InstantiateFromPrefab(pseudoBuffScrollElement, buffsTransform);
			var antiScoutScript = antiScoutElement.GetComponent<BuffScrollElement>();
			scrollElements.Add(antiScoutElement);

			antiScoutScript.Init((Buff)buffMold, LanguageContext.GetScriptLanguageEntry(dummyAntiScoutBuffName), LanguageContext.GetScriptLanguageEntry(dummyAntiScoutBuffDescription));
		}

		return buffsList;
	}

	/// <summary>
	/// Same pattern as the shield row, using the fake-army expiry time.
	/// </summary>
	private List<Buff> AddDummyFakeArmyBuff(City home, List<Buff> buffsList)
	{
		if (home.HasFakeArmy() == true)
		{
			var buffMold = new BuffMold();
			buffMold.expire_ts = home.FakeArmyExpireTime;

			var fakeArmyElement = UnityUtils.InstantiateFromPrefab(pseudoBuffScrollElement, buffsTransform);
			var fakeArmyScript = fakeArmyElement.GetComponent<BuffScrollElement>();
			scrollElements.Add(fakeArmyElement);

			fakeArmyScript.Init((Buff)buffMold, LanguageContext.GetScriptLanguageEntry(dummyFakeArmyBuffName), LanguageContext.GetScriptLanguageEntry(dummyFakeArmyBuffDescription));
		}

		return buffsList;
	}

	/// <summary>
	/// Replaces a complete subtype set with one summary row. If any subtype is missing, the list
	/// comes back untouched and no row is created.
	/// </summary>
	private List<Buff> SubstituteBoostBuffs(List<Buff> buffsList, BuffType[] boostSubtypes, string dummyBuffName, string dummyBuffDescription)
    {
		//Gather our list of buff subtypes
		var buffTypeList = GenerateListOfBuffTypes(buffsList);

		//See if all the buffs we are looking for are there.
		foreach (BuffType subtype in boostSubtypes)
		{
			// A single missing subtype, such as HeroAttack, leaves all the individual boost rows
			// in place.
			if (!buffTypeList.Contains(subtype))
				return buffsList;
		}

		//Find the duration items for this group of buffs.
	    int buffIndex = buffTypeList.IndexOf(boostSubtypes[0]);
		// The merged row shows the timing of the buff matching the first subtype in the set. The
		// other buffs' timings are not compared.
		int duration = buffsList[buffIndex].Duration;
		long expireTime = buffsList[buffIndex].ExpireTime;

		//Remove the boosted buffs.
		for (int i = 0; i < boostSubtypes.Length; i++)
		{
			// IndexOf finds the first match. Removing from both lists at the same index keeps them
			// aligned for the next lookup. If a subtype appears twice, only its first buff is
			// removed.
			buffIndex = buffTypeList.IndexOf(boostSubtypes[i]);
			buffsList.RemoveAt(buffIndex);
			buffTypeList.RemoveAt(buffIndex);
		}

		//Setup dummy buff.
        var buffMold = new BuffMold();
		buffMold.duration = duration;
		buffMold.expire_ts = expireTime;

		// Created only when the whole set was present, and added to scrollElements so it counts
		// toward the header label.
		var attackBoostElement = UnityUtils.InstantiateFromPrefab(buffScrollElement, buffsTransform);
		var attackBoostScript = attackBoostElement.GetComponent<BuffScrollElement>();
		scrollElements.Add(attackBoostElement);

		attackBoostScript.Init((Buff)buffMold, LanguageContext.GetScriptLanguageEntry(dummyBuffName), LanguageContext.GetScriptLanguageEntry(dummyBuffDescription));
		

		return buffsList;
	}

	/// <summary>
	/// Collects every buff with a negative modifier on alloy, food, oil or tech generation. It
	/// merges them into one fallout row only when exactly four match, which is the size of
	/// checkList. Three or five matches leave every buff listed individually.
	/// </summary>
	private List<Buff> SubstituteNukeDebuff(List<Buff> buffsList)
	{
		var debuffList = new List<Buff>();
		var checkList = new List<BuffType>();
		checkList.Add(BuffType.ResourceGenerationAlloy);
		checkList.Add(BuffType.ResourceGenerationFood);
		checkList.Add(BuffType.ResourceGenerationOil);
		checkList.Add(BuffType.ResourceGenerationTech);

		foreach (Buff buff in buffsList)
		{
			var buffType = EnumUtils.GetBuffType(buff.Subtype);
			// Positive resource-generation buffs are never collected, so a production bonus never
			// affects the fallout check.
			var negative = buff.Modifier < 0;
			if (checkList.Contains(buffType) && negative)
			{
				debuffList.Add(buff);
			}
		}

		//Not all caused by nuke.
		if (debuffList.Count != checkList.Count)
			return buffsList;

		//Find the duration items for this group of debuffs.
		int duration = debuffList[0].Duration;
		// As with the boosts, the first collected debuff supplies the fallout row's duration and
		// expiry.
		long expireTime = debuffList[0].ExpireTime;

		//Remove the debuffs
		foreach(var debuff in debuffList)
		{
			// Remove matches by reference to the collected Buff objects, so exactly those entries
			// leave the list.
			buffsList.Remove(debuff);
		}

		//Setup dummy buff.
		var buffMold = new BuffMold();
		buffMold.duration = duration;
		buffMold.expire_ts = expireTime;

		var debuffElement = UnityUtils.InstantiateFromPrefab(debuffScrollElement, buffsTransform);
		var debuffScript = debuffElement.GetComponent<BuffScrollElement>();
		scrollElements.Add(debuffElement);

		debuffScript.Init((Buff)buffMold, LanguageContext.GetScriptLanguageEntry(dummyNuclearFalloutName), LanguageContext.GetScriptLanguageEntry(dummyNuclearFalloutDescription));

		return buffsList;
	}

	public void OnMoreBuffsButtonClick()
	{
		ActivityManager.Show(buffPurchasePanel, false);
	}
	
	/// <summary>
	/// Destroys every row in the Unity scene and then empties the list, so the next Init starts
	/// with nothing.
	/// </summary>
	void ClearScrollElements()
	{
		for(int i = 0; i < scrollElements.Count; i++)
		{
			Destroy(scrollElements[i]);
		}
		
		scrollElements.Clear();
	}

	/// <summary>
	/// Toggles the panel: it opens as a new activity when inactive and closes the current activity
	/// when active. Either way it records the new state on the buffs HUD button's ButtonManager.
	/// </summary>
	public void OnBuffButtonClick()
    {
		var buttonManager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().buffsHUDPanel.GetComponent <ButtonManager>();
		if (!this.isActiveAndEnabled)
		{
			ActivityManager.NewActivity(this, true);
			buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
		}
		else if (this.isActiveAndEnabled)
		{
			ActivityManager.Close();
			buttonManager.buttonType = ButtonManager.ButtonType.WindowClose;
		}
    }

	public void OnCloseButtonClick()
	{
		ActivityManager.Close();
	}

	/// <summary>
	/// Rebuilding on each enable means the list reflects the buffs current at the moment the window
	/// opens.
	/// </summary>
	void OnEnable()
	{
		Init();
	}
	
	void OnDisable()
	{
		ClearScrollElements();
		moreBuffsButton.onClick.RemoveListener(OnMoreBuffsButtonClick);
	}

	/// <summary>
	/// Always reports that this window blocks input.
	/// </summary>
	public override bool BlockInput ()
	{
		return true;
	}
}
