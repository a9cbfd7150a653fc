/// <summary>
/// The states of a train; None is the default, zero value.
/// </summary>
public enum TrainState
{
	None,
	Idle,
	Arrive,
	Arriving,
	Wait,
	Depart,
	Departing
}
