/*
 * Shows the boost panel for one march. It lists the shop's march items that fit the march stage
 * and shows the carrier, destination, intent and timing. Init stores the march and optional rally,
 * builds the item list and fills the info section. For a march that is not stopped, Init also
 * starts a one-second repeating UpdateProgress that refreshes the info or leaves the panel once
 * the stage ends. OnDisable stops that timer and may recentre the world map on the march.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarchBoostPanel : WindowPanel
{
	/// <summary>
	/// Used only for a stopped march. The first argument is a coloured, upper-cased objective word,
	/// and the second is the upper-cased operation text.
	/// </summary>
	private readonly static string objectiveFormatString = "<color=#ffab4b>{0}:</color> {1}";

	public GameObject scrollingElement;
	public Transform scrollView;
	public Text carrierLabel;
    public Text destinationLabel;
	public Text intentLabel;
	public Image icon;
	public Slider marchProgress;
	public Text timeRemainingLabel;

	public Text readyLabel;
	
	/// <summary>
	/// The boost rows built by InitList. They are kept so that a second Init can destroy them
	/// before building new ones.
	/// </summary>
	private List<ScrollElementShopDeploymentBoost> speedUpItems;
	private MeltaTro.Data.March march;
	private Rally rally;

	public void Init(MeltaTro.Data.March march, Rally rally = null)
	{
		this.march = march;
		this.rally = rally;
		PopulatePanel();
		PopulateInfoPanel();

		// A stopped march has no live stage to track, so no timer is started. The IsInvoking check
		// keeps a repeated Init from stacking a second timer.
		if (this.march.Stage != MarchStage.Stopped)
		{
			// Set timer to keep march state up to date
			if (!IsInvoking("UpdateProgress"))
			{
				InvokeRepeating("UpdateProgress", 1f, 1f);
			}
		}
	}

	private void OnDisable()
	{
		if (IsInvoking("UpdateProgress"))
		{
			this.CancelInvoke("UpdateProgress");
		}

		// Snaps the map to the march only when it is moving and no other activity remains open
		// after this panel closes.
		if (march.Stage != MarchStage.Stopped && !ActivityManager.HasActivity())
		{
			WorldMapController.Get().SnapToMarch(march);
		}
	}

    private string SetDestinationLabel()
    {
        return march.DestinationX + "," + march.DestinationY;
    }

    public void PopulateInfoPanel()
    {
        destinationLabel.text = SetDestinationLabel();

		var dropship = march.GetOwner().GetCarrier(march.CarrierId.GetUniqueId());
		var dropshipLevel = 1; // Use base 1 incase of some error. Hard coded fallback is preferred over exceptions
		if (dropship != null) 
		{
			// The carrier's level is displayed one higher than GetLevel returns. For example,
			// GetLevel 2 shows as Level 3. Without a carrier, the label falls back to Level 1 and
			// a generic dropship name.
			dropshipLevel = dropship.GetLevel() + 1;
			carrierLabel.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + dropshipLevel + " " + LanguageContext.GetServerLanguageEntry(dropship.GetName());
		}
		else 
		{
			carrierLabel.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + dropshipLevel + " " + LanguageContext.GetScriptLanguageEntry("dropship_text");
		}

		icon.sprite = ResourceManager.GetMarchIntentSpriteResource(march.Intent);
		
		string objective = LanguageContext.GetScriptLanguageEntry(TextUtils.objectiveString);
		// For example, a stopped march whose intent text is Attack shows the coloured objective
		// word, a colon, then ATTACK. A moving march, or a missing objective entry, shows just
		// ATTACK.
		if (objective != null && march.Stage == MarchStage.Stopped)
		{
			objective = objective.ToUpper();
			string operation = MarchResources.GetOperationText(march.Intent).ToUpper();
			intentLabel.text = string.Format(objectiveFormatString, objective, operation);
		}
		else 
		{
			intentLabel.text = MarchResources.GetOperationText(march.Intent).ToUpper();
		}


		if (this.march.Stage == MarchStage.Stopped)
		{
			this.marchProgress.gameObject.SetActive(false);
			readyLabel.enabled = true;

			// A stopped march shows how long the marching stage will take, and hides the progress
			// slider.
			long estimatedDuration = march.GetStageTime(MarchStage.Marching);
			timeRemainingLabel.text = TimeUtils.GetTimeDurationText(estimatedDuration);
		}
		else
		{
			this.marchProgress.gameObject.SetActive(true);
			readyLabel.enabled = false;

			long timeRemaining = march.GetStageTimeRemaining();
			timeRemainingLabel.text = TimeUtils.GetTimeDurationText(timeRemaining);

			marchProgress.value = MarchProgress();
		}
	}

	private float MarchProgress()
	{
		long stageDuration = this.march.StageCompleteTime - this.march.StageStartTime;
		long elapsedTime = TimerManager.GetServerTimeSeconds() - this.march.StageStartTime;

		// The cast to float keeps this from being integer division. For example, start 100,
		// complete 400 and now 250 give 150 / 300 = 0.5. Equal start and complete times yield
		// infinity or NaN instead of throwing.
		float percentComplete = (float)elapsedTime / stageDuration;

		return percentComplete;
	}

	public void PopulatePanel()
	{
		InitList ();
	}

	private void UpdateList()
	{
		for (int i = 0; i < this.speedUpItems.Count; i++)
		{
			ScrollElementShopDeploymentBoost speedUp = this.speedUpItems[i];
			speedUp.UpdateState();
		}
	}

	/// <summary>
	/// Destroys each row's GameObject, skipping entries that are already null, then empties the
	/// list.
	/// </summary>
	private void ClearList()
	{
		for (int i = 0; i < this.speedUpItems.Count; i++)
		{
			ScrollElementShopDeploymentBoost speedUp = this.speedUpItems[i];
			if (speedUp != null)
			{
				Destroy(speedUp.gameObject);
			}
		}

		this.speedUpItems.Clear();
	}

	private void InitList()
	{
		// In case its not init, create list
		if (this.speedUpItems == null)
		{
			this.speedUpItems = new List<ScrollElementShopDeploymentBoost>();
		}
		else
		{
			// Incase initted twice, remove
			ClearList();
		}

		// Fill list with speed up items
		Shop shop = GameManager.Instance.InstanceManager.Shop;
		List<Item> items = shop.GetItems(ShopCategoryType.MarchItems);
		// Only include the relevant boosts based on Stage
		string[] boostTypes = this.march.Stage == MarchStage.Stopped ? new string[] { "march_25_percent_capacity", "march_50_percent_capacity" } : new string[] { "march_25_percent_boost", "march_50_percent_boost" };
		for (int i = 0; i < items.Count; i++)
		{
			Item item = items[i];
			if (!item.Subtype.Equals(boostTypes[0]) && !item.Subtype.Equals(boostTypes[1]))
				continue;

			GameObject boost = UnityUtils.InstantiateFromPrefab(this.scrollingElement, this.scrollView);
			ScrollElementShopDeploymentBoost boostElement = boost.GetComponent<ScrollElementShopDeploymentBoost>();
			boostElement.Init(this.march, item, this.rally);
			this.speedUpItems.Add(boostElement);
		}
	}

	private void UpdateProgress()
	{
		// The panel leaves through ActivityManager.Back when the stage time runs out, the stage
		// completes, or the march is no longer Marching or Returning. Otherwise only the info
		// section is refreshed, and the item rows stay as InitList built them.
		if (this.march.GetStageTimeRemaining() <= 0 || this.march.IsStageComplete() || (this.march.Stage != MarchStage.Marching && this.march.Stage != MarchStage.Returning))
		{
			ActivityManager.Back();
			return;
		}

		this.PopulateInfoPanel();
	}

    public override bool BlockInput()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return false;
    }

    /// <summary>
    /// Lists the premium currency HUD panel as the only main HUD object that overlaps this window's
    /// background.
    /// </summary>
    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mhp = UIController.GetUIController().mainHudPanel;
        return new GameObject[] { mhp.premiumCurrencyHUDPanel.gameObject };
    }
}
