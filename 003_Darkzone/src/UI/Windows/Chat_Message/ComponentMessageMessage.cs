using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    // This class is responsible for setting the appearance of a Chat Message, the attributes include:
    // - Title text
    // - Short/Long message
    // This is used in both chat & message.
    public class ComponentMessageMessage : ComponentMessage
    {
        /// <summary>
        /// Null until Init runs; Init stores it even when null, so Message then stays null.
        /// </summary>
        protected MessageWrapper messageWrapper;

        public override MeltaTro.Data.IMessage Message
        {
            get
            {
                if (messageWrapper == null)
                {
                    return null;
                }

                return messageWrapper.message;
            }
        }

        /// <summary>
        /// Cleanup runs first, so a reused row drops the previous message's state before the new
        /// wrapper is applied.
        /// </summary>
        public void Init(string senderName, MessageWrapper messageWrapper, int icon, int vipLevel)
        {
            Cleanup();

            this.messageWrapper = messageWrapper;

            if (messageWrapper != null)
            {
                // Content is set before the sender name and VIP badge; with a null wrapper none of
                // these steps run and only an error is logged.
                SetMessageContent(messageWrapper);
                Init(messageWrapper, icon);
                InitName(messageWrapper.message.Sender, senderName);
                HandleVipLevel(messageWrapper, vipLevel);
            }
            else
            {
                LogUtils.LogError("No messageWrapper, aborting Init.");
            }
        }

        protected virtual void SetMessageContent(MessageWrapper messageWrapper)
        {
            string messageContent = GetMessageContent(messageWrapper);
            SetContentText(messageContent);
        }

        protected void HandleVipLevel(MessageWrapper messageWrapper, int vipLevel)
        {
            // If the VIP image or text is not set, ignore.
            if (vipImage == null || vipLevelText == null || vipGlowImage == null)
            {
                return;
            }

            var player = Player.GetCurrentPlayer();

            // If the message is from the user, display the VIP based on the player's state.
            if (messageWrapper.message.Sender == player.UniqueId)
            {
                if (player.IsVipActive())
                {
                    SetVipValues(player.GetDisplayVipLevel(), true);
                }
                else
                {
                    SetVipValues(player.GetDisplayVipLevel(), false);
                }
            }
            // Otherwise if the message is incoming, use the value assigned.
            else
            {
                // If the vip level is greater than zero, the assumption is that the VIP level IS active.
                if (vipLevel > 0)
                {
                    SetVipValues(vipLevel, true);
                }
                else
                {
                    SetVipValues(-vipLevel, false);
                }
            }
        }

        protected virtual string GetMessageContent(MessageWrapper messageWrapper)
        {
            return messageWrapper.message.Content;
        }

        // Called by init normally.
        protected virtual void Init(MessageWrapper messageWrapper, int icon)
        {
            SetSprite(messageWrapper.message.Sender, icon);
            BeginTimeCoroutine();
        }

        /// <summary>
        /// The raw sender name is shown first and then replaced when a better name is known: the
        /// local player's own display name, or an alliance member's name via the search callback.
        /// </summary>
        private void InitName(long sender, string senderName)
        {
            SetTitleText(Player.GetDisplayName(senderName));
            var currentPlayer = Player.GetCurrentPlayer();

            if (currentPlayer == null)
            {
                return;
            }

            if (currentPlayer.UniqueId == sender)
            {
                SetTitleText(currentPlayer.GetDisplayName());
            }
            else if (currentPlayer.allianceUID.HasUniqueId())
            {
                // The search may complete through OnMemberFound; a null return here means no
                // member was available, so the plain sender name is kept.
                var member = MeltaTro.Utils.AllianceUtils.SearchMember(currentPlayer.allianceUID.GetUniqueId(), SearchPredicate, OnMemberFound);

                if (member == null)
                {
                    SetTitleText(senderName);
                }
            }
        }

        private void OnMemberFound(MeltaTro.Data.Player member)
        {
            SetTitleText(member.GetDisplayName());
        }

        private bool SearchPredicate(MeltaTro.Data.Player member)
        {
            // The search can run before Init has stored a wrapper; no member matches then.
            if (messageWrapper == null)
            {
                return false;
            }

            return member.UniqueId == messageWrapper.message.Sender;
        }
    }
}
