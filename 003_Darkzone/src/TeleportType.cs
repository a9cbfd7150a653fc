/// <summary>
/// The two teleport directions, in and out.
/// </summary>
public enum TeleportType
{
	TeleportIn,
	TeleportOut
}
