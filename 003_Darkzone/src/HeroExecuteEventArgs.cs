/*
 * Wraps a HeroExecuteReward for listeners, and GetReward returns it unchanged.
 */
using System;

public class HeroExecuteEventArgs: EventArgs
{

	private HeroExecuteReward reward;
	
	public HeroExecuteEventArgs(HeroExecuteReward reward)
	{
		this.reward = reward;
	}

	public HeroExecuteReward GetReward()
	{
		return reward;
	}

}
