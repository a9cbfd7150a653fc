/*
 * Parses item subtype strings whose tail, after the last underscore, holds a number with an
 * optional unit letter, and turns that tail into seconds or scaled quantities. Unit letters are
 * listed separately in each place: the seconds parsers accept s, m, h, d and w, the quantity
 * parser accepts k, m and b, and the trimmer's allowed set holds all of them. Adding a unit means
 * editing each place. IdentifyItemTaskType chains TrimItemSubtype and ChopValue to reduce a
 * subtype to its base name, then dispatches on the shop category to build the task that uses the
 * item.
 */
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;

public static class ItemUtils
{
	/// <summary>
	/// Walks back from the end counting consecutive digits and cuts them off. "item_rename2"
	/// becomes "item_rename", "rename" is unchanged, and an all-digit string becomes empty.
	/// </summary>
	public static string ChopValue(string text)
	{
		if (text == null)
		{
			return null;
		}

		int numDigits = 0;
		for (int i = (text.Length - 1); i >= 0; --i)
		{
			char _char = text[i];
			if (char.IsDigit(_char))
			{
				++numDigits;
			}
			else
			{
				break;
			}
		}

		return text.Substring(0, (text.Length - numDigits));
	}

	/// <summary>
	/// Treats the last character as the unit and everything before it as the integer, so "30m"
	/// gives 30 * 60 = 1800. An unparseable number leaves value at 0, and an unknown unit returns
	/// 0.
	/// </summary>
	public static int GetSecondsFromValueString(string text)
	{
		if (text == null)
		{
			return 0;
		}

		string valueString = text.Substring(0, text.Length - 1);
		int value = 0;
		int.TryParse(valueString, out value);

		if (value < 0)
		{
			return 0;
		}

		char suffix = text[text.Length - 1];
		switch (suffix)
		{
			case 's':
				return value;
			case 'm':
				return value * 60;
			case 'h':
				return value * 3600;
			case 'd':
				return value * 86400;
			case 'w':
				return value * 604800;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Reads the tail after the last underscore as a count with an optional k, m or b multiplier:
	/// "gold_5k" gives 5000 and "gold_250" gives 250. Any other trailing non-digit is dropped and
	/// the number is returned unscaled, so "x_5s" gives 5.
	/// </summary>
	public static long GetQuantityFromString(string text)
	{
		if (text == null)
		{
			return 0;
		}
		
		//find last occurrence of '_'
		int lastUnderScore = text.LastIndexOf('_');
		// Rejects strings with no underscore or ending in one, since there is no tail to parse.
		if (lastUnderScore < 0 || (lastUnderScore >= (text.Length - 1)))
		{
			return 0;
		}
		
		//get suffix
		char suffix = text[text.Length - 1];
		
		//get the numeric portion of the string
		string valueString = null;

		if (!char.IsNumber(suffix))
		{
			//remove the suffix from string
			valueString = text.Substring(lastUnderScore + 1, (text.Length - 1) - (lastUnderScore + 1));
		}
		else
		{
			valueString = text.Substring(lastUnderScore + 1);
		}
		
		//parse the value
		long value = 0;
		// On parse failure TryParse leaves value at 0, so a malformed tail yields 0.
		long.TryParse(valueString, out value);
		
		//validate
		if (value < 0)
		{
			return 0;
		}
		
		switch (suffix)
		{
			case 'b':
				return value * 1000000000;
				
			case 'm':
				return value * 1000000;
				
			case 'k':
				return value * 1000;
				
			default:
				return value;
		}
	}

	/// <summary>
	/// Unlike GetQuantityFromString, the last character is always taken as the unit. "speedup_15m"
	/// gives 900, while "speedup_15" parses "1" with unit '5', hits the default and returns 0.
	/// </summary>
	public static long GetSecondsFromSubtype(string subtype)
	{
		//find last occurrence of '_'
		int lastUnderScore = subtype.LastIndexOf('_');
		if (lastUnderScore < 0 || (lastUnderScore >= (subtype.Length - 1)))
		{
			return 0;
		}

		//get the 's' suffix
		char suffix = subtype[subtype.Length - 1];

		//remove the suffix from string
		string valueString = subtype.Substring(lastUnderScore + 1, (subtype.Length - 1) - (lastUnderScore + 1));

		//parse the value
		long value = 0;
		long.TryParse(valueString, out value);

		//validate
		if (value < 0)
		{
			return 0;
		}

		//If only 's', then just return the value (in seconds)
		switch (suffix)
		{
			case 's':
				return value;

			case 'm':
				return value * 60;

			case 'h':
				return value * 3600;

			case 'd':
				return value * 86400;

			case 'w':
				return value * 604800;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Trims off the value portion of the item subtype.
	/// </summary>
	/// <param name="itemSubtype">The item subtype to trim.</param>
	/// <returns>The trimmed version of the itemSubtype.</returns>
	public static string TrimItemSubtype(string itemSubtype)
	{
		string temp = null;
		return TrimItemSubtype(itemSubtype, out temp);
	}

	/// <summary>
	/// Trims off the value portion of the item subtype.
	/// </summary>
	/// <param name="itemSubtype">The item subtype to trim.</param>
	/// <param name="value">Out, the value portion of the itemSubtype.</param>
	/// <returns>The trimmed version of the itemSubtype.</returns>
	public static string TrimItemSubtype(string itemSubtype, out string value)
	{
		int lastUnderScore = itemSubtype.LastIndexOf('_');
		if (lastUnderScore >= 0)
		{
			int numChars = (itemSubtype.Length - (lastUnderScore + 1));
			if (numChars > 1)
			{
				bool isValue = false;
				for (int i = 0; i < numChars; ++i)
				{
					char _char = itemSubtype[i + (lastUnderScore + 1)];
					if (!char.IsDigit(_char))
					{
						// A non-digit is tolerated only as the final character, never the first. A
						// letter at the start or in the middle ends the scan as not-a-value.
						if ((i != (numChars - 1)) || (i == 0))
						{
							isValue = false;
							break;
						}

						if (_char == 's' || _char == 'm' || _char == 'h' || _char == 'd' || _char == 'w' || _char == 'k' || _char == 'b')
						{
							continue;
						}

						isValue = false;
						break;
					}
					else
					{
						isValue = true;
					}
				}

				if (isValue)
				{
					value = itemSubtype.Substring(lastUnderScore + 1);
					return itemSubtype.Substring(0, lastUnderScore);
				}
			}
		}

		value = null;
		return itemSubtype;
	}

	/// <summary>
	/// Slower than <see cref="ItemUtils.TrimItemSubtype"/>
	/// Trims off the value portion of the item subtype and strips the digits from the rest.
	/// </summary>
	/// <param name="itemSubtype">The item subtype to trim.</param>
	/// <returns>The trimmed version of the itemSubtype.</returns>
	public static string TrimItemSubtypeRegex(string itemSubtype)
	{
		// Group 1 is greedy, so it runs up to the last underscore whose tail fits; that tail may
		// also be empty or a bare unit letter. Only lowercase letters, digits and underscores can
		// match. "item2_gold_5k" yields group 1 "item2_gold", which the digit strip turns into
		// "item_gold".
		System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(itemSubtype, "^([a-z0-9_]+)_(([0-9]+)?(s|m|h|d|w|k|b)?)$");
		if (matches.Count == 0)
		{
			return itemSubtype;
		}

		System.Text.RegularExpressions.GroupCollection groups = matches[0].Groups;
		if (groups.Count <= 1)
		{
			return itemSubtype;
		}

		string trimmed = groups[1].Value;
		return System.Text.RegularExpressions.Regex.Replace(trimmed, "([0-9]+)", string.Empty);
	}

	/// <summary>
	/// Only Speedup, HeroXp, Currency, VipTime, VipPoints and HeroEnergy return true. Every other
	/// category, listed or not, and an item without a category, return false.
	/// </summary>
	public static bool CanUseMultipleItems(Item item)
	{
		ItemCategory itemCategory = item.Category;
		if (itemCategory == null)
		{
			return false;
		}

		switch (EnumUtils.GetShopCategoryType(itemCategory.Subtype))
		{
			case ShopCategoryType.HeroXpBoosts:
			case ShopCategoryType.CurrencyBoosts:
			case ShopCategoryType.Shields:
			case ShopCategoryType.Misc:
			case ShopCategoryType.Teleports:
			case ShopCategoryType.QuestResets:
			case ShopCategoryType.Radar:
			case ShopCategoryType.FakeArmy:
			case ShopCategoryType.CombatBoosts:
			case ShopCategoryType.GatheringBuffs:
			case ShopCategoryType.CoreUpgrades:
			case ShopCategoryType.Icon:
			case ShopCategoryType.Rename:
			case ShopCategoryType.Mov:
			case ShopCategoryType.Recall:
			case ShopCategoryType.Highspin:
			case ShopCategoryType.Reset:
			case ShopCategoryType.Other:
				return false;

			case ShopCategoryType.MarchItems:
			case ShopCategoryType.Chests:
				return false;

			case ShopCategoryType.Speedup:
			case ShopCategoryType.HeroXp:
			case ShopCategoryType.Currency:
			case ShopCategoryType.VipTime:
			case ShopCategoryType.VipPoints:
			case ShopCategoryType.HeroEnergy:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null both when no task applies and when the item is handled without a task.
	/// Hero-targeted tasks need GetHeroAlive to return a hero, while Reset uses GetHero instead.
	/// </summary>
	public static UseItemTask IdentifyItemTaskType(Item item)
	{
		ItemCategory category = item.Category;
		if (category == null)
		{
			return null;
		}

		Player player = Player.GetCurrentPlayer();
		switch (EnumUtils.GetShopCategoryType(category.Subtype))
		{
			case ShopCategoryType.Shields:
				return new UseShieldItemTask(item);
			case ShopCategoryType.HeroXp:
				Hero curHero = player.GetHeroAlive();
				if (curHero != null)
				{
					return new UseHeroXpItemTask(item, curHero);
				}
				return null;
			case ShopCategoryType.FakeArmy:
				return new UseFakeArmyItemTask(item);
			case ShopCategoryType.Radar:
				return new UseAntiScoutItemTask(item);
			case ShopCategoryType.HeroEnergy:
				Hero curHero2 = player.GetHeroAlive();
				if (curHero2 != null)
				{
					return new UseHeroEnergyItemTask(item, curHero2);
				}
				return null;

			case ShopCategoryType.HeroXpBoosts:
			case ShopCategoryType.Currency:
			case ShopCategoryType.CurrencyBoosts:
			case ShopCategoryType.VipTime:
			case ShopCategoryType.VipPoints:
			case ShopCategoryType.QuestResets:
			case ShopCategoryType.CombatBoosts:
			case ShopCategoryType.GatheringBuffs:
			case ShopCategoryType.Chests:
			case ShopCategoryType.Highspin:
				return new UsePlayerItemTask(item, 1);
			case ShopCategoryType.Reset:
				Hero hero = player.GetHero();
				if (hero != null)
				{
					return new HeroItemUseTask(item.Subtype, hero);
				}
				return null;
			case ShopCategoryType.Rename:
				{
					string trimmedValue;
					// Strips the value tail and then trailing digits, so rename subtypes with
					// different values reduce to one of the base names below.
					string baseItemSubtype = TrimItemSubtype(item.Subtype, out trimmedValue);
					switch (ChopValue(baseItemSubtype))
					{
						case "item_player_rename":
						case "item_alliance_rename":
						case "item_hero_rename":
							BelsaNex.ClientUnity.Activity.Panel.IPanel panel = UIController.GetUIController().mainHudPanel.playerRenamePanel;
							// The rename panel opens here as a side effect and null is returned,
							// so callers get no task for rename items.
							ActivityManager.Show(panel, true);
							return null;
						default:
							break;
					}
				}
				break;
			case ShopCategoryType.Teleports:
				// Only the random city teleport produces a task; other teleport subtypes fall
				// through to null.
				if (item.Subtype.Equals("city_teleport_random"))
				{
					return new UseRandomTeleportTask(Player.GetCurrentHome());
				}
				break;

			case ShopCategoryType.Speedup:
				return null;
			case ShopCategoryType.Misc:
				return null;

		}

		return null;
	}
}
