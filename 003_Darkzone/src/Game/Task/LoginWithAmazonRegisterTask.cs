/*
 * Links an Amazon account to the current player by posting its OAuth token, and fails the check
 * for a null or empty token. On the server's reply the returned id is stored as the player's
 * Amazon id and logged. It is then reported to analytics as an Amazon link and raised as an
 * account event with no existing player, name, power or level.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Common;
using LitJson;

namespace Game.Task
{
    public class LoginWithAmazonRegisterTask : ThirdPartyRegisterTask
    {
        private string oauthToken;

        public LoginWithAmazonRegisterTask(string oauthToken)
            : base(SocialType.Amazon, "amazon_id")
        {
            this.oauthToken = oauthToken;
        }

        protected override void AddParams(HttpPostParamBuilder builder)
        {
            builder.AddParam("oauth_token", oauthToken);
        }

        protected override bool AdditionalValidation()
        {
            if (string.IsNullOrEmpty(oauthToken)) { return false; }
            return true;
        }

        protected override void OnRegisterReceived(MeltaTro.Data.Player player, LitJson.JsonData dataRoot, LitJson.JsonData idRoot)
        {
            player.AmazonId = idRoot.GetString();
            LogUtils.Log("Amazon Id is = " + player.AmazonId);
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("Amazon");
            // Send the event
            FireEvent(player.AmazonId, false, null, 0, 0);
        }
    }
}
