/// <summary>
/// Names the six kinds of objective, from Structure (0) to Key (5).
/// </summary>
public enum ObjectiveType
{
	Structure,
	Research,
	Troops,
	Defenses,
	Hero,
	Key
}
