/*
 * Stages of command lag, each with a second name sharing its value.
 */
namespace BelsaNex.ClientFramework.Net.Event {
    public enum CommandLagEventType {
        SendCommandLag, CommandQueueBackLogged, LagResolved,
        CommandLagStart = SendCommandLag, CommandLagWarning = CommandQueueBackLogged, CommandLagClear = LagResolved
    }
}
