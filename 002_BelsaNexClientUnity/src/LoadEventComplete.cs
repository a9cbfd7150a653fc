/// <summary>
/// Raised when loading completes, carrying its result object.
/// </summary>
public delegate void LoadEventComplete(object result);
