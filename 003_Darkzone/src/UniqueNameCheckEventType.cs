/// <summary>
/// The name a uniqueness check covers: an alliance's name or tag, or a player's name.
/// </summary>
public enum UniqueNameCheckEventType
{
	AllianceName,
	AllianceTag,
	PlayerName
}
