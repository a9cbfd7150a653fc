/*
 * Fills one row of a stat table with a name, the current-level value in the highlighted colour,
 * and the next-level value. InitAttribute and InitStat format their input and pass it to SetStats,
 * and InitEmpty blanks the row. The next value stays empty when crafting or when no next-level
 * entry is given.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using MeltaTro.Data;
using MeltaTro.Scene;
using Attribute = MeltaTro.Data.Attribute;

public class ComponentGearStat : MonoBehaviour
{
	// ui components
	public Text statName;
	public Text statCurrentLvValue;
	public Text statNextLvValue;

	public void SetStats(string name, string currentValueString, string nextValueString)
	{
		statName.text = name;
		statCurrentLvValue.text = currentValueString;
		statCurrentLvValue.color = TextUtils.highlightedColor;
		statNextLvValue.text = nextValueString;
	}

	public void InitAttribute(Item gearItem, Attribute attribute, Attribute nextAttribute, bool isCrafting)
	{
		string statName, currentValue;
		string nextValue = string.Empty;

		statName = GameScene.GetAttributeNames(EnumUtils.GetAttributeNameType(attribute.Subtype));
		// Attributes always show as "+" followed by the shortened value.
		currentValue = "+" + TextUtils.DisplayShortenedValue(attribute.Value);

		if (!isCrafting && nextAttribute != null)
		{
			nextValue = "+" + TextUtils.DisplayShortenedValue(nextAttribute.Value);
		}

		SetStats(statName, currentValue, nextValue);
	}

	public void InitStat(Item gearItem, Stat stat, Stat nextStat, bool isCrafting)
	{
		string statName, currentValue;
		string nextValue = string.Empty;

		// Stats with the "dummy" subtype take their name from the script language table. All other
		// stats take it from the server table.
		statName = (stat.Subtype == "dummy") ? LanguageContext.GetScriptLanguageEntry(stat.GetName()) : LanguageContext.GetServerLanguageEntry(stat.GetName());

		// A nonzero Modifier is shown as a percentage through CostUtils. Otherwise Value is cast
		// to long and shortened. The next-level value follows the same rule.
		if (stat.Modifier != 0)
		{
			currentValue = CostUtils.DisplayModifierAsPositiveDecimalPercentage(stat.Modifier);
		}
		else
		{
			currentValue = TextUtils.DisplayShortenedValue((long)stat.Value).ToString();
		}

		if (!isCrafting && nextStat != null)
		{
			if (nextStat.Modifier != 0)
			{
				nextValue = CostUtils.DisplayModifierAsPositiveDecimalPercentage(nextStat.Modifier);
			}
			else
			{
				nextValue = TextUtils.DisplayShortenedValue((long)nextStat.Value).ToString();
			}
		}

		SetStats(statName, currentValue, nextValue);
	}

	public void InitEmpty()
	{
		statName.text = string.Empty;
		statCurrentLvValue.text = string.Empty;
		statNextLvValue.text = string.Empty;
	}
}
