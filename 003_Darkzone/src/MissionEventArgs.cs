/*
 * Pairs a mission with one of nine MissionEventType values. Both properties can be set publicly
 * after construction.
 */
using System;
using MeltaTro.Data;

public class MissionEventArgs : EventArgs
{
	public MissionEventArgs(Mission mission, MissionEventType eventType)
	{
		Mission = mission;
		EventType = eventType;
	}

	public Mission Mission
	{
		get; set;
	}

	public MissionEventType EventType
	{
		get; set;
	}

	public enum MissionEventType
	{
		Refresh,
		Expired,
		Start,
		InstantComplete,
		Resume,
		Complete,
		Collect,
		Boost,
		Dismiss,
	}
}
