/// <summary>
/// The stats a unit has; UnitCache compares units by each of them.
/// </summary>
public enum UnitStatType
{
	Attack,
	Defense,
	Health,
	Load,
	Power,
	Speed
}
