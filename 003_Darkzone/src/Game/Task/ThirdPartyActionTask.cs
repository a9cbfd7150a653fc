/*
 * Sends a follow-up third-party account action, such as moving a device or moving an id, and
 * applies the server's reply to the current player. The request carries the third-party code and
 * the action as a number. The reply's data object is read, and the action decides the outcome: a
 * device move only raises the event, while an id move first copies the player name and the one
 * linked id the server names. Each raised event goes both to this task's ActionResultEvent
 * listeners, through the message queue, and to the player-wide account event.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Analytics;
using MeltaTro.Data;
using System;
using UnityEngine;

namespace Game.Task
{
    public class ThirdPartyActionTask : BaseTask
    {
        public event EventHandler ActionResultEvent;
        protected SocialType socialType;
        protected string thirdPartyCode;
        protected ThirdPartyAction thirdPartyAction;

        public ThirdPartyActionTask(SocialType socialType, string thirdPartyCode, ThirdPartyAction thirdPartyAction)
        {
            this.socialType = socialType;
            this.thirdPartyCode = thirdPartyCode;
            this.thirdPartyAction = thirdPartyAction;
        }

        /// <summary>
        /// Builds the task from an existing-player account event, reusing its social type, code and
        /// requested action.
        /// </summary>
        public ThirdPartyActionTask(AccountEventExistingPlayerArgs e)
            : this(e.SocialType, e.ThirdPartyCode, e.Action)
        {
        }

        protected override NetCommand CreateNetCommand()
        {
            var builder = new HttpPostParamBuilder();
            builder.AddParam("thirdparty_code", thirdPartyCode);
            // The enum is posted as its numeric value, so the server's numbering must match
            // ThirdPartyAction.
            builder.AddParam("thirdparty_action", (long)thirdPartyAction);
            return new NetCommand(CommandInterface.Player + "thirdparty_action", builder.ToString(), false);
        }

        protected override bool OnExecute()
        {
            return true;
        }

        /// <summary>
        /// Needs a current player and a non-empty code; if either is missing, validation fails.
        /// </summary>
        public override bool Validate()
        {
            var player = Player.GetCurrentPlayer();
            if (player == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(thirdPartyCode))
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

            var dataRoot = request.JsonData;
            LogUtils.Log(GetType().Name + " JSON: " + dataRoot.ToJson());

            // Every result is read from the data object. Without it the task logs an error and
            // raises no event, so listeners hear nothing.
            JsonData data = dataRoot.Get("data");
            if (data == null)
            {
                LogUtils.LogError("Failed to find [data] in Json");
                return;
            }

            // Actions other than MoveDevice and MoveId fall through without raising any event.
            switch (thirdPartyAction)
            {
                case ThirdPartyAction.MoveDevice:
                    FireEvent(null, false, null, 0, 0);
                    break;
                case ThirdPartyAction.MoveId:
                    OnMoveId(player, data);
                    break;
            }
        }

        protected void OnMoveId(Player player, LitJson.JsonData dataRoot)
        {
            var displayNameRoot = dataRoot.Get("player_name");
            // The display name is optional; the player keeps its old name if the reply has none.
            if (displayNameRoot != null)
            {
                player.Name = displayNameRoot.GetString();
                LogUtils.Log("Display Name is = " + player.Name);
            }

            var fieldRoot = dataRoot.Get("field");
            if (fieldRoot != null)
            {
                var field = fieldRoot.GetString();
                var valueRoot = dataRoot.Get("value");
                if (valueRoot != null)
                {
                    var value = valueRoot.GetString();
                    // field names which linked id the server moved. For example, field facebook_id
                    // with value V sets FacebookId to V and reports a Facebook link. An unknown
                    // field changes nothing on the player, but the event below still fires.
                    switch (field)
                    {
                        case "facebook_id":
                            player.FacebookId = value;
                            LogUtils.Log("Facebook Id is = " + value);
                            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("Facebook");
                            break;
                        case "gamecenter_id":
                            player.GameCenterId = value;
                            LogUtils.Log("GameCenter Id is = " + value);
                            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("GameCenter");
                            break;
                        case "googleplay_id":
                            player.GooglePlayId = value;
                            LogUtils.Log("GooglePlay Id is = " + value);
                            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("GooglePlay");
                            break;
                        case "steam_id":
                            player.SteamId = value;
                            LogUtils.Log("Steam Id is = " + value);
                            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("Steam");
                            break;
                        case "amazon_id":
                            player.AmazonId = value;
                            LogUtils.Log("Amazon Id is = " + value);
                            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("Amazon");
                            break;
                    }
                    // The event is raised with a null code and zero power and level, whichever
                    // field matched.
                    FireEvent(null, false, null, 0, 0);
                }
                else
                {
                    LogUtils.LogError("Cannot find [value] in data");
                }
            }
            else
            {
                LogUtils.LogError("Cannot find [field] in data");
            }
        }

        /// <summary>
        /// Returns the level of the Headquarters structure in the player's home city. It returns 0
        /// when the city or the structure is missing, logging an error in either case.
        /// </summary>
        private int TryGetLevel(Player receivedPlayer)
        {
            var city = receivedPlayer.GetHome();
            if (city == null)
            {
                LogUtils.LogError("Could not get Home city for receivedPlayer");
                return 0;
            }

            var hqStructure = city.GetStructureByBuildingType(StructureType.Headquarters);
            if (hqStructure == null)
            {
                LogUtils.LogError("Could not find HQ in Home city for receivedPlayer");
                return 0;
            }

            return hqStructure.GetLevel();
        }

        /// <summary>
        /// Listeners see the code passed in here, not the task's field; the social type and action
        /// always come from the task.
        /// </summary>
        protected void FireEvent(string thirdPartyCode, bool hasExistingPlayer, string playerName, long playerPower, int level)
        {
            var eventArgs = new AccountEventRegisterArgs(
                socialType, thirdPartyCode, hasExistingPlayer, playerName, playerPower, level, thirdPartyAction);
            // Fire the task event
            FireEvent(eventArgs);
            // Also fire an event on the Player class
            PlayerEvents.FireAccountEvent(eventArgs);
        }

        /// <summary>
        /// Raises only the task-level event; the five-argument overload adds the player-wide
        /// account event.
        /// </summary>
        protected void FireEvent(AccountEventArgs eventArgs)
        {
            // fire a task event
            MessageQueue.Invoke(ActionResultEvent, this, eventArgs);
        }
    }
}
