/*
 * Fills a details window with a name and a description for whatever the player picked: a piece of
 * game data, hero XP, power or a structure. HandleContents tests the runtime type of the data and
 * uses the first branch that matches to choose where both texts come from. Only an Item with a
 * non-empty contains list shows the contents area, with one spawned row per contained item and a
 * height set from the row count. The other cases hide that area by switching off the parent of
 * contentsList. Closing steps back one activity rather than closing them all.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.Scene;

namespace MeltaTro.UI
{
	public class ItemDetailsPanel : WindowPanel
	{
		/// <summary>
		/// Each constant is a localization key, and the attribute holds its default text; the key
		/// is what gets passed to LanguageContext.GetScriptLanguageEntry.
		/// </summary>
		[Translate("Power")]
		public const string details_panel_power = "details_panel_power";
		[Translate("A measure of how powerful you are.")]
		public const string details_panel_power_description = "details_panel_power_description";

		[Translate("Hero XP")]
		public const string details_panel_heroxp = "details_panel_heroxp";
		[Translate("A measure of how powerful your hero is.")]
		public const string details_panel_heroxp_description = "details_panel_heroxp_description";

		public GameObject contentsList;
		public GameObject chestContentsComponent;
		public GameObject bundleContents;
		public Text itemName;
		public Text itemDescription;

		private List<GameObject> scrollElements = new List<GameObject>();

		/// <summary>
		/// Returns without changing anything when the data is none of the handled types, so the
		/// panel keeps whatever it showed before.
		/// </summary>
		public void HandleContents(GameData data)
		{
			if (data is Currency)
			{
				// passed as a reference so Object changes to Currency. silly mono -_-
				itemName.text = LanguageContext.GetServerLanguageEntry(((Currency)data).Name);

				// The test is Contains on the subtype, not equality, so any subtype that includes
				// the premium currency name gets the shards description.
				if (data.Subtype.Contains(PlayerUtils.GetPremiumCurrency()))
				{
					itemDescription.text = GameScene.GetItemCategoryDescription(ShopCategoryType.Display_Shards);
				}
				else if (data.Subtype.Contains(PlayerUtils.GetAllianceCurrency()))
				{
					itemDescription.text = GameScene.GetItemCategoryDescription(ShopCategoryType.Display_Alliance);
				}
				else
				{
					itemDescription.text = GameScene.GetItemCategoryDescription(ShopCategoryType.Currency);
				}

				contentsList.transform.parent.gameObject.SetActive(false);
			}
			else if (data is Stat)
			{
				// passed as a reference so Object changes to Stat. silly mono -_-
				itemName.text = LanguageContext.GetServerLanguageEntry(((Stat)data).Name);
				itemDescription.text = GameScene.GetStatDescription(data.Subtype);
				contentsList.transform.parent.gameObject.SetActive(false);
			}
			else if (data is Unit)
			{
				// passed as a reference so Object changes to Unit. silly mono -_-
				itemName.text = LanguageContext.GetServerLanguageEntry(((Unit)data).Name);
				itemDescription.text = GameScene.GetUnitDescription(EnumUtils.GetUnitSpecificType(data.Subtype));
				contentsList.transform.parent.gameObject.SetActive(false);
			}
			else if (data is Cache)
			{
				// passed as a reference so Object changes to Cache. silly mono -_-
				itemName.text = LanguageContext.GetServerLanguageEntry(((Cache)data).Name);
				itemDescription.text = LanguageContext.GetScriptLanguageEntry("alliance_cache_received");
				contentsList.transform.parent.gameObject.SetActive(false);
			}
			else if (data is Item)
			{
				Item item = (Item)data;

				// passed as a reference so Object changes to Item. silly mono -_-
				itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);
				itemDescription.text = GameScene.GetItemDescription(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

				// An Item without contents, whether null or empty, hides the contents area the
				// same way the non-Item branches do.
				List<Item> contents = item.contains;
				if (contents == null || contents.Count == 0)
				{
					contentsList.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					contentsList.transform.parent.gameObject.SetActive(true);

					// The height is 65 per row up to five rows, so 3 rows give 195 and 5 rows give
					// 325. Six or more rows keep the fixed 325, and the list scrolls inside that
					// height.
					float neededHeight = 325; // Default

					if (contents.Count <= 5)
					{
						neededHeight = contents.Count * 65;
					}

					bundleContents.GetComponent<LayoutElement>().minHeight = neededHeight;
				}

				// Runs for every Item, even one with no contents, so the rows from the previously
				// shown item are handed over before any new rows go into the same list.
				UnityUtils.ClearGameObjectList(scrollElements);
				// The null test sits in the loop condition because contents may be null here; null
				// or empty contents spawn no rows.
				for (int i = 0; contents != null && i < contents.Count; i++)
				{
					GameObject chestContents = UnityUtils.Instantiate2D(chestContentsComponent, contentsList, new Vector3(1, 1, 1));
					chestContents.GetComponent<ListElementChestContents>().Init(contents[i]);
					scrollElements.Add(chestContents);
				}
			}
			else
			{
				// ignore unknown types
			}
		}

		/// <summary>
		/// HeroXP and Power show only fixed localized text, and the amount passed in is not
		/// displayed.
		/// </summary>
		public void HandleHeroXP(long heroXP)
		{
			itemName.text = LanguageContext.GetScriptLanguageEntry(details_panel_heroxp);
			itemDescription.text = LanguageContext.GetScriptLanguageEntry(details_panel_heroxp_description);
			contentsList.transform.parent.gameObject.SetActive(false);
		}

		public void HandlePower(long power)
		{
			itemName.text = LanguageContext.GetScriptLanguageEntry(details_panel_power);
			itemDescription.text = LanguageContext.GetScriptLanguageEntry(details_panel_power_description);
			contentsList.transform.parent.gameObject.SetActive(false);
		}

		/// <summary>
		/// Structures take their name from the structure type and not from a GameData name.
		/// </summary>
		public void HandleStructure(StructureType structureType)
		{
			itemName.text = LanguageContextHelper.GetStructureNameFromMold(structureType);
			itemDescription.text = GameScene.GetStructureDescription(structureType);
			contentsList.transform.parent.gameObject.SetActive(false);
		}

		public void OnCloseButtonClick()
		{
			// Back returns to the panel that opened these details, not to the main screen.
			ActivityManager.Back();
		}

		public override bool BlockInput()
		{
			return true;
		}
	}
}
