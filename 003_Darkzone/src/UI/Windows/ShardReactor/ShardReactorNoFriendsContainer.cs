/*
 * Shown when the account is linked but no friends qualify. Start wires the invite button, sets the
 * white Facebook icon and fills the message from its localised entry, with the friend platform
 * name put in place of {0}.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.ShardReactor
{
    /// <summary>
    /// The container to display when we are connected to facebook, but
    /// the user has no valid Facebook friends in Arrival.
    /// </summary>
    public class ShardReactorNoFriendsContainer : MonoBehaviour
    {
        public Text messageText;
        public Button inviteButton;
        public Image socialIcon;

        /// <summary>
        /// Key looked up with GetScriptLanguageEntry; the attribute holds the source text.
        /// SafeFormat puts the platform name from FriendUtils into the {0} placeholder.
        /// </summary>
        [Translate("<b><color=#9AD5FE>None</color></b> of your {0} friends are playing Operation: MeltaTro yet. Why not invite some to join you?\n\nYou can claim daily Shard gifts from active friends every day - and they'll get Shards from you, too! Active players earn better rewards; the higher your HQ level, the more Shards you all receive!")]
        private const string NoFriendsMessage = "shard_reactor_no_friends";

        #region Life Cycle

        private void Start()
        {
            inviteButton.onClick.AddListener(OnAddFriendsClick);

            socialIcon.sprite = ResourceManager.GetSocialIcon("FacebookLogoWhiteSmall");

            messageText.text = StringUtils.SafeFormat(NoFriendsMessage.GetScriptLanguageEntry(), FriendUtils.GetFriendPlatformString());
        }

        #endregion

        #region Event Handlers

        private void OnAddFriendsClick()
        {
        }

        #endregion
    }
}
