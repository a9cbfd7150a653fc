using System;
using MeltaTro.Data;

/// <summary>
/// A player's data received from the server, and why it was asked for.
/// </summary>
public class PlayerUpdateEventArgs : EventArgs
{
	public PlayerUpdateEventArgs(Player player, PlayerUpdateEventType eventType)
	{
		Player = player;
		EventType = eventType;
	}

	public Player Player { get; private set; }
	public PlayerUpdateEventType EventType { get; private set; }
}
