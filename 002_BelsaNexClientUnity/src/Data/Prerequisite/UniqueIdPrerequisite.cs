/*
 * Holds back a network command until a unique id exists. When the id object raises its event, the
 * id replaces the tag in the command's parameters and the listeners run through the message queue.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientUnity.Data.Prerequisite
{
	public class UniqueIdPrerequisite : IPrerequisite
	{
		private readonly UniqueIdObject uniqueId;
		private readonly NetCommand command;

		private EventHandler PrerequisiteMetEvent;

		public UniqueIdPrerequisite ( NetCommand command, UniqueIdObject uniqueId )
		{
			this.command = command;
			this.uniqueId = uniqueId;
			this.uniqueId.UniqueIdEvent += OnUniqueIdSet;
		}

		private void OnUniqueIdSet ()
		{
			// The tag is matched in its URI-escaped form, so Params must contain the escaped tag
			// for the id to be put in.
			command.Params = command.Params.Replace(Uri.EscapeDataString(UniqueIdObject.UniqueIdTag), uniqueId.GetUniqueId().ToString());
			MessageQueue.Invoke(PrerequisiteMetEvent);
		}
		
		public bool IsMet ()
		{
			return uniqueId.HasUniqueId();
		}

		public void AddListener ( EventHandler listener )
		{
			PrerequisiteMetEvent += listener;
		}

		public void RemoveListener ( EventHandler listener )
		{
			PrerequisiteMetEvent -= listener;
		}
	}
}
