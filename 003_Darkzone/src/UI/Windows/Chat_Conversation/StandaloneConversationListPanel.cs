/*
 * Desktop conversation list that coordinates multi-select deletion across its spawned rows and a
 * separate delete panel. A StartDelete from any row opens the delete panel with the count of rows
 * whose toggle is on. The panel's confirm event deletes those conversations with one task per row,
 * and its abort event takes selected rows out of delete mode. Selection is read straight from each
 * row's toggle, not kept in a separate list.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;

namespace UI.Windows.Chat_Conversation {
    public class StandaloneConversationListPanel : ConversationListPanel {
        public StandaloneDeleteMessagesPanel deleteMessagesPanel;

        public void Awake() {
            deleteMessagesPanel.DeleteClicked += OnDeleteMessagesClicked;
            deleteMessagesPanel.DeleteAborted += OnDeleteAborted;
        }

        public void OnDeleteMessagesClicked() {
            DeleteSelectedConversations();
        }

        protected override void AddConversation(Conversation conversation) {
            GameObject prefab = CreateConversationPanel();
            spawnedConversations.Add(prefab);

            StandaloneComponentPanelConversation comp = prefab.GetComponent<StandaloneComponentPanelConversation>();
            comp.SetConversation(conversation);
            // Every spawned row feeds the same handler, so a delete click on any row starts the
            // shared selection flow.
            comp.StartDelete += OnStartDeleteClicked;
        }

        private void OnStartDeleteClicked() {
            // The clicked row turned its own toggle on before raising StartDelete, so it is
            // counted. Example: if row A was already selected and the user clicks delete on row B,
            // A and B enter delete mode and the panel is set up with 2.
            for (int i = 0; i < spawnedConversations.Count; ++i) {
                GameObject go = spawnedConversations[i];
                StandaloneComponentPanelConversation comp = go.GetComponent<StandaloneComponentPanelConversation>();
                if (comp.selectToggle.isOn) {
                    comp.EnableDeleteMode();
                }
            }

            deleteMessagesPanel.Init(GetSelectedCount());
            deleteMessagesPanel.gameObject.SetActive(true);
        }

        private int GetSelectedCount() {
            int count = 0;

            for (int i = 0; i < spawnedConversations.Count; ++i) {
                GameObject go = spawnedConversations[i];
                StandaloneComponentPanelConversation comp = go.GetComponent<StandaloneComponentPanelConversation>();
                if (comp.selectToggle.isOn) {
                    ++count;
                }
            }

            return count;
        }

        public void DeleteSelectedConversations() {
            List<StandaloneComponentPanelConversation> selected = null;

            // Selected rows are gathered first so that removing them from spawnedConversations
            // below does not disturb this index loop. The list is only created once a selected row
            // is found, so with none selected nothing happens.
            for (int i = 0; i < spawnedConversations.Count; ++i) {
                GameObject go = spawnedConversations[i];
                StandaloneComponentPanelConversation comp = go.GetComponent<StandaloneComponentPanelConversation>();
                if (comp.selectToggle.isOn) {
                    if (selected == null) { selected = new List<StandaloneComponentPanelConversation>(); }
                    selected.Add(comp);
                }
            }

            if (selected != null) {
                for (int i = 0; i < selected.Count; ++i) {
                    StandaloneComponentPanelConversation comp = selected[i];

                    DeleteConversationTask deleteTask = new DeleteConversationTask(comp.Conversation);
                    // A failed task leaves the row and its conversation in place.
                    if (deleteTask.Execute()) {
                        // Delete after executing the task, just in case we fail to clear the cached messages from the player object.
                        spawnedConversations.Remove(comp.gameObject);
                        Destroy(comp.gameObject);

                        // Unity defers Destroy to the end of the frame, so comp.Conversation can
                        // still be read for the event.
                        PlayerEvents.FireConversationEvent(new ConversationEventArgs(ConversationEventType.Delete,
                            comp.Conversation));
                    } else {
                        LogUtils.LogWarning("Failed to execute DeleteConversationTask");
                    }
                }
            }
        }

        private void OnDeleteAborted() {
            for (int i = 0; i < spawnedConversations.Count; ++i) {
                GameObject go = spawnedConversations[i];
                StandaloneComponentPanelConversation comp = go.GetComponent<StandaloneComponentPanelConversation>();
                if (comp.selectToggle.isOn) {
                    comp.DisableDeleteMode();
                }
            }
        }
    }
}
