/*
 * Event payloads for chat. A base class carries the room type and the event kind, and each of the
 * three subclasses fixes that kind in its base call: Chat, ChatPoll or Translate. Each subclass
 * adds the data for its kind. A handler can check chatEventType on the base to learn which
 * subclass to cast to.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public class ChatEventArgs : EventArgs
{

	public readonly ChatEventType chatEventType;
	public readonly ChatRoomType chatRoomType;

	public ChatEventArgs(ChatRoomType roomType, ChatEventType chatEventType)
	{
		this.chatRoomType = roomType;
		this.chatEventType = chatEventType;
	}
}

public class ChatMessageEventArgs : ChatEventArgs
{

	private Chat chat;
	public readonly long targetUid;

	public ChatMessageEventArgs(Chat chat, ChatRoomType roomType, long targetUid) : base(roomType, ChatEventType.Chat)
	{
		this.chat = chat;
		this.targetUid = targetUid;
	}

	public Chat Chat
	{
		get
		{
			return chat;
		}
	}

}

public class ChatPollEventArgs : ChatEventArgs
{
    private List<Chat> chatMessages;
	public readonly long channelUid;

	/// <summary>
	/// The list is stored by reference, not copied, so later changes the caller makes to it show
	/// through ChatMessages.
	/// </summary>
	public ChatPollEventArgs(List<Chat> chatMessages, ChatRoomType roomType, long channelUid) : base(roomType, ChatEventType.ChatPoll)
	{
		this.chatMessages = chatMessages;
		this.channelUid = channelUid;
	}

	public List<Chat> ChatMessages
	{
		get
		{
			return chatMessages;
		}
	}
}

public class ChatTranslateEventArgs: ChatEventArgs 
{

	private Chat chat;
	public readonly long channelUid;
	public readonly long chatId;
	public readonly string language;

	/// <summary>
	/// channelUid, chatId and language are stored as given, apart from chat, so they stay readable
	/// whatever chat holds.
	/// </summary>
	public ChatTranslateEventArgs(Chat chat, ChatRoomType roomType, long channelUid, long chatId, string language) : base(roomType, ChatEventType.Translate)
	{
		this.chat = chat;
		this.channelUid = channelUid;
		this.chatId = chatId;
		this.language = language;
	}

	public Chat Chat
	{
		get
		{
			return chat;
		}
	}

}
