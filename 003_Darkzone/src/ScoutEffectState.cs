/// <summary>
/// The two states of the scout effect: idle or scouting.
/// </summary>
public enum ScoutEffectState
{
	Idle,
	Scouting
}
