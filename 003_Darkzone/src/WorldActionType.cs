/// <summary>
/// The actions offered for a selection on the world map.
/// </summary>
public enum WorldActionType
{
	NukeLaunch,
	ViewCity,
	Harvest,
	Attack,
	Rally,
	RallyJoin,
	Trade,
	Teleport,
	Build,
	Transfer,
	Reinforce,
	Secure,
	Capture,
	Scout,
	Outpost,
	ViewAlien,
	Bookmark,
	Boost,
	FreeRecall,
	Recall,
	Info,
	Relocate,
	SiloInfo,
	Redeploy,
	Rename,
	Mothership
}
