/*
 * Changes the current alliance's description and shows the new text locally before the server
 * replies. Validate requires membership, the "edit" permission and a description that passes
 * Alliance.IsValidDescription. OnExecute updates the alliance found in the session's alliance
 * cache and fires a DescriptionChanged event. The request posts the text to the edit_text
 * endpoint.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceEditDescriptionTask : BaseTask
{
    private readonly string allianceDescription;

    public AllianceEditDescriptionTask(string allianceDescription) : base()
    {
        this.allianceDescription = allianceDescription;
    }

	protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();

        GameSession session = GameSession.GetCurrentSession();
        // Without an active session the local update and event are skipped, but OnExecute still
        // returns true.
        if (session != null)
        {
            AllianceContainer allianceContainer = session.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
            Alliance alliance = allianceContainer.LookupAlliance();

            alliance.Description = allianceDescription;

            PlayerEvents.FireAllianceEvent(new AllianceTextEventArgs(alliance, AllianceEventType.DescriptionChanged, allianceDescription));
        }

        return true;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || !player.HasAlliance())
            return false;
        
		if (!Alliance.CheckPermission(player, "edit"))
            return false;

		if (!Alliance.IsValidDescription(allianceDescription))
			return false;
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        // Setting code 2 is sent together with the description, which goes unchanged as
        // setting_text.
        paramBuilder.AddParam("setting", 2);
        paramBuilder.AddParam("setting_text", allianceDescription);
        return new NetCommand(CommandInterface.Alliance + "edit_text", paramBuilder.ToString());
    }
}
