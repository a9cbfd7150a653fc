/*
 * Collects the results of a structure's drone mission. OnExecute sets the drone's CompleteTime to
 * server time plus the player's drone_recharge_seconds stat and clears its target mission.
 * CreateNetCommand posts the structure uid to drone_collect. OnRequestReceived bumps the
 * drone_missions_collected counter, builds a reward container from the response, fires a Collected
 * drone event and starts the drone's cooldown timer.
 */
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data.Prerequisite;
using LitJson;
using MeltaTro.Analytics;
using BelsaNex.ClientFramework.Time;

public class CollectDroneTask : BaseTask
{
    private readonly Structure structure;
    
    protected const string taskCommand = "drone_collect";

    public CollectDroneTask( Structure structure )
    {
        this.structure = structure;
	}
	
	public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null || structure == null)
		{
			return false;
		}

        return true;
    }

    protected override NetCommand CreateNetCommand()
	{
        var postData = new HttpPostParamBuilder();
        UniqueIdObject structureUidObject = structure.GetUidObject();
        // When the structure has no uid yet, UniqueIdObject.UniqueIdTag is posted in its place and
        // a UniqueIdPrerequisite tied to the structure's uid object is attached to the command.
        postData.AddParam("structure_uid", structureUidObject.HasUniqueId()
                                           ? structureUidObject.GetUniqueId().ToString()
                                           : UniqueIdObject.UniqueIdTag);

        var command = new NetCommand(CommandInterface.Structure + taskCommand, postData.ToString());
        if (!structureUidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, structureUidObject);
        }

		if(command != null)
		{
			command.RecoverableSyncError = true;
		}
		return command;
	}

	protected override bool OnExecute()
    {
		Drone drone = structure.Drone;
        if(drone != null)
        {
            Player player = Player.GetCurrentPlayer();
            Stat rechargeSeconds = player.CalculateStat("drone_recharge_seconds");
            // For example, server time 5000 with a recharge stat of 300 gives a CompleteTime of
            // 5300.
            drone.CompleteTime = TimerManager.GetServerTimeSeconds() + (long)rechargeSeconds.CalculateValue();
			drone.TargetMissionSubtype = null;
        }

		return true;
    }

	protected override void OnRequestReceived(NetCommandRequest request)
	{

		string structureSubtype = "TO BE IMPLEMENTED";
		AnalyticsEventsManager.Get().SendDroneCollect(structureSubtype);
		
		DroneMissionRewardContainer rewardContainer = null;
		
		JsonData jsonDataFull = request.JsonData;
        
		Player player = Player.GetCurrentPlayer();
		if (player != null)
		{
			player.AdjustCounter( "drone_missions_collected", 1 );
		}
		
        JsonData jsonData = jsonDataFull.Get("data");
        if(jsonData != null)
        {
            long premiumQuantity = 0;
            List<DroneMissionReward> resources = new List<DroneMissionReward>();
            
            // Each element of results must carry quantity and subtype; a missing or non-array
            // results value leaves the list empty.
            JsonData rewardArray = jsonData.Get("results");
            if ( rewardArray != null && rewardArray.IsArray )
            {
                for ( int i = 0 ; i < rewardArray.Count ; ++i )
                {
                    resources.Add( new DroneMissionReward(rewardArray[i]["quantity"].GetInt(), rewardArray[i]["subtype"].GetString()) );
                }
            }
            
            

            JsonData premiumData = jsonData.Get("premium_quantity");
            if (premiumData != null)
            {
                premiumQuantity = premiumData.GetLong();
            }

			// The container stays null unless at least one resource or a positive premium quantity
			// came back, so Collected handlers may receive null.
			if(resources.Count > 0 || premiumQuantity > 0)
            {
            	rewardContainer = new DroneMissionRewardContainer(premiumQuantity, resources);
            }
        }

        PlayerEvents.FireDroneEvent(new DroneEventArgs(DroneEventType.Collected, rewardContainer));

		// The cooldown starts after the event is fired, whether or not the response held data.
		Drone drone = structure.Drone;
		drone.Start(DroneTimerType.Cooldown);
	}
}
