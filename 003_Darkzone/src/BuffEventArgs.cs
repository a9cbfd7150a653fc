/*
 * Payload pairing a Buff with a BuffEventType; both properties can be reassigned after
 * construction.
 */
using System;
using MeltaTro.Data;

 public class BuffEventArgs : EventArgs
{
    public BuffEventArgs(Buff buff, BuffEventType eventType)
    {
        Buff = buff;
        EventType = eventType;
    }
    
    public Buff Buff { get; set; }
    public BuffEventType EventType { get; set; }
}
