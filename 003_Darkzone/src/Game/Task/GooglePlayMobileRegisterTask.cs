/*
 * Links a Google Play account on mobile by posting an OAuth token under oauth_token, and fails the
 * check for a null or empty token. Response handling comes from the shared Google Play base.
 */
using BelsaNex.ClientFramework.Net.Common;
namespace Game.Task
{

    public class GooglePlayMobileRegisterTask : GooglePlayRegisterTask
    {
        private string oauthToken;

        public GooglePlayMobileRegisterTask(string oauthToken)
            : base(SocialType.GooglePlayMobile)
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
    }
}
