/// <summary>
/// Raised by a city SceneSelection when its selected object changes.
/// </summary>
public delegate void SelectionChanged(SceneSelection selection);
