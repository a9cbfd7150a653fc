/*
 * Three layered payloads for alliance help requests. The base adds the request to an alliance
 * event, one subclass adds a help count, and the other adds the requesting player's UID and name
 * plus, through a second constructor, a helper's UID.
 */
using MeltaTro.Data;

public class AllianceHelpRequestEventArgs : AllianceEventArgs
{
    private AllianceHelpRequest request;

    public AllianceHelpRequestEventArgs(Alliance alliance, AllianceEventType eventType, AllianceHelpRequest request)
        : base(alliance, eventType)
    {
        this.request = request;
    }

    public AllianceHelpRequest Request { get { return this.request; } }
}

 public class AllianceSingleHelpRequestEventArgs : AllianceHelpRequestEventArgs
 {
     /// <summary>
     /// Help count passed in by the caller and stored as given, with no range check.
     /// </summary>
     private int numHelps; 

     public AllianceSingleHelpRequestEventArgs(Alliance alliance, AllianceEventType eventType, AllianceHelpRequest request, int numHelps)
        : base(alliance, eventType, request)
    {
        this.numHelps = numHelps;
    }

    public int NumHelps { get { return this.numHelps; } }
}

public class AlliancePlayerHelpRequestEventArgs : AllianceHelpRequestEventArgs
{
     private long playerUID;
     private string playerName;
     private long helpPlayerUid;

    /// <summary>
    /// Leaves helpPlayerUid at its default of 0, so HelpPlayerUid reads 0 for events built through
    /// this overload.
    /// </summary>
    public AlliancePlayerHelpRequestEventArgs(Alliance alliance, AllianceEventType eventType, AllianceHelpRequest request, long playerUID, string playerName)
        : base(alliance, eventType, request)
    {
        this.playerUID = playerUID;
        this.playerName = playerName;
    }

    /// <summary>
    /// Same as the shorter overload, but it also records the UID of the helping player.
    /// </summary>
    public AlliancePlayerHelpRequestEventArgs(Alliance alliance, AllianceEventType eventType, AllianceHelpRequest request, long playerUID, string playerName, long helpPlayerUID)
         : base(alliance, eventType, request)
    {
        this.playerUID = playerUID;
        this.playerName = playerName;
        this.helpPlayerUid = helpPlayerUID;
    }

    public long PlayerUID { get { return this.playerUID; } }
    public string PlayerName { get { return this.playerName; } }
    public long HelpPlayerUid { get { return this.helpPlayerUid; } }
}
