/*
 * Alliance event payload that adds one string, stored as passed and read back through Text.
 */
using MeltaTro.Data;

 public class AllianceTextEventArgs : AllianceEventArgs
 {
     private string text;

    public AllianceTextEventArgs(Alliance alliance, AllianceEventType eventType, string text)
        : base(alliance, eventType)
    {
        this.text = text;
    }

    public string Text {  get { return this.text; } }
}
