/*
 * Toggles a border on a drone world panel according to the state of its structure's drone. Awake
 * gives the icon and background one shared copy of the icon material. While the panel is enabled,
 * it listens for drone events and sets the border from each event type. On enable it also sets the
 * border from the drone's current state, but only if SetStructure has already supplied a
 * structure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class DroneWorldPanel : MonoBehaviour
{

    public GameObject border;

	private Structure thisStructure;
	private SlotInstance slot;

    public Image icon;
    public Image bgIcon;

    public bool HasStructure()
    {
        return thisStructure != null;
    }

    public void SetStructure(Structure structure)
		{
			// A null argument is logged and the previous structure is kept; a structure that has
			// no slot is still stored, with a null slot.
			if (structure == null)
			{
				LogUtils.LogError("Structure should not be null.");
				return;
			}
			this.thisStructure = structure;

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
			return thisStructure;
		}

    public void Awake()
    {
        // Because the material is copied, later changes to it affect only this panel's two images
        // and not other users of the source material.
        Material mat = Instantiate(icon.material);
        icon.material = mat;
        bgIcon.material = mat;
    }

		public void OnEnable()
		{
			PlayerEvents events = PlayerEvents.Get();
			if (events != null)
			{
                events.DroneEvent += OnDroneEvent;
			}
            InitUI();
		}

		public void OnDisable()
		{
			PlayerEvents events = PlayerEvents.Get();
			if (events != null)
			{
                events.DroneEvent -= OnDroneEvent;
			}
		}

		private void OnDroneEvent(object sender,EventArgs e)
		{
            DroneEventArgs args = e as DroneEventArgs;
            // None and Collected hide the border, and Available and Returned show it; any other
            // event type leaves the border as it is.
            if (args.eventType == DroneEventType.None || args.eventType == DroneEventType.Collected)
            {
                border.SetActive(false);
            }
            else if (args.eventType == DroneEventType.Available || args.eventType == DroneEventType.Returned) 
            {
                border.SetActive(true);
            }
		}

    private void InitUI()
    {
        if (!HasStructure())
        {
            return;
        }

        Drone drone = thisStructure.Drone;
        // On enable, an Idle or Waiting drone shows the border and every other state hides it.
        if (drone.GetState() == Drone.DroneState.Idle || drone.GetState() == Drone.DroneState.Waiting)
        {
            border.SetActive(true);
        }
        else
        {
            border.SetActive(false);
        }
    }
}
