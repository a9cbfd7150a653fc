/*
 * Lists each of the current player's conversations as a selectable row and deletes the chosen
 * ones. OnEnable hides the confirm panel and rebuilds the rows in the player's list order, with
 * every toggle off. The delete button passes the selected count to DeleteMessagesPanel and shows
 * it. DeleteSelected then runs one task for each selected row.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    /// <summary>
    /// The player's conversations to choose from for deleting: each row has a select toggle; delete
    /// asks the delete panel to confirm, which then calls DeleteSelected.
    /// </summary>
    public class MessageConversationManagePanel : MonoBehaviour {
        public GameObject conversationPrefab;
        public Transform contentTransform;
        public Button deleteButton;
        public DeleteMessagesPanel deleteMessagesPanel;

        /// <summary>
        /// The rows made in OnEnable. Selection is read from each row's Toggle, so the prefab needs
        /// a Toggle as well as a ComponentPanelConversation.
        /// </summary>
        private List<GameObject> spawnedConversations = new List<GameObject>();

        public void Awake() {
            deleteButton.onClick.AddListener(OnDeleteClick);
        }

        public void OnEnable() {
            deleteMessagesPanel.gameObject.SetActive(false);
            UnityUtils.ClearGameObjectList(spawnedConversations);
            Player player = Player.GetCurrentPlayer();
            if (player == null) {
                return;
            }
            for (int i = 0; i < player.conversations.Count; ++i) {
                GameObject panel = UnityUtils.InstantiateFromPrefab(conversationPrefab, contentTransform);
                spawnedConversations.Add(panel);
                panel.GetComponent<ComponentPanelConversation>().SetConversation(player.conversations[i]);
                // Every row starts unselected, whatever the prefab's toggle is set to.
                panel.GetComponent<Toggle>().isOn = false;
            }
        }

        public int GetSelectedCount() {
            return GetSelected().Count;
        }

        private List<GameObject> GetSelected() {
            // Reads the toggles each time it is called; the count is never cached.
            return spawnedConversations.FindAll(panel => panel.GetComponent<Toggle>().isOn);
        }

        private void OnDeleteClick() {
            deleteMessagesPanel.Init(GetSelectedCount());
            deleteMessagesPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// A conversation whose delete task fails stays, selected.
        /// </summary>
        public void DeleteSelected() {
            List<GameObject> selected = GetSelected();
            for (int i = 0; i < selected.Count; ++i) {
                GameObject panel = selected[i];
                Conversation conversation = panel.GetComponent<ComponentPanelConversation>().Conversation;
                DeleteConversationTask deleteTask = new DeleteConversationTask(conversation);
                // Each success destroys its row and fires a Delete conversation event, which the
                // conversation list uses to drop its own row. For example, with three selected and
                // one failure, that one row stays, still selected.
                if (deleteTask.Execute()) {
                    spawnedConversations.Remove(panel);
                    Destroy(panel);
                    PlayerEvents.FireConversationEvent(new ConversationEventArgs(ConversationEventType.Delete, conversation));
                } else {
                    LogUtils.LogWarning("Failed to execute DeleteConversationTask");
                }
            }
        }
    }
}
