/*
 * Sets the alliance's message of the day, with a flag asking for it to be pushed, and mirrors the
 * change locally. Validate needs an alliance, the "edit" permission and a text that
 * Alliance.IsValidMotd accepts. OnExecute writes the text and the server time onto the cached
 * alliance and fires MotdChanged. CreateNetCommand posts the same text to "edit_text" under the
 * Motd setting.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceEditMotdTask : BaseTask {
    
    private readonly string allianceMotd;
    private readonly int push;

    public AllianceEditMotdTask(string allianceDescription, bool isPushed) {
        allianceMotd = allianceDescription;
        // Stored as 1 or 0 because it is sent as an integer request parameter.
        push = isPushed ? 1 : 0;
    }

    protected override bool OnExecute() {
        Player player = Player.GetCurrentPlayer();
        GameSession gameSession = GameSession.GetCurrentSession();
        // Without a session the local update and the event are skipped, but OnExecute still
        // returns true.
        if (gameSession != null) {
            AllianceContainer allianceContainer = gameSession.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
            Alliance alliance = allianceContainer.LookupAlliance();
            alliance.MessageOfTheDay = allianceMotd;
            alliance.MessageOfTheDayChangedTime = TimerManager.GetServerTimeSeconds();
            PlayerEvents.FireAllianceEvent(new AllianceTextEventArgs(alliance, AllianceEventType.MotdChanged, allianceMotd));
        }
        return true;
    }

    public override bool Validate() {
        Player player = Player.GetCurrentPlayer();
        if(player == null || !player.HasAlliance()) { return false; }
        if(!Alliance.CheckPermission(player, "edit")) { return false; }
        if(!Alliance.IsValidMotd(allianceMotd)) { return false; }
        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("setting", (int) AllianceSetting.Motd);
        builder.AddParam("setting_text", allianceMotd);
        builder.AddParam("push", push);
        return new NetCommand(CommandInterface.Alliance + "edit_text", builder.ToString());
    }
}
