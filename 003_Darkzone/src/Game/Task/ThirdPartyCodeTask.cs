/*
 * The social type's name is posted as thirdparty_type to the player "thirdparty_code" command,
 * whose third argument is false. OnExecute changes nothing locally, and Validate only needs a
 * current player. From the reply's data, the code is read as a string along with the facebook,
 * google and steam URLs. All of them go, with the social type, into one
 * AccountEventThirdPartyCodeArgs.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using System;

namespace Game.Task
{
    /// <summary>
    /// Asks the server for a one-time code, and the sign-in pages that take it, with which a
    /// standalone client links an account in the browser; reports them through CodeResultEvent.
    /// </summary>
    public class ThirdPartyCodeTask : BaseTask
    {
        public event EventHandler CodeResultEvent;
        protected SocialType socialType;

        public ThirdPartyCodeTask(SocialType socialType)
        {
            this.socialType = socialType;
        }

        protected override NetCommand CreateNetCommand()
        {
            var builder = new HttpPostParamBuilder();
            builder.AddParam("thirdparty_type", socialType.ToString());
            return new NetCommand(CommandInterface.Player + "thirdparty_code", builder.ToString(), false);
        }

        protected override bool OnExecute()
        {
            return true;
        }

        public override bool Validate()
        {
            return Player.GetCurrentPlayer() != null;
        }

        protected override void OnRequestReceived(NetCommandRequest request)
        {
            JsonData data = request.JsonData.Get("data");
            // A reply that lacks data or the code is logged as an error, and no event is raised.
            if (data == null || data.Get("thirdparty_code") == null)
            {
                LogUtils.LogError("Failed to find [data.thirdparty_code] in Json");
                return;
            }

            // The event is raised directly, not queued through MessageQueue as in the friend
            // tasks, and only when a handler is attached.
            if (CodeResultEvent != null)
            {
                CodeResultEvent(this, new AccountEventThirdPartyCodeArgs(socialType, data.Get("thirdparty_code").GetString(),
                    data.GetPropertyString("facebook_url"), data.GetPropertyString("google_url"), data.GetPropertyString("steam_url")));
            }
        }
    }
}
