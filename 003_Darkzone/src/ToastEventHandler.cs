using UnityEngine;
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;
using LibJsonSchema;
using LitJson;
using BelsaNex.ClientUnity.Data;
using MeltaTro.UI;

// This class we will use to send toast events to any toast panel such as gatherreward.
// For communication between the HandleEvents.cs file in ClientFramework and the panels
// we need to have this bridge point for communication.
public class ToastEventHandler : MonoBehaviour {

	/// <summary>
	/// Prefabs for toasts triggered by march rewards.
	/// </summary>
	public GameObject gatherRewardToastPrefab;
	public GameObject outpostDestructionRewardToastPrefab;

	// We hold these two instances because we want them to stack. If we create and destroy each instance,
	// then they won't be shown in a stack and we won't see the next event.
	// We need to now have each one build its own queue of events. But to ensure this works we need ot have one active object at any time
	// just so we are sure they all show up stacked one after another.
	private GameObject gatherRewardToast;
	private GameObject outpostDestructionRewardToast;

	// Use this for initialization
	private void Start () {
		PlayerEvents events = PlayerEvents.Get();
		if(events != null) {
			events.MarchRewardEvent += OnMarchNotificationEvent;
		}
	}

	// Here we will look at the type of event, and do the proper thing, since the events listened to will have many
	// different concerns.
	private void OnMarchNotificationEvent(object sender, EventArgs e) {
		MarchRewardEventArgs eventData = e as MarchRewardEventArgs;
		// A non-march event makes eventData null, and the switch then throws.
		switch (eventData.EventType) {
		case MarchRewardEventType.GatherReward:
			// Here we should create the prefab if we don't already have it instantiated, and activate the proper toast.
				if (gatherRewardToast == null) {
					gatherRewardToast = GameObject.Instantiate (gatherRewardToastPrefab);
				}
	
				GatherRewardFoundToastPanel gatherRewardPanel = gatherRewardToast.GetComponent<GatherRewardFoundToastPanel> ();
				gatherRewardPanel.Init (eventData.Reward, eventData.IsHeroReward);
				ToastAreaPanel.BeginDisplay (gatherRewardPanel);// Here we must define the queue type to add this toast to.
			break;
		case MarchRewardEventType.DestructionReward:
				if (outpostDestructionRewardToast == null) {
					outpostDestructionRewardToast = GameObject.Instantiate (outpostDestructionRewardToastPrefab);
				}
				
				OutpostDestructionRewardFoundToastPanel destructionRewardPanel = outpostDestructionRewardToast.GetComponent<OutpostDestructionRewardFoundToastPanel> ();
				destructionRewardPanel.Init (eventData.Reward);
				// Each reward queues the same panel again, so the area shows it once per reward.
				ToastAreaPanel.BeginDisplay (destructionRewardPanel);// Here we must define the queue type to add this toast to.
			break;

		}
	}
}
