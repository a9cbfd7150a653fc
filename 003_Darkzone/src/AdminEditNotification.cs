/*
 * Copies the alliance name, tag, description and motd from the notification into string fields,
 * once, at construction.
 */
using BelsaNex.ClientUnity.Data;


public class AdminEditNotification : AllianceNotification
{
    public string allianceName;
    public string allianceTag;
    public string allianceDescription;
    public string allianceMotd;
    public int? allianceIcon;
    public int? allianceStatus;

    public AdminEditNotification( Notification notification ) : base( notification )
    {
        allianceName = ParseString( "name" );
        allianceTag = ParseString( "tag" );
        allianceDescription = ParseString( "description" );
        allianceMotd = ParseString( "motd" );
        // Icon and status are nullable ints filled by the AllowNull parser, so unlike the other
        // fields they can hold no value.
        allianceIcon = ParseIntAllowNull( "icon" );
        allianceStatus = ParseIntAllowNull( "status" );
    }
}
