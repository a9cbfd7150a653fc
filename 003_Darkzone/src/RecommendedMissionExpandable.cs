/// <summary>
/// The recommended mission at the top of the missions window: an expandable mission entry like the
/// others in the list.
/// </summary>
public class RecommendedMissionExpandable : ComponentMissionExpanded
{
}
