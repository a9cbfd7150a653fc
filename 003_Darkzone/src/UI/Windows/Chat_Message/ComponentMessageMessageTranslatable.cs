/*
 * Builds on the message component by choosing translated or original text for the content.
 * GetMessageContent returns the message's content for the current player's language unless the
 * wrapper's displayOriginal flag is set or the message has no translations. SetMessageContent
 * renders that text and then shows the translate panel only for messages that ChatLanguageUtils
 * reports as translated. The button listener added in Awake flips displayOriginal on the wrapper
 * and re-renders through UpdateChatContent.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    public class ComponentMessageMessageTranslatable : ComponentMessageMessage
    {
        public GameObject translatePanel;
        public Button translateButton;

        public override void Awake()
        {
            base.Awake();

            // Each click toggles between the original and the translated text; the listener is
            // added once per Awake.
            translateButton.onClick.AddListener(HandleTranslateButtonClick);
        }

        protected override void SetMessageContent(MessageWrapper messageWrapper)
        {
            base.SetMessageContent(messageWrapper);

            // The base call already renders the text through the overridden GetMessageContent, so
            // only the panel's visibility is left to decide here.
            HandleTranslateTweaks(messageWrapper.message);
        }

        protected override string GetMessageContent(MessageWrapper messageWrapper)
        {
            var message = messageWrapper.message;

            // Translated content needs all three conditions together. For example, a message whose
            // translations list is empty shows Content even when displayOriginal is false.
            if (!messageWrapper.displayOriginal && message.translations != null && message.translations.Count > 0)
            {
                string language = Player.GetCurrentPlayer().Language;
                return message.GetContentForLanguage(language);
            }
            else
            {
                return message.Content;
            }
        }

        protected virtual void HandleTranslateTweaks(Message message)
        {
            if (ChatLanguageUtils.IsTranslated(message))
            {
                SetTranslatePanelActive(true);
            }
            else
            {
                SetTranslatePanelActive(false);
            }
        }

        protected void SetTranslatePanelActive(bool active)
        {
            if (translatePanel == null)
            {
                LogUtils.LogError("translatePanel is not set!");
                return;
            }

            translatePanel.SetActive(active);
        }

        private void HandleTranslateButtonClick()
        {
            // The toggle state is stored on the wrapper object rather than on this component.
            messageWrapper.displayOriginal = !messageWrapper.displayOriginal;
            UpdateChatContent(messageWrapper);
        }

        protected virtual void UpdateChatContent(MessageWrapper messageWrapper)
        {
            // Only the text is refreshed here; the panel's visibility is not recomputed, and
            // subclasses override this to update their button label too.
            SetContentText(GetMessageContent(messageWrapper));
        }
    }
}
