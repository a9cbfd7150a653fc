/*
 * Adds the new_rank string to the target uid and name that the base class already parses.
 */
using BelsaNex.ClientUnity.Data;


public class AllianceRankNotification : AllianceTargetNotification
{
    public string newRank;

    public AllianceRankNotification( Notification notification ) : base( notification )
    {
        newRank = ParseString( "new_rank" );
    }
}
