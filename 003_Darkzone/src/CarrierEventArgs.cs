/*
 * Payload pairing a Carrier with a CarrierEventType; the constructor sets both, and both stay
 * settable afterward.
 */
using System;
using MeltaTro.Data;

public class CarrierEventArgs : EventArgs
{
    public CarrierEventArgs(Carrier carrier, CarrierEventType eventType)
    {
        this.Carrier = carrier;
        this.EventType = eventType;
    }

    public CarrierEventType EventType { get; set; }
    public Carrier Carrier { get; set; }
}
