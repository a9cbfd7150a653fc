/*
 * Carries a drone event kind and, for events that have one, a mission reward. The one-argument
 * constructor leaves reward null, so callers of GetReward must handle null.
 */
using System;

public class DroneEventArgs: EventArgs
{
	
	public readonly DroneEventType eventType;
	private DroneMissionRewardContainer reward;
	
	public DroneEventArgs(DroneEventType eventType)
	{
		this.eventType = eventType;
		this.reward = null;
	}
	
	public DroneEventArgs(DroneEventType eventType, DroneMissionRewardContainer reward)
	{
		this.eventType = eventType;
		this.reward = reward;
	}

	public DroneMissionRewardContainer GetReward()
	{
		return reward;
	}

}
