/*
 * Mobile confirm-delete panel where a checkbox must be ticked before the inherited delete button
 * acts. The ticked state is held only as the sprite the checkbox image shows, and Init resets it
 * to unticked. A confirmed delete asks the manage panel to remove the selected conversations, then
 * hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    public class MobileDeleteMessagesPanel : DeleteMessagesPanel {
        public Button checkboxButton;
        public Image checkboxImage;
        public MessageConversationManagePanel managePanel;
        public Sprite checkboxOn;
        public Sprite checkboxOff;

        public override void Awake() {
            base.Awake();
            checkboxButton.onClick.AddListener(OnCheckboxClick);
        }

        public override void Init(int numConversations) {
            base.Init(numConversations);
            checkboxImage.sprite = checkboxOff;
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, deleteButton);
            // With no conversations the checkbox cannot be clicked, so delete stays disabled.
            if (numConversations > 0) {
                checkboxButton.interactable = true;
            } else {
                checkboxButton.interactable = false;
            }
        }

        public void OnCheckboxClick() {
            // Passes the current state, and ToggleCheckbox flips it, so a ticked box becomes
            // unticked.
            ToggleCheckbox(IsChecked());
        }

        private bool IsChecked() {
            return checkboxImage.sprite == checkboxOn ? true : false;
        }

        private void ToggleCheckbox(bool isChecked) {
            if (isChecked) {
                checkboxImage.sprite = checkboxOff;
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, deleteButton);
            } else {
                checkboxImage.sprite = checkboxOn;
                // Ticking alone is not enough: with zero selected conversations the delete button
                // stays disabled.
                if (numConversationsSelected > 0) {
                    ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, deleteButton);
                } else {
                    ButtonUtils.ChangeButtonType(ButtonType.Disabled, deleteButton);
                }
            }
        }

        protected override void OnDeleteClick() {
            // Both conditions are checked again here, so a click does nothing unless the box is
            // ticked and at least one conversation is selected.
            if (IsChecked() && numConversationsSelected > 0) {
                managePanel.DeleteSelected();
                gameObject.SetActive(false);
            }
        }
    }
}
