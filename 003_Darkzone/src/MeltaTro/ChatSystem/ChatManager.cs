/*
 * Coordinates the client's realm and alliance chat rooms. Init attaches player and network chat
 * listeners, then Setup picks the starting room from alliance membership and starts the realm
 * channel once the player's realm uid is known. Realm channels live in one RealmChannelHandler per
 * realm and are reused when the player returns to a realm, while the alliance channel is a single
 * Channel whose unique id is reassigned from the player's alliance. Incoming chats, polls and
 * translations are stored on the matching Channel before the related event is raised, so listeners
 * see updated contents. Dispose unsubscribes channels and detaches what InitListeners attached.
 */
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Threading.Messaging;
using System.Collections.Generic;
using System;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.ChatSystem
{
    public class ChatManager
    {
        public delegate void ChatMessageHandler(ChatRoomType roomType, Channel channel, Chat chat);

        public delegate void ChatPollHandler(ChatPollEventArgs chatPollEvent, Channel channel);

        public delegate void ChatTranslateHandler(ChatTranslateEventArgs chatTranslateEvent);

        public delegate void ClearRoomHandler(ChatRoomType roomType);

		public delegate void IncomingConversationHandler(Conversation conv);

		public delegate void IncomingMessageHandler(Message message);

        /// <summary>
        /// Handler for the realm being shown; null until a realm uid is known and again after
        /// OnRealmChanged clears it.
        /// </summary>
        private RealmChannelHandler activeRealmChannel;

        /// <summary>
        /// Null when no realm handler is active; the handler's own channel is also null if its
        /// creation stopped because no realm cache was found.
        /// </summary>
        public Channel RealmChannel
        {
            get
            {
                if (this.activeRealmChannel != null) {
                    return this.activeRealmChannel.channel;
                }
                return null;
            }
        }

        /// <summary>
        /// Created from the "alliance" mold on first use and then kept; its UniqueId is overwritten
        /// from the player's alliance on each CreateAllianceChannel call.
        /// </summary>
        private Channel allianceChannel;

        public Channel AllianceChannel
        {
            get
            {
                return this.allianceChannel;
            }
        }

        /// <summary>
        /// Written both by SetActiveRoom and by OnChannelChangedEvent, which listens to
        /// RoomChangedEvent.
        /// </summary>
        ChatRoomType activeRoom;

        public ChatRoomType ActiveRoom
        {
            get
            {
                return activeRoom;
            }
        }

        public event EventHandler RoomChangedEvent;
        public event ChatMessageHandler ChatMessageEvent;
        public event ChatPollHandler ChatPollEvent;
        public event ChatTranslateHandler ChatTranslateEvent;
        public event EventHandler MessageEvent;
        public event ClearRoomHandler ClearChatRoomEvent;
		public event IncomingConversationHandler IncomingConversationEvent;
		public event IncomingMessageHandler IncomingMessageEvent;

		/// <summary>
		/// One handler per realm uid visited; this class only adds entries and destroys them all in
		/// Dispose.
		/// </summary>
		List<RealmChannelHandler> realmChannelInfo = new List<RealmChannelHandler>();

        /// <summary>
        /// Listeners are attached before Setup so the room change Setup raises through
        /// SetActiveRoom reaches OnChannelChangedEvent.
        /// </summary>
        public void Init()
        {
            InitListeners();

            Setup();
        }

        void InitListeners()
        {
            // The manager listens to its own room event, so any room change raised through
            // DoFireRoomChangedEvent also gets its channel created.
            RoomChangedEvent += OnChannelChangedEvent;
            PlayerEvents.HandlePlayerEvents((events) =>
            {
                events.ChatEvent += OnChatEvent;
                events.MessageEvent += OnMessageEvent;
                events.AllianceEvent += OnAllianceEvent;
                events.ConversationEvent += OnConversationEvents;
            });

            GameSession session = GameSession.GetCurrentSession();
            if (session != null)
            {
                // Network chat is only received if a session exists when Init runs.
                session.netProcessor.ChatEvents += OnNetworkChatEvent;
            }
        }

        public void Setup()
        {
            var player = Player.GetCurrentPlayer();
            this.SetupRoom(player);

			// If the realm uid is not known yet, StartRealmChatPoll waits on UniqueIdEvent; this
			// subscription is not removed here.
			if (player.realmUID.HasUniqueId())
			{
				this.StartRealmChatPoll();
			}
			else
			{
				player.realmUID.UniqueIdEvent += this.StartRealmChatPoll;
			}
        }

        private void SetupRoom(Player player)
        {
            // Alliance members start in the alliance room, get its channel and fetch past alliance
            // events through a ChatPollTask, whose failure to start is only logged; everyone else
            // starts in the realm room.
            if (player.allianceUID.HasUniqueId())
            {
                this.SetActiveRoom(ChatRoomType.Alliance);
                // Repeated creation is tolerated: CreateAllianceChannel only subscribes when the
                // channel id changed or the channel is not subscribed.
                this.CreateChannel(ChatRoomType.Alliance);
                
                var refreshAllianceChat = new ChatPollTask(UniqueId.invalid, 50);
                if (!refreshAllianceChat.Execute())
                {
                    LogUtils.LogWarning("Failed to poll past alliance events");
                }
            }
            else
            {
				this.SetActiveRoom(ChatRoomType.Realm);
            }
        }

        public void StartRealmChatPoll()
        {
            Player player = Player.GetCurrentPlayer();
            if (player != null)
            {
                long realmUid = player.realmUID.GetUniqueId();
                this.SetActiveRealmChannel(realmUid);
            }
        }

		/// <summary>
		/// Returns true when a handler for this realm already existed; the callers here ignore the
		/// result.
		/// </summary>
		bool SetActiveRealmChannel(long realmUid)
        {
            bool isExistingChannel = true;
            RealmChannelHandler info = this.GetRealmChannelInfo(realmUid);
            if (info == null)
            {
                info = new RealmChannelHandler(realmUid);
                this.realmChannelInfo.Add(info);
                isExistingChannel = false;
            }

            // Only an uninitialised handler builds its channel, so revisiting a realm reuses it and
            // only subscribes it again.
            if (info.state == RealmChannelHandler.State.Uninitialised)
            {
                info.CreateRealmChannel();
            }
            else if (info.state != RealmChannelHandler.State.AwaitingRealm && !info.channel.subscribed)
            {
                // A handler still awaiting its realm is skipped because its channel has no id yet;
                // ReadyRealmChannel subscribes it once the realm arrives.
                info.channel.Subscribe();
            }

            // The handler becomes active even while awaiting its realm, so RealmChannel can return
            // a channel that is not yet subscribed.
            this.activeRealmChannel = info;
			return isExistingChannel;
        }

        /// <summary>
        /// Linear search by realm uid; null means the realm has never been visited.
        /// </summary>
        private RealmChannelHandler GetRealmChannelInfo(long realmUid)
        {
            for (int i = 0; i < realmChannelInfo.Count; i++)
            {
                var t = realmChannelInfo[i];
                if (t.realmUid == realmUid)
                    return t;
            }
            return null;
        }

        void OnChannelChangedEvent(object sender, EventArgs e)
        {
			var args = e as ChatRoomEventArgs;
            // The new room is recorded here too, since DoFireRoomChangedEvent can be called
            // without SetActiveRoom.
            activeRoom = args.ChatRoomType;

			switch (activeRoom)
            {
                case ChatRoomType.Alliance:
                case ChatRoomType.Realm:
                    CreateChannel(activeRoom);
                    break;
            }
        }

        public void CreateChannel(ChatRoomType room)
        {
            switch (room)
            {
                case ChatRoomType.Alliance: CreateAllianceChannel(); break;
                case ChatRoomType.Realm: CreateRealmChannel(); break;
            }
        }

        private void CreateAllianceChannel()
        {
            var player = Player.GetCurrentPlayer();
            if (player == null || !player.allianceUID.HasUniqueId())
            {
                return;
            }

            if (this.allianceChannel == null)
            {
                var mold = MoldManager.Get().GetMold<ChannelMold>("alliance");
                this.allianceChannel = (Channel)mold;
            }

            // Compared before the id is overwritten, so a changed alliance channel id forces a
            // fresh Subscribe even if the old channel was subscribed.
            bool existingChannel = this.allianceChannel.UniqueId == player.NetworkAlliance.Channel;

            // An invalid id is logged but still assigned and subscribed.
            if (player.NetworkAlliance.Channel == UniqueId.invalid)
                LogUtils.LogError("Channel UID is 0 in ChatManager");

            this.allianceChannel.UniqueId = player.NetworkAlliance.Channel;

            if (!existingChannel || !this.allianceChannel.subscribed)
            {
                this.allianceChannel.Subscribe();
            }
        }

        private void CreateRealmChannel()
        {
            // Does nothing while a realm handler is active; OnRealmChanged clears it first to
            // force a switch.
            if (this.activeRealmChannel == null)
            {
                Player player = Player.GetCurrentPlayer();
                if (player == null)
                    return;

                if (player.realmUID.HasUniqueId())
                {
                    this.SetActiveRealmChannel(player.realmUID.GetUniqueId());
                }
                else
                {
                    // Deferred until the realm uid arrives; OnRealmIDSet detaches itself once it
                    // has handled that.
                    player.realmUID.UniqueIdEvent += this.OnRealmIDSet;
                }
            }
        }

        private void OnRealmIDSet()
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null)
                return;

            if (player.realmUID.HasUniqueId())
            {
                player.realmUID.UniqueIdEvent -= this.OnRealmIDSet;
                this.SetActiveRealmChannel(player.realmUID.GetUniqueId());
            }
        }

        /// <summary>
        /// Unsubscribes the old realm channel but keeps its handler in realmChannelInfo, so
        /// returning to that realm reuses it through SetActiveRealmChannel.
        /// </summary>
        public void OnRealmChanged()
		{
            if (this.activeRealmChannel != null)
			{
                this.activeRealmChannel.channel.Unsubscribe();
                this.activeRealmChannel = null;
            }

			this.CreateRealmChannel();
		}

		public Channel GetChannel(ChatRoomType room)
        {
            switch (room)
            {
                case ChatRoomType.Alliance: return allianceChannel;
                case ChatRoomType.Realm: return this.RealmChannel;
                default: return null;
            }
        }

        public void SetActiveRoom(ChatRoomType room)
        {
			// The event carries both the new and the previous room, so it is raised before
			// activeRoom is overwritten.
			this.DoFireRoomChangedEvent(this, new ChatRoomEventArgs(room, this.activeRoom));
            this.activeRoom = room;   
        }

        public static ChatRoomType GetActiveRoom()
        {
            var session = GameSession.GetCurrentSession();
            if (session != null)
            {
                return session.chatManager.ActiveRoom;
            }
            // Falls back to Realm when there is no session.
            return ChatRoomType.Realm;
        }

		public void DoFireRoomChangedEvent(object source, ChatRoomEventArgs eventArgs)
		{
			MessageQueue.Invoke(this.RoomChangedEvent, source, eventArgs);
		}

        void OnNetworkChatEvent(object sender, EventArgs e)
        {
            var player = Player.GetCurrentPlayer();
            if (player == null)
                return;

            var session = GameSession.GetCurrentSession();
            if (session == null)
                return;

            var args = (NetworkChatEventArgs)e;
            // Chats sent by the current player are skipped here.
            if (args.chat.sender == player.UniqueId)
            {
                return; // Our own messages will  already have been received from the REST endpoint.
            }

            var realmChannel = this.RealmChannel;
            var allianceChannel = this.AllianceChannel;

            // Chats are routed by channel uid, realm first; a chat matching neither channel is
            // logged, with -1 standing for a missing channel, and dropped.
            if (realmChannel != null && args.channelUid == realmChannel.UniqueId)
            {
                Chat chat = (Chat)args.chat;
                this.AddChat(ChatRoomType.Realm, realmChannel, chat);
            }
            else if (allianceChannel != null && args.channelUid == allianceChannel.UniqueId)
            {
                Chat chat = (Chat)args.chat;
                this.AddChat(ChatRoomType.Alliance, allianceChannel, chat);
            }
            else
            {
                LogUtils.LogError("Received chat with unknown channel uid: " + args.channelUid +  " realm channel: " +
                                  (realmChannel != null ? realmChannel.UniqueId : -1) + " alliance channel: " +
                                  (allianceChannel != null ? allianceChannel.UniqueId : -1));
                return;
            }
        }

        void OnChatEvent(object sender, EventArgs e)
        {
            GameSession session = GameSession.GetCurrentSession();
            if (session == null) return;

            ChatEventArgs chatEvent = (ChatEventArgs)e;
			// The channel is created on demand so an event for a room not yet opened has somewhere
			// to land; if that is impossible (no alliance, realm uid unknown) GetChannel returns
			// null and the event is dropped.
			this.CreateChannel(chatEvent.chatRoomType);

			Channel channel = this.GetChannel(chatEvent.chatRoomType);
		    if (channel == null)
		        return;

            switch (chatEvent.chatEventType)
            {
                case ChatEventType.Chat:
                    // For Chat events the original args are cast to ChatMessageEventArgs, so the
                    // ChatEventArgs must be of that subtype.
                    ChatMessageEventArgs chatMessage = (ChatMessageEventArgs) e;
                    Chat chat = chatMessage.Chat;

                    // Only alliance and realm rooms take chats; other room types are ignored.
                    switch (chatEvent.chatRoomType)
                    {
                        case ChatRoomType.Alliance:
                        case ChatRoomType.Realm:
                            this.AddChat(chatEvent.chatRoomType, channel, chat);
                            break;
                    }
                    break;
                case ChatEventType.ChatPoll:
                    ChatPollEventArgs chatPollEvent = (ChatPollEventArgs) chatEvent;
                    switch (chatEvent.chatRoomType)
                    {
                        case ChatRoomType.Alliance:
                        case ChatRoomType.Realm:
                            HandleChannelPoll(chatPollEvent, channel);
                            break;
                    }
                    break;
                case ChatEventType.Translate:
                    ChatTranslateEventArgs translateEvent = (ChatTranslateEventArgs) chatEvent;
                    this.HandleTranslate(translateEvent, channel);
                    break;
            }
        }

		private void AddChat(ChatRoomType roomType, Channel channel, Chat chat)
		{
			// Stored first so handlers reading the channel already see the new chat.
			channel.AddChat(chat);
            if (this.ChatMessageEvent != null)
			    this.ChatMessageEvent(roomType, channel, chat);
		}

        private void HandleChannelPoll(ChatPollEventArgs chatPollEvent, Channel channel)
        {
			// The polled messages are set on the channel before ChatPollEvent fires, in the same
			// order as AddChat.
			channel.SetPolled(chatPollEvent.ChatMessages);
            if (this.ChatPollEvent != null)
                this.ChatPollEvent(chatPollEvent, channel);
        }

        private void HandleTranslate(ChatTranslateEventArgs translateEvent, Channel channel)
        {
            // The translated chat replaces the stored one before listeners are told.
            channel.UpdateChat(translateEvent.Chat);
            if (this.ChatTranslateEvent != null)
                this.ChatTranslateEvent(translateEvent);
        }

		void OnConversationEvents(object sender, EventArgs e)
		{
			// New conversations and their messages are only forwarded to listeners; nothing is
			// stored here, unlike in OnMessageEvent.
			var ev = e as ConversationEventArgs;
			switch(ev.EventType)
			{
				case ConversationEventType.New:
					var conv = ev.Conversation;

					if(this.IncomingConversationEvent != null)
					{
						this.IncomingConversationEvent(conv);	
					}
				break;
				case ConversationEventType.Message:
					var msgEv = ev as ConversationMessageEventArgs;
					var msg = msgEv.Message;

					if(this.IncomingMessageEvent != null)
					{
						this.IncomingMessageEvent(msg);	
					}
				break;
			}
				
		}

        void OnMessageEvent(object sender, EventArgs e)
        {
			var player = Player.GetCurrentPlayer();
            if (player == null) return;

			var ev = e as MessageEventArgs;
			var msg = ev.Message;

			// Stored in its conversation before MessageEvent is raised.
			this.AddMessageToConv(player, msg);

            if (this.MessageEvent != null)
                this.MessageEvent(sender, e);
        }

		public void AddMessageToConv(Player player, Message message)
		{
			var convs = player.conversations;
			// Matches on sender and target; a message with no existing conversation is dropped
			// rather than starting one.
			var conv = convs.Find(conversation => conversation.IsMatchingConversation(message.Sender, message.Target));
			if(conv != null)
			{
				conv.AddMessage(message);
			}
		}

        void OnAllianceEvent(object sender, EventArgs e)
        {
            var session = GameSession.GetCurrentSession();
            if (session == null) return;

            var allianceEvent = e as AllianceEventArgs;
			switch (allianceEvent.EventType)
            {
                // Joining or creating an alliance reruns Setup, which switches to the alliance
                // room and subscribes the alliance channel.
                case AllianceEventType.Join:
                case AllianceEventType.Create:
                    var player = Player.GetCurrentPlayer();
                    if (player != null)
                        this.Setup();
                    break;
                case AllianceEventType.Leave:
                case AllianceEventType.Kicked:
                // The view falls back to Realm only if the alliance room was active.
                if (this.ActiveRoom == ChatRoomType.Alliance)
                {
					this.DoFireRoomChangedEvent(this, new ChatRoomEventArgs(ChatRoomType.Realm, ChatRoomType.Alliance));
                }

                var channel = this.AllianceChannel;
                if (channel != null)
                {
                    // The channel is only marked unsubscribed locally rather than through
                    // Unsubscribe, so a later join sees it as unsubscribed and subscribes it
                    // again.
                    channel.subscribed = false;

                    if (this.ClearChatRoomEvent != null)
                    {
                        this.ClearChatRoomEvent(ChatRoomType.Alliance);
                    }
                }
                break;
            }
        }

        public void Dispose()
        {
            // Destroying each handler also detaches any realm-cache listener still pending.
            for (int i = 0; i < realmChannelInfo.Count; i++)
            {
                var channel = realmChannelInfo[i];
                channel.OnDestroy();
            }

            if (allianceChannel != null)
                allianceChannel.Unsubscribe();

            this.DisposeListeners();
        }

        void DisposeListeners()
        {
            // Setting the event to null removes every subscriber, not only OnChannelChangedEvent.
            RoomChangedEvent = null;
            PlayerEvents.HandlePlayerEvents((events) =>
            {
                events.ChatEvent -= OnChatEvent;
                events.MessageEvent -= OnMessageEvent;
                events.AllianceEvent -= OnAllianceEvent;
                events.ConversationEvent -= OnConversationEvents;
            });

            GameSession session = GameSession.GetCurrentSession();
            if (session != null)
            {
                session.netProcessor.ChatEvents -= OnNetworkChatEvent;
            }
        }

        /// <summary>
        /// Calls to this method are compiled in only when VERBOSE_LOGS is defined.
        /// </summary>
        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        private void DebugLog(string log)
        {
        }

        [System.Diagnostics.Conditional("VERBOSE_LOGS")]
        private void DebugLog(string log, object param)
        {
        }
    }
}
