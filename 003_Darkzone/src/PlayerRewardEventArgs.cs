using System;
using MeltaTro.Data;

/// <summary>
/// A reward the server granted the player, and where it came from.
/// </summary>
public class PlayerRewardEventArgs : EventArgs
{
	public PlayerRewardEventArgs(Reward reward, RewardSource source)
	{
		Reward = reward;
		Source = source;
	}

	public Reward Reward { get; private set; }
	public RewardSource Source { get; private set; }
}
