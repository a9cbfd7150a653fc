using UnityEngine.UI;

/// <summary>
/// Scout report entry: the march's start, destination and intent, the scout research level, and the
/// button that opens the full report.
/// </summary>
public class ComponentPanelScoutingNotification : ComponentPanelBasicButtonNotification
{
    public Text marchStart;
    public Text marchDestination;
    public Text marchIntent;
    public Text scoutResearchLevel;
}
