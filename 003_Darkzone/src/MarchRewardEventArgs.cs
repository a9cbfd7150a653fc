/*
 * Hands a reward to listeners along with its MarchRewardEventType and an isHeroReward flag. The
 * values are fixed at construction because only getters are exposed.
 */
using System;
using MeltaTro.Data;

public class MarchRewardEventArgs : EventArgs
{

	private MarchRewardEventType type;
	private Reward reward;
	private bool isHeroReward;
	
	public MarchRewardEventArgs(MarchRewardEventType type, Reward reward, bool isHeroReward)
	{
		this.type = type;
		this.reward = reward;
		this.isHeroReward = isHeroReward;
	}

	public MarchRewardEventType EventType
	{
		get
		{
			return type;
		}
	}

	public Reward Reward
	{
		get
		{
			return reward;
		}
	}

	public bool IsHeroReward
	{
		get
		{
			return isHeroReward;
		}
	}
}
