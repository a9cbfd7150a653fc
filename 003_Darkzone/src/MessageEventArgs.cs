/*
 * Wraps one Message for listeners, exposed through a read-only property.
 */
using System;
using MeltaTro.Data;

public class MessageEventArgs : EventArgs
{

	private Message message;
	
	public MessageEventArgs(Message message)
	{
		this.message = message;
	}

	public Message Message
	{
		get
		{
			return message;
		}
	}

}
