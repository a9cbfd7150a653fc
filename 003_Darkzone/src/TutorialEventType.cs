/// <summary>
/// The kinds of tutorial event; each event args subclass passes its own kind.
/// </summary>
public enum TutorialEventType
{
	/// <summary>
	/// Used by TutorialEventPanelArgs.
	/// </summary>
	Panel,
	/// <summary>
	/// Used by TutorialEventSlotArgs.
	/// </summary>
	Slot,
	/// <summary>
	/// Used by TutorialEventClickArgs.
	/// </summary>
	Click,
	/// <summary>
	/// Used by TutorialEventRewardArgs.
	/// </summary>
	Reward
}
