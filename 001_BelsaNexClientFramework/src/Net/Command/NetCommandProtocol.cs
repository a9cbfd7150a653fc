/*
 * Transports a command can use, and the delegate type for command events.
 */
using LitJson;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientFramework.Net.Command
{
public delegate void NetCommandEvent(NetCommand command);

public enum NetCommandProtocol {
    Tcp, Http
}

}
