public enum HudStateType
{
	ConstructionState
}
