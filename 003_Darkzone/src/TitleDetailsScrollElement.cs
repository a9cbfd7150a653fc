/*
 * One stat row in the title details list. It writes the signed percentage modifier, then the stat
 * name, looked up in script entries when Subtype is empty and in server entries otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using MeltaTro.Data;

public class TitleDetailsScrollElement : MonoBehaviour
{

	public Text itemName;

	public void Init(Stat stat)
	{
		String dispStat = String.IsNullOrEmpty(stat.Subtype) ? LanguageContext.GetScriptLanguageEntry(stat.Name) : LanguageContext.GetServerLanguageEntry(stat.Name);
		String dispValue = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
		itemName.text = dispValue + " " + dispStat;
	}
}
