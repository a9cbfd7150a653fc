/*
 * Adds a translate-button label to the translatable message component. The label is set only when
 * the message is translated and the panel is shown. Clicks re-render the content and reset the
 * label from the wrapper's displayOriginal flag.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    public class MobileComponentMessageMessageTranslatable : ComponentMessageMessageTranslatable
    {
        public Text translateButtonText;

        protected override void HandleTranslateTweaks(Message message)
        {
            if (ChatLanguageUtils.IsTranslated(message))
            {
                SetTranslatePanelActive(true);
                // Untranslated messages hide the panel and leave the label untouched.
                UpdateTranslateButtonText();
            }
            else
            {
                SetTranslatePanelActive(false);
            }
        }

        private void UpdateTranslateButtonText()
        {
            if (messageWrapper.displayOriginal)
            {
                // When the original text is shown, the label offers translation; otherwise it uses
                // the translated-state title.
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

        protected override void UpdateChatContent(MessageWrapper messageWrapper)
        {
            // Replaces the base method instead of calling it: the same text refresh is done,
            // followed by the label update.
            SetContentText(GetMessageContent(messageWrapper));
            UpdateTranslateButtonText();
        }
    }
}
