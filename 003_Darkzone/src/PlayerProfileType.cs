/// <summary>
/// Chooses the profile view for a player, from Ally (0) to Self (4).
/// </summary>
public enum PlayerProfileType
{
	Ally,
	Enemy,
	NeutralCanInvite,
	NeutralCannotInvite,
	Self
}
