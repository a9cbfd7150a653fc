/// <summary>
/// Names the eight overview panels, with lowercase member names, from combat (0) to world (7).
/// </summary>
public enum OverviewPanelType
{
	combat,
	hero,
	drone,
	efficiency,
	productionSpeed,
	knowledge,
	deployment,
	world
}
