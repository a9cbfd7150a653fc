/*
 * Confirmation panel for sending one chat message to the player's alliance: Init stores the text,
 * OnSendClick sends it and hides the panel, OnCancelClick only hides it. Init must run before
 * OnSendClick, since the stored text is what gets sent.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Alert
{
	public class PushAlertConfirmPanel : MonoBehaviour
	{
		public Button sendButton;

		private string chatMessage;

		public PushAlertConfirmPanel()
		{
		}

		public void Init(string chatMessage)
		{
			this.chatMessage = chatMessage;
		}

		public void OnSendClick()
		{
			Player currentPlayer = Player.GetCurrentPlayer();
			// The room is always Alliance, keyed by the current player's alliance unique id.
			ChatMessageTask chatMessageTask = new ChatMessageTask(ChatRoomType.Alliance, this.chatMessage, currentPlayer.NetworkAlliance.UID.GetUniqueId(), true);
            if (chatMessageTask.Execute())
            {
                // The failure handler is attached only when Execute returns true; a false result
                // just logs a warning.
                chatMessageTask.RequestFailedEvent += new EventHandler(this.OnMessageFailed);
            }
            else
            {
                LogUtils.LogWarning("Failed to send chat.", new object[0]);
            }
            // The panel hides whatever the send outcome.
            base.gameObject.SetActive(false);
        }

        private void OnMessageFailed(object sender, EventArgs e)
        {
            NetCommandRequest netCommandRequest = sender as NetCommandRequest;
            // Null senders and alliance bans end here with no message.
            if (netCommandRequest == null || netCommandRequest.Error == BelsaNex.ClientFramework.Net.Common.Error.ALLIANCE_BAN)
            {
                return;
            }

            if (ErrorUtils.IsClientSafeError(netCommandRequest.Error))
            {
                string scriptLanguageEntry = LanguageContext.GetScriptLanguageEntry("error_text", null);
                // The box shows the generic unknown-error text, not the request's own error;
                // errors not marked client safe show nothing.
                string errorDescription = ErrorDescriptions.Instance.Get(BelsaNex.ClientFramework.Net.Common.Error.CLIENT_UNKNOW_ERROR);
                NotificationBox.Show(scriptLanguageEntry, errorDescription, NotificationStyle.Error, NotificationBoxDisplayType.DefaultConfirm, new NotificationButtonStyle[]
                {
                    NotificationButtonStyle.DefaultButtonOk
                });
            }
        }

        public void OnCancelClick()
        {
            base.gameObject.SetActive(false);
        }
    }
}
