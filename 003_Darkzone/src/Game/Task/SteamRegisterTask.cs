/*
 * Links a Steam account by posting a ticket under the key ticket, and fails the check for a null
 * or empty one. On success the returned id becomes the player's Steam id and the link is reported
 * to analytics. The account event then fires carrying only that id, with zero power and level.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Common;
using LitJson;

namespace Game.Task
{
    public class SteamRegisterTask : ThirdPartyRegisterTask
    {
        private string ticket;

        public SteamRegisterTask(string ticket)
            : base(SocialType.Steam, "steam_id")
        {
            this.ticket = ticket;
        }

        protected override void AddParams(HttpPostParamBuilder builder)
        {
            builder.AddParam("ticket", ticket);
        }

        protected override bool AdditionalValidation()
        {
            if (string.IsNullOrEmpty(ticket)) { return false; }
            return true;
        }

        protected override void OnRegisterReceived(MeltaTro.Data.Player player, LitJson.JsonData dataRoot, LitJson.JsonData idRoot)
        {
            player.SteamId = idRoot.GetString();
            LogUtils.Log("Steam Id is = " + player.SteamId);
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("Steam");
            // Send the event
            FireEvent(player.SteamId, false, null, 0, 0);
        }
    }
}
