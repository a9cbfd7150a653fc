/*
 * Shows a title's localized name, description and merged stats in a window. HandleContents merges
 * the stats with BuffUtils.ConcatenateStats, creates one row per stat under contentsList, then
 * sizes the list to the row count.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class TitleDetailsPanel : WindowPanel
{
	public GameObject contentsList;

	public GameObject statComponent;
	public GameObject bundleContents;

	private List<GameObject> scrollElements = new List<GameObject>();

	public Text itemName;
	public Text itemDescription;


	public void HandleContents(Title title)
	{
		this.itemName.text = LanguageContext.GetServerLanguageEntry(title.Name);
		this.itemDescription.text = GameScene.GetTitleDescription(EnumUtils.GetTitleType(title.Subtype));

		List<Stat> statsList = title.stats;
		statsList = BuffUtils.ConcatenateStats(statsList);

		PopulateStatsList(statsList);
		AdjustHeight(statsList.Count);
	}

	private void AdjustHeight(int statsCount)
	{
		// Makes sure the list's parent container is visible before its height is set.
		this.contentsList.transform.parent.gameObject.SetActive(true);

		// Each row takes 65 units, up to five rows, and larger lists are capped at 325. So 3 stats
		// give 195, 8 give 325, and 0 gives 0.
		float height = 325;
		if (statsCount <= 5)
		{
			height = statsCount * 65;
		}
		this.bundleContents.GetComponent<LayoutElement>().minHeight = height;
	}

	private void PopulateStatsList(List<Stat> statsList)
	{
		foreach (Stat stat in statsList)
		{
			GameObject go = UnityUtils.Instantiate2D(this.statComponent, this.contentsList, new Vector3(1f, 1f, 1f));

			go.GetComponent<TitleDetailsScrollElement>().Init(stat);
			
			this.scrollElements.Add(go);
		}
	}

	public void OnCloseButtonClick()
	{
		// Back rather than Close, so the window returns to the previous activity.
		ActivityManager.Back();
	}

	#region WindowPanel Overrides
	public override bool BlockInput()
	{
		return true;
	}
	#endregion
}
