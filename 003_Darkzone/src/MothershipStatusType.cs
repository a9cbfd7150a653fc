/// <summary>
/// Mothership control states: Contested 0, Secured 1, Controlled 2, None 3.
/// </summary>
public enum MothershipStatusType
{
	Contested,
	Secured,
	Controlled,
	None,
	/// <summary>
	/// NoneSecured is 0, the same as Contested, not the same as None.
	/// </summary>
	NoneSecured = Contested
}
