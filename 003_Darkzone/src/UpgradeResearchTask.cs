/*
 * Sends only the subtype to the server, but locally it needs a Research object. That object is
 * either given to the constructor or found or created in StartUpgradeTask. Validate checks the
 * object when one was given and the subtype otherwise. StartUpgradeTask then fires the research
 * events and begins the upgrade.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// Researches the next level of a research, over time or at once for premium currency. A research
/// the player has not started yet is made from its mold at level 0 and added to the player first.
/// </summary>
public class UpgradeResearchTask : UpgradeTask
{
    /// <summary>
    /// Always set, and it is the only identifier sent to the server.
    /// </summary>
    private readonly string researchSubtype;
    /// <summary>
    /// Null when built from a subtype, until StartUpgradeTask resolves it.
    /// </summary>
    private Research research;
    private long premiumCost;

    public UpgradeResearchTask(Research research, bool instantUpgrade) : base(instantUpgrade)
    {
        this.research = research;
        // This constructor reads research.Subtype, so research must not be null.
        this.researchSubtype = research.Subtype;
    }

    public UpgradeResearchTask(string researchSubtype, bool instantUpgrade) : base(instantUpgrade)
    {
        this.researchSubtype = researchSubtype;
    }

    protected override string GetInterface()
    {
        return CommandInterface.Research;
    }

    public override bool Validate()
    {
        if (research != null)
        {
            return ResearchUtils.ValidateUpgrade(research, instantUpgrade, false) == ResearchValidationResult.Success;
        }

        // The subtype path validates a research the player may not own yet.
        return researchSubtype != null && ResearchUtils.ValidateUpgrade(researchSubtype, instantUpgrade, false) == ResearchValidationResult.Success;
    }

    protected override bool StartUpgradeTask()
    {
        Player player = Player.GetCurrentPlayer();
        if (research == null)
        {
            // Prefers the player's own research of that subtype before creating a new one.
            research = player.GetResearch().Get(researchSubtype);
        }

        if (research == null)
        {
            research = Research.Create(researchSubtype);
            // Added and announced before the start event, so listeners already know the research
            // when it starts.
            player.AddResearch(research);
            PlayerEvents.FireResearchEvent(new ResearchEventArgs(research, ResearchEventType.AddResearch));
        }

        if (instantUpgrade)
        {
            // Priced before BeginUpgrade for the same reason as structures: an instant upgrade
            // raises the level inside that call.
            premiumCost = UpgradeUtils.GetPremiumCurrencyUpgrade(research);
        }

        // Fired before BeginUpgrade, so for an instant upgrade ResearchInstantCompleted is raised
        // before the level actually rises.
        PlayerEvents.FireResearchEvent(new ResearchEventArgs(research, instantUpgrade ? ResearchEventType.ResearchInstantCompleted : ResearchEventType.ResearchStarted));
        UpgradeUtils.BeginUpgrade(research, instantUpgrade);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("research_subtype", researchSubtype);
        if (instantUpgrade)
        {
            builder.AddParam("premium_cost", premiumCost);
        }

        return new NetCommand(GetCommandString(), builder.ToString());
    }
}
