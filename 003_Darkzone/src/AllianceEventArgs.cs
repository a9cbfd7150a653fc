/*
 * Base payload for alliance events, holding the alliance and event type. Unlike the subclasses'
 * fields, both properties have public setters.
 */
using System;
using MeltaTro.Data;

 public class AllianceEventArgs : EventArgs
{
    public AllianceEventArgs(Alliance alliance, AllianceEventType eventType)
    {
        this.Alliance = alliance;
        this.EventType = eventType;
    }

    public Alliance Alliance { get; set; }
    public AllianceEventType EventType { get; set; }
}
