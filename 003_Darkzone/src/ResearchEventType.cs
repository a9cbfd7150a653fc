/// <summary>
/// The kinds of change to a research that ResearchEventArgs reports.
/// </summary>
public enum ResearchEventType
{
	ResearchCompleted,
	ResearchResumed,
	ResearchStarted,
	AddResearch,
	ResearchInstantCompleted
}
