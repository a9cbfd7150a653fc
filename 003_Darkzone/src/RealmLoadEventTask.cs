/*
 * Fetches the realm data behind one realm event and hands it to listeners. An event is identified
 * by a location, a city, or a player and march pair, and negative ids mean absent. One priority
 * order picks both the request parameter in CreateNetCommand and the mold used to parse the reply
 * in OnRequestReceived. The parsed data, the caller's earlier data and a result kind are then
 * raised through OnEventDataReceived via the message queue.
 */
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Net;
using static BelsaNex.ClientFramework.Net.Common.JsonPath;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Threading.Messaging;
using LitJson;
using System;

public class RealmLoadEventArgs : EventArgs
{
    /// <summary>
    /// The caller's data from before the reload, passed through unchanged so handlers can compare
    /// it with data.
    /// </summary>
    public readonly GameData oldData;
    public readonly GameData data;
    public readonly RealmLoadResult result;

    public RealmLoadEventArgs(RealmLoadResult result, GameData oldData, GameData data)
    {
        this.result = result;
        this.oldData = oldData;
        this.data = data;
    }
}

public class RealmLoadEventTask : BaseTask
{
    /// <summary>
    /// Raised through MessageQueue.Invoke instead of being called directly, with this task as
    /// sender and RealmLoadEventArgs as arguments.
    /// </summary>
    public event EventHandler OnEventDataReceived;

    readonly long realmUid;
    readonly long locationUid;
    readonly long cityUid;
    readonly long playerUid;
    readonly long marchId;
    readonly GameData oldData;

    /// <summary>
    /// The ids come from the event; oldData is only stored and returned in the event arguments.
    /// </summary>
    public RealmLoadEventTask(long realmUid, NetworkRealmEvent realmEvent, GameData oldData)
        : this(realmUid, realmEvent.locationUid, realmEvent.cityUid, realmEvent.playerUid, realmEvent.marchId)
    {
        this.oldData = oldData;
    }

    RealmLoadEventTask(long realmUid, long locationUid, long cityUid, long playerUid, long marchId)
    {
        this.realmUid = realmUid;
        this.locationUid = locationUid;
        this.cityUid = cityUid;
        this.playerUid = playerUid;
        this.marchId = marchId;
    }
    
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        if (realmUid < 0)
        {
            return false;
        }

        // At least one id must be non-negative.
        if (locationUid < 0 && cityUid < 0 && playerUid < 0 && marchId < 0)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder nvc = new HttpPostParamBuilder();

        nvc.AddParam("realm_uid", realmUid);

        // Only one target is sent. A location wins over a city, and a city wins over the player
        // and march pair, which needs both values.
        if (locationUid >= 0)
        {
            nvc.AddParam("location_uid", locationUid);
        }
        else if (cityUid >= 0)
        {
            nvc.AddParam("city_uid", cityUid);
        }
        else if (playerUid >= 0 && marchId >= 0)
        {
            nvc.AddParam("player_uid", playerUid);
            nvc.AddParam("march_id", marchId);
        }

        return new NetCommand(CommandInterface.Realm + "event", nvc.ToString());
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        JsonData jsonData = ResultPath.Get(request.JsonData);
        
        GameData newData = null;
        RealmLoadResult result = RealmLoadResult.None;
        // The branch order matches CreateNetCommand, so the reply is parsed with the mold for the
        // target that was requested. City and march replies are both merged as player data.
        if(locationUid >= 0)
        {
            newData = (Location)MoldManager.Get().MergeWithMold<LocationMold>(jsonData);
            result = RealmLoadResult.Location;
        }
        else if(cityUid >= 0)
        {
            newData = (Player)MoldManager.Get().MergeWithMold<PlayerMold>(jsonData);
            result = RealmLoadResult.City;
        }
        else if (playerUid >= 0 && marchId >= 0)
        {
            newData = (Player)MoldManager.Get().MergeWithMold<PlayerMold>(jsonData);
            result = RealmLoadResult.March;
        }
        else{
            // Reached, for example, when playerUid is 5 and marchId is -1. The event is still
            // raised, with RealmLoadResult.None and null data.
            LogUtils.LogWarning("Load event error, no data included.");
        }

        MessageQueue.Invoke(OnEventDataReceived, this, new RealmLoadEventArgs(result, oldData, newData));
    }
}
