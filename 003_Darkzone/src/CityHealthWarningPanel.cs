/*
 * Shows a warning over the headquarters while the current home's health is below the city critical
 * percentage, and hides it otherwise. Start subscribes to city events and to processed march
 * notifications, then runs a first check. City events for the home, and attack notifications not
 * aimed at an outpost, run the same check; attack notifications supply the health they report.
 * Showing and hiding also drive the construction canvas from the world UI controller through
 * animator triggers. When the tracked structure is upgrading, the warning fades in instead of
 * appearing plainly. The structure and slot are supplied through Init or SetStructure.
 */
using MeltaTro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Net.Notifications;

public class CityHealthWarningPanel : MonoBehaviour
{

	public Text buildingNameText;
	public Text cityHealthText;
	public Animator animator;
	
	private Structure structure;
	private SlotInstance slot;

	[Translate("Facility Health {0}%!")]
	public const string criticalHealthWorld = "attack_report_critical_health_world";

	private void Start()
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			PlayerEvents events = session.GetPlayerEvents();
			events.CityEvent += OnCityEvent;

			INotificationProcessor notifyProcessor = session.netProcessor.GetNotificationProcessor("march");
			notifyProcessor.OnNotificationProcessed += OnMarchNotificationEvent;

		}

		UpdatePanel();

		buildingNameText.text = MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold(
			EnumUtils.GetStructureSubtype(StructureType.Headquarters));
	}

	private void OnCityEvent(object sender, EventArgs e)
	{
		City city = Player.GetCurrentHome();
		if (city == null)
		{
			return;
		}

		CityEventArgs args = (CityEventArgs) e;
		City affecter = args.City;

		// Only the home itself counts: the same unique id as the current home, and not an outpost.
		bool isHome = affecter.UniqueIdObject.GetUniqueId() == city.UniqueIdObject.GetUniqueId() && !affecter.IsOutpost();
		if (isHome)
		{
			UpdatePanel();
		}
	}

	private void OnMarchNotificationEvent(object sender, EventArgs e)
	{
		NetworkNotificationEvent netEvent = e as NetworkNotificationEvent;
		MarchNotification baseNote = netEvent.BaseNotification as MarchNotification;
		// Only march notifications whose source is Attacked go further; any other notification
		// returns here.
		if (baseNote == null || baseNote.source != NotificationSource.Attacked)
		{
			return;
		}
		AttackedNotification attackNote = (AttackedNotification) baseNote;

		// Attacks reported against the outpost city subtype are ignored, so outpost damage never
		// changes this panel.
		if (attackNote.citySubtype != null && attackNote.citySubtype.Equals(City.OutpostSubtype))
		{
			return;
		}
		UpdatePanel(attackNote);
	}

	// if passed in notification has life remaining, then use it
	private void UpdatePanel(CombatMarchNotification notification = null)
	{
		long cityHealth = 0;
		City city = Player.GetCurrentHome();
		if (notification != null)
		{
			// The notification's remaining life is used first; when it carries none, the city's
			// stored health is used instead.
			cityHealth = notification.cityLifeRemaining != null ? (long) notification.cityLifeRemaining : city.Health;
			// do not update if it is the end of a battle
			if (cityHealth == 0)
			{
				return;
			}
		}
		else
		{
			cityHealth = city.Health;
		}

		// Example: health 1500 of a maximum 10000 gives 15 percent. The float cast prevents
		// integer division, which would give 0.
		float cityHealthPercent = (cityHealth / (float) city.MaxHealth) * 100;		

		WorldUIController worldUIController = UIController.GetUIController().worldUIController;
		if (cityHealthPercent < City.CityCriticalHealthPercent)
		{
			cityHealthText.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(criticalHealthWorld), cityHealthPercent);
			// The show branch runs only while the panel is inactive, so a warning already on
			// screen just gets its text refreshed.
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);

				if (structure != null && structure.IsUpgrading())
				{
					FadeUI(worldUIController.GetConstructionCanvas());
				}
				else
				{
					ShowUI(worldUIController.GetConstructionCanvas());
				}
			}
		}
		else
		{
			// The panel is hidden only if it is showing, which avoids calling RemoveUI again on
			// every healthy update.
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
				RemoveUI(worldUIController.GetConstructionCanvas());
			}
		}

	}

	public void Init(SlotInstance slot)
	{
		City city = Player.GetCurrentHome();
		structure = city.GetStructureBySlot(slot);
		buildingNameText.text = LanguageContext.GetServerLanguageEntry(structure.Name);
	}
	public bool IsInProgressStructure(Structure structure)
	{
		return structure == this.structure;
	}
	public bool HasStructure()
	{
		return structure != null;
	}
	/// <summary>
	/// A null argument is logged and the previous structure is kept; a structure that has no slot
	/// is still stored, with a null slot.
	/// </summary>
	public void SetStructure(Structure structure)
	{
		if (structure == null)
		{
			LogUtils.LogError("Structure should not be null.");
			return;
		}
		this.structure = structure;

		SlotController slotController = SlotController.GetSlotController();
		this.slot = slotController.Get(structure);
		if (this.slot == null)
		{
			LogUtils.LogError("structure was not null, but structure slot was null.");
		}
	}
	public SlotInstance GetSlot()
	{
		return slot;
	}
	public Structure GetStructure()
	{
		return structure;
	}

	public void ShowUI(BuildingProgressPanel constructionCanvas)
	{
		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}
		animator.SetTrigger("NoAnim");
		// The construction canvas is reset to NoAnim only when it is visible and the tracked
		// structure is upgrading.
		if (constructionCanvas.gameObject.activeSelf && structure != null && structure.IsUpgrading()) constructionCanvas.animator.SetTrigger("NoAnim");
	}

	public void RemoveUI(BuildingProgressPanel constructionCanvas)
	{
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
		if (constructionCanvas.gameObject.activeSelf && structure != null && structure.IsUpgrading()) constructionCanvas.animator.SetTrigger("NoAnim");
	}

	public void FadeUI(BuildingProgressPanel constructionCanvas)
	{
		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}

		// Each Fade trigger fires only from its animator's NoAnim state, so a second call while a
		// fade is running does not trigger it again.
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("City Critical Health Warning NoAnim")) animator.SetTrigger("Fade");
		Animator buildingCanvasAnimator = constructionCanvas.animator;
		if (buildingCanvasAnimator.GetCurrentAnimatorStateInfo(0).IsName("Construction Canvas NoAnim")) buildingCanvasAnimator.SetTrigger("Fade");
	}
}
