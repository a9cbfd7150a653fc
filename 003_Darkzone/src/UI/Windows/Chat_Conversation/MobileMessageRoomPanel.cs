/*
 * Mobile room panel with a manage view. While the panel state is Manage, activating or
 * deactivating shows or hides the manage panel instead of running the inherited switch.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    public class MobileMessageRoomPanel : MessageRoomPanel {
        public MessageConversationManagePanel conversationManagePanel;

        public override void ParentAwake() {
            base.ParentAwake();
            // Hidden from the start, so it appears only once Manage state activates it.
            conversationManagePanel.gameObject.SetActive(false);
        }

        protected override void DeactivatePanel() {
            if (panelState == ConversationPanelState.Manage) {
                conversationManagePanel.gameObject.SetActive(false);
            } else {
                base.DeactivatePanel();
            }
        }

        protected override void ActivatePanel() {
            if (panelState == ConversationPanelState.Manage) {
                conversationManagePanel.gameObject.SetActive(true);
            } else {
                base.ActivatePanel();
            }
        }
    }
}
