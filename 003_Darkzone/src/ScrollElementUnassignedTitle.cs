/*
 * Fills one scroll-list row for a title with its localized name, a tone (color and icon) set by
 * the sign of the first stat's modifier, and a multi-line list of its stat modifiers. Init sets
 * the header and then calls InitBuffs, which converts each StatMold to a Stat, merges them through
 * BuffUtils.ConcatenateStats and joins the results into one text block.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementUnassignedTitle : MonoBehaviour
{
	public Text titleName;
	public Text dividerLabel;
	public Text buffList;
	public Image titleIcon;

	public void Init(TitleMold titleMold)
	{
		if (titleMold == null) return;

		// Only the first stat decides the tone, so the stats list must hold at least one entry; a
		// modifier of exactly zero counts as positive.
		bool isPositiveTitle = (!(titleMold.stats[0].modifier < 0));

		titleName.text = LanguageContext.GetServerLanguageEntry(titleMold.name);
		titleName.color = isPositiveTitle ? TextUtils.friendlyColor : TextUtils.enemyColor;

		// The divider reuses the name color, so both always share the same tone.
		dividerLabel.color = titleName.color;
		titleIcon.sprite = isPositiveTitle ? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");

		InitBuffs(titleMold);
	}

	private void InitBuffs(TitleMold titleMold)
	{
		List<Stat> normalizedStats = new List<Stat>();
		foreach (StatMold statItem in titleMold.stats)
		{
			normalizedStats.Add((Stat)statItem);
		}

		// Stats are merged before display, so the row can show fewer lines than the title has stat
		// entries.
		normalizedStats = BuffUtils.ConcatenateStats(normalizedStats);
		string statsToView = string.Empty;
		foreach (Stat statItem in normalizedStats)
		{
			var addition = CostUtils.DisplayModifierAsSignedPercentage(statItem.Modifier);
			// Stats with Subtype "dummy" are looked up in the script language table; all others
			// use the server table.
			string stat = statItem.Subtype.Equals("dummy") ? LanguageContext.GetScriptLanguageEntry(statItem.Name) : LanguageContext.GetServerLanguageEntry(statItem.Name);
			// The first line gets no leading newline, so two stats yield exactly two lines joined
			// by one newline.
			if (string.IsNullOrEmpty(statsToView))
			{
				statsToView = addition + " " + stat;
			}
			else
			{
				statsToView = statsToView + "\n" + addition + " " + stat;
			}
		}

		buffList.text = statsToView;
	}
}
