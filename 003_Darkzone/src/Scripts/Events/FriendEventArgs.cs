/*
 * Friend events share an abstract base that holds the event kind, and each subclass fixes that
 * kind in its base call. PollFriendsArgs uses Poll and carries the friend list. FriendCollectArgs
 * uses Collect and carries one friend with a success flag. Handlers can branch on EventType and
 * then cast to the matching subclass.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;

namespace Scripts.Events
{
	public abstract class FriendEventArgs: EventArgs
	{

		private FriendEventType eventType;

		public FriendEventArgs(FriendEventType eventType)
		{
			this.eventType = eventType;
		}

		public FriendEventType EventType
		{
			get
			{
				return eventType;
			}
		}

	}

	public class PollFriendsArgs: FriendEventArgs
	{
		/// <summary>
		/// The list is stored by reference, not copied, so later changes by the caller show through
		/// Friends.
		/// </summary>
		private List<Friend> friends;
		public PollFriendsArgs(List<Friend> friends) : base(FriendEventType.Poll)
		{
			this.friends = friends;
		}

		public List<Friend> Friends
		{
			get
			{
				return friends;
			}
		}
		
	}

	public class FriendCollectArgs: FriendEventArgs
	{

		private Friend friend;
		private bool isSuccess;

		public FriendCollectArgs(Friend friend, bool isSuccess) : base(FriendEventType.Collect)
		{
			this.friend = friend;
			this.isSuccess = isSuccess;
		}

		public Friend Friend
		{
			get
			{
				return friend;
			}
		}

		public bool IsSuccess
		{
			get
			{
				return isSuccess;
			}
		}
	}
}
