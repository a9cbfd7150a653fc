/*
 * Client model of a chat channel, built from a ChannelMold. It keeps a list of Chat messages in
 * ascending Id order and tracks two flags: whether the list was polled and whether the channel is
 * subscribed through the game session's channel watcher. SetPolled replaces the list wholesale,
 * AddChat appends one message while keeping the count near Limit, and UpdateChat swaps a message
 * in place by Id. Subscribe and Unsubscribe change the flag only when a game session exists, so a
 * call made without a session leaves the state as it was.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Core;
using System;

namespace MeltaTro.Data {
    public class Channel : GameData {
        public List<Chat> chat;
        public bool subscribed;
        private bool isPolled;

        public Channel(string type, string subtype) : base(type, subtype) {
            this.chat = new List<Chat>();
        }

        public Channel(ChannelMold mold) : this(mold.type, mold.subtype) {
            this.UniqueId = mold.uid;
            this.LastId = mold.last_id;
            this.Limit = mold.limit;
            this.CreatedTime = mold.created_ts;
            CopyArrayToList(mold.chat, chat);
        }

        public long UniqueId {
            get; set;
        }

        public long LastId {
            get; set;
        }

        public int Limit {
            get; set;
        }

        public long CreatedTime {
            get; set;
        }

        /// <summary>
        /// A channel counts as polled after SetPolled or whenever its list holds messages. So a
        /// channel built from a mold that has chat entries reports polled without SetPolled ever
        /// being called.
        /// </summary>
        public bool IsPolled {
            get {
                return isPolled || (this.chat != null && this.chat.Count > 0);
            }
        }

        public static explicit operator Channel(ChannelMold mold) {
            if (mold == null) {
                return null;
            }
            return new Channel(mold);
        }

        /// <summary>
        /// Keeps the given list itself and sorts it in place, so the caller's list is reordered as
        /// well.
        /// </summary>
        public void SetPolled(List<Chat> chat) {
            this.chat = chat;
            chat.Sort(ChatSortPredicate);
            isPolled = true;
        }

        /// <summary>
        /// After sorting, index 0 holds the lowest Id, and that entry is dropped before the new one
        /// is added. For example, with Limit 50 and 50 messages, the lowest-Id message goes and the
        /// count stays 50. Only one entry is removed per call.
        /// </summary>
        public void AddChat(Chat chatMessage) {
            if ((this.chat.Count + 1) > this.Limit) {
                RemoveChatAt(0);
            }
            this.chat.Add(chatMessage);
            this.chat.Sort(ChatSortPredicate);
        }

        /// <summary>
        /// Linear scan that replaces the first message with the same Id. No re-sort is needed
        /// because the Id, and so the order, is unchanged. Returns false when no message has that
        /// Id.
        /// </summary>
        public bool UpdateChat(Chat chatMessage) {
            for (int i = this.chat.Count, j = 0; j < i; j++) {
                Chat chat = this.chat[j];
                if (chat.Id == chatMessage.Id) {
                    this.chat[j] = chatMessage;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Orders messages by ascending Id.
        /// </summary>
        int ChatSortPredicate(Chat a, Chat b) {
            return a.Id.CompareTo(b.Id);
        }

        public void RemoveChatAt(int index) {
            this.chat.RemoveAt(index);
        }

        public void Subscribe() {
            if (!subscribed) {
                IGameSession gameSession = GameManager.GetGameSessionHelper();
                if (gameSession != null) {
                    gameSession.GetWatcherManager().channelWatcher.Subscribe(UniqueId);
                    subscribed = true;
                }
            }
        }

        public void Unsubscribe() {
            if (subscribed) {
                IGameSession gameSession = GameManager.GetGameSessionHelper();
                if (gameSession != null) {
                    gameSession.GetWatcherManager().channelWatcher.Unsubscribe(UniqueId);
                    subscribed = false;
                }
            }
        }
    }
}
