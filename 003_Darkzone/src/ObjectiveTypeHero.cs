/// <summary>
/// Hero objectives have one subtype, LevelUp. Its value is 0, so it is also the default.
/// </summary>
public enum ObjectiveTypeHero
{
	LevelUp
}
