/*
 * Starts a drone mission for a structure by combining a local check, a server request and an
 * immediate change to the client's own state. Validate accepts only an idle drone whose mission
 * list holds the requested subtype. CreateNetCommand posts the structure uid and mission subtype.
 * OnExecute sets the drone's target mission and end time, starts its mission timer, then reports
 * the deployment to analytics and player events.
 */
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Analytics;
using BelsaNex.ClientFramework.Time;

/// <summary>
/// Sends a structure's idle drone on one of its missions; the drone is back when the mission's
/// seconds have passed.
/// </summary>
public class StartDroneTask : BaseTask
{
    private readonly Structure structure;
    private readonly string missionSubtype;

    protected const string taskCommand = "drone_start";

    public StartDroneTask( Structure structure, string missionSubtype )
    {
        this.structure = structure;
        this.missionSubtype = missionSubtype;
    }

    /// <summary>
    /// Only an idle drone starts, and only on a mission it offers.
    /// </summary>
    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || structure == null || structure.Drone == null)
        {
            return false;
        }

        Drone drone = structure.Drone;
        // Find returns null when no mission has this subtype, so an unknown subtype fails
        // validation.
        return drone.GetState() == Drone.DroneState.Idle && drone.missions.Find(m => m.Subtype == missionSubtype) != null;
    }

    protected override NetCommand CreateNetCommand()
    {
        var postData = new HttpPostParamBuilder();
        UniqueIdObject structureUidObject = structure.GetUidObject();
        // UniqueIdTag stands in for the uid until the prerequisite assigns it.
        postData.AddParam("structure_uid", structureUidObject.HasUniqueId()
                                           ? structureUidObject.GetUniqueId().ToString()
                                           : UniqueIdObject.UniqueIdTag);
        postData.AddParam("mission_subtype", missionSubtype);

        // The request path is CommandInterface.Structure followed by "drone_start".
        var command = new NetCommand(CommandInterface.Structure + taskCommand, postData.ToString());
        // The prerequisite is attached only when the tag was posted in place of a real uid.
        if (!structureUidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, structureUidObject);
        }
        command.RecoverableSyncError = true;
        return command;
    }

    protected override bool OnExecute()
    {
        Drone drone = structure.Drone;
        drone.TargetMissionSubtype = missionSubtype;
        // End time is server seconds plus the mission length; for example, 1000 plus a 600-second
        // mission gives 1600.
        drone.CompleteTime = TimerManager.GetServerTimeSeconds() + drone.GetCurrentMission().Seconds;
        drone.Start(DroneTimerType.Mission);

        AnalyticsEventsManager.Get().SendDroneDeploy(missionSubtype);
        PlayerEvents.FireDroneEvent(new DroneEventArgs(DroneEventType.Dispatched));
        return true;
    }
}
