/*
 * Fills one chat list entry from a ChatWrapper and the room it belongs to. Init clears the entry,
 * stores the wrapper and room, and sets the title colour. It then runs the Init hook and routes
 * the chat by its Display type to a content setter. After that, SetExtraContent applies the VIP
 * and alert marks. Regular and alert chats show the sender with a name suffix that depends on the
 * room. System chats carry JSON in Content, which is parsed into localized titles, text and icons.
 * Combat system chats also reveal a results button; clicking it parses the same JSON again and
 * opens the battle report panel.
 */
using System;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientFramework.Utils;
using UnitType = MeltaTro.Data.UnitType;

namespace UI.Windows.Chat_Message {
	public class ComponentMessageChat : ComponentMessage {
		public Image pushAlertImage;

		/// <summary>
		/// Null until Init stores a wrapper; Message returns null in that state, while Id and the
		/// other members that read chatWrapper.chat expect Init to have been given a non-null
		/// wrapper.
		/// </summary>
		protected ChatWrapper chatWrapper;

		/// <summary>
		/// Read by DecideTitleTextColour and by the name-suffix lookup, so Init stores it before
		/// either of them runs.
		/// </summary>
		protected ChatRoomType roomType;

		/// <summary>
		/// Each constant below is a localization key passed to
		/// LanguageContext.GetScriptLanguageEntry, and the attribute carries the text for that key.
		/// The {n} placeholders are filled by StringUtils.SafeFormat in the order of the arguments
		/// passed in SetSystemContent.
		/// </summary>
		[Translate("Admin")]
		public const string AdminName = "chat_admin_name";

		[Translate("Member Added")]
		public const string JoinedAllianceTitle = "chat_alliance_member_joined_title";

		[Translate("{0} has joined the Alliance")]
		public const string JoinedAllianceChat = "chat_alliance_member_joined";

		[Translate("Member Left")]
		public const string LeftAllianceTitle = "chat_alliance_member_left_title";

		[Translate("{0} has left the Alliance")]
		public const string LeftAllianceChat = "chat_alliance_member_left";

		[Translate("Member Kicked")]
		public const string KickedAllianceTitle = "chat_alliance_member_kicked_title";

		[Translate("{0} kicked {1}")]
		public const string KickedAllianceChat = "chat_alliance_member_kicked";

		[Translate("Bulletin Updated")]
		public const string MotdChangedTitle = "chat_alliance_motd_changed_title";

		[Translate("Nuclear Missile Strike")]
		public const string NukeStrikeTitle = "chat_nuclear_missile_strike_title";

		/// <summary>
		/// The placeholders are filled with the alliance name, the bracketed tag (empty when
		/// missing), the silo description, the origin coordinates and the target coordinates.
		/// </summary>
		[Translate("Nuke launched by {0} {1} from {2} {3} to {4}!")]
		public const string NukeStrikeChat = "chat_nuclear_missile_strike";

		[Translate("Rally Created")]
		public const string RallyCreatedTitle = "chat_rally_created_title";

		[Translate("{0} has created a Rally to [{1}, {2}]")]
		public const string RallyCreatedChat = "chat_rally_created";

		[Translate("Ally Offensive")]
		public const string AllyOffensiveTitle = "chat_ally_offensive_title";

		[Translate("{0} launched an attack against {1} at [{2},{3}]")]
		public const string AllyOffensiveChat = "chat_ally_offensive_chat";

		[Translate("Ally Attacked")]
		public const string AllyAttackedTitle = "chat_ally_attacked_title";

		[Translate("{0} was attacked by {1}! The attack originated from [{2},{3}]!")]
		public const string AllyAttackedChat = "chat_ally_attacked_chat";
		
		[Translate("{0} {1} granted the title [{2}] to {3}")]
		public const string TitleGrantedChat = "chat_title_granted_chat";
		
		[Translate("{0} had the title [{1}] revoked")]
		public const string TitleRevokedChat = "chat_title_revoked_chat";
		
		/// <summary>
		/// CalculateSize adds this fixed height to the measured text height; for example, text
		/// measuring 43 gives 72 + 43 = 115.
		/// </summary>
		public const float BaseChatHeight = 72f;

		public const float DefaultTextHeight = 43f;

		public const float DefaultTextWidth = 695f;

		/// <summary>
		/// Alerts wrap at 625 instead of 695, so the same text can measure taller in an alert entry
		/// than in a regular one.
		/// </summary>
		public const float AlertTextWidth = 625f;

		public Button combatResultsButton;

		/// <summary>
		/// Exposes the wrapped Chat as the base message, or null before any wrapper is set.
		/// </summary>
		public override MeltaTro.Data.IMessage Message {
			get {
				if (chatWrapper == null) {
					return null;
				}

				return chatWrapper.chat;
			}
		}

		public long Id {
			get { return chatWrapper.chat.Id; }
		}
		
		/// <summary>
		/// The listener is added once per component lifetime rather than per Init, so reusing the
		/// entry for another chat does not stack click handlers.
		/// </summary>
		public override void Awake() {
			base.Awake();

			if (combatResultsButton != null) {
				combatResultsButton.onClick.AddListener(OnCombatResultsClick);
			}
		}

		public void Init(ChatWrapper chatWrapper, ChatRoomType roomType) {
			// Cleanup is called before the fields are replaced, so any earlier chat held by this
			// entry is still in place while it runs.
			Cleanup();

			this.chatWrapper = chatWrapper;
			this.roomType = roomType;
			
			// The title colour is set only for these source types. roomType must already hold the
			// new value, because DecideTitleTextColour switches on the field rather than on its
			// argument.
			if (sourceType == SourceType.Other || sourceType == SourceType.System || sourceType == SourceType.Unknown) {
				if (titleText != null) {
					DecideTitleTextColour(sourceType);
				} else {
					LogUtils.LogError("Cannot set titleText.color as titleText is null");
				}
			}

			// The Init hook runs before the content is set, and it runs even when the wrapper is
			// null.
			Init();

			if (chatWrapper != null) {
				if (contentText != null && titleText != null) {
					SetChatContent(chatWrapper, roomType);
				} else {
					LogUtils.LogError("Aborted SetChatContent() as at least one of contentText and titleText is null");
				}
			} else {
				LogUtils.LogError("Aborted SetChatContent() as the chatWrapper is null");
			}
		}

		/// <summary>
		/// Realm and Alliance rooms get their own colours; any other room leaves the colour
		/// titleText already has.
		/// </summary>
		protected virtual void DecideTitleTextColour(SourceType sourceType) {
			switch (roomType) {
				case ChatRoomType.Realm: 
					titleText.color = TextUtils.secondary2Color;
					break;
				case ChatRoomType.Alliance: 
					titleText.color = TextUtils.friendlyColor;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns a suffix such as " [ABC]" to append to the sender name, or null. Only Regular
		/// and Alert chats in a Realm or Alliance room can get one.
		/// </summary>
		protected string GetChatNameExtension(Chat chat, ChatRoomType roomType) {
			switch (chat.Display) {
				case ChatDisplayType.Regular:
				case ChatDisplayType.Alert: {
					switch (roomType) {
						case ChatRoomType.Realm:
							return GetRealmNameExtension(chat);
						case ChatRoomType.Alliance:
							return GetAllianceNameExtension(chat);
						default:
							break;
					}

					break;
				}
			}

			return null;
		}

		/// <summary>
		/// Prefers the tag sent with the chat. If that tag is empty and the chat is the current
		/// player's own, it falls back to that player's alliance tag, so the player's own messages
		/// show a tag while they are in an alliance.
		/// </summary>
		protected virtual string GetRealmNameExtension(Chat chat) {
			if (!string.IsNullOrEmpty(chat.AllianceTag)) {
				return " [" + chat.AllianceTag + "]";
			}

			Player currentPlayer = Player.GetCurrentPlayer();

			if (chat.Sender == currentPlayer.UniqueId && currentPlayer.allianceUID.HasUniqueId()) {
				return " [" + currentPlayer.NetworkAlliance.Tag + "]";
			}

			return null;
		}

		/// <summary>
		/// Turns the sender's rank subtype into a localized rank name through its AllianceRankMold.
		/// An empty subtype or an unknown mold gives null, so no suffix is added.
		/// </summary>
		protected virtual string GetAllianceNameExtension(Chat chat) {
			if (!string.IsNullOrEmpty(chat.AllianceRankSubtype)) {
				AllianceRankMold mold = MoldManager.Get().GetMold<AllianceRankMold>(chat.AllianceRankSubtype);

				if (mold != null) {
					return " [" + LanguageContext.GetServerLanguageEntry(mold.name) + "]";
				}
			}

			return null;
		}

		/// <summary>
		/// Picks a content setter by Display. A display type outside these four cases sets no
		/// content but still goes through SetExtraContent.
		/// </summary>
		protected virtual void SetChatContent(ChatWrapper chatWrapper, ChatRoomType roomType) {
			Chat chat = chatWrapper.chat;

			switch (chat.Display) {
				case ChatDisplayType.Regular:
				case ChatDisplayType.Alert:
					SetRegularContent(chat);
					break;
				case ChatDisplayType.Admin:
					SetAdminContent(chat);
					break;
				case ChatDisplayType.System:
					SetSystemContent(chat);
					break;
			}

			SetExtraContent(chat);
		}

		protected virtual void SetRegularContent(Chat chat) {
			SetContentText(chat.Content);
			SetSprite(chat.Sender, chat.Icon);

			string extension = GetChatNameExtension(chat, roomType);
			// With the extension " [ABC]", the title reads as the sender's display name followed
			// by " [ABC]"; a null extension leaves just the display name.
			SetTitleText(extension != null ? Player.GetDisplayName(chat.SenderName) + extension : Player.GetDisplayName(chat.SenderName));

			SetTitle(chat.TitleSubtype);
		}

		protected virtual void SetAdminContent(Chat chat) {
			SetContentText(chat.Content);
			SetTitleText(LanguageContext.GetScriptLanguageEntry(AdminName));
		}

		/// <summary>
		/// Virtual so that subclasses can append their own steps after the VIP and alert handling.
		/// </summary>
		protected virtual void SetExtraContent(Chat chat) {
			HandleVipLevel(chat);
			HandleAlertTweaks(chat);
		}

		/// <summary>
		/// All three VIP widgets must be assigned, or nothing changes. The local player's own
		/// messages use live VIP state. Other senders use chat.VipLevel, whose sign marks whether
		/// VIP is active: 5 shows level 5 active, -3 shows level 3 inactive, and 0 shows level 0
		/// inactive.
		/// </summary>
		protected void HandleVipLevel(Chat chat) {
			if (vipImage == null || vipLevelText == null || vipGlowImage == null) {
				return;
			}

			Player currentPlayer = Player.GetCurrentPlayer();

			if (chat.Sender == currentPlayer.UniqueId) {
				if (currentPlayer.IsVipActive()) {
					SetVipValues(currentPlayer.GetDisplayVipLevel(), true);
				} else {
					SetVipValues(currentPlayer.GetDisplayVipLevel(), false);
				}
			} else {
				if (chat.VipLevel > 0) {
					SetVipValues(chat.VipLevel, true);
				} else {
					SetVipValues(-chat.VipLevel, false);
				}
			}
		}

		/// <summary>
		/// Both branches set the image state explicitly, so an entry reused from an alert chat does
		/// not keep showing the alert image.
		/// </summary>
		protected void HandleAlertTweaks(Chat chat) {
			if (chat.Display == ChatDisplayType.Alert) {
				if (pushAlertImage != null) {
					pushAlertImage.gameObject.SetActive(true);
				} else {
					LogUtils.LogError("Trying to display alert but there is no pushAlertImage set: " + Message.Content);
				}
			} else {
				if (pushAlertImage != null) {
					pushAlertImage.gameObject.SetActive(false);
				}
			}
		}

		protected void SetSystemContent(Chat chat) {
			// System content is JSON in one of two shapes. One has a top-level "source" naming an
			// alliance or event message. The other has a "subtype" with a nested "data" object
			// whose own "source" names a combat message.
			JsonData messageJson = JsonUtils.ConvertToJsonData(chat.Content);
			JsonData source = messageJson.Get("source");
			JsonData subType = messageJson.Get("subtype");

			// The combat results row is hidden first and shown again only by the two combat
			// branches below, so a system entry reused from a combat chat does not keep the row.
			if (combatResultsButton != null && (combatResultsButton.gameObject.transform.parent).gameObject.activeSelf) {
				combatResultsButton.gameObject.transform.parent.gameObject.SetActive(false);
			}
			
			if (source != null) {
				string sourceString = (string) source;

				switch (sourceString) {
					case "join": {
						JsonData jsonPlayerName = messageJson.Get("player_name");
						string playerName = Player.GetDisplayName((string) jsonPlayerName);

						if (jsonPlayerName != null) {
							SetTitleText(LanguageContext.GetScriptLanguageEntry(JoinedAllianceTitle));
							SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(JoinedAllianceChat), playerName));
							SetPortraitSprite(ResourceManager.GetAllianceIconSpriteResource("icon_alliance_join"));
						} else {
							LogUtils.LogError("Failed to handle jsonPlayerName: " + chat.Content);
						}

						break;
					}
					case "leave": {
						JsonData jsonPlayerName = messageJson.Get("player_name");
						string playerName = Player.GetDisplayName((string) jsonPlayerName);

						if (jsonPlayerName != null) {
							SetTitleText(LanguageContext.GetScriptLanguageEntry(LeftAllianceTitle));
							SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(LeftAllianceChat), playerName));
							SetPortraitSprite(ResourceManager.GetAllianceIconSpriteResource("icon_alliance_leavedeclinekick"));
						} else {
							LogUtils.LogError("Failed to handle jsonPlayerName: " + chat.Content);
						}
						
						break;
					}
					case "kick": {
						JsonData jsonPlayerName = messageJson.Get("player_name");
						string playerName = Player.GetDisplayName((string) jsonPlayerName);

						if (jsonPlayerName != null) {
							SetTitleText(LanguageContext.GetScriptLanguageEntry(KickedAllianceTitle));
							JsonData kickedName = messageJson.Get("target_name");
							SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(KickedAllianceChat), playerName, Player.GetDisplayName((string)kickedName)));
							SetPortraitSprite(ResourceManager.GetAllianceIconSpriteResource("icon_alliance_leavedeclinekick"));
						} else {
							LogUtils.LogError("Failed to handle jsonPlayerName: " + chat.Content);
						}

						break;
					}
					case "motd": {
						SetTitleText(LanguageContext.GetScriptLanguageEntry(MotdChangedTitle));
						JsonData jsonMotd = messageJson.Get("motd");
						string newMotd = (string) jsonMotd;
						SetContentText(newMotd);
						SetPortraitSprite(ResourceManager.GetAllianceIconSpriteResource("icon_alliance_leader"));
						break;
					}
					case "nuke": {
						JsonData jsonAllianceName = messageJson.Get("alliance_name");
						JsonData jsonAllianceTag = messageJson.Get("alliance_tag");
						string allianceName = (string) jsonAllianceName;
						// A missing tag yields an empty string rather than "[]", so the text
						// simply has nothing in that position.
						string allianceTag = jsonAllianceTag != null ? "[" + (string) jsonAllianceTag + "]" : string.Empty;
						if (allianceName != null) {
							// The origin coordinates are read as ints because they also drive the
							// silo lookup; for example, from_x 10 and from_y 20 give "[10,20]".
							int fromX = (int) messageJson.Get("from_x");
							int fromY = (int) messageJson.Get("from_y");
							string fromCoords = "[" + fromX + "," + fromY + "]";
							string toCoords = "[" + messageJson.Get("target_x") + "," + messageJson.Get("target_y") + "]";
							SiloType origin = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(fromX, fromY);
							string originText = GameScene.GetSiloDescription(origin);
							SetTitleText(LanguageContext.GetScriptLanguageEntry(NukeStrikeTitle));
							SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(NukeStrikeChat), allianceName, allianceTag, originText, fromCoords, toCoords));
							SetPortraitSprite(ResourceManager.GetMarchResources().iconMissiles);
						} else {
							LogUtils.LogError("Failed to handle jsonAllianceName: " + chat.Content);
						}
						break;
					}
					case "rally": {
						string targetName = messageJson.Get("player_name").GetString(true);
						int targetX = messageJson.Get("target_x").GetInt();
						int targetY = messageJson.Get("target_y").GetInt();
						// When no name is read, the title is still shown with the localized
						// unknown text as content. The rally icon is set in both cases.
						if (targetName != null) {
							SetTitleText(LanguageContext.GetScriptLanguageEntry(RallyCreatedTitle));
							SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(RallyCreatedChat), targetName, targetX, targetY));
						} else {
							SetTitleText(LanguageContext.GetScriptLanguageEntry(RallyCreatedTitle));
							SetContentText(LanguageContext.GetScriptLanguageEntry("unknown_text"));
							LogUtils.LogError("Failed to handle jsonPlayerName: " + chat.Content);
						}
						SetPortraitSprite(ResourceManager.GetMarchResources().iconRally);
						break;
					}
					
					case "title_granted": {
						string playerName = messageJson.Get("target_name").GetString(true);
						string allianceName = messageJson.Get("alliance_name").GetString(true);
						string allianceTag = $"[{messageJson.Get("alliance_tag").GetString(true)}]";
						string titleSubtype = messageJson.Get("title_subtype").GetString(true);

						TitleMold mold = MoldManager.Get().GetMold<TitleMold>(titleSubtype);
						// An unknown title subtype falls back to the localized unknown text
						// instead of leaving the title name empty.
						string titleName = mold != null ? LanguageContext.GetServerLanguageEntry(mold.name) : LanguageContext.GetScriptLanguageEntry("unknown_text");

						// The title key is taken from TitleGrantedMiscNotificationComponent, so
						// this chat and that notification share one heading.
						SetTitleText(LanguageContext.GetScriptLanguageEntry(TitleGrantedMiscNotificationComponent.titleGrantedTitle));
						var contentText = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(TitleGrantedChat), allianceName, allianceTag, titleName, playerName);
						SetContentText(contentText);
						SetPortraitSprite(ResourceManager.GetAllianceIconSpriteResource("icon_alliance_promote"));
						break;
					}
					case "title_revoked": {
						string playerName = messageJson.Get("target_name").GetString(true);
						string titleSubtype = messageJson.Get("title_subtype").GetString(true);

						TitleMold mold = MoldManager.Get().GetMold<TitleMold>(titleSubtype);
						string titleName = mold != null ? LanguageContext.GetServerLanguageEntry(mold.name) : LanguageContext.GetScriptLanguageEntry("unknown_text");
						
						SetTitleText(LanguageContext.GetScriptLanguageEntry(TitleRevokedMiscNotificationComponent.titleRevokedTitle));
						var contentText = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(TitleRevokedChat), playerName, titleName);
						SetContentText(contentText);
						SetPortraitSprite(ResourceManager.GetAllianceIconSpriteResource("icon_alliance_demote"));
						break;
					}
					
					default: {
						LogUtils.LogError("Unhandled Source: " + sourceString + ", content: " + chat.Content);
						break;
					}
				}
			} else if (subType != null) {
				// For subtype messages, the switch key is data.source, not the value of the
				// top-level "subtype".
				JsonData jsonData = messageJson.Get("data");
				string subtypeString = (string) jsonData.Get("source");

				switch (subtypeString) {
					case "interact_attack_city":
					case "interact_attack_march": {
						string targetOwnerNameUnformatted = (string) jsonData.Get("target_owner_name");
						// The alliance tag is optional. A missing key or an empty tag leaves the
						// bare display name; otherwise a tag such as XY gives the display name
						// followed by " [XY]".
						string targetAllianceTag = jsonData.Keys.Contains("target_alliance_tag")  ? (string) jsonData.Get("target_alliance_tag") : null;
						string targetOwnerName = string.IsNullOrEmpty(targetAllianceTag) ? Player.GetDisplayName(targetOwnerNameUnformatted) : Player.GetDisplayName(targetOwnerNameUnformatted) + " [" + targetAllianceTag + "]";
						int destinationX = (int) jsonData.Get("destination_x");
						int destinationY = (int) jsonData.Get("destination_y");
						string ownerNameUnformatted = (string) jsonData.Get("owner_name");
						string ownerName = Player.GetDisplayName(ownerNameUnformatted);
						SetTitleText(LanguageContext.GetScriptLanguageEntry(AllyOffensiveTitle));
						SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(AllyOffensiveChat), ownerName, targetOwnerName, destinationX, destinationY));
						SetPortraitSprite(ResourceManager.GetMarchIntentSpriteResource("icon_target"));

						// Reveals the results button for this combat message; its click handler
						// parses this same "data" object again.
						if (combatResultsButton != null && !combatResultsButton.gameObject.transform.parent.gameObject.activeSelf) {
							combatResultsButton.gameObject.transform.parent.gameObject.SetActive(true);
						}
						break;
					}
					case "attacked": {
						string ownerName = Player.GetDisplayName((string) jsonData.Get("target_owner_name"));
						string attackerName = (string) jsonData.Get("owner_name");
						// The attacker's tag comes from "alliance_tag", and start_x and start_y
						// give the point the attack came from.
						string allianceTag = jsonData.Keys.Contains("alliance_tag")  ? (string) jsonData.Get("alliance_tag") : null;
						string attacker = string.IsNullOrEmpty(allianceTag) ? Player.GetDisplayName(attackerName) : Player.GetDisplayName(attackerName) + " [" + allianceTag + "]";
						int startX = (int) jsonData.Get("start_x");
						int startY = (int) jsonData.Get("start_y");
						SetTitleText(LanguageContext.GetScriptLanguageEntry(AllyAttackedTitle));
						SetContentText(StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(AllyAttackedChat), ownerName, attacker, startX, startY));
						SetPortraitSprite(ResourceManager.GetActionSpriteResource("icon_defenses"));

						if (combatResultsButton != null && !combatResultsButton.gameObject.transform.parent.gameObject.activeSelf) {
							combatResultsButton.gameObject.transform.parent.gameObject.SetActive(true);
						}
						break;
					}
					
					default: {
						LogUtils.LogError("Unhandled Subtype: " + subtypeString + ", content: " + chat.Content);
						break;
					}
				}
			} else {
				LogUtils.LogError("Failed to handle jsonSource: " + chat.Content);
			}
		}

		/// <summary>
		/// Overridable hook called by Init; the default starts the base class time coroutine.
		/// </summary>
		protected virtual void Init() {
			BeginTimeCoroutine();
		}
		
		protected void Resize() {
			float totalSize = CalculateSize();
			int height = (int) Mathf.Ceil(totalSize);
			
			float contentSize = CalculateContentSize();
			int textHeight = (int) Mathf.Ceil(contentSize);
		}

		/// <summary>
		/// Sets the text width for the display type, with zero height, then returns
		/// preferredHeight, which is the height the text needs at that width. Returns 0 when there
		/// is no contentText.
		/// </summary>
		protected virtual float CalculateContentSize() {
			if (contentText == null) {
				return 0;
			}

			switch (chatWrapper.chat.Display) {
				case ChatDisplayType.Alert:
					contentText.rectTransform.sizeDelta = new Vector2(AlertTextWidth, 0);
					break;
				default:
					contentText.rectTransform.sizeDelta = new Vector2(DefaultTextWidth, 0);
					break;
			}

			return contentText.preferredHeight;
		}
		
		/// <summary>
		/// Adds BaseChatHeight to the text height; for example, content measuring 43 gives 115.
		/// </summary>
		private float CalculateSize() {
			float contentSize = CalculateContentSize();

			return BaseChatHeight + contentSize;
		}

		/// <summary>
		/// Parses the chat JSON again, takes its "data" object and builds a Notification from it.
		/// The notification's source selects the typed wrapper used for CombatDisplayData, and both
		/// interact sources use CombatMarchNotification.
		/// </summary>
		protected void OnCombatResultsClick() {
			Chat chat = chatWrapper.chat;
			JsonData messageJson = JsonUtils.ConvertToJsonData(chat.Content);
			JsonData data = messageJson.Get("data");

			Notification notification = Notification.ParseChatNotification((data));
			CombatDisplayData combatData = null;

			// A source other than these three leaves combatData null.
			switch (EnumUtils.GetNotificationSource(notification.GetData("source"))) {
				case NotificationSource.Attacked: {
					AttackedNotification an = new AttackedNotification(notification);
					combatData = new CombatDisplayData(an);
					break;
				}
				case NotificationSource.InteractAttackCity: {
					CombatMarchNotification cmn = new CombatMarchNotification(notification);
					combatData = new CombatDisplayData(cmn);
					break;
				}
				case NotificationSource.InteractAttackMarch: {
					CombatMarchNotification cmn = new CombatMarchNotification(notification);
					combatData = new CombatDisplayData(cmn);
					break;
				}
			}
			
			// The panel is taken from the main HUD and given its data before ActivityManager shows
			// it.
			BattleReportPanel panel = UIController.GetUIController().mainHudPanel.battleReportPanel.GetComponent<BattleReportPanel>();
			panel.SetDisplayData(combatData);
			ActivityManager.Show(panel);
		}
		
	}
}
