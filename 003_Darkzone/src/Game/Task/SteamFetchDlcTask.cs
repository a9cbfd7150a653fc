/*
 * Fetches the Steam DLC list for the current player. It uses the same "purchase_steam_dlc" command
 * as the claim task but sends no parameters. A successful response is turned into a dictionary of
 * SteamDLCData keyed by app id and delivered through SteamFetchDlcResultEvent via
 * MessageQueue.Invoke. A failed request raises the same event with null arguments. Both handlers
 * do nothing when no player is loaded.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

namespace Game.Task
{
    public class SteamFetchDlcTask : BaseTask
    {
        /// <summary>
        /// Listeners receive SteamFetchDlcEventArgs on success and null on failure, so they must
        /// handle both cases.
        /// </summary>
        public event System.EventHandler SteamFetchDlcResultEvent;

        public SteamFetchDlcTask ()
        {

        }

        public override bool Validate ()
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return false;
            }

            return true;
        }

        protected override NetCommand CreateNetCommand ()
        {
            // The builder stays empty; only the app_id parameter separates this request from a
            // claim.
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();

            return new NetCommand (CommandInterface.Player + "purchase_steam_dlc", builder.ToString ());
        }

        protected override bool OnExecute ()
        {
            return true;
        }

        protected override void OnRequestReceived (NetCommandRequest request)
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return;
            }

            MoldManager moldManager = MoldManager.Get ();
            JsonData data = request.JsonData.Get ("data");

            JsonData available = data.Get ("available");
            // A missing or non-array "available" field logs and returns without raising the event,
            // so listeners get no callback at all.
            if (available == null || !available.IsArray)
            {
                LogUtils.Log ("Request data invalid: Array not found");
                return;
            }

            Dictionary<int, SteamDLCData> steamDLCData = new Dictionary<int, SteamDLCData> ();
            for (int i = 0; i < available.Count; ++i)
            {
                JsonData dlcData = available[i];

                // Each entry must provide "app_id", "purchase_subtype" and "available"; "player"
                // is optional.
                int appId = dlcData["app_id"].GetInt ();
                string purchaseSubtype = dlcData["purchase_subtype"].GetString (true);
                bool dlcAvailable = dlcData["available"].GetBoolean ();
                string playerName = null;

                // When a player object is present, it is parsed as a PlayerMold to read the
                // owner's name; otherwise the name stays null.
                if (dlcData["player"] != null)
                {
                    // Get player username
                    playerName = dlcData["player"].ParseBaseObject<PlayerMold> (moldManager, false).GetName ();
                }

                // A repeated app_id makes Dictionary.Add throw, which stops parsing before the
                // event is raised.
                steamDLCData.Add (appId, new SteamDLCData (appId, purchaseSubtype, dlcAvailable, playerName));
            }

            MessageQueue.Invoke (SteamFetchDlcResultEvent, this,
            new SteamFetchDlcEventArgs (steamDLCData));
        }

        protected override void OnRequestFailed (NetCommandRequest request)
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return;
            }

            MessageQueue.Invoke (SteamFetchDlcResultEvent, this,
            null);
        }
    }
}
