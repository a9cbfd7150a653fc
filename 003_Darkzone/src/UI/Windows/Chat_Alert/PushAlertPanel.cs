using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Alert
{
	/// <summary>
	/// The alliance chat's alert toggle: while it is on, a message goes out as a push alert to the
	/// alliance (through the alert confirm panel). Only a rank with the "chat_alert" permission can alert.
	/// </summary>
	public class PushAlertPanel : MonoBehaviour
	{
		public const string ChatAlertPermission = "chat_alert";

		public Toggle pushToggle;

		public bool CanAlert
		{
			get
			{
				Player player = Player.GetCurrentPlayer();
				return player != null && player.HasAlliance() && player.AllianceRank != null
					&& player.AllianceRank.HasPermission(ChatAlertPermission);
			}
		}

		public bool IsToggledOn
		{
			get { return pushToggle.isOn; }
		}

		public void SetPushActive(bool active)
		{
			pushToggle.isOn = active;
		}
	}
}
