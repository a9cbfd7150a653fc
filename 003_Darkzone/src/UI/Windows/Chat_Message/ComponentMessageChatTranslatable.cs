/*
 * Adds translation to a chat entry. Regular and admin content comes from GetChatContent. It picks
 * the translation for the player's language, unless chatWrapper.displayOriginal is set or no
 * translations exist. After the base extras, a translate panel is shown when the chat is already
 * translated or could be. If a translation exists, its button toggles displayOriginal and
 * refreshes the text; if not, it requests one and stays disabled until the request task reports
 * success or failure.
 */
using System;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message {
	public class ComponentMessageChatTranslatable : ComponentMessageChat {
		/// <summary>
		/// Button tint used while translated text is shown; UnTranslatedColor is used while the
		/// original is shown.
		/// </summary>
		public static readonly Color TranslatedColor = ColorExtensions.FromRGBHex(0x9ED6FB);

		public static readonly Color UnTranslatedColor = Color.white;

		public GameObject translatePanel;

		public Button translateButton;

		public Image translateButtonImage;

		public const float TranslationPanelHeight = 40f;

		public override void Awake() {
			base.Awake();

			// Registered once per component in Awake, like the base class's combat results button.
			translateButton.onClick.AddListener(HandleTranslateButtonClick);
		}

		/// <summary>
		/// Same as the base version, except that the content text goes through GetChatContent.
		/// </summary>
		protected override void SetRegularContent(Chat chat) {
			SetContentText(GetChatContent(chatWrapper));
			SetSprite(chat.Sender, chat.Icon);

			string extension = GetChatNameExtension(chat, roomType);
			SetTitleText(extension != null ? Player.GetDisplayName(chat.SenderName) + extension : Player.GetDisplayName(chat.SenderName));

			SetTitle(chat.TitleSubtype);
		}

		protected override void SetAdminContent(Chat chat) {
			SetContentText(GetChatContent(chatWrapper));
			SetTitleText(LanguageContext.GetScriptLanguageEntry(AdminName));
		}

		protected override void SetExtraContent(Chat chat) {
			base.SetExtraContent(chat);
			HandleTranslateTweaks(chat);
		}

		/// <summary>
		/// Keeps the original content when the player chose to see it or when there are no
		/// translations; otherwise it uses the entry for the player's current language.
		/// </summary>
		protected string GetChatContent(ChatWrapper chatWrapper) {
			Chat chat = chatWrapper.chat;
			string content = chat.Content;

			if (!chatWrapper.displayOriginal && chat.translations != null && chat.translations.Count > 0) {
				string currentLanguage = Player.GetCurrentPlayer().Language;
				content = chat.GetContentForLanguage(currentLanguage);
			}

			return content;
		}

		protected void HandleTranslateTweaks(Chat chat) {
			string currentSupportedTranslation = ChatLanguageUtils.GetSupportedTranslation(Player.GetCurrentPlayer().Language);
			bool isTranslated = ChatLanguageUtils.IsTranslated(chat);

			// The panel shows for a chat that is already translated. It also shows for a chat in a
			// language other than the player's supported translation that has no translation yet,
			// so one can be requested. A chat in the player's own language with no translation
			// hides it.
			if (isTranslated || (chat.Language != currentSupportedTranslation && !HasTranslation())) {
				SetTranslatePanelActive(true);
				UpdateTranslateButtonDisplay();
				return;
			}

			SetTranslatePanelActive(false);
		}

		protected void SetTranslatePanelActive(bool active) {
			if (translatePanel == null) {
				LogUtils.LogError("translatePanel is not set!");
				return;
			}

			translatePanel.SetActive(active);
		}

		private void HandleTranslateButtonClick() {
			if (HasTranslation()) {
				UpdateTranslationState();
			} else {
				ChatLanguageUtils.RequestTranslate(chatWrapper.chat, roomType, OnTranslateTaskExecute);
			}
		}

		/// <summary>
		/// The button stays disabled from the request until either event fires, so a second request
		/// cannot be started in the meantime.
		/// </summary>
		private void OnTranslateTaskExecute(ChatTranslateTask task) {
			translateButton.interactable = false;
			task.RequestReceivedEvent += OnRequestReceived;
			task.RequestFailedEvent += OnRequestFailed;
		}

		private void OnRequestReceived(object sender, EventArgs e) {
			// The task can finish after this entry was destroyed, so the button is then
			// left alone.
			if (this.IsDestroyed()) {
				return;
			}

			translateButton.interactable = true;
		}

		/// <summary>
		/// Same destroyed-entry guard as OnRequestReceived.
		/// </summary>
		private void OnRequestFailed(object sender, EventArgs e) {
			if (this.IsDestroyed()) {
				return;
			}

			translateButton.interactable = true;
		}

		/// <summary>
		/// The flag is flipped first, because both the button colour and GetChatContent read it.
		/// </summary>
		protected void UpdateTranslationState() {
			chatWrapper.displayOriginal = !chatWrapper.displayOriginal;
			UpdateTranslateButtonDisplay();
			UpdateChatContent(chatWrapper, roomType);
		}

		protected bool HasTranslation() {
			Chat chat = chatWrapper.chat;
			return ChatLanguageUtils.HasTranslation(chat);
		}

		/// <summary>
		/// Only Regular, Alert and Admin content is rewritten; System content, which is built from
		/// JSON, is left as it is.
		/// </summary>
		protected virtual void UpdateChatContent(ChatWrapper chatWrapper, ChatRoomType roomType) {
			Chat chat = chatWrapper.chat;
			switch (chat.Display) {
				case ChatDisplayType.Regular:
				case ChatDisplayType.Alert:
					SetContentText(GetChatContent(chatWrapper));
					break;
				case ChatDisplayType.Admin:
					SetContentText(GetChatContent(chatWrapper));
					break;
			}
		}

		protected virtual void UpdateTranslateButtonDisplay() {
			if (chatWrapper.displayOriginal) {
				SetTranslateButtonImageColor(UnTranslatedColor);
			} else {
				SetTranslateButtonImageColor(TranslatedColor);
			}
		}

		protected void SetTranslateButtonImageColor(Color color) {
			if (translateButtonImage == null) {
				LogUtils.LogError("Cannot set color as translateButtonImage is null!");
				return;
			}

			translateButtonImage.color = color;
		}
	}
}
