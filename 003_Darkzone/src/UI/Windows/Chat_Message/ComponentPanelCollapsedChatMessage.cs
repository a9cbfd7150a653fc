/*
 * Renders a one-line collapsed preview of a chat or a direct message into a single Text, as the
 * sender name followed by the content and wrapped in rich-text colour tags. The Init overload for
 * chats takes the name from the chat itself. The overload for messages resolves it in turn from
 * the current player, then an alliance member search, then a PlayerContainer lookup whose result
 * may arrive later through the PlayerRetrieved event. Each path ends in SetName, which decorates
 * the name by room type and sender and then writes the text through SetContent, so a placeholder
 * name can later be replaced. System chats carry JSON that is turned into localized alliance or
 * strike notices.
 */
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using System;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace UI.Windows.Chat_Message
{
    /// <summary>
    /// This class is responsible for setting the appearance of a Chat Message, the attributes include:
    /// - Short/Long message
    /// This is used in both chat & message.
    /// </summary>
    public class ComponentPanelCollapsedChatMessage : MonoBehaviour
    {
        /// <summary>
        /// Required for rendering: SetName logs an error and leaves the preview unwritten when this
        /// is null.
        /// </summary>
        public Text text;

        public MeltaTro.Data.IMessage Message
        {
            get
            {
                return message;
            }
        }
        /// <summary>
        /// Stays null until an Init overload succeeds, so Message returns null before then. Both
        /// Init overloads overwrite roomType.
        /// </summary>
        protected MeltaTro.Data.IMessage message = null;
        protected ChatRoomType roomType = ChatRoomType.Realm;

        public void Init(MeltaTro.Data.Chat chat, ChatRoomType roomType)
        {
            if (chat == null)
            {
                LogUtils.LogError("Chat object should not be null.");
                return;
            }

            // Detaches any handler left by an earlier message lookup, so the old container can no
            // longer call OnPlayerRetrieved on this component.
            ClearContainer();

            message = chat;
            this.roomType = roomType;

            // A chat already carries its sender's name, so no lookup is needed and the name goes
            // straight to SetName.
            SetName(Player.GetDisplayName(chat.SenderName));
        }

        public void Init(Message message)
        {
            if (message == null)
            {
                LogUtils.LogError("Message object should not be null.");
                return;
            }

            ClearContainer();

            this.message = message;
            // Direct messages always use the Message room type, which selects the Message colour
            // in SetName for other senders.
            this.roomType = ChatRoomType.Message;

            Player currentPlayer = Player.GetCurrentPlayer();

            // The name is resolved in this order: the current player themself, then the alliance
            // roster, then a player lookup. With no current player the lookup is used directly.
            if (currentPlayer != null && currentPlayer.UniqueId == message.Sender)
            {
                SetName(currentPlayer.GetDisplayName());
            }
            else if (currentPlayer != null && currentPlayer.allianceUID.HasUniqueId())
            {
                // If the alliance search finds no match, OnMemberNotFound falls back to the same
                // player lookup as the final branch.
                AllianceUtils.SearchMember(currentPlayer.allianceUID.GetUniqueId(), SearchPredicate, OnMemberFound, OnMemberNotFound);
            }
            else
            {
                LookupForName();
            }
        }

        private void LookupForName()
        {
            // Kept in a field so that ClearContainer can later remove the handler from the same
            // container.
            container = Player.GetContainer(this.message.Sender);

            Player player = container.LookupPlayer();

            if (player == null)
            {
                // The handler is attached before a placeholder name is shown from the sender id,
                // and it replaces that name once the player's data arrives.
                container.PlayerRetrieved += new EventHandler(OnPlayerRetrieved);
                SetName(Player.GetDisplayName(this.message.Sender));
            }
            else
            {
                SetName(player.GetDisplayName());
            }
        }

        private void OnPlayerRetrieved(object sender, EventArgs e)
        {
            // The handler is detached on the first retrieval, so it runs at most once for each
            // lookup.
            ClearContainer();
            Player player = sender as Player;

            // The name is applied only if the retrieved player is still the sender of the message
            // currently shown.
            if (player.UniqueId == this.message.Sender)
            {
                SetName(player.GetDisplayName());
            }
        }

        private void ClearContainer()
        {
            if (container != null)
            {
                // Removal works with a new delegate instance because delegates with the same
                // target and method compare equal.
                container.PlayerRetrieved -= new EventHandler(OnPlayerRetrieved);
                container = null;
            }
        }

        private void OnMemberFound(MeltaTro.Data.Player member)
        {
            SetName(member.GetDisplayName());
        }

        private void OnMemberNotFound()
        {
            LookupForName();
        }

        private bool SearchPredicate(MeltaTro.Data.Player member)
        {
            return IsPlayer(member.UniqueId);
        }

        /// <summary>
        /// Compares against the current message's sender, so it is only meaningful after an Init
        /// has set message.
        /// </summary>
        public bool IsPlayer(long playerUid)
        {
            return playerUid == this.message.Sender;
        }

        private PlayerContainer container = null;

        /// <summary>
        /// Localization key for the attack notice; in GetSubtypeSystemContent, {0} receives the
        /// attacker's name and {1} the target's name.
        /// </summary>
        [Translate("{0} was on the offensive against {1}!", false)]
        public const string allianceAttackingShortMessage = "chat_short_message_alliance_attacking";

        /// <summary>
        /// Localization key for the attacked notice; in GetSubtypeSystemContent, {0} receives the
        /// target owner's name and {1} the other party's name with its tag.
        /// </summary>
        [Translate("{0} was attacked by {1}!", false)]
        public const string allianceAttackedShortMessage = "chat_short_message_alliance_attacked";

        /// <summary>
        /// For example, the sender part "&lt;b&gt;&lt;color=white&gt;Ann&lt;/color&gt;&lt;/b&gt;"
        /// and the content "hi" become "&lt;b&gt;&lt;color=white&gt;Ann&lt;/color&gt;&lt;/b&gt;:
        /// hi".
        /// </summary>
        public const string ChatMessageCollapsedFormat = "{0}: {1}";

        /// <summary>
        /// Picks an opening tag and a matching closing tag, and sometimes extends senderName,
        /// before handing both to SetContent. The default is bold plus PlayerColorTag, closed by
        /// "&lt;/color&gt;&lt;/b&gt;". Other players' non-admin entries get a plain room colour
        /// closed by "&lt;/color&gt;". Admin chats get a bold admin colour and a localized admin
        /// name. The player's own Regular or Alert chats get realm or alliance styling.
        /// </summary>
        public virtual void SetName(string senderName)
        {
            if (text == null)
            {
                LogUtils.LogError("There is no [text] component set!");
                return;
            }

            string color = "<b>" + PlayerColorTag;
            string endColor = "</color></b>";
            Chat chat = message as Chat;
            Player currentPlayer = Player.GetCurrentPlayer();
            // Counts as not sent by the player when there is no current player.
            bool isPlayerSender = (currentPlayer != null && message.Sender == currentPlayer.UniqueId);

            if (!isPlayerSender)
            {
                // A null chat means the entry is a direct message, and direct messages never take
                // the admin branch.
                if (chat == null || chat.Display != ChatDisplayType.Admin)
                {
                    switch (roomType)
                    {
                        case ChatRoomType.Realm:
                            color = "<color=#ffac4b>";

                            if (chat != null && !string.IsNullOrEmpty(chat.AllianceTag))
                            {
                                // Realm names take the tag with no space, for example "Ann[ABC]",
                                // while the alliance branch adds a space and the rank name.
                                senderName = senderName + "[" + chat.AllianceTag + "]";
                            }

                            break;
                        case ChatRoomType.Alliance:
                            color = "<color=#50d8ff>";

                            if (chat != null && !string.IsNullOrEmpty(chat.AllianceRankSubtype))
                            {
                                AllianceRankMold rankMold = MoldManager.Get().GetMold<AllianceRankMold>(chat.AllianceRankSubtype);

                                if (rankMold != null)
                                {
                                    // When no rank mold matches the subtype, the name is left
                                    // without a rank suffix.
                                    senderName = senderName + " [" + LanguageContext.GetServerLanguageEntry(rankMold.name) + "]";
                                }
                            }

                            break;
                        case ChatRoomType.Message:
                            color = "<color=#9ad5fe>";
                            break;
                        default:
                            break;
                    }

                    // These opening tags have no <b>, so only the colour is closed.
                    endColor = "</color>";
                }
                else
                {
                    // This opening tag is bold, so the default "</color></b>" closing stays
                    // correct. The sender's own name is replaced entirely.
                    color = "<b><color=#6cde96ff>";
                    senderName = LanguageContext.GetScriptLanguageEntry("chat_admin_name");
                }
            }
            // Self-sender
            else if (chat != null)
            {
                // The player's own System or Admin chats, and direct messages sent by the player,
                // keep the default bold PlayerColorTag styling.
                if (chat.Display == ChatDisplayType.Regular || chat.Display == ChatDisplayType.Alert)
                {
                    switch (roomType)
                    {
                        case ChatRoomType.Realm:
                            // Without an alliance tag, the player's realm chats keep the default
                            // colour and the name is left unchanged.
                            if (!string.IsNullOrEmpty(chat.AllianceTag))
                            {
                                color = "<b>" + PlayerRealmColorTag;
                                senderName = senderName + "[" + chat.AllianceTag + "]";
                            }
                            break;
                        case ChatRoomType.Alliance:
                            color = "<b>" + PlayerAllianceColorTag;

                            if (!string.IsNullOrEmpty(chat.AllianceRankSubtype))
                            {
                                AllianceRankMold rankMold = MoldManager.Get().GetMold<AllianceRankMold>(chat.AllianceRankSubtype);

                                if (rankMold != null)
                                {
                                    senderName = senderName + " [" + LanguageContext.GetServerLanguageEntry(rankMold.name) + "]";
                                }
                            }

                            break;
                    }
                }
            }

            // The complete name, with its tags balanced, becomes the first argument of the
            // collapsed format.
            SetContent(chat, color + senderName + endColor);
        }

        /// <summary>
        /// Direct messages always use the "name: content" format. System chats show only their
        /// content, with no sender name. A Display value outside the four handled cases leaves the
        /// text unchanged.
        /// </summary>
        private void SetContent(Chat chat, string fullSenderName)
        {
            if (chat == null)
            {
                string content = message.GetCorrectLanguageContent();
                text.text = StringUtils.SafeFormat(ChatMessageCollapsedFormat, fullSenderName, content);
                return;
            }

            switch (chat.Display)
            {
                case ChatDisplayType.Regular:
                case ChatDisplayType.Alert:
                case ChatDisplayType.Admin:
                    {
                        string content = GetChatContent(chat);
                        text.text = StringUtils.SafeFormat(ChatMessageCollapsedFormat, fullSenderName, content);
                        break;
                    }
                case ChatDisplayType.System:
                    {
                        string content = GetChatContent(chat);
                        text.text = content;
                        break;
                    }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can restyle the default name colour; the realm, alliance and
        /// system colour properties follow the same pattern.
        /// </summary>
        protected virtual string PlayerColorTag
        {
            get
            {
                return "<color=white>";
            }
        }

        protected virtual string PlayerRealmColorTag
        {
            get
            {
                return "<color=#ffac4b>";
            }
        }

        protected virtual string PlayerAllianceColorTag
        {
            get
            {
                return "<color=#50d8ff>";
            }
        }

        /// <summary>
        /// Only System chats are parsed as JSON; every other display type uses the
        /// language-specific content.
        /// </summary>
        private string GetChatContent(Chat chat)
        {
            switch (chat.Display)
            {
                case ChatDisplayType.Regular:
                case ChatDisplayType.Alert:
                case ChatDisplayType.Admin:
                    {
                        string content = chat.GetCorrectLanguageContent();
                        return content;
                    }
                case ChatDisplayType.System:
                    {
                        string content = GetSystemContent(chat);
                        return content;
                    }
                default:
                    {
                        string content = chat.GetCorrectLanguageContent();
                        return content;
                    }
            }
        }

        /// <summary>
        /// The content is JSON, with either a top-level "source" or a "subtype". "source" is
        /// checked first, and "subtype" only when "source" is absent. When both are missing, or a
        /// handler returns null for an unknown value, the chat's language-specific content is shown
        /// instead.
        /// </summary>
        private string GetSystemContent(Chat chat)
        {
            LitJson.JsonData json = JsonUtils.ConvertToJsonData(chat.Content);
            LitJson.JsonData jsonSource = json.Get("source");
            LitJson.JsonData jsonSubtype = json.Get("subtype");

            if (jsonSource != null)
            {
                string content = GetSourceSystemContent(json, jsonSource);

                if (content != null)
                {
                    return content;
                }
            }
            else if (jsonSubtype != null)
            {
                string content = GetSubtypeSystemContent(json);

                if (content != null)
                {
                    return content;
                }
            }

            return chat.GetCorrectLanguageContent();
        }

        private string GetSourceSystemContent(LitJson.JsonData json, LitJson.JsonData jsonSource)
        {
            // Each case reads its own fields and wraps the localized sentence in the alliance
            // colour or the strike colour plus bold, closed by "</b></color>".
            string source = (string)jsonSource;

            switch (source)
            {
                case "join":
                    LitJson.JsonData playerNameJoin = json.Get("player_name");

                    string senderName = Player.GetDisplayName((string)playerNameJoin);

                    return AllianceSystemColorTag + "<b>" + StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_alliance_member_joined"), senderName) + "</b></color>";
                case "leave":
                    LitJson.JsonData playerNameLeave = json.Get("player_name");

                    senderName = Player.GetDisplayName((string)playerNameLeave);

                    return AllianceSystemColorTag + "<b>" + StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_alliance_member_left"), senderName) + "</b></color>";
                case "kick":
                    LitJson.JsonData playerNameKick = json.Get("player_name");
                    // player_name is passed as the first argument and target_name as the second
                    // argument of the kicked format.
                    string kickerName = Player.GetDisplayName((string)playerNameKick);

                    LitJson.JsonData targetNameKick = json.Get("target_name");
                    string targetName = Player.GetDisplayName((string)targetNameKick);

                    return AllianceSystemColorTag + "<b>" + StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_alliance_member_kicked"), kickerName, targetName) + "</b></color>";
                case "motd":
                    LitJson.JsonData jsonMotd = json.Get("motd");
                    string motd = (string)jsonMotd;

                    return AllianceSystemColorTag + "<b>" + motd + "</b></color>";
                case "nuke":
                    LitJson.JsonData jsonAllianceName = json.Get("alliance_name");
                    string allianceName = (string)jsonAllianceName;

                    LitJson.JsonData jsonAllianceTag = json.Get("alliance_tag");
                    // The tag is optional: it is bracketed when present and empty otherwise.
                    string allianceTag = jsonAllianceTag != null ? "[" + (string)jsonAllianceTag + "]" : string.Empty;

                    // The origin coordinates are cast to int because they also feed the silo
                    // lookup below.
                    int fromX = (int)json.Get("from_x");
                    int fromY = (int)json.Get("from_y");

                    GameScene gameScene = GameScene.Get();
                    // The silo name stays empty when no game scene exists.
                    string silo = string.Empty;

                    if (gameScene != null)
                    {
                        SiloType siloType = gameScene.siloDescription.GetStaticSiloNameFromCoords(fromX, fromY);
                        silo = gameScene.siloDescription.Get(siloType);
                    }

                    string fromCoords = "[" + fromX + "," + fromY + "]";

                    // The target coordinates are concatenated from the JSON values as they are,
                    // with no cast.
                    string toCoords = "[" + json.Get("target_x") + "," + json.Get("target_y") + "]";

                    // Five arguments fill the format in order: alliance name, bracketed tag, silo,
                    // origin coordinates, target coordinates.
                    return NukeSystemColorTag + "<b>" + StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_nuclear_missile_strike"), allianceName, allianceTag, silo, fromCoords, toCoords) + "</b></color>";
                case "rally":
                    {
                        string rallyName = json.Get("player_name").GetString();
                        int rallyX = json.Get("target_x").GetInt();
                        int rallyY = json.Get("target_y").GetInt();

                        // The rally format receives the player name and then the x and y
                        // coordinates of the target.
                        string msg = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_rally_created"), rallyName, rallyX, rallyY);

                        return AllianceSystemColorTag + "<b>" + msg + "</b></color>";
                    }
                case "title_granted":
                    {
                        string target = json.Get("target_name").GetString();
                        string alliance = json.Get("alliance_name").GetString();
                        string tag = "[" + json.Get("alliance_tag").GetString() + "]";
                        string title = json.Get("title_subtype").GetString();
                        TitleMold mold = MoldManager.Get().GetMold<TitleMold>(title);
                        // When the title subtype has no mold, the generic "unknown_text" entry is
                        // used as the title name.
                        string titleName = mold != null ? LanguageContext.GetServerLanguageEntry(mold.name) : LanguageContext.GetScriptLanguageEntry("unknown_text");

                        string msg = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_title_granted_chat"), alliance, tag, titleName, target);

                        return AllianceSystemColorTag + "<b>" + msg + "</b></color>";
                    }
                case "title_revoked":
                    {
                        string target = json.Get("target_name").GetString();
                        string title = json.Get("title_subtype").GetString();
                        TitleMold mold = MoldManager.Get().GetMold<TitleMold>(title);
                        string titleName = mold != null ? LanguageContext.GetServerLanguageEntry(mold.name) : LanguageContext.GetScriptLanguageEntry("unknown_text");

                        // The revoked format takes the target before the title, unlike the granted
                        // format, which takes the alliance, tag and title before the target.
                        string msg = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry("chat_title_revoked_chat"), target, titleName);

                        return AllianceSystemColorTag + "<b>" + msg + "</b></color>";
                    }
                default:
                    // Null tells GetSystemContent to fall back to the plain content.
                    return null;
            }
        }

        private string GetSubtypeSystemContent(LitJson.JsonData json)
        {
            // For this shape, "source" is read from the nested "data" object rather than from the
            // top level.
            LitJson.JsonData jsonData = json.Get("data");
            string source = (string)jsonData.Get("source");

            switch (source)
            {
                case "interact_attack_city":
                case "interact_attack_march":
                    string targetOwnerName = (string)jsonData.Get("target_owner_name");
                    // The tag key is optional. For example, owner "Bo" with tag "XY" gives "Bo
                    // [XY]", and a missing or empty tag gives just "Bo".
                    string targetAllianceTag = jsonData.Keys.Contains("target_alliance_tag") ? (string)jsonData.Get("target_alliance_tag") : null;
                    string targetName = string.IsNullOrEmpty(targetAllianceTag) ? Player.GetDisplayName(targetOwnerName) : Player.GetDisplayName(targetOwnerName) + " [" + targetAllianceTag + "]";
                    string senderName = Player.GetDisplayName((string)jsonData.Get("owner_name"));
                    return AllianceSystemColorTag + "<b>" + StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(allianceAttackingShortMessage), senderName, targetName) + "</b></color>";
                case "attacked":
                    // Here target_owner_name fills {0} and owner_name, plus its tag, fills {1}.
                    string allianceOwnerName = Player.GetDisplayName((string)jsonData.Get("target_owner_name"));
                    string allianceName = (string)jsonData.Get("owner_name");
                    string allianceTag = jsonData.Keys.Contains("alliance_tag") ? (string)jsonData.Get("alliance_tag") : null;
                    string allianceVictimsName = string.IsNullOrEmpty(allianceTag) ? Player.GetDisplayName(allianceName) : Player.GetDisplayName(allianceName) + " [" + allianceTag + "]";
                    return AllianceSystemColorTag + "<b>" + StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(allianceAttackedShortMessage), allianceOwnerName, allianceVictimsName) + "</b></color>";
                default:
                    return null;
            }
        }

        protected virtual string AllianceSystemColorTag
        {
            get
            {
                return "<color=#50d8ff>";
            }
        }

        protected virtual string NukeSystemColorTag
        {
            get
            {
                return "<color=#eb4e1d>";
            }
        }
    }
}
