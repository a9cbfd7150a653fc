/// <summary>
/// Holds the player's key bindings, loaded from PlayerPrefs when first used.
/// </summary>
public class KeybindingsManager
{
	public static readonly KeybindingsManager instance = new KeybindingsManager();

	private readonly KeybindStates states = new KeybindStates();

	private KeybindingsManager()
	{
		states.Load();
	}

	public KeybindStates GetStates()
	{
		return states;
	}
}
