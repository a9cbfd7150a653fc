/*
 * A transport for requests: IsBusy says whether Send can accept one now; Send reports acceptance.
 */
using LitJson;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Command.Protocol;

namespace BelsaNex.ClientFramework.Net.Command.Protocol {
public delegate void NetRequestEvent(NetCommandRequest request);

public interface ICommandProtocolHandler {

    bool IsBusy();
    bool Send(NetCommandRequest request);

    NetCommandProtocol GetProtocol();

}
}
