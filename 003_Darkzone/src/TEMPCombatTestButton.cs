/*
 * A button handler that opens the combat panel through the activity manager without giving it any
 * display data first.
 */
using UnityEngine;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Activity;

using LitJson;

using BelsaNex.ClientUnity.Net.Notifications;

public class TEMPCombatTestButton : MonoBehaviour {

	public void OnButtonPress() {

		CombatPanel combatPanel = UIController.GetUIController().mainHudPanel.combatPanel.GetComponent<CombatPanel>();
		ActivityManager.Show(combatPanel, false);

	}
}
