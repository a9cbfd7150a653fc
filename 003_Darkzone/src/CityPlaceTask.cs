/*
 * Places the current player's home city into a realm for the first time. Validate admits the task
 * only while the player has no realm uid and has a home. CreateNetCommand posts that home's uid to
 * the city place endpoint, and OnRequestReceived applies the realm and coordinates the server
 * chose. On a non-negative realm_uid it moves the home, sets the player's realm uid and HomeRealm,
 * and fires a CityPlacedInRealm event; a negative realm_uid is only logged.
 */
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using LitJson;

public class CityPlaceTask : BaseTask
{
    public CityPlaceTask()
    {
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        // A player who already has a realm uid has been placed already, so the task is rejected.
        if( player == null || player.realmUID.HasUniqueId() == true )
        {
            return false;
        }

        City city = player.GetHome();
        if( city == null )
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        City city = Player.GetCurrentHome();
        var postData = new HttpPostParamBuilder();
        postData.AddParam( "city_uid", city.UniqueIdObject.GetUniqueId() );

        var command = new NetCommand( CommandInterface.City + "place", postData.ToString() );
        return command;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestFailed( NetCommandRequest request )
    {
        base.OnRequestFailed(request);
    }

    protected override void OnRequestReceived( NetCommandRequest request )
    {
        base.OnRequestReceived( request );

        Player player = Player.GetCurrentPlayer();
        if ( player == null )
        {
            return;
        }

        JsonData jsonData = request.JsonData.Get( "data" );
        if ( jsonData != null )
        {
            long realm_uid = jsonData.Get("realm_uid").GetLong();

            int x = jsonData.Get("x").GetInt();
            int y = jsonData.Get("y").GetInt();

            if ( realm_uid >= 0 )
            {
                City city = player.GetHome();
                city.X = x;
                city.Y = y;
                player.realmUID.SetUniqueId( realm_uid );
                // firstTime must be computed before HomeRealm is overwritten: a HomeRealm of 0
                // makes it true, and only then does HomeRealm become realm_uid.
                bool firstTime = player.HomeRealm <= 0;
                player.HomeRealm = realm_uid;
                PlayerEvents.FireCityEvent( new CityEventArgs( city, CityEventType.CityPlacedInRealm, firstTime ) );
            }
            else
            {
                LogUtils.LogError( "Failed to receive realm event" );
            }
        }
    }
}
