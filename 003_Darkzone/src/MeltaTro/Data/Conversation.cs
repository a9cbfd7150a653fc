using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace MeltaTro.Data
{
	/// <summary>
	/// Chat thread with one target player, holding at most Limit messages; adding beyond the limit
	/// drops the oldest.
	/// </summary>
	public class Conversation : GameData
	{
		public List<Message> messages;
		public long Target { get; set; }
		public long CreatedTime { get; set; }
		public int Limit { get; set; }
		public string TargetName { get => _target_name;
			set => _target_name = value; }
		public int TargetIcon { get => _target_icon;
			set => _target_icon = value; }
		public int TargetVipLevel { get => _target_vip_level;
			set => _target_vip_level = value; }

		private string _target_name = null;
		private int _target_icon = 0;
		private int _target_vip_level = 0;

		public Conversation(string type, string subtype) : base(type, subtype)
		{
			messages = new List<Message>();
		}

		public Conversation(ConversationMold mold) : this(mold.type, mold.subtype)
		{
			Limit = mold.limit;
			Target = mold.target;
			CreatedTime = mold.created_ts;

			CopyArrayToList(mold.messages, messages);

			_target_name = mold._target_name;
			_target_icon = mold._target_icon;
			_target_vip_level = mold._target_vip_level;
		}

		public static explicit operator Conversation(ConversationMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			else
			{
				return new Conversation(mold);
			}
		}

		public void AddMessage(Message message)
		{
			// Only one message is dropped per add, so a list already over Limit stays over it; a
			// Limit of zero or less keeps just the newest message.
			if (messages.Count + 1 > Limit)
			{
				messages.RemoveAt(0);
			}
			messages.Add(message);
		}

		public Message GetMostRecentMessage()
		{
			if (messages == null || messages.Count == 0)
			{
				return null;
			}

			// Scans by SentTime rather than taking the last entry, since list order is not
			// guaranteed to follow send time; on equal times the earlier entry wins.
			Message mostRecentMessage = messages[0];
			for (int i = 1, len = messages.Count; i < len; i++)
			{
				Message message = messages[i];
				if (message.SentTime > mostRecentMessage.SentTime)
				{
					mostRecentMessage = message;
				}
			}

			return mostRecentMessage;
		}

		/// <summary>
		/// Matches an outgoing message by its target and an incoming one by its sender; false when
		/// there is no current player.
		/// </summary>
		public bool IsMatchingConversation(long senderUID, long targetUID)
		{
			Player currentPlayer = Player.GetCurrentPlayer();
			if (currentPlayer == null)
				return false;
			
			if (senderUID == currentPlayer.UniqueId)
			{
				if (targetUID == Target)
				{
					return true;
				}
			}
			else if (senderUID == Target)
			{
				return true;
			}

			return false;
		}

		public bool HasUnreadMessages()
		{
			int messageCount = messages.Count;

			if (messageCount == 0)
			{
				return false;
			}

			for (int i = 0; i < messageCount; i++)
			{
				Message message = messages[i];
				if (!message.Read)
				{
					return true;
				}
			}

			return false;
		}

		public int UnreadMessageCount()
		{
			int messageCount = messages.Count;

			if (messageCount == 0)
			{
				return 0;
			}

			int numUnread = 0;
			for (int i = 0; i < messageCount; i++)
			{
				Message message = messages[i];
				if (!message.Read)
				{
					numUnread++;
				}
			}
			return numUnread;
		}

		public void MarkRead()
		{
			for (int i = 0, len = messages.Count; i < len; i++)
			{
				Message message = messages[i];
				message.Read = true;
			}
		}
		
		public static string GetTargetName(Conversation conversation)
		{
			if (conversation == null)
				return null;

			// A stored name takes priority; the target id is used only when no name was given.
			return conversation.TargetName != null 
					? Player.GetDisplayName(conversation.TargetName) 
					: Player.GetDisplayName(conversation.Target);
		}
	}
}
