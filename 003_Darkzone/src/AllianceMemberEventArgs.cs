/*
 * Alliance event payload that adds one Player, the member the event concerns, set once and exposed
 * read-only.
 */
using MeltaTro.Data;

 public class AllianceMemberEventArgs : AllianceEventArgs
 {
     private Player member;

     public AllianceMemberEventArgs(Alliance alliance, AllianceEventType eventType, Player member)
        : base(alliance, eventType)
    {
        this.member = member;
    }
    
    public Player Member { get { return this.member; } }
}
