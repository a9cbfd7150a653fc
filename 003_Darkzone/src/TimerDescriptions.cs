using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;

/// <summary>
/// Names the action of a running timer and its target through the description of its kind: the
/// upgrades (construction, upgrade, research) and the troops (training, healing). Other timers have
/// none, so their name and description are null.
/// </summary>
public class TimerDescriptions
{
	private readonly Dictionary<TimerType, ITimerDescription> descriptionMap = new Dictionary<TimerType, ITimerDescription>();

	public TimerDescriptions()
	{
		ITimerDescription upgrade = new UpgradeTimerDescription();
		descriptionMap.Add(TimerType.Construction, upgrade);
		descriptionMap.Add(TimerType.Build, upgrade);
		descriptionMap.Add(TimerType.Upgrade, upgrade);
		descriptionMap.Add(TimerType.Research, upgrade);

		ITimerDescription troop = new TroopTimerDescription();
		descriptionMap.Add(TimerType.Healing, troop);
		descriptionMap.Add(TimerType.TrainingTroops, troop);
		descriptionMap.Add(TimerType.TrainingVehicle, troop);
		descriptionMap.Add(TimerType.TrainingDefences, troop);
	}

	public ITimerDescription GetTimerDescriptionHelper(GameTimer timer)
	{
		ITimerDescription description;
		descriptionMap.TryGetValue(timer.GetTimerType(), out description);
		return description;
	}

	public string GetTimerName(GameTimer timer)
	{
		ITimerDescription description = GetTimerDescriptionHelper(timer);
		return description != null ? description.GetTimerActionName(timer) : null;
	}

	public string GetTimerDescription(GameTimer timer)
	{
		ITimerDescription description = GetTimerDescriptionHelper(timer);
		return description != null ? description.GetTimerActionDescription(timer) : null;
	}
}
