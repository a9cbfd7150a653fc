/*
 * Alliance event payload that adds one long value, set at construction and read back through
 * Number.
 */
using MeltaTro.Data;

 public class AllianceNumberEventArgs : AllianceEventArgs
 {
     private long number;

     public AllianceNumberEventArgs(Alliance alliance, AllianceEventType eventType, long number)
         : base(alliance, eventType)
     {
         this.number = number;
     }

     public long Number { get { return this.number; } }
 }
