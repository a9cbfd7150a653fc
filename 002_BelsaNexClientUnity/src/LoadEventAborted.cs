/// <summary>
/// Raised when loading aborts, with a flag for whether the failure is critical.
/// </summary>
public delegate void LoadEventAborted(bool critical);
