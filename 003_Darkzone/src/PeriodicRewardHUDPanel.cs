using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

/// <summary>
/// The HUD's incoming UFO: the periodic reward, and the title of its push notification.
/// </summary>
public class PeriodicRewardHUDPanel : MonoBehaviour
{
	[Translate("Periodic Reward Ready")]
	public const string pushTitle = "push_period_reward_ready";
}
