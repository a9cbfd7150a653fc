/*
 * Holds the bytes of one TCP packet, taken either as given or converted from text.
 */
namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
    using BelsaNex.ClientFramework.Utils;
    public class TcpPacket {
        private readonly byte[] data;
        public byte[] Data {
            get { return data; }
        }
        public TcpPacket(string text) {
            // A newline is appended first, so "ping" is stored as the bytes of "ping\n".
            data = FileUtils.GetBytes(text + "\n");
        }
        public TcpPacket(byte[] data) {
            this.data = data;
        }
    }
}
