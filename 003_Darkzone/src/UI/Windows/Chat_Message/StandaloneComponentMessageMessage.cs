using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    // This class is responsible for setting the appearance of a Standalone Message Message.
    public class StandaloneComponentMessageMessage : ComponentMessageMessage
    {
        public override void OnEnable()
        {
            // Do nothing. OnEnable is extended by messageWrapper, who sets its variables
            // before calling base.onEnable(); clearing it will cause all components to be disabled.
        }

        /// <summary>
        /// Only the sprite is set; the base time coroutine is skipped because a fixed send time is
        /// shown instead.
        /// </summary>
        protected override void Init(MessageWrapper messageWrapper, int icon)
        {
            SetSprite(messageWrapper.message.Sender, icon);
        }

        protected override void SetMessageContent(MessageWrapper messageWrapper)
        {
            base.SetMessageContent(messageWrapper);
            // The send time is shown once in 24-hour form in the player's language.
            timeLabelText.text = TimeUtils.Short24HourTimeDisplay(messageWrapper.message.SentTime, Player.GetCurrentPlayer().Language);
        }
    }
}
