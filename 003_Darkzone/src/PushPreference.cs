using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A settings row for one kind of push notification: switching its toggle sets or clears that kind
/// on the active device and saves the device's preferences.
/// </summary>
public class PushPreference : MonoBehaviour
{
	public Toggle toggle;
	public Text title;

	public PushPreferenceType pushPreferenceType;

	public void Init(PushPreferenceType pushPreferenceType, string title, bool isOn)
	{
		this.pushPreferenceType = pushPreferenceType;
		this.title.text = title;
		toggle.isOn = isOn;
		toggle.onValueChanged.AddListener(OnToggle);
	}

	private void OnToggle(bool isOn)
	{
		Device device = Player.GetCurrentPlayer().GetActiveDevice();
		// The settings panel sets the rows while push is off; only the player's own switch saves.
		if (device == null || !device.PushEnabled || isOn == device.IsPushPreferenceSet(pushPreferenceType))
		{
			return;
		}

		if (isOn)
		{
			device.SetPushPreference(pushPreferenceType);
		}
		else
		{
			device.UnsetPushPreference(pushPreferenceType);
		}
		new SetPushPreferencesTask(device.PushPreferences).Execute();
	}
}
