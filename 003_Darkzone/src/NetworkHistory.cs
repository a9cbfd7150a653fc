/*
 * Captures the text packets that cross a NetworkHandler into a MessageHistory. Attach subscribes
 * to the TCP reader and writer events, and the handlers split each packet's text on the line break
 * so every message becomes its own entry; Detach removes the subscriptions. Reset swaps in a new
 * MessageHistory, so a reference taken earlier from GetMessageHistory, along with any
 * OnPacketAdded subscribers on it, stays on the old log.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Utils;

/// <summary>
/// Record all sent and received packets within a session.
/// </summary>
public class NetworkHistory : IController<NetworkHandler>
{
	private MessageHistory messageHistory;
	private NetworkHandler networkHandler;

    public NetworkHistory(){
	    messageHistory = new MessageHistory();
    }

	public MessageHistory GetMessageHistory(){
		return messageHistory;
    }

    public bool IsAttached()
    {
        return networkHandler != null;
    }

    /// <summary>
    /// A null handler throws before any field changes.
    /// </summary>
    public void Attach(NetworkHandler networkHandler)
    {
        if (networkHandler == null)
        {
            throw new ArgumentNullException("NetworkHandler cannot be null");
        }

        this.networkHandler = networkHandler;
        networkHandler.tcpHandler.PacketReader.PacketReceived += OnPacketReceived;
        networkHandler.tcpHandler.PacketWriter.PacketSent += OnPacketSent;
    }

    /// <summary>
    /// Does nothing when not attached.
    /// </summary>
    public void Detach()
    {
        if (networkHandler != null)
        {
            networkHandler.tcpHandler.PacketReader.PacketReceived -= OnPacketReceived;
            networkHandler.tcpHandler.PacketWriter.PacketSent -= OnPacketSent;
            networkHandler = null;
        }
    }

    /// <summary>
    /// Sent packets carry raw bytes, which are converted to a string first. A null packet, null
    /// data or a null conversion result records nothing.
    /// </summary>
    void OnPacketSent(object sender, EventArgs e)
    {
        TcpPacketEventArgs eventArgs = (TcpPacketEventArgs) e;
        TcpPacket packet = eventArgs.Packet;
        if (packet != null && packet.Data != null)
        {
            string data = FileUtils.GetString(packet.Data);
            if (data != null)
            {
                // Empty pieces are dropped, so two messages joined by the line break and followed
                // by a trailing break give exactly two entries.
                string[] packets = data.Split(TcpPacketHandler.lineBreak, StringSplitOptions.RemoveEmptyEntries);
                foreach (string p in packets)
                {
                    messageHistory.AddPacketSent(p);
                }
            }
        }
    }

    /// <summary>
    /// Received packets already arrive as text; the same splitting as for sent packets applies.
    /// </summary>
    void OnPacketReceived(object sender, EventArgs e)
    {
        TcpPacketEventArgs eventArgs = (TcpPacketEventArgs)e;
        TcpTextPacket packet = eventArgs.TextPacket;
        if (packet != null)
        {
            string data = packet.text;
            if (data != null)
            {
                string[] packets = data.Split(TcpPacketHandler.lineBreak, StringSplitOptions.RemoveEmptyEntries);
                foreach (string p in packets)
                {
                    messageHistory.AddPacketReceived(p);
                }
            }
        }
    }

    public void Reset(){
        messageHistory = new MessageHistory();
    }

}
