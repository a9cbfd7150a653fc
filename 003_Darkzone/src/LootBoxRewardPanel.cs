/*
 * Shows what came out of opening one or more bundle items. Init sets the header, hides the reward
 * grid and divider, and executes the use-item task, hooking ItemSuccess to its response. On
 * enable, one of two animators is switched on by the item's subtype, and its
 * LootBoxRewardPanelBehaviour gets the grid, divider and header so an animation state can reveal
 * them. When the reply arrives, ItemSuccess fires "rewardsRecieved" on the active animator, parses
 * the rewards and spawns one cell per distinct subtype. OnEnable reads the item field, so Init
 * must run before the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientFramework.Net.Command;
using System;

using MeltaTro.Scene;
using MeltaTro.Data;
using MeltaTro.UI;
using LitJson;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;

public class LootBoxRewardPanel : WindowPanel
{
	// Pointer to the header text object.
	public Text headerLabel;

	// Pointer to the Rect that holds all of the item prefabs.
	public RectTransform itemPanel;

	/// <summary>
	/// Fetched on the first Init from itemPanel and reused after that; it sizes the grid cells to
	/// fit listColumns.
	/// </summary>
	private LootBoxRewardPanelItemContainer itemContainer;

	// Loot box item prefab to spawn.
	public GameObject rewardItemPrefab;

	// Pointer to the divider object.
	public GameObject divider;

	// Pointer to the scrolling panel.
	public GameObject scrollingPanel;

	// Pointer to the Animator.
	public Animator animator;
	public Animator swarmAnimator;

	// All the things in the scroll view
	private List<GameObject> spawnedRewardPrefabs = new List<GameObject>();

	/// <summary>
	/// Column count for the reward grid, passed to AdjustCellWidth before any cells are spawned.
	/// </summary>
	private static int listColumns = 2;

	// The item used. Its subtype decides whether it's a Lootbox or a swarmpack.
	private Item item;

    // Translation key for getting the corresponding translated text.
    [Translate("Open {0} {1}!")]
    public const string openHeader = "loot_box_open_header";
    [Translate("You Found...")]
    public const string youFound = "loot_box_you_found";

    void Start()
	{
		
	}

	public void OnEnable()
	{
		// Runs at the end of the frame so the ScrollRect is reset after layout has run.
		StartCoroutine(SnapScrollRect());

		LootBoxRewardPanelBehaviour scriptToInit;
		// Only "bundle_crafting_loot" uses the main animator; every other subtype uses the swarm
		// animator.
		if (item.Subtype == "bundle_crafting_loot")
		{ 
			animator.gameObject.SetActive(true);
			scriptToInit = animator.GetBehaviour<LootBoxRewardPanelBehaviour>();
		}
		else
		{
			swarmAnimator.gameObject.SetActive(true);
			scriptToInit = swarmAnimator.GetBehaviour<LootBoxRewardPanelBehaviour>();
		}

		// Gives the state behaviour the objects that Init hid, so OnStateEnter can show them
		// again.
		scriptToInit.Init(itemPanel.gameObject, divider, headerLabel);
	}

	public void OnDisable()
	{
		// Destroys this opening's cells so a reopened panel starts with an empty grid.
		UnityUtils.ClearGameObjectList(spawnedRewardPrefabs);

		UIController uiController = UIController.GetUIController();
		if (uiController != null)
		{
			// Both animators are switched off so the next OnEnable activates only the one it
			// picks, which is the one ItemSuccess finds through activeSelf.
			animator.gameObject.SetActive(false);
			swarmAnimator.gameObject.SetActive(false);
		}
	}

	public void Init(UsePlayerItemTask itemTask, Item item, string itemName, int itemUsedQuantity)
	{
		this.item = item;

		// Make sure our Item Container is set up.
		if (itemContainer == null)
		{
			itemContainer = itemPanel.gameObject.GetComponent<LootBoxRewardPanelItemContainer>();
		}

		// The grid stays hidden until the animation state enters and turns it back on.
		itemContainer.gameObject.SetActive(false);

		string headerEntry = LanguageContext.GetScriptLanguageEntry(openHeader);
		// With itemUsedQuantity 3, the first placeholder becomes "3x" and the second the
		// translated item name.
		headerLabel.text = string.Format(headerEntry, itemUsedQuantity + "x", LanguageContext.GetServerLanguageEntry(itemName));

		divider.SetActive(false);

		// The handler is attached only if the request was sent. Removing it first keeps one
		// subscription when the same task object comes back.
		if (itemTask.Execute())
		{
			itemTask.RequestReceivedEvent -= ItemSuccess;
			itemTask.RequestReceivedEvent += ItemSuccess;
		}
	}

	private void ItemSuccess(object sender, EventArgs e)
	{
		// The sender must be a NetCommandRequest, or this cast throws.
		NetCommandRequest commandRequest = (NetCommandRequest)sender;

		// Play the Animation
		if (animator.gameObject.activeSelf)
		{
			animator.SetTrigger("rewardsRecieved");
		}
		else if (swarmAnimator.gameObject.activeSelf)
		{
			swarmAnimator.SetTrigger("rewardsRecieved");
		}

		// Play the SFX Animation
		SoundManager.instance.PlayItemLootboxSFX();

		List<Reward> rewards = new List<Reward>();
		JsonData result = commandRequest.JsonData;

		// A missing response, "data" or "rewards" leaves the list empty, so nothing is spawned,
		// but the trigger and sound have already played.
		JsonData data = result?.Get("data");
		if (data != null)
		{
			JsonData jsonRewards = data.Get("rewards");
			if (jsonRewards != null)
			{
				RandomRewardMold[] parsedRewards = jsonRewards.ParseBaseObjectArray<RandomRewardMold>(MoldManager.Get());
				if ((parsedRewards != null) && (parsedRewards.Length > 0))
				{
					foreach (RandomRewardMold loopReward in parsedRewards)
					{
						rewards.Add((Reward)loopReward.reward);
					}
				}
			}
		}

		if (rewards.Count > 0)
		{
			SetupRewardsDisplay(rewards);
		}
	}

	public void SetupRewardsDisplay(List<Reward> rewards)
	{
		itemContainer.AdjustCellWidth(listColumns);

		// Get a bunch of details before spawning stuff. Let's only spawn each icon once.
		List<MeltaTro.Data.Item> drops = new List<MeltaTro.Data.Item>();
		foreach (Reward loopReward in rewards)
		{
			foreach (MeltaTro.Data.Item loopItem in loopReward.GetItems())
			{
				// Same-subtype drops merge: 5 and 3 of one subtype become one entry of 8. The sum
				// is written into the first Item object found, which belongs to its reward.
				int index = drops.FindIndex(i => i.Subtype.Equals(loopItem.Subtype));
				if (index == -1)
				{
					drops.Add(loopItem);
				}
				else
				{
					drops[index].Quantity += loopItem.Quantity;
				}
			}
		}

		foreach (MeltaTro.Data.Item item in drops)
		{
			GameObject spawnedPrefab = UnityUtils.InstantiateFromPrefab(rewardItemPrefab, itemPanel);
			BundleContentsComponent spawnedPrefabScript = spawnedPrefab.GetComponent<BundleContentsComponent>();

			// A quantity of 0 or less shows no count text.
			string quantityText = item.Quantity > 0 ? "x" + item.Quantity : string.Empty;
			spawnedPrefabScript.Init(SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype)), LanguageContext.GetServerLanguageEntry(item.Name), quantityText);

			spawnedRewardPrefabs.Add(spawnedPrefab);
		}
	}


	private IEnumerator SnapScrollRect()
	{
		yield return UnityUtils.WaitEndOfFrame;

		if (scrollingPanel != null)
		{
			// (1,1) puts the vertical position at the top.
			scrollingPanel.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.one;
		}
	}

	public void OnCollectRewardsButton()
	{
		// Leaving the activity closes the panel, which runs OnDisable and clears the spawned
		// cells.
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
