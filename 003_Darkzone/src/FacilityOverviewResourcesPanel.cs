/*
 * Lists one row per currency. Init clears rows left from a previous opening, then instantiates the
 * scrollingElement prefab under scrollviewTransform for Alloy, Food, Oil, Tech and Neutronium in
 * that order, and hands each row its currency.
 */
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Activity;

public class FacilityOverviewResourcesPanel : WindowPanel
{
	public RectTransform scrollviewTransform;
	public GameObject scrollingElement;
	
	/// <summary>
	/// Keeps the rows created so far so ClearStats can remove them; otherwise each Init would add
	/// five more rows.
	/// </summary>
	List<GameObject> scrollElements = new List<GameObject>();

	public void Init()
	{
		ClearStats();
		CreateComponent(CurrencyType.Alloy);
		CreateComponent(CurrencyType.Food);
		CreateComponent(CurrencyType.Oil);
		CreateComponent(CurrencyType.Tech);
		CreateComponent(CurrencyType.Neutronium);
	}
	
	void CreateComponent(CurrencyType currencyType)
	{
		//Instantiate prefab
		GameObject listElementInstance = UnityUtils.InstantiateFromPrefab(scrollingElement,scrollviewTransform);
		// The prefab must carry ComponentPanelFacilityOverviewResource; if it does not,
		// GetComponent yields null and displayPanel.Init throws.
		ComponentPanelFacilityOverviewResource displayPanel = listElementInstance.GetComponent<ComponentPanelFacilityOverviewResource>();
		
		//Add to list
		scrollElements.Add(listElementInstance);
		
		displayPanel.Init(currencyType);
	}
	
	//Clear all previous elements
	void ClearStats()
	{
		UnityUtils.ClearGameObjectList(scrollElements);
	}

	public void ClosePanelOnClick()
	{
		ActivityManager.Close(true);
	}

	public void BackPanelOnClick()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
