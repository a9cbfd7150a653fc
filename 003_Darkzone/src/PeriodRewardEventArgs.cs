/*
 * Immutable pairing of a reward with an isEpic flag, both set once and read through getters.
 */
using System;
using MeltaTro.Data;

public class PeriodRewardEventArgs : EventArgs
{

	private readonly bool isEpic;
	private readonly Reward reward;
	
	public PeriodRewardEventArgs(bool isEpic, Reward reward)
	{
		this.isEpic = isEpic;
		this.reward = reward;
	}

	public bool IsEpic
	{
		get
		{
			return isEpic;
		}
	}

	public Reward Reward
	{
		get
		{
			return reward;
		}
	}
}
