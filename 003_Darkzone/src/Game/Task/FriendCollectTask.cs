/*
 * The constructor reads the friend's LastCollectedTime and keeps it. The request posts only the
 * friend's target to the player "friend_collect" command, and OnExecute changes nothing locally.
 * On success, FriendCollectedEvent is queued through MessageQueue and a FriendCollectArgs with
 * true is fired. On failure, the base handling runs first. Then the kept time is written back and
 * a FriendCollectArgs with false is fired.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using Scripts.Events;

namespace Game.Task
{
    /// <summary>
    /// Collects the day's shards from a friend. FriendCollectedEvent is raised when the server
    /// grants them; a refusal puts the friend's last collection time back.
    /// </summary>
    public class FriendCollectTask : BaseTask
    {
        public event System.EventHandler FriendCollectedEvent;

        private readonly Friend friend;
        private readonly long previousCollectedTime;

        public FriendCollectTask (Friend friend)
        {
            this.friend = friend;
            // The time is read once, at construction, so it holds its value from before the
            // request; a null friend stores 0.
            previousCollectedTime = friend == null ? 0 : friend.LastCollectedTime;
        }

        public override bool Validate ()
        {
            return Player.GetCurrentPlayer () != null && friend != null;
        }

        protected override NetCommand CreateNetCommand ()
        {
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();
            builder.AddParam ("target", friend.Target);

            return new NetCommand (CommandInterface.Player + "friend_collect", builder.ToString ());
        }

        protected override bool OnExecute ()
        {
            return true;
        }

        protected override void OnRequestReceived (NetCommandRequest request)
        {
            MessageQueue.Invoke (FriendCollectedEvent, this, new TaskEventArgs (this));
            PlayerEvents.FireFriendEvent (new FriendCollectArgs (friend, true));
        }

        protected override void OnRequestFailed (NetCommandRequest request)
        {
            base.OnRequestFailed (request);

            // The friend is used here with no null check, so this step relies on a friend that
            // Validate accepted.
            friend.LastCollectedTime = previousCollectedTime;
            PlayerEvents.FireFriendEvent (new FriendCollectArgs (friend, false));
        }
    }
}
