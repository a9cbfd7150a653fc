/*
 * Shows the player's casino chip balance and a list of chip packages taken from the shop's
 * currency category. Init must run to fill both: the first call instantiates one row per package
 * whose subtype starts with the casino chip currency key, and later calls only ask the existing
 * rows to update their state. Each row's use button re-reads the chip quantity, so the header
 * follows a purchase.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;

//Panel used to purchase Casino chips

public class CasinoBuyChipsPanel : WindowPanel
{

	public GameObject					panelPrefab;
	public Transform					ScrollView;

	public Button						backButton;
	public Button						closeButton;

	public Text							currencyValue;

	/// <summary>
	/// Stays null until the first InitList; PopulateSpeedUpPanel uses its null-ness to choose
	/// between building rows and updating them, so the rows are created once per panel instance.
	/// </summary>
	List<ScrollElementShopExpanded>		speedUpItems;

	//------Lifecycle functions
	public void Awake()
	{
		backButton.onClick.AddListener(OnBackButton);
		closeButton.onClick.AddListener(OnCloseButton);
	}
	
	public void OnBackButton()
	{
		ActivityManager.Back();
	}
	public void OnCloseButton()
	{
		ActivityManager.Close(true);
	}

	public void Init()
	{
		currencyValue.text = CostUtils.LargeValueFormat(Player.GetCurrentPlayer().CurrencySet.Quantity(CurrencyType.CasinoChips));			
		PopulateSpeedUpPanel();
	}

	void PopulateSpeedUpPanel()
	{
		if(speedUpItems == null)
		{
			InitList();
		}
		else
		{
			UpdateList();
		}
	}

	void UpdateList()
	{
		for(int i = 0; i < speedUpItems.Count; ++i)
		{
			var script			= speedUpItems[i];			//item already been initialized, stored as cashed variable
			script.UpdateState();
		}
	}

	void InitList()
	{
		speedUpItems			= new List<ScrollElementShopExpanded>();
		var shop				= GameManager.Instance.InstanceManager.Shop;
		var packages			= shop.GetItems(ShopCategoryType.Currency);
		
		for(int index = 0; index < packages.Count; ++index)
		{
			var item			= packages[index];
			//skip items that are not casino chip packages
			if(item.Subtype.StartsWith(EnumUtils.GetCurrencyKey(CurrencyType.CasinoChips)) == false)
			{
				continue;
			}
			// Rows are parented under ScrollView in shop order.
			var element			= UnityUtils.InstantiateFromPrefab(panelPrefab, ScrollView);
			var script			= element.GetComponent<ScrollElementShopExpanded>();
			script.Init(item);
			// The balance listener is added once per row, when the row is created, so repeated
			// Init calls add no more.
			script.useButton.onClick.AddListener(OnUseButton);
			speedUpItems.Add(script);
		}
	}

	void OnUseButton()
	{
		currencyValue.text = CostUtils.LargeValueFormat(Player.GetCurrentPlayer().CurrencySet.Quantity(CurrencyType.CasinoChips));	
	}

	/// <summary>
	/// Returning true tells the window system this panel takes input while shown.
	/// </summary>
	public override bool BlockInput()
	{
		return true;
	}

	public override GameObject[] GetMainHudBGOverlapObjects()
	{
		MainHUDPanel mainHudPanel			= UIController.GetUIController().mainHudPanel;
		return new GameObject[]{
			mainHudPanel.premiumCurrencyHUDPanel.gameObject,
		};
	}
}
