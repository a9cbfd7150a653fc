/*
 * Links a Facebook account to the current player in two ways. The mobile task posts an OAuth
 * token. The standalone task builds its own request, which validates a third-party code. Both use
 * the same response handling: it copies the returned id into the player, reports the link to
 * analytics and raises the account event with that id.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using LitJson;

namespace Game.Task
{
    public class FacebookMobileRegisterTask : ThirdPartyRegisterTask
    {
        private string oauthToken;

        public FacebookMobileRegisterTask(string oauthToken)
            : base(SocialType.FacebookMobile, "facebook_id")
        {
            this.oauthToken = oauthToken;
        }

        /// <summary>
        /// The token goes under the fixed key oauth_token. The standalone subclass overrides this
        /// with an empty body, so it posts no token.
        /// </summary>
        protected override void AddParams(HttpPostParamBuilder builder)
        {
            builder.AddParam("oauth_token", oauthToken);
        }

        protected override bool AdditionalValidation()
        {
            if (string.IsNullOrEmpty(oauthToken)) { return false; }
            return true;
        }

        /// <summary>
        /// The event says there is no existing player and carries no name and zero power and level,
        /// so its only payload is the new id.
        /// </summary>
        protected override void OnRegisterReceived(MeltaTro.Data.Player player, LitJson.JsonData dataRoot, LitJson.JsonData idRoot)
        {
            player.FacebookId = idRoot.GetString();
            LogUtils.Log("Facebook Id is = " + player.FacebookId);
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("Facebook");
            // Send the event
            FireEvent(player.FacebookId, false, null, 0, 0);
        }
    }

    public class FacebookStandaloneRegisterTask : FacebookMobileRegisterTask
    {
        private string thirdPartyCode;

        public FacebookStandaloneRegisterTask(string thirdPartyCode)
            : base("facebook_standalone")
        {
            this.thirdPartyCode = thirdPartyCode;
        }

        /// <summary>
        /// Posts the stored code and the ValidateId action to the thirdparty_action endpoint
        /// instead of building a token request.
        /// </summary>
        protected override NetCommand CreateNetCommand()
        {
            var builder = new HttpPostParamBuilder();
            builder.AddParam("thirdparty_code", thirdPartyCode);
            builder.AddParam("thirdparty_action", (long)ThirdPartyAction.ValidateId);
            return new NetCommand(CommandInterface.Player + "thirdparty_action", builder.ToString(), false);
        }

        protected override bool AdditionalValidation()
        {
            // A null or empty code fails the check.
            if (string.IsNullOrEmpty(thirdPartyCode))
            {
                return false;
            }

            return true;
        }

        protected override void AddParams(HttpPostParamBuilder builder)
        {
        }
    }
}
