/*
 * Works out which language a player reads and uses it to decide whether a chat message has text
 * for that language, which text to show, and whether the message counts as translated.
 * GetSupportedTranslation is applied before every comparison, so an unsupported code falls back to
 * the config file's language and then to the default code. RequestTranslate sends a
 * ChatTranslateTask for one chat into the player's supported language.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using Utils;

using MeltaTro.UI;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Task;

public static class ChatLanguageUtils
{
    public static bool IsTranslated(IMessage message)
    {
        // Returns false for a message with no language and for the player's own messages. It
        // returns true when the player has no language, or when text for the player's supported
        // language exists and differs from the original. With no current player, any message that
        // has a language counts as translated.
        if (message == null)
        {
            LogUtils.LogError("Received null message or chat!");
            return false;
        }
        if (string.IsNullOrEmpty(message.Language))
        {
            return false;
        }

        Player player = Player.GetCurrentPlayer();
        if (player != null)
        {
            // No translations necessary if the player wrote this chat!
            if (player.UniqueId == message.Sender)
            {
                return false;
            }

            string language = player.Language;
            if (string.IsNullOrEmpty(language))
            {
                return true;
            }
            language = GetSupportedTranslation(language);
            if (message.Language.Equals(language))
            {
                return false;
            }
            string content = message.GetContentForLanguage(language);
            if (content == null || content.Equals(message.Content))
            {
                return false;
            }
        }
		return true;
    }

    public static string GetSupportedTranslation(string language)
    {
        // The given code is kept if supported; otherwise the config file's language is used if
        // supported, and the default language code is returned as the last resort.
        if (string.IsNullOrEmpty(language) || !Utils.UILanguageUtils.IsSupportedLanguage(language))
        {
            BelsaNex.ClientUnity.Config.Client.ConfigFile configFile = BelsaNex.ClientUnity.Core.GameManager.Instance.ConfigFile;
            if (configFile != null)
            {
                language = configFile.Language;
                if (string.IsNullOrEmpty(language) || !Utils.UILanguageUtils.IsSupportedLanguage(language))
                {
                    return LanguageContext.Instance.GetDefaultLanguageCode();
                }
                return language;
            }
            return LanguageContext.Instance.GetDefaultLanguageCode();
        }
        return language;
    }

    public static string GetContentForLanguage(string language, IMessage message)
    {
        if(string.IsNullOrEmpty(language))
        {
            return message.Content;
        }
        // Searches the translations in order and returns the first exact match; otherwise it
        // returns the original content, so callers always get text.
        language = GetSupportedTranslation(language);
        List<Translation> translations = message.Translations;
        if (translations != null && translations.Count > 0)
        {
            for (int i = 0; i < translations.Count; ++i)
            {
                Translation translation = translations[i];
                if (translation.Language.Equals(language))
                {
                    return translation.Content;
                }
            }
        }
        return message.Content;
    }

    public static bool HasContentForLanguage(string language, IMessage message)
    {
        if (string.IsNullOrEmpty(language))
        {
            return false;
        }
        // Unlike GetContentForLanguage, a match on the message's original language also counts,
        // and an empty language gives false rather than the original text.
        language = GetSupportedTranslation(language);
        if (message.Language == (language))
        {
            return true;
        }
        List<Translation> translations = message.Translations;
        if (translations != null && translations.Count > 0)
        {
            for (int i = 0; i < translations.Count; ++i)
            {
                Translation translation = translations[i];
                if (translation.Language == (language))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool HasTranslation(Chat chat)
    {
        string language = Player.GetCurrentPlayer().Language;
        // Needs a non-empty translations list, but the match can still come from the chat's
        // original language through HasContentForLanguage.
        return (chat.translations != null && chat.translations.Count > 0) ? HasContentForLanguage(language, chat) : false;
    }

    public static bool CanBeTranslated(Chat chat)
    {
        if (chat == null)
        {
            return false;
        }
        if (chat.Display == ChatDisplayType.System)
        {
            return false;
        }
        return true;
    }

    public static void RequestTranslate(Chat chat, ChatRoomType roomType, Action<ChatTranslateTask> onTaskExecute)
    {
        Player player = Player.GetCurrentPlayer();
        string language = player.Language;
        language = GetSupportedTranslation(language);
        GameSession gameSession = GameSession.GetCurrentSession();
        // Nothing is sent without a session. The callback runs only after Execute succeeds and
        // receives the task, not the translated result.
        if(gameSession == null)
        {
            return;
        }
        ChatManager chatManager = gameSession.chatManager;
        Channel channel = chatManager.GetChannel(roomType);
        ChatTranslateTask task = new ChatTranslateTask(roomType, channel.UniqueId, chat.Id, language);
        if (!task.Execute())
        {
            LogUtils.LogError("Failed to execute ChatTranslateTask [channelUid=" + channel.UniqueId +", chatId=" + chat.Id + ", targetLanguage=" + language +"]");
            return;
        }
        if (onTaskExecute != null)
        {
            onTaskExecute(task);
        }
    }
}
