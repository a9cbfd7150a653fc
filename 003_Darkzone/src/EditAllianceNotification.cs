/*
 * Reads which alliance setting changed and its new value, kept as a string.
 */
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public class EditAllianceNotification : AllianceNotification
{
    public MeltaTro.Data.AllianceSetting allianceSetting;
    public string value;

    public EditAllianceNotification( Notification notification ) : base( notification )
    {
        // The stored number is parsed as long, narrowed to int, then cast to the enum; an unknown
        // number still casts, to an unnamed enum value.
        allianceSetting = (MeltaTro.Data.AllianceSetting) (int) ParseLong( "alliance_setting" );
        value = ParseString( "value" );
    }
}
