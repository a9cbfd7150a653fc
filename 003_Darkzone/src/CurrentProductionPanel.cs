/*
 * Shows the current player's home-city production queue for one structure. When a unit is in
 * production it shows the unit's icon, progress, time left and amount; otherwise it shows an idle
 * or capacity-reached message. UpdatePanel binds the structure and looks up its queue. OnEnable
 * redraws from that stored queue and subscribes to unit production events, and OnDisable undoes
 * both. While a unit is in production, Refresh runs once per second through InvokeRepeating, and
 * it switches the panel to idle and stops itself once the queue has no current unit. DisplayIdle
 * reads the stored structure, so UpdatePanel must run before the panel is enabled with an empty
 * queue.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class CurrentProductionPanel : MonoBehaviour
{
	public Image icon;
	public Slider progress;
	public Text productionText;
	public Text timeRemainingText;
	public Text amountQueuedText;
	
	public Button speedupButton;
	public Sprite activeButtonSprite;
	public Sprite disabledButtonSprite;
	
	/// <summary>
	/// Set by UpdatePanel and read later by OnEnable, Refresh and OnProductionEvent; a null queue
	/// is treated as idle.
	/// </summary>
	private ProductionQueue queue;
	private Structure structure;
	
	[Translate("Producing", ManualUpdate = false)]
	public const string producingLabel = "unit_production_producing";
	
	[Translate("Units Queued", ManualUpdate = false)]
	public const string unitsQueuedLabel = "unit_production_units_queued";
	[Translate("Maximum Units Built", ManualUpdate = false)]
	public const string maximumUnitsBuiltLabel = "unit_production_maximum_units_built";
	
	[Translate("Idle", ManualUpdate = false)]
	public const string idleLabel = "unit_production_idle";
	
	/// <summary>
	/// Stores the structure and its queue and draws once. It does not start the per-second refresh,
	/// which only OnEnable or a queued-unit event starts.
	/// </summary>
	public void UpdatePanel(Structure structure)
	{
		this.structure = structure;
		Player player = Player.GetCurrentPlayer();
		City city = player.GetHome();
		queue = city.GetProductionQueue(structure.ProductionQueue);
		Unit unit = null;
		if (queue != null)
		{
			unit = queue.GetCurrentUnit();
		}
		
		if (unit != null)
		{
			DisplayUnit(unit);
		}
		else
		{
			DisplayIdle();
		}
	}
	
	/// <summary>
	/// The unit argument is not used, so every unit gets the same localized label.
	/// </summary>
	private string GetActionText(Unit unit)
	{
		return LanguageContext.GetScriptLanguageEntry(producingLabel);
	}
	
	private void DisplayUnit(Unit unit)
	{
		icon.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
		icon.enabled = true;
		productionText.text = GetActionText(unit) + " <b>" + LanguageContext.GetServerLanguageEntry(unit.Name) + "</b>";
		progress.value = queue.GetCompletedProductionScalar();
		timeRemainingText.text = TimeUtils.GetTimeDurationText(queue.GetRemainingProductionTime());
		// The count shown is the current unit's Quantity, not a total across the queue.
		DisplayUnitsQueued(unit.Quantity);
	}
	
	private void DisplayIdle()
	{
		icon.sprite = null;
		icon.enabled = false;
		
		// Capacity comes from the level data at the structure's current level.
		StructureLevel levelData = (StructureLevel) structure.GetLevelAt(structure.Level);
		int maxAmountToProduce = levelData.StaticUnitCapacity;
		City city = Player.GetCurrentHome();
		
		var numUnitsInQueue = city.GetUnitCountByQueue(structure.ProductionQueue);
		// A capacity of 0 never shows the maximum message. For example, capacity 50 with 50 units
		// counted for this queue shows the red maximum text, while 49 shows Idle in white.
		if(numUnitsInQueue >= maxAmountToProduce && maxAmountToProduce > 0)
		{
			productionText.text = "<color=#EB4E1DFF>" + LanguageContext.GetScriptLanguageEntry(maximumUnitsBuiltLabel) + "</color>";
		}
		else
		{
			productionText.text = "<color=#FFFFFFFF>" + LanguageContext.GetScriptLanguageEntry(idleLabel) + "</color>";
		}

		progress.value = 0;
		DisplayUnitsQueued(0);
		timeRemainingText.text = string.Empty;
	}
	
	/// <summary>
	/// Redraws from the queue stored by the last UpdatePanel. With a null queue or no current unit
	/// it shows idle and hides the speed-up button.
	/// </summary>
	public void OnEnable()
	{
		Unit unit = null;
		if (queue != null)
		{
			unit = queue.GetCurrentUnit();
		}
		
		if (unit != null)
		{
			DisplayUnit(unit);
			StartProgressUpdate();
		}
		else
		{
			DisplayIdle();
			speedupButton.gameObject.SetActive(false);
		}
		
		// subscribe to events stream
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			// Paired with the removal in OnDisable so the handler is not registered twice across
			// enable cycles.
			playerEvents.UnitProductionEvent += OnProductionEvent;
		}
	}
	
	public void OnDisable()
	{
		StopProgressUpdate();
		// unregister
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.UnitProductionEvent -= OnProductionEvent;
		}
	}
	
	/// <summary>
	/// Reacts only to UnitQueued events, and only when they come from the same queue instance this
	/// panel shows; it compares by reference, so events from other queues are ignored.
	/// </summary>
	private void OnProductionEvent(object sender, System.EventArgs e)
	{
		ProductionQueueEventArgs args = (ProductionQueueEventArgs)e;
		if (args.eventType == ProductionEventType.UnitQueued)
		{
			ProductionQueue senderQueue = (ProductionQueue)sender;
			if(!System.Object.ReferenceEquals(queue, senderQueue))
			{
				return;
			}
			Unit unit = senderQueue.GetCurrentUnit();
			DisplayUnit(unit);
			StartProgressUpdate();
		}
	}
	
	/// <summary>
	/// Called by name through InvokeRepeating, so renaming it breaks StartProgressUpdate and
	/// StopProgressUpdate. Progress here comes from UnityUtils.UpdateProgressSlider using total and
	/// remaining time, unlike DisplayUnit, which uses the queue's completed scalar.
	/// </summary>
	public void Refresh()
	{
		if (queue == null || queue.GetCurrentUnit() == null)
		{
			DisplayIdle();
			StopProgressUpdate();
			speedupButton.gameObject.SetActive(false);
			return;
		}
		
		Unit unit = queue.GetCurrentUnit();
		
		long remaingProductionTime = queue.GetRemainingProductionTime();
		timeRemainingText.text = TimeUtils.GetTimeDurationText(remaingProductionTime);
		long totalProductionTime = queue.GetTotalProductionTime();
		float progressValue = UnityUtils.UpdateProgressSlider(totalProductionTime, remaingProductionTime);
		progress.value = progressValue;
		progress.gameObject.SetActive(true);
		
		DisplayUnitsQueued(unit.Quantity);
		speedupButton.gameObject.SetActive(true);
	}
	
	private void DisplayUnitsQueued(long value)
	{
		amountQueuedText.text = "<b>" + TextUtils.AddColorTags(value.ToString(), TextUtils.highlightedHex) + "</b> " 
			+ LanguageContext.GetScriptLanguageEntry(unitsQueuedLabel);
	}
	
	private void StartProgressUpdate()
	{
		if (!IsInvoking("Refresh"))
		{
			// The first call runs immediately and then repeats every second. The IsInvoking check
			// keeps repeated starts from stacking a second schedule.
			InvokeRepeating("Refresh", 0, 1);
		}
	}
	
	private void StopProgressUpdate()
	{
		if (IsInvoking("Refresh"))
		{
			CancelInvoke("Refresh");
		}
	}
}
