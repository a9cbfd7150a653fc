/*
 * Picks which of three child containers the panel shows from the current player's account state.
 * Init shows only the not-connected container when the player has no FacebookId, and only the
 * no-friends container when there is an id but PlayerUtils.HasValidFriends is false. In any other
 * case Init leaves the containers as they were. The connection-error container is switched on by
 * SetActiveContainer(false, false, true), which ShardReactorNotConnectedContainer calls when a
 * login fails.
 */
using MeltaTro.Data;
using UnityEngine;

namespace UI.Windows.ShardReactor
{
    /// <summary>
    /// The Facebook panel which displays which container should be shown, based on the players account status.
    /// </summary>
    public class ShardCondenserFacebookPanel : WindowPanel
    {
        public ShardReactorNoFriendsContainer noFriendsContainer;
        public ShardReactorNotConnectedContainer notConnectedContainer;
        public ShardReactorConnectionErrorContainer connectionErrorContainer;

        public void Init()
        {
            Player player = Player.GetCurrentPlayer();
            if (string.IsNullOrEmpty(player.FacebookId))
            {
                SetActiveContainer(false, true, false);
            } else if (!PlayerUtils.HasValidFriends(player))
            {
                SetActiveContainer(true, false, false);
            }
        }

        public void SetActiveContainer(bool noFriends, bool noFacebook, bool connectError)
        {
            noFriendsContainer.gameObject.SetActive(noFriends);
            notConnectedContainer.gameObject.SetActive(noFacebook);
            connectionErrorContainer.gameObject.SetActive(connectError);
        }

        public override bool BlockInput()
        {
            return true;
        }
    }
}
