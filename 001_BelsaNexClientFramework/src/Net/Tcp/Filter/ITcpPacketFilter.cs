/*
 * Handles one TCP packet type and raises PacketReceived; the TCP command handler listens on the
 * JSON filter.
 */
using System;
using BelsaNex.ClientFramework.Net.Tcp.Packet;

namespace BelsaNex.ClientFramework.Net.Tcp.Filter {
    public interface ITcpPacketFilter {

        event EventHandler PacketReceived;

        TcpPacketType GetMessageType();
        void ReceivePacket(TcpPacketHandler handler, object data);
    }
}
