/*
 * Validate requires a non-empty access token, which is the only parameter posted to the player
 * "friends_poll" command; OnExecute changes nothing locally. The reply's data.friends is parsed
 * into FriendMold objects. The player's own friend list is cleared and refilled from them. Then a
 * PollFriendsArgs friend event is fired, and after it FriendsReceivedEvent is queued through
 * MessageQueue.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using Scripts.Events;

namespace Game.Task
{
    /// <summary>
    /// Asks the server for the player's friends on the social platform, with the platform's access
    /// token; the answer replaces the player's friend list and raises FriendsReceivedEvent.
    /// </summary>
    public class FriendsPollTask : BaseTask
    {
        public event System.EventHandler FriendsReceivedEvent;

        private readonly string accessToken;

        public FriendsPollTask (string accessToken)
        {
            this.accessToken = accessToken;
        }

        public override bool Validate ()
        {
            return Player.GetCurrentPlayer () != null && !string.IsNullOrEmpty (accessToken);
        }

        protected override NetCommand CreateNetCommand ()
        {
            HttpPostParamBuilder builder = new HttpPostParamBuilder ();
            builder.AddParam ("access_token", accessToken);

            return new NetCommand (CommandInterface.Player + "friends_poll", builder.ToString ());
        }

        protected override bool OnExecute ()
        {
            return true;
        }

        protected override void OnRequestReceived (NetCommandRequest request)
        {
            Player player = Player.GetCurrentPlayer ();
            // If there is no current player when the reply arrives, the reply is dropped and
            // neither event fires.
            if (player == null)
            {
                return;
            }

            JsonData friends = request.JsonData.Get ("data").Get ("friends");
            // When Get gives null for friends, an empty array is used, so the list ends up empty
            // rather than unchanged.
            FriendMold[] friendMolds = friends == null ? new FriendMold[0] : friends.ParseBaseObjectArray<FriendMold> (MoldManager.Get (), false);

            List<Friend> friendList = player.GetFriends ();
            // The list the player holds is cleared and refilled in place, so anyone holding that
            // list sees the new friends.
            friendList.Clear ();
            GameData.CopyArrayToList (friendMolds, friendList);

            PlayerEvents.FireFriendEvent (new PollFriendsArgs (friendList));
            MessageQueue.Invoke (FriendsReceivedEvent, this, new TaskEventArgs (this));
        }
    }
}
