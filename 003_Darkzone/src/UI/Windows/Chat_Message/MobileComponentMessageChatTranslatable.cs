/*
 * Adds a translate-button label to the translatable chat component. Each time the base updates the
 * button display, the label is reset from the wrapper's displayOriginal flag. After a content
 * refresh the display update runs again, so the label follows each toggle.
 */
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    public class MobileComponentMessageChatTranslatable : ComponentMessageChatTranslatable
    {
        public Text translateButtonText;

        protected override void UpdateTranslateButtonDisplay()
        {
            base.UpdateTranslateButtonDisplay();
            UpdateTranslateButtonText();
        }

        private void UpdateTranslateButtonText()
        {
            // When the original text is shown, the label offers translation; otherwise it uses the
            // translated-state title.
            if (chatWrapper.displayOriginal)
            {
                SetTranslateButtonText(LanguageContext.GetScriptLanguageEntry("chat_translate_button_title"));
            }
            else
            {
                SetTranslateButtonText(LanguageContext.GetScriptLanguageEntry("chat_translated_button_title"));
            }
        }

        private void SetTranslateButtonText(string text)
        {
            if (translateButtonText == null)
            {
                LogUtils.LogError("translateButtonText is not set!");
                return;
            }

            translateButtonText.text = text;
        }

        protected override void UpdateChatContent(ChatWrapper chatWrapper, ChatRoomType roomType)
        {
            base.UpdateChatContent(chatWrapper, roomType);
            // Running the display update after the base refresh keeps the label in step with the
            // newly flipped flag.
            UpdateTranslateButtonDisplay();
        }
    }
}
