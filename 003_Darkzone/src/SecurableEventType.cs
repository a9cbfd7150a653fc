/// <summary>
/// The kinds of securable change or nuke launch in SecurableEventArgs.
/// </summary>
public enum SecurableEventType
{
	MotherShipStateChanged,
	AllianceControlUpdated,
	LaunchNuke,
	SiloCaptured,
	SecurablesReceived
}
