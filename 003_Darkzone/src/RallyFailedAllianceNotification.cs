using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;


/// <summary>
/// A member's rally failed; error is the server's reason.
/// </summary>
public class RallyFailedAllianceNotification : RallyAllianceNotification
{
    public Error error;

    public RallyFailedAllianceNotification( Notification notification ) : base( notification )
    {
        error = (Error) ParseInt( "error" );
    }
}
