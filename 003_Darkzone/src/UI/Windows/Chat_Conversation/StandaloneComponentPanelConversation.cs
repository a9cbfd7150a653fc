/*
 * Desktop row for one conversation in a list, showing its latest message and sent time and
 * offering a delete mode. Clicking the row's delete button turns on its selection toggle and
 * shifts the content right to make room for it. It also raises StartDelete so the owning list can
 * react. The row leaves delete mode whenever it is enabled again.
 */
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    public class StandaloneComponentPanelConversation : ComponentPanelConversation {
        public Button deleteButton;
        public RectTransform contentTransform;
        public SwapToggle selectToggle;
        private bool deleteMode;

        public event UnityEngine.Events.UnityAction StartDelete;

        public override void Start() {
            base.Start();
            deleteButton.onClick.AddListener(OnDeleteClick);
        }

        public override void SetConversation(Conversation conversation) {
            base.SetConversation(conversation);
            UpdateTimeStamp();
        }

        public override void OnMessageReceived() {
            // Reads the last entry of the messages list, so the list must not be empty when this
            // is called.
            Message message = Conversation.messages[Conversation.messages.Count - 1];
            lastMessageText.text = message.GetCorrectLanguageContent();

            // The preview text updates even while hidden, but the time and unread display refresh
            // only while the row is active.
            if (isActiveAndEnabled) {
                UpdateTimeStamp();
                UpdateUnreadMessageDisplay();
            }
        }

        private void UpdateTimeStamp() {
            Message message = Conversation.GetMostRecentMessage();
            if (message != null) {
                timeText.text = TimeUtils.Short24HourTimeDisplay(message.SentTime, Player.GetCurrentPlayer().Language);
            }
        }

        public override void OnEnable() {
            DisableDeleteMode();
        }

        private void OnDeleteClick() {
            // Only the first click raises StartDelete; more clicks while in delete mode do
            // nothing.
            if (!deleteMode) {
                EnableDeleteMode();
                if (StartDelete != null) {
                    StartDelete();
                }
            }
        }

        public void EnableDeleteMode() {
            deleteMode = true;
            selectToggle.isOn = true;
            contentTransform.offsetMin = new Vector2(80f, contentTransform.offsetMin.y);
        }

        public void DisableDeleteMode() {
            deleteMode = false;
            contentTransform.offsetMin = new Vector2(0f, contentTransform.offsetMin.y);
        }
    }
}
