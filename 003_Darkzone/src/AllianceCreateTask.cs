/*
 * Creates a new alliance led by the current player and, once the server confirms, builds the
 * alliance locally and charges its cost. Validate requires a player with no alliance, a valid name
 * and tag, and enough premium currency for the creation cost. The request sends the tag, name,
 * icon and status, plus a fixed description. Nothing changes locally until the reply supplies the
 * new alliance's unique id. The alliance is then created and joined with the leader rank, added to
 * the session's alliance cache, announced through an alliance event and reported to analytics.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using MeltaTro.Analytics;
using LitJson;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Utils;

public class AllianceCreateTask : BaseTask
{
    private readonly string allianceTag;
    private readonly string allianceName;
    private readonly AllianceStatus status;
    private readonly int icon;
    /// <summary>
    /// Stays null until a successful reply has been processed; read it through the Alliance
    /// property afterwards.
    /// </summary>
    private Alliance alliance;

    public Alliance Alliance { get { return alliance; } }

    public AllianceCreateTask(string allianceTag, string allianceName, AllianceStatus status, int icon) : base()
    {
        this.allianceTag = allianceTag;
        this.allianceName = allianceName;
	    this.status = status;
	    this.icon = icon;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || player.HasAlliance())
            return false;

        if (!Alliance.IsValidName(allianceName))
            return false;

        if (!Alliance.IsValidTag(allianceTag))
            return false;
        
        // This only checks affordability. The currency is subtracted after the server reply, using
        // the same cost.
        if (!player.CurrencySet.CanSubtract(Currency.PremiumCurrency.GetCurrencyKey(), AllianceUtils.GetAllianceCreateCost()))
        {
            return false;
        }
        
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        paramBuilder.AddParam("alliance_tag", allianceTag);
        paramBuilder.AddParam("alliance_name", allianceName);
        paramBuilder.AddParam("alliance_icon", icon);
        paramBuilder.AddParam("alliance_status", (int)status);
        // Every new alliance starts with this fixed description text. AllianceEditDescriptionTask
        // can change it later.
        paramBuilder.AddParam("alliance_description", "...");

        return new NetCommand(CommandInterface.Alliance + "create", paramBuilder.ToString());
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        JsonData jsonData = request.JsonData;
        JsonData dataElement = jsonData.Get("data");
        if (dataElement != null)
        {
            JsonData uniqueIdElement = dataElement.Get("uid");
            // The uid must be an integer or a long. Otherwise the error is logged and the reply is
            // dropped before any local change, so no cost is charged.
            if (uniqueIdElement == null || (!uniqueIdElement.IsInt && !uniqueIdElement.IsLong))
            {
                LogUtils.LogError("Unique id not provided in alliance create response.");
                return;
            }

            Player player = Player.GetCurrentPlayer();
            long uniqueId = uniqueIdElement.GetLong();
            // Language, power and member limit come from the creating player. The limit is the
            // player's alliance_max_members stat cast to int.
            alliance = Alliance.Create(uniqueId, allianceTag, allianceName, player.Language, player.Power, (int)player.GetStatValue("alliance_max_members"));

            JsonData channelElement = dataElement.Get("channel_uid");
            // The channel uid is optional and is applied only when it is numeric.
            if (channelElement != null)
            {
                if (channelElement.IsInt || channelElement.IsLong)
                {
                    alliance.Channel = channelElement.GetLong();
                }
            }
            
            alliance.Icon = icon;
            alliance.Status = status;

            // Set alliance realm
            if (player.HomeRealm <= 0)
            {
                LogUtils.LogError("Player home realm is not set yet. Cannot create alliance.");
            }
            alliance.RealmUid = player.HomeRealm;
            // The realm is set before joining, so the alliance the player joins already carries
            // the player's home realm.
            player.JoinAlliance(alliance, "leader");

            Counter alliancesJoined = player.GetCounter(Counter.AlliancesJoined);
            alliancesJoined++;

            // Cost deduction
            player.CurrencySet.Subtract(Currency.PremiumCurrency.GetCurrencyKey(), AllianceUtils.GetAllianceCreateCost());
            
            GameSession session = GameSession.GetCurrentSession();
            session.GetAllianceSystemCache().AddAlliance(alliance);

            PlayerEvents.FireAllianceEvent(new AllianceEventArgs(alliance, AllianceEventType.Create));

            AnalyticsEventsManager.Get().SendAllianceCreate(uniqueId, allianceTag, allianceName);

        }
    }
}
