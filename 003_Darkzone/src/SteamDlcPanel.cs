/*
 * Lists the DLC packs and their purchase state. Enabling the panel starts a fetch task, shows a
 * spinner and subscribes to its result. The result handler hides the spinner and spawns one row
 * per configured pack id: a claimed row, or a purchasable row that carries its state. Pack ids and
 * purchase subtypes are parallel arrays matched by index. Disabling the panel destroys every
 * spawned row, so each enable builds a fresh list.
 */
using Game.Task;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;

public class SteamDlcPanel : WindowPanel
{
    /// <summary>
    /// Must keep the same length as steamDLCPurchaseSubtypeList. The spawn methods index both
    /// arrays with the same pack index.
    /// </summary>
    public static int[] steamDLCIdList = new int[] {562630, 595350}; // matches the order of the packs in the inspector and is used to get the Server subtype for the items below.
    private readonly string[] steamDLCPurchaseSubtypeList = new string[] { @"reinforcement_pack", @"recruit_pack" };

	/// <summary>
	/// The result handler here only ever assigns CanBuy, Bought or Claimed.
	/// </summary>
	public enum dlcPurchaseState
	{
		CanBuy,
		Bought,
		Claimed,
        NotApplicable,
		Waiting,
	}


	public GameObject dlcPrefab;
	public GameObject claimedDlcPrefab;
	public Transform spawnArea;
	public GameObject loadingSwirlPanel;

	/// <summary>
	/// Tracks every spawned row so that OnDisable can destroy them.
	/// </summary>
	private List<GameObject> scrollElements = new List<GameObject>();

	/// <summary>
	/// Toggles the panel: it opens a new activity when inactive and closes the current one
	/// otherwise.
	/// </summary>
	public void OnSteamDlcButtonClick()
	{
		if (!isActiveAndEnabled)
		{
			ActivityManager.NewActivity(this);
		}
		else if (isActiveAndEnabled)
		{
			ActivityManager.Close();
		}
	}

	/// <summary>
	/// A fresh fetch runs on every enable, and the spinner is shown only when Execute reports
	/// success.
	/// </summary>
	public void OnEnable() 
	{
        SteamFetchDlcTask task = new SteamFetchDlcTask();
        if(task.Execute())
        {
            EnableSpinner();
            task.SteamFetchDlcResultEvent += OnSteamFetchDlcResultEvent;
        }
        else
        {
            LogUtils.LogError("SteamFetchDlcTask failed to execute");
        }
    }

    /// <summary>
    /// Results that are not of the expected args type are logged and ignored.
    /// </summary>
    private void OnSteamFetchDlcResultEvent(object sender, System.EventArgs e)
    {
        SteamFetchDlcEventArgs args = e as SteamFetchDlcEventArgs;
        if (args == null)
        {
            LogUtils.LogWarning(@"Cant find steam dlc purchases");
            return;
        }

        DisableSpinner();

        Dictionary<int, SteamDLCData> dlcData = args.dlcData;

        // for each pack that we care about.
        //  we want to check if its owned, claimed or not available for us to buy.
        for (int packIndex = 0; packIndex < steamDLCIdList.Length; packIndex++)
        {
            int packInQuestion = steamDLCIdList[packIndex];
            dlcPurchaseState pState = dlcPurchaseState.CanBuy;
            SteamDLCData dlcDataForPack = null;

            // Ids missing from the result stay CanBuy, and ids present become Claimed or Bought.
            // For example, a result holding only the first id, unclaimed, yields a Bought row
            // followed by a CanBuy row.
            if (dlcData.ContainsKey(packInQuestion))
            {
                dlcDataForPack = dlcData[packInQuestion];
                pState = dlcDataForPack.IsClaimed() ? dlcPurchaseState.Claimed : dlcPurchaseState.Bought;
            }

            if (pState == dlcPurchaseState.Claimed)
            {
                // dlcDataForPack is non-null here, because Claimed is only set when the id was
                // found.
                GameObject claimedGo = SpawnClaimedComponent(packIndex, dlcDataForPack.GetDLCOwner());
                scrollElements.Add(claimedGo);   
            }
            else
            {
                GameObject packGo = SpawnDLCComponent(packIndex, pState);
                scrollElements.Add(packGo);                
            }

        }
    }


    /// <summary>
    /// Fills a purchasable row with the shop purchase for the pack's subtype, its DLC id and the
    /// computed state.
    /// </summary>
    GameObject SpawnDLCComponent(int steamPackIndex, dlcPurchaseState state)
    {
        // spawn the gameobject
        GameObject go = UnityUtils.InstantiateFromPrefab(dlcPrefab, spawnArea);

        // Handle the element populating
        ShopPurchaseSteamDlcComponent dlcRow = go.GetComponent<ShopPurchaseSteamDlcComponent>();

        // Server subtype used to fetch the purchase object
        string purchaseSubtype = steamDLCPurchaseSubtypeList[steamPackIndex];
        MeltaTro.Data.Purchase purchase = GameManager.Instance.InstanceManager.Shop.GetPurchase(purchaseSubtype);

        // DLC_ID used to query steam life for price.
        int dlcId = steamDLCIdList[steamPackIndex];
        
        dlcRow.Init(purchase, dlcId, state);

        return go;
    }

    /// <summary>
    /// The claimed row gets the subtype, the matching shop purchase and the owner string from the
    /// DLC data.
    /// </summary>
    private GameObject SpawnClaimedComponent(int steamPackIndex, string currentPlayerString)
    {
        // spawn the gameobject
        GameObject go = UnityUtils.InstantiateFromPrefab(claimedDlcPrefab, spawnArea);

        // Handle the element populating
        ComponentPanelDLCClaimed claimedRow = go.GetComponent<ComponentPanelDLCClaimed>();

        // Server subtype used to fetch the purchase object
        string purchaseSubtype = steamDLCPurchaseSubtypeList[steamPackIndex];
        MeltaTro.Data.Purchase purchase = GameManager.Instance.InstanceManager.Shop.GetPurchase(purchaseSubtype);
        claimedRow.InitClaimedPanel(purchaseSubtype, purchase, currentPlayerString);

        return go;
    }

    /// <summary>
    /// Clearing here keeps the next enable, which fetches and spawns again, from leaving duplicate
    /// rows.
    /// </summary>
    public void OnDisable()
	{
		ClearScrollElements();
	}
	
	#region loadingspinner

	/// <summary>
	/// The null checks let the panel work without a spinner assigned.
	/// </summary>
	void EnableSpinner()
	{
		if (loadingSwirlPanel != null)
		{
			loadingSwirlPanel.SetActive(true);
		}
	}
	
	void DisableSpinner()
	{
		if (loadingSwirlPanel != null)
		{
			loadingSwirlPanel.SetActive(false);
		}
	}
	#endregion
	
	#region utils
	/// <summary>
	/// Destroys each row's GameObject, then empties the list so no destroyed entries remain.
	/// </summary>
	void ClearScrollElements()
	{
		for (int i = 0; i < scrollElements.Count; i++)
		{
			Destroy(scrollElements[i].gameObject);
		}
		
		scrollElements.Clear();
	}
	#endregion

    public override bool BlockInput()
    {
        return true;
    }
}
