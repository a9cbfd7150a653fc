/// <summary>
/// Stages of loading the world: not begun, under way, done.
/// </summary>
public enum WorldLoadStage
{
	Init,
	Loading,
	Loaded
}
