/*
 * Carries only a VipEventType, fixed at construction through a readonly field.
 */
using System;

public class VipEventArgs: EventArgs
{
	
	public readonly VipEventType eventType;
	
	public VipEventArgs(VipEventType eventType)
	{
		this.eventType = eventType;
	}
	
}
