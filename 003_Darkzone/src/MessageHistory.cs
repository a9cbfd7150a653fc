/*
 * Keeps two in-memory logs, one for received packets and one for sent packets, with each entry
 * stamped in UTC ticks when it is recorded. Both add methods pass OnPacketAdded and the packet
 * text to MessageQueue.Invoke.
 */
using System.Collections.Generic;
using System;
using BelsaNex.ClientFramework.Threading.Messaging;

public class MessageHistoryEntry{

	public readonly long receivedTime;
	public readonly string packet;
	
	public MessageHistoryEntry(string packet){
		this.receivedTime = DateTime.UtcNow.Ticks;
		this.packet = packet;
    }
}

public class MessageHistory{

	private List<MessageHistoryEntry> receivedPackets;
	private List<MessageHistoryEntry> sentPackets;

	public EventHandler OnPacketAdded;

	public MessageHistory(){
		this.receivedPackets = new List<MessageHistoryEntry>();
        this.sentPackets = new List<MessageHistoryEntry>();
    }

	/// <summary>
	/// Returns the live list, not a copy, so later adds and Clear show through to callers.
	/// </summary>
	public List<MessageHistoryEntry> GetReceivedPackets(){
		return receivedPackets;
    }

	public List<MessageHistoryEntry> GetSentPackets(){
		return sentPackets;
    }
	
	public void AddPacketReceived(string packet){
		receivedPackets.Add(new MessageHistoryEntry(packet));
		MessageQueue.Invoke(OnPacketAdded, packet);
    }

	public void AddPacketSent(string packet){
        sentPackets.Add(new MessageHistoryEntry(packet));
        MessageQueue.Invoke(OnPacketAdded, packet);
    }

    /// <summary>
    /// Empties both lists without raising OnPacketAdded.
    /// </summary>
    public void Clear()
    {
        receivedPackets.Clear();
        sentPackets.Clear();
    }
}
