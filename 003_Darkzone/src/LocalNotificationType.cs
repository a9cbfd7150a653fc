/// <summary>
/// Names the five kinds of notification that are scheduled on the device, with values 0 to 4.
/// </summary>
public enum LocalNotificationType
{
	EventStarting,
	DailyMissionCompleting,
	AllianceMissionCompleting,
	PeriodRewardReady,
	InactivityNotification
}
