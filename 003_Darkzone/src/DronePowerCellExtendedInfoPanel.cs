/*
 * Shows power-cell stats as durations: a missing stat shows a dash, and otherwise the value is
 * truncated, negated and formatted.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;

public class DronePowerCellExtendedInfoPanel : ResearchExtendedInfoPanel
{ 
    protected override string GetTextFromStat(StatMold statMold)
    {
        if (statMold == null)
        {
            return "-";
        }

        // The cast happens before the negation, so -90.5 truncates to -90 and is shown as 90.
        return TimeUtils.GetTimeDurationText((long)statMold.value * -1);
    }
}
