/// <summary>
/// Raised by a WorldMapSelection when its tile or march selection changes.
/// </summary>
public delegate void WorldMapSelectionChanged(WorldMapSelection selection);
