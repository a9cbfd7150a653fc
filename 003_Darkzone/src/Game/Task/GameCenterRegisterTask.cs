/*
 * Links a Game Center account to the current player by posting five Game Center values: player id,
 * public key URL, signature, salt and timestamp. When the server answers, the returned id is
 * stored on the player and logged. The link is then reported to analytics, and the account event
 * is raised with that id.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Common;
using LitJson;

namespace Game.Task
{
    public class GameCenterRegisterTask : ThirdPartyRegisterTask
    {
        private string id;
        private string publicKeyUrl;
        private string signature;
        private string salt;
        private string timestamp;

        public GameCenterRegisterTask(string id, string publicKeyUrl, string signature, string salt, string timestamp)
            : base(SocialType.GameCenter, "gamecenter_id")
        {
            this.id = id;
            this.publicKeyUrl = publicKeyUrl;
            this.signature = signature;
            this.salt = salt;
            this.timestamp = timestamp;
        }

        protected override void AddParams(HttpPostParamBuilder builder)
        {
            builder.AddParam("gc_id", id);
            builder.AddParam("gc_public_key_url", publicKeyUrl);
            builder.AddParam("gc_signature", signature);
            builder.AddParam("gc_salt", salt);
            builder.AddParam("gc_timestamp", timestamp);
        }

        /// <summary>
        /// All five values must be non-empty; any one that is null or empty makes this check fail.
        /// </summary>
        protected override bool AdditionalValidation()
        {
            if (string.IsNullOrEmpty(id)) { return false; }
            if (string.IsNullOrEmpty(publicKeyUrl)) { return false; }
            if (string.IsNullOrEmpty(signature)) { return false; }
            if (string.IsNullOrEmpty(salt)) { return false; }
            if (string.IsNullOrEmpty(timestamp)) { return false; }
            return true;
        }

        protected override void OnRegisterReceived(MeltaTro.Data.Player player, LitJson.JsonData dataRoot, LitJson.JsonData idRoot)
        {
            // The event carries only the new id: no existing player, no name, and zero power and
            // level.
            player.GameCenterId = idRoot.GetString();
            LogUtils.Log("GameCenter Id is = " + player.GameCenterId);
            MeltaTro.Analytics.AnalyticsEventsManager.Get().SendAccountLinked("GameCenter");
            // Send the event
            FireEvent(player.GameCenterId, false, null, 0, 0);
        }
    }
}
