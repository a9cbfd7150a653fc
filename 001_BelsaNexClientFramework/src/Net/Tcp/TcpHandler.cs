using System;
using BelsaNex.ClientFramework.Net.Tcp.Filter;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using System.Net.Sockets;

namespace BelsaNex.ClientFramework.Net.Tcp
{

	// <summary>
	// Handles TCP packets and their associated responses on the 
	// client side.
	// </summary>
	public class TcpHandler : IDisposable
	{
		
		/// <summary>
		/// Owns the connection and the reader and writer; the packet handler is built over the
		/// reader and writer.
		/// </summary>
		private TcpConnection tcpConnection;
		private TcpPacketReader packetReader;
		private TcpPacketWriter packetWriter;
		private TcpPacketHandler packetHandler;
		private bool disposed;
		
		// <summary>
		// Gets the instance of the packet reader.
		// </summary>
		/// <value>
		/// An instance of the packet reader used to read packets into framework objects.
		/// </value>
		public TcpPacketReader PacketReader {
			get {
				return packetReader;
			}
		}
		
		// <summary>
		// Gets the instance of the packet writer.
		// </summary>
		/// <value>
		/// An instance of the packet writer used to write framework packets to the Tcp stream.
		/// </value>
		public TcpPacketWriter PacketWriter {
			get {
				return packetWriter;
			}
		}
		
		// <summary>
		// Gets the instance of the packet handler.
		// </summary>
		/// <value>
		/// An instance of the packet handler which deals with high-level packet writing and reading (read-in-loop).
		/// </value>
		public TcpPacketHandler PacketHandler {
			get {
				return packetHandler;
			}
		}
		
		// <summary>
		// Gets the instance of the Tcp connection.
		// </summary>
		/// <value>
		/// An instance of the Tcp connection wrapper class that is being used for this connection.
		/// </value>
		public TcpConnection Connection {
			get {
				return tcpConnection;
			}
		}
		
		// <summary>
		// Gets a value indicating whether or not this TCP connection is disposed of.
		// </summary>
		/// <value>
		/// A value containing false if this TCP connection is not
		/// disposed of, or true if this TCP connection is disposed of.
		/// </value>
		public bool IsDisposed {
			get {
				return disposed;
			}
		}
		
		// <summary>
		// Initialises a new instance of the <see cref="BelsaNex.ClientFramework.Net.Tcp.TcpHandler"/> class.
		// </summary>
		public TcpHandler ()
		{
			tcpConnection = new TcpConnection ();
			// Subscribed before TcpConnectionStateHandler, which NetworkHandler constructs later.
			// Handlers run in subscription order, so the streams are attached before the state
			// handler reacts.
			tcpConnection.ConnectedEvent += OnTcpConnected;
			packetReader = new TcpPacketReader ();
			packetWriter = new TcpPacketWriter ();
			packetHandler = new TcpPacketHandler (packetReader, packetWriter);
			// Also subscribed by TcpConnectionStateHandler to flag a history reset; this handler
			// runs first and disconnects.
			packetHandler.OnPacketError += OnTcpPacketError;
		}

		// <summary>
		// Called when a TCP packet is considered invalid and could cause packet corruption
		// over the TCP stream.
		// </summary>
		/// <param name="sender">
		/// A <see cref="System.Object"/> containing the source of this event.
		/// </param>
		/// <param name="e">
		/// A <see cref="EventArgs"/> containing the information associated with
		/// this event.
		/// </param>
		private void OnTcpPacketError (object sender, EventArgs e)
		{
			// The resulting DisconnectedEvent schedules a reconnect if restoring is enabled.
			Connection.Disconnect (TcpDisconnectReason.Error);
		}
		
		// <summary>
		// Receives the TCP connected event and starts the reader and writer for the current connection.
		// </summary>
		private void OnTcpConnected (object source, EventArgs e)
		{
			// TcpConnection always raises ConnectedEvent with TcpConnectedEventArgs, which this
			// cast requires.
			TcpConnectedEventArgs connectedEvent = (TcpConnectedEventArgs)e;
			NetworkStream stream = connectedEvent.networkStream;
			// Reader and writer share the one stream from the connection.
			packetReader.SetStream (stream);
			packetWriter.SetStream (stream);
		}
		
		// <summary>
		// Determines whether this TCP connection instance is connected.
		// </summary>
		/// <returns>
		/// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
		/// </returns>
		public bool IsConnected ()
		{
			return tcpConnection.IsConnected ();
		}
		
		// <summary>
		// Disposable method implementation for this, routes through to overload
		// of this method.
		// </summary>
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		// <seealso cref="Dispose"/>
		// <summary>
		// Disposable method implementation for this.
		// </summary>
		/// <param name="disposing">
		/// A <see cref="System.Boolean"/> containing a value indicating if we are
		/// disposing of this class manually; this allows unmanaged resources to be
		/// freed along with this class.
		/// </param>
		protected virtual void Dispose (bool disposing)
		{
			if (disposed) {
				return;
			}
			// The finaliser path disposes nothing and only sets the flag.
			if (disposing) {
				packetReader.Dispose ();
				packetWriter.Dispose ();
				tcpConnection.Dispose ();
			}
			disposed = true;
		}
	
		// Finaliser for this instance. Primes for disposal.
		~TcpHandler ()
		{
			Dispose (false);
		}
		
	}
	
}
