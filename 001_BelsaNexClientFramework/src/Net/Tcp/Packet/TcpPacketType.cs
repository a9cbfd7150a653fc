/*
 * Kinds of TCP packet, with two aliases, and the packet event delegate.
 */
namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
    public delegate void PacketEvent(Event.TcpPacketEventArgs eventArgs);

public enum TcpPacketType {
    Binary, Text, Ping, Json,
    CommandPacket = Text, MoldPacket = Json
}

}
