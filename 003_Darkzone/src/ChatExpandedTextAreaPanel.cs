/*
 * Shows a chat room's history in a scroll view, with each stored chat in receivedChat matched by
 * one content child, so a child's sibling index is its chat's index in that list. Children start
 * as pooled placeholders sized to the expected message height. The scroll rect's enter and exit
 * callbacks swap a placeholder for a real pooled message object as it comes into view, and swap it
 * back as it leaves. Every spawned object is recorded in a per-kind list and in
 * allSpawnedGameObjects, and must be freed through the matching pool. Disabling frees all objects
 * and keeps the scroll position; enabling rebuilds the placeholders and restarts the scroll reset.
 */
using System;
using System.Collections.Generic;
using GOP.Pool;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro;
using MeltaTro.Data;
using UI.Windows.Chat_Message;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.UI;

public class ChatExpandedTextAreaPanel : MonoBehaviour
{
    /// <summary>
    /// Passed to ComponentMessageChat.Init for each shown message and to ChatUtils.GetLimit to get
    /// the cap on stored chats.
    /// </summary>
    public ChatRoomType roomType;
    public VisibilityScrollRect scrollRect;
    public GameObject scrollView;
    public GameObject chatPlayerPrefab;
    public GameObject chatOtherPrefab;
    public GameObject chatAdminPrefab;
    public GameObject chatSystemPrefab;
    public GameObject placeholderPrefab;

    /// <summary>
    /// One pool per kind of object; InitPools fills only the ones still null, so repeated calls
    /// keep the existing pools.
    /// </summary>
    private IPool playerMessagesPool;
    private IPool otherMessagesPool;
    private IPool adminMessagesPool;
    private IPool systemMessagesPool;
    private IPool placeholderPool;

    // VisibilityScrollRect.ResetVertical(...) will always call this value.
    private float scrollResetLocation = DefaultScrollLocation;
    /// <summary>
    /// The reset routine in progress, if any; it is killed before a new one is stored and again on
    /// disable.
    /// </summary>
    private VisibilityScrollResetRoutine scrollRoutine;
    // Store the values for regular text generation settings.
    // We will need the generator to determine the preferred height to provide for a
    // message's placeholder.
    private TextGenerator textGenerator;
    private UnityEngine.TextGenerationSettings defaultSettings = new TextGenerationSettings();
    private UnityEngine.TextGenerationSettings alertSettings = new TextGenerationSettings();

    /// <summary>
    /// Chat data paired with its displayOriginal flag. It outlives the spawned objects so the panel
    /// can be rebuilt on each enable; 25 is only the starting capacity, and the real cap comes from
    /// GetLimit.
    /// </summary>
    private List<ChatWrapper> receivedChat = new List<ChatWrapper>(25);
    /// <summary>
    /// Objects allocated from the matching pool; CreatePanel adds each object to exactly one of
    /// these lists and also to allSpawnedGameObjects.
    /// </summary>
    private List<GameObject> spawnedPlayerMessages = new List<GameObject>();
    private List<GameObject> spawnedOtherMessages = new List<GameObject>();
    private List<GameObject> spawnedAdminMessages = new List<GameObject>();
    private List<GameObject> spawnedSystemMessages = new List<GameObject>();
    private List<GameObject> spawnedPlaceholders = new List<GameObject>();
    // We want to cap how many messages we have, but that number can vary.
    // What we need are all the spawned gameobjects in a random access
    // collection -- order does matter.
    private List<GameObject> allSpawnedGameObjects = new List<GameObject>();
    /// <summary>
    /// Normalized vertical position that new messages scroll to; IsNearEnd treats any scrollbar
    /// value at or below it as being at the end.
    /// </summary>
    public const float DefaultScrollLocation = 0.00001f;

    public void Awake()
    {
        InitPools();
    }

    /// <summary>
    /// Builds the generation settings once, from the player prefab's content Text, so placeholder
    /// heights can be measured without spawning a message. Alert chats use the narrower 625 width,
    /// so the same text can wrap onto more lines and get a taller placeholder.
    /// </summary>
    private void PrepFontInfo()
    {
        if (textGenerator == null)
        {
            ComponentMessageChat sampleChatComponent = chatPlayerPrefab.GetComponent<ComponentMessageChat>();
            Text sampleText = sampleChatComponent.contentText;
            // Yeah. These sizes are hardcoded, but you can find references to them in the LayoutElement component.
            defaultSettings = sampleText.GetGenerationSettings(new Vector2(695.0f, 43.0f));
            alertSettings = sampleText.GetGenerationSettings(new Vector2(625.0f, 43.0f));
            textGenerator = new TextGenerator();
        }
    }

    public void OnEnable()
    {
        // Objects were freed in OnDisable, so placeholders for every stored chat are rebuilt
        // before the scroll reset starts.
        RecordAction("OnEnable");
        PopulateChat();
        StartScrollUpdate();
    }

    /// <summary>
    /// Creates placeholders only, in receivedChat order, so sibling indexes match list indexes;
    /// real message objects appear later through OnEnterCallback. PrepFontInfo must run first
    /// because SetLayoutHeight needs the generator.
    /// </summary>
    private void PopulateChat()
    {
        PrepFontInfo();
        int count = receivedChat.Count;
        for (int i = 0; i < count; i++)
        {
            ChatWrapper wrapper = receivedChat[i];
            CreatePlaceholder(wrapper.chat);
        }
    }

    private GameObject CreatePlaceholder(Chat chat)
    {
        GameObject placeholder = CreatePanel(placeholderPool, spawnedPlaceholders);
        LayoutElement placeholderLayoutElement = placeholder.GetComponent<LayoutElement>();
        // System chats get a fixed height of 115; every other display type is measured from its
        // text.
        switch (chat.Display)
        {
            case ChatDisplayType.System:
                placeholderLayoutElement.minHeight = 115.0f;
                break;
            default:
                SetLayoutHeight(placeholderLayoutElement, chat);
                break;
        }

        return placeholder;
    }

    /// <summary>
    /// The height is 72 plus the preferred height of the original chat.Content. For example, a
    /// preferred height of 30 gives 102, or 142 when the extra 40 for the language tag applies.
    /// </summary>
    private void SetLayoutHeight(LayoutElement layoutElement, Chat chat)
    {
        float heightModifier = textGenerator.GetPreferredHeight(chat.Content, chat.Display == ChatDisplayType.Alert ? alertSettings : defaultSettings);
        Player player = Player.GetCurrentPlayer();
        string language = ChatLanguageUtils.GetSupportedTranslation(player.Language);
        // Because && binds tighter than ||, the sender check covers both cases: a translated chat,
        // or a chat whose language differs from the player's supported one and has no translation
        // for it.
        if (player.UniqueId != chat.Sender && (ChatLanguageUtils.IsTranslated(chat) || chat.Language != language && !ChatLanguageUtils.HasTranslation(chat)))
        {
            //Drawn with tag on English different player chat has extra 40 pixels added
            layoutElement.minHeight = 72.0f + heightModifier + 40.0f;
        }
        else
        {
            layoutElement.minHeight = 72.0f + heightModifier;
        }
    }

    /// <summary>
    /// Does nothing while inactive, because OnEnable calls it again. Otherwise it stops any running
    /// reset and starts a new one toward scrollResetLocation, and OnScrollRoutineComplete runs when
    /// that reset finishes.
    /// </summary>
    private void StartScrollUpdate()
    {
        if (isActiveAndEnabled)
        {
            scrollRoutine = scrollRoutine.KillScrollRoutine();
            scrollRoutine = scrollRect.ResetVertical(scrollResetLocation);
            scrollRoutine.Callback = OnScrollRoutineComplete;
        }
    }

    private void SetScrollResetLocation(float scrollResetLocation)
    {
        this.scrollResetLocation = scrollResetLocation;
    }

    private void OnScrollRoutineComplete()
    {
        // Removing Reposition before adding it stops the listener from being registered twice when
        // resets finish back to back.
        scrollRect.onRequestedUpdate.RemoveListener(Reposition);
        scrollRect.RequestVisibleContentUpdate();
        scrollRect.onRequestedUpdate.AddListener(Reposition);
    }

    private void InitPools()
    {
        if (playerMessagesPool == null)
        {
            playerMessagesPool = ChatPoolHelper.GetPlayerChatPool(chatPlayerPrefab, "PlayerChat");
        }
        if (otherMessagesPool == null)
        {
            otherMessagesPool = ChatPoolHelper.GetOtherChatPool(chatOtherPrefab, "OtherChat");
        }
        if (adminMessagesPool == null)
        {
            adminMessagesPool = ChatPoolHelper.GetSpecialChatPool(chatAdminPrefab, "AdminExpandedChat");
        }
        if (systemMessagesPool == null)
        {
            systemMessagesPool = ChatPoolHelper.GetSpecialChatPool(chatSystemPrefab, "SystemExpandedChat");
        }
        if (placeholderPool == null)
        {
            placeholderPool = ChatPoolHelper.GetGuiPlaceholderPool(placeholderPrefab, "GUI Placeholders");
        }
    }

    /// <summary>
    /// Replaces the whole history with a polled batch. Purge frees every object and drops the
    /// stored chats, and each message is then appended without Replace, so the batch is neither
    /// re-sorted nor capped here. While active, placeholders are built and the reset is restarted
    /// so that it runs against the new content.
    /// </summary>
    public void HandleChatPoll(List<Chat> chatMessages)
    {
        RecordAction("HandleChatPoll");
        Purge();
        Player currentPlayer = Player.GetCurrentPlayer();
        for (int i = 0; i < chatMessages.Count; i++)
        {
            AddChat(currentPlayer, chatMessages[i]);
        }
        SetScrollResetLocation(DefaultScrollLocation);
        StartScrollUpdate();
        if (isActiveAndEnabled)
        {
            PopulateChat();
            StartScrollUpdate();
        }
    }

    public void AddChat(Chat chat)
    {
        RecordAction("AddChat");
        Player player = Player.GetCurrentPlayer();
        // Appends the chat and may scroll to the end; Replace then sorts the list, trims it and
        // inserts a placeholder.
        AddChat(player, chat);
        // We need to drop the oldest object to be replaced by this chat.
        Replace(chat);
    }

    private void Replace(Chat chat)
    {
        // While active, the list is sorted by Id and a placeholder is inserted at the new chat's
        // sorted position. While inactive, no objects exist, so only the data is trimmed.
        int limit = GetLimit();
        if (isActiveAndEnabled)
        {
            receivedChat.Sort(SortPredicate);
            // Only one entry is removed per call. For example, with a limit of 25 the list reaches
            // 26 after an append, and entry 0, the lowest Id, is dropped along with the
            // first-created spawned object.
            if (receivedChat.Count > limit)
            {
                receivedChat.RemoveAt(0);
                ReleaseOldestObject();
            }
            // Matches by reference, so the exact Chat instance just appended is found.
            int index = receivedChat.FindIndex(wrapper => { return chat == wrapper.chat; });
            GameObject placeholder = CreatePlaceholder(chat);
            placeholder.transform.SetSiblingIndex(index);

            // We only want to repopulate the content that is already on display.
            // Unnecessary references in the pool (that would just be added to the content
            // when visible) should not exist here.
            int visibleCount = scrollRect.VisibleContentCount;
            // The inserted placeholder shifts every later sibling by one, so a visible child may
            // now sit at the index of a different chat. Each visible child is released and
            // replaced by a fresh object for the chat at its index.
            for (int i = 0; i < visibleCount; ++i)
            {
                int visibleContentIndex = scrollRect.GetVisibleContentIndex(i);
                Transform childTransform = scrollRect.content.GetChild(visibleContentIndex);
                ReleaseObject(childTransform.gameObject);
                ChatWrapper wrapper = receivedChat[visibleContentIndex];
                GameObject chatObject = DisplayChat(wrapper);
                chatObject.transform.SetSiblingIndex(visibleContentIndex);
            }
            scrollRect.RequestVisibleContentUpdate();
        }
        else
        {
            // We cannot risk this array being out of bounds. Generally, due to settings changes,
            // not all chat messages are loaded when displaying this panel.
            if (receivedChat.Count > limit)
            {
                receivedChat.RemoveAt(0);
            }
        }
    }

    private int SortPredicate(ChatWrapper a, ChatWrapper b)
    {
        // Ascending Id order puts the lowest Id at index 0, which is the entry Replace drops.
        return a.chat.Id.CompareTo(b.chat.Id);
    }

    private void AddChat(Player player, Chat chat)
    {
        // displayOriginal is true when neither the chat's own language nor any of its translations
        // matches the player's supported language.
        bool displayOriginal = !ChatLanguageUtils.HasContentForLanguage(player.Language, chat);
        receivedChat.Add(new ChatWrapper(chat, displayOriginal));
        // The view jumps to the end for the player's own messages, and for others only if it was
        // already at the end; otherwise the reader's position is kept.
        if (player.UniqueId == chat.Sender || IsNearEnd())
        {
            SetScrollResetLocation(DefaultScrollLocation);
            StartScrollUpdate();
        }
    }

    private bool IsNearEnd()
    {
        // For example, a value of 0 returns true, and a value of 0.5 fails both checks and returns
        // false.
        float value = scrollRect.verticalScrollbar.value;
        if (value <= DefaultScrollLocation)
        {
            return true;
        }
        return Mathf.Approximately(value, DefaultScrollLocation);
    }

    public void OnEnterCallback(GameObject enterObject)
    {
        // We only want to expand placeholders
        if (!isVisibleType(enterObject))
        {
            // The placeholder's sibling index is its chat's index, clamped in case the two have
            // drifted apart. The real object is placed at that index first, which pushes the
            // placeholder to index+1, and freeing the placeholder restores the order.
            int index = enterObject.transform.GetSiblingIndex();
            index = ClampIndex(index, receivedChat.Count);
            ChatWrapper wrapper = receivedChat[index];
            GameObject chatObject = DisplayChat(wrapper);
            chatObject.transform.SetSiblingIndex(index);
            TryRemoveAndFree(enterObject, placeholderPool, spawnedPlaceholders);
        }
    }

    /// <summary>
    /// Logs the last recorded action and the time since it, then moves the index to the nearest
    /// end. For example, index 30 with count 25 gives 24, and -1 gives 0.
    /// </summary>
    private int ClampIndex(int index, int count)
    {
        if (index < 0)
        {
            LogUtils.LogError("Index out of bounds [index=" + index +
                                    ", count=" + count +
                                    ", lastAction=" + lastAction +
                                    ", timeSinceAction=" + TimeUtils.GetTimeSince(lastActionTime) + "]");
            return 0;
        }
        else if (index >= count)
        {
            LogUtils.LogError("Index out of bounds [index=" + index +
                                    ", count=" + count +
                                    ", lastAction=" + lastAction +
                                    ", timeSinceAction=" + TimeUtils.GetTimeSince(lastActionTime) + "]");
            return count - 1;
        }
        return index;
    }

    public void OnExitCallback(GameObject exitObject)
    {
        if (isVisibleType(exitObject))
        {
            // The placeholder takes the object's current height and its index. The object is in
            // only one per-kind list, so only one of the four frees below succeeds and the others
            // return false.
            int index = exitObject.transform.GetSiblingIndex();
            GameObject placeholder = CreatePlaceholderFromChatObject(exitObject);
            placeholder.transform.SetSiblingIndex(index);
            TryRemoveAndFree(exitObject, playerMessagesPool, spawnedPlayerMessages);
            TryRemoveAndFree(exitObject, otherMessagesPool, spawnedOtherMessages);
            TryRemoveAndFree(exitObject, adminMessagesPool, spawnedAdminMessages);
            TryRemoveAndFree(exitObject, systemMessagesPool, spawnedSystemMessages);
        }
    }

    // We need the current chat object instead of the chat data as to not require a calculation of height.
    // Chat is not known for its high efficiency in Unity.
    private GameObject CreatePlaceholderFromChatObject(GameObject chatObject)
    {
        GameObject placeholder = CreatePanel(placeholderPool, spawnedPlaceholders);
        LayoutElement placeholderLayoutElement = placeholder.GetComponent<LayoutElement>();
        RectTransform rectTransform = (RectTransform) chatObject.transform;
        // Copying the live rect height keeps the same space in the layout without measuring the
        // text again.
        placeholderLayoutElement.minHeight = rectTransform.sizeDelta.y;
        return placeholder;
    }

    private bool isVisibleType(GameObject targetObject)
    {
        // Placeholders carry no ComponentMessageChat, so its presence marks a real message object.
        ComponentMessageChat chatObject = targetObject.GetComponent<ComponentMessageChat>();
        return chatObject != null;
    }

    private void Reposition()
    {
        // Acts once: it applies the stored position after the requested update and then unhooks
        // itself.
        scrollRect.verticalNormalizedPosition = scrollResetLocation;
        scrollRect.onRequestedUpdate.RemoveListener(Reposition);
    }

    private bool TryRemoveAndFree(GameObject gameObject, IPool pool, List<GameObject> gameObjects)
    {
        // Frees the object only when it is in the given list; with the wrong list it does nothing
        // and returns false, which keeps the per-kind lists and allSpawnedGameObjects in step.
        if (gameObjects.Remove(gameObject))
        {
            allSpawnedGameObjects.Remove(gameObject);
            pool.Free(gameObject);
            return true;
        }
        return false;
    }

    // The only cases where this method would ever fail is faulty code
    // or faulty data model.
    private bool AlwaysRemoveAndFree(string caseName, GameObject gameObject, IPool pool, List<GameObject> gameObjects)
    {
        if (!TryRemoveAndFree(gameObject, pool, gameObjects))
        {
            LogUtils.LogWarning(caseName + " - Could not remove [" + gameObject + "] from pool.");
            return false;
        }
        return true;
    }

    private GameObject DisplayChat(ChatWrapper chatWrapper)
    {
        GameObject chatObject = null;
        Chat chat = chatWrapper.chat;
        // Regular and Alert chats go to the player or other pool depending on the sender, while
        // Admin and System chats use their own pools. Any other display type leaves chatObject
        // null and an error is logged.
        switch (chat.Display)
        {
            case ChatDisplayType.Regular:
            case ChatDisplayType.Alert:
                Player currentPlayer = Player.GetCurrentPlayer();
                if (currentPlayer.UniqueId == chat.Sender)
                {
                    chatObject = CreatePanel(playerMessagesPool, spawnedPlayerMessages);
                }
                else
                {
                    chatObject = CreatePanel(otherMessagesPool, spawnedOtherMessages);
                }
                break;
            case ChatDisplayType.Admin:
                chatObject = CreatePanel(adminMessagesPool, spawnedAdminMessages);
                break;
            case ChatDisplayType.System:
                chatObject = CreatePanel(systemMessagesPool, spawnedSystemMessages);
                break;
        }

        if (chatObject == null)
        {
            LogUtils.LogError("Failed to create panel for chat [Id:" + chat.Id + ", Display:" + chat.Display + "]");
        }

        ComponentMessageChat chatComponent = chatObject.GetComponent<ComponentMessageChat>();
        chatComponent.Init(chatWrapper, roomType);
        return chatObject;
    }

    private GameObject CreatePanel(IPool pool, List<GameObject> specificSpawnedObjects)
    {
        // Both lists append, so allSpawnedGameObjects is in creation order rather than sibling
        // order.
        GameObject chatObject = pool.Alloc(scrollView);
        specificSpawnedObjects.Add(chatObject);
        allSpawnedGameObjects.Add(chatObject);
        return chatObject;
    }

    // This will only be called when we have reached our limit when new chat comes in.
    // That chat will take the place of the chat being released.
    private void ReleaseOldestObject()
    {
        // Index 0 is the earliest-created object still spawned. It is removed here first, so the
        // later Remove inside TryRemoveAndFree finds nothing there, and that does not change the
        // result.
        GameObject releaseObject = allSpawnedGameObjects[0];
        allSpawnedGameObjects.RemoveAt(0);
        scrollRect.RemoveContentChild(releaseObject);
        ReleaseObject(releaseObject);
    }

    private void ReleaseObject(GameObject releaseObject)
    {
        // The pool is chosen by the component's sourceType; an object without the component is
        // treated as a placeholder.
        ComponentMessageChat chatComponent = releaseObject.GetComponent<ComponentMessageChat>();
        if (chatComponent != null)
        {
            switch (chatComponent.sourceType)
            {
                case ComponentMessage.SourceType.Player:
                    AlwaysRemoveAndFree("Player Chat", releaseObject, playerMessagesPool, spawnedPlayerMessages);
                    break;
                case ComponentMessage.SourceType.Other:
                    AlwaysRemoveAndFree("Other Chat", releaseObject, otherMessagesPool, spawnedOtherMessages);
                    break;
                case ComponentMessage.SourceType.Admin:
                    AlwaysRemoveAndFree("Admin Chat", releaseObject, adminMessagesPool, spawnedAdminMessages);
                    break;
                case ComponentMessage.SourceType.System:
                    AlwaysRemoveAndFree("System Chat", releaseObject, systemMessagesPool, spawnedSystemMessages);
                    break;
            }
        }
        else
        {
            // It's possible that this is a placeholder!
            AlwaysRemoveAndFree("Placeholder", releaseObject, placeholderPool, spawnedPlaceholders);
        }
    }
    
    private int GetLimit()
    {
        return ChatUtils.GetLimit(roomType);
    }

    public void Clear()
    {
        // Frees every spawned object but keeps receivedChat so OnEnable can rebuild the view;
        // Purge also drops the data.
        FreePoolList(playerMessagesPool, spawnedPlayerMessages);
        FreePoolList(otherMessagesPool, spawnedOtherMessages);
        FreePoolList(adminMessagesPool, spawnedAdminMessages);
        FreePoolList(systemMessagesPool, spawnedSystemMessages);
        FreePoolList(placeholderPool, spawnedPlaceholders);
        allSpawnedGameObjects.Clear();
        scrollRect.ClearVisibleContents();
    }

    public void Purge()
    {
        Clear();
        receivedChat.Clear();
    }

    public void UpdateChat(Chat updateChat)
    {
        RecordAction("UpdateChat");
        // Every wrapper with a matching Id gets the new Chat and a recomputed flag, and any
        // spawned object showing that chat is re-initialized.
        foreach (ChatWrapper wrapper in receivedChat)
        {
            if (wrapper.chat.Id == updateChat.Id)
            {
                Player player = Player.GetCurrentPlayer();
                wrapper.chat = updateChat;
                wrapper.displayOriginal = !ChatLanguageUtils.HasContentForLanguage(player.Language, updateChat);
                TryUpdateComponent(wrapper);
            }
        }
    }

    private void TryUpdateComponent(ChatWrapper wrapper)
    {
        // Only other-player objects and then admin objects are searched; placeholders show no
        // text, so they need no refresh.
        if (!UpdateComponent(spawnedOtherMessages, wrapper))
        {
            UpdateComponent(spawnedAdminMessages, wrapper);
        }
    }

    private bool UpdateComponent(List<GameObject> messages, ChatWrapper wrapper)
    {
        Player player = Player.GetCurrentPlayer();
        foreach (GameObject messageRow in messages)
        {
            ComponentMessageChat messageComponent = messageRow.GetComponent<ComponentMessageChat>();
            // The match uses the Id of the Chat the component currently holds, and the loop stops
            // at the first match.
            Chat c = (Chat) messageComponent.Message;
            if (c.Id == wrapper.chat.Id)
            {
                bool displayOriginal = !ChatLanguageUtils.HasContentForLanguage(player.Language, wrapper.chat);
                wrapper.displayOriginal = displayOriginal;
                messageComponent.Init(wrapper, roomType);
                return true;
            }
        }
        return false;
    }

    private void FreePoolList(IPool pool, List<GameObject> objects)
    {
        // Tolerates a null pool or a null list, so Clear can run in either state.
        if (pool != null)
        {
            pool.Free(objects);
        }
        if (objects != null)
        {
            objects.Clear();
        }
    }

    /// <summary>
    /// Name and server time of the last entry point that was called, reported by ClampIndex when an
    /// index is out of range.
    /// </summary>
    private string lastAction = string.Empty;
    private long lastActionTime;
    private void RecordAction(string action)
    {
        lastAction = action;
        lastActionTime = TimerManager.GetServerTimeSeconds();
    }

    public void OnDisable()
    {
        RecordAction("OnDisable");
        Clear();
        // The current position is stored so the next OnEnable scrolls back to it, and Reposition
        // is unhooked so it cannot fire while disabled.
        SetScrollResetLocation(scrollRect.verticalNormalizedPosition);
        scrollRoutine = scrollRoutine.KillScrollRoutine();
        scrollRect.onRequestedUpdate.RemoveListener(Reposition);
    }
}
