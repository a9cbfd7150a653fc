/*
 * Unlinks a third-party account from the current player by posting the account's type key to the
 * thirdparty_deregister endpoint. The reply is only logged, not checked. If the type maps to a
 * known name, an unlink is reported to analytics. A deregister event with the social type then
 * goes to this task's listeners via the message queue and to the player-wide account event.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;
using System;

namespace Game.Task
{
    public class ThirdPartyDeregisterTask : BaseTask
    {
        private SocialType socialType;
        /// <summary>
        /// The account's id key, such as facebook_id; it is both the posted value and the input to
        /// the analytics name lookup.
        /// </summary>
        private string type;

        public event EventHandler DeregisterResultEvent;

        public ThirdPartyDeregisterTask(SocialType socialType, string type)
        {
            this.socialType = socialType;
            this.type = type;
        }

        protected override bool OnExecute()
        {
            return true;
        }

        protected override NetCommand CreateNetCommand()
        {
            var builder = new HttpPostParamBuilder();
            builder.AddParam("type", type);
            return new NetCommand(CommandInterface.Player + "thirdparty_deregister", builder.ToString(), false);
        }

        public override bool Validate()
        {
            var player = Player.GetCurrentPlayer();
            if (player == null)
            {
                return false;
            }

            return true;
        }

        protected override void OnRequestReceived(NetCommandRequest request)
        {
            var player = Player.GetCurrentPlayer();
            if (player == null)
            {
                return;
            }

            LogUtils.Log(GetType().Name + " = " + request.JsonData);

            string accountName = GetAnalyticsName();
            if(accountName != null)
            {
                AnalyticsEventsManager.Get().SendAccountUnlinked(accountName);
            }

            var eventArgs = new AccountEventDeregisterArgs(socialType);
            // fire a task event
            MessageQueue.Invoke(DeregisterResultEvent, this, eventArgs);
            // Also fire off the event on the player
            PlayerEvents.FireAccountEvent(eventArgs);
        }

        /// <summary>
        /// Maps the type key to an analytics account name. amazon_id and any other key return null,
        /// so no unlink analytics are sent for them.
        /// </summary>
        private string GetAnalyticsName()
        {
            switch (type)
            {
                case "gamecenter_id":
                    return "GameCenter";
                case "googleplay_id":
                    return "GooglePlay";
                case "facebook_id":
                    return "Facebook";
                case "steam_id":
                    return "Steam";
                default:
                    return null;
            }
        }
    }
}
