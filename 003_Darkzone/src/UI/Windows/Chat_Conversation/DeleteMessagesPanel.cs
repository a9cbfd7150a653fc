/*
 * Confirms deleting conversations. Init takes the number selected and shows the delete button as
 * Disabled when it is zero. Delete raises DeleteClicked and hides the panel only when that number
 * is above zero. Cancel always raises DeleteAborted and hides the panel. Awake wires both
 * listeners once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    /// <summary>
    /// Asks to confirm deleting the selected conversations: delete goes on only with at least one
    /// selected, cancel aborts; either closes the panel.
    /// </summary>
    public class DeleteMessagesPanel : MonoBehaviour {
        public Button deleteButton;
        public Button cancelButton;

        protected int numConversationsSelected;

        public event UnityAction DeleteClicked;
        public event UnityAction DeleteAborted;

        public virtual void Awake() {
            deleteButton.onClick.AddListener(OnDeleteClick);
            cancelButton.onClick.AddListener(OnCancelClick);
        }

        public virtual void Init(int numConversations) {
            numConversationsSelected = numConversations;
            // A Disabled look does not stop clicks; OnDeleteClick checks the count again.
            ButtonUtils.ChangeButtonType(numConversations > 0 ? ButtonType.PrimaryActive : ButtonType.Disabled, deleteButton);
        }

        protected virtual void OnDeleteClick() {
            // With nothing selected the click does nothing and the panel stays open.
            if (numConversationsSelected > 0) {
                if (DeleteClicked != null) {
                    DeleteClicked();
                }
                gameObject.SetActive(false);
            }
        }

        protected virtual void OnCancelClick() {
            if (DeleteAborted != null) {
                DeleteAborted();
            }
            gameObject.SetActive(false);
        }
    }
}
