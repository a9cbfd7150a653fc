/*
 * Claims a Steam DLC for the current player by sending its app id to the player
 * "purchase_steam_dlc" command. Nothing changes locally on execute or on success. On failure, if a
 * player is still loaded, the request error is logged.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

namespace Game.Task
{
    public class SteamClaimDlcTask : BaseTask
    {
        private int steamDLCid;

        public SteamClaimDlcTask (int steamDLCid)
        {
            this.steamDLCid = steamDLCid;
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
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();
            // The id given to the constructor is sent under the key "app_id".
            builder.AddParam ("app_id", steamDLCid);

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
        }

        /// <summary>
        /// With no current player the failure is dropped without a log entry.
        /// </summary>
        protected override void OnRequestFailed (NetCommandRequest request)
        {
            MeltaTro.Data.Player player = Player.GetCurrentPlayer ();
            if (player == null)
            {
                return;
            }

            LogUtils.Log ("OnRequestFailed Steam DLC Claim Error = " + request.Error);
        }
    }
}
