/*
 * Coalesces currency changes into one CurrencyChanged event per currency source and subtype.
 * Adjust records each non-zero change in the buffer for that pair and asks for a flush. At most
 * one BufferComplete is queued on MessageQueue until it runs. If the queue runs it later, several
 * adjustments made in the meantime end up in one event per buffer. The flush raises an event for
 * every buffer that has a net change and then resets all buffers.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using System.Collections.Generic;
using System;

public class CurrencySetEventBuffer
{
	/// <summary>
	/// One buffer per source and subtype pair when created through CreateBuffer. The list is
	/// public, so outside code can add entries that bypass that rule.
	/// </summary>
	public List<CurrencyEventBuffer> buffers;

	// event data
	public event EventHandler CurrencyChanged;

	/// <summary>
	/// True from the moment a BufferComplete is queued until it runs or Reset is called. It stops
	/// AttemptBuffer from queuing a second flush.
	/// </summary>
	private bool buffering;

	public CurrencySetEventBuffer()
	{
		buffers = new List<CurrencyEventBuffer>(10);
	}

	/// <summary>
	/// Get-or-create: returns the existing buffer for the pair, or appends a new one so later
	/// lookups find it.
	/// </summary>
	public CurrencyEventBuffer CreateBuffer(CurrencySource source, string currencySubtype)
	{
		CurrencyEventBuffer buffer = GetBuffer(source, currencySubtype);

		if (buffer == null)
		{
			buffer = new CurrencyEventBuffer(source, currencySubtype);
			buffers.Add(buffer);
		}
		return buffer;
	}

	/// <summary>
	/// Linear search matching both the source and the subtype string. Returns null when no buffer
	/// matches.
	/// </summary>
	public CurrencyEventBuffer GetBuffer(CurrencySource source, string currencySubtype)
	{
		for (int i = 0; i < buffers.Count; i++)
		{
			CurrencyEventBuffer buffer = buffers[i];
			if (buffer.currencySource == source && buffer.currencySubtype.Equals(currencySubtype))
			{
				return buffer;
			}
		}
		return null;
	}

	public void Adjust(CurrencySource source, string currencySubtype, long quantity, long current)
	{
		// A zero change returns here, so it neither creates a buffer nor queues a flush.
		if (quantity == 0) return;

		CurrencyEventBuffer buffer = CreateBuffer(source, currencySubtype);
		buffer.Adjust(quantity, current);

		AttemptBuffer();
	}

	private void AttemptBuffer()
	{
		if (buffering) return;

		buffering = true;
		MessageQueue.Invoke(BufferComplete);
	}

	/// <summary>
	/// Called from MessageQueue with the delegate's sender and args, which are unused. A buffer
	/// whose net change is zero still gets reset but raises no event.
	/// </summary>
	private void BufferComplete(object sender, EventArgs e)
	{
		for (int i = 0; i < buffers.Count; i++)
		{
			CurrencyEventBuffer buffer = buffers[i];

			if (buffer.change != 0)
			{
				MessageQueue.Invoke(MessageEvent.TryCreate(CurrencyChanged, this, new CurrencyChangeBufferedEventArgs(buffer.currencySource, buffer.currencySubtype, buffer.change, buffer.current)));
			}

			// Every buffer is reset, not only those that raised an event, so the next round starts
			// from zero.
			buffer.Reset();
		}
		buffering = false;
	}

	/// <summary>
	/// Clears every buffer and the flag without raising any event.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < buffers.Count; i++)
		{
			CurrencyEventBuffer buffer = buffers[i];

			buffer.Reset();
		}
		buffering = false;
	}
}
