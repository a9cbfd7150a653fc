/*
 * Holds the Google Play response handling shared by the mobile and standalone linking tasks, both
 * registered under the googleplay_id key. On success the returned id is stored on the player, the
 * link is reported to analytics and the account event is raised with the id. The standalone task
 * replaces the request with a ValidateId call to the thirdparty_action endpoint that carries a
 * third-party code.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using LitJson;

namespace Game.Task
{
    public abstract class GooglePlayRegisterTask : ThirdPartyRegisterTask
    {
        public GooglePlayRegisterTask(SocialType socialType)
            : base(socialType, "googleplay_id") { }

        protected override void OnRegisterReceived(MeltaTro.Data.Player player, LitJson.JsonData dataRoot, LitJson.JsonData idRoot)
        {
            player.GooglePlayId = idRoot.GetString();
            LogUtils.Log("GooglePlay Id is = " + player.GooglePlayId);
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("GooglePlay");
            // Send the event
            FireEvent(player.GooglePlayId, false, null, 0, 0);
        }
    }

    public class GooglePlayStandaloneRegisterTask : GooglePlayRegisterTask
    {
        private string thirdPartyCode;

        public GooglePlayStandaloneRegisterTask(string thirdPartyCode)
            : base(SocialType.GooglePlayStandalone)
        {
            this.thirdPartyCode = thirdPartyCode;
        }

        /// <summary>
        /// The request is built here from the stored code and the ValidateId action rather than
        /// from AddParams.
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
