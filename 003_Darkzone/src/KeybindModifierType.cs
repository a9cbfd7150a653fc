/// <summary>
/// Names the six keyboard modifier keys, with values 0 to 5.
/// </summary>
public enum KeybindModifierType
{
	Control,
	Shift,
	Alt,
	AltGr,
	Command,
	Apple,
	/// <summary>
	/// MAX_SIZE and COUNT both equal 6, the number of real modifiers. This makes them usable as an
	/// array length, but they are not modifiers themselves.
	/// </summary>
	MAX_SIZE,
	COUNT = MAX_SIZE
}
