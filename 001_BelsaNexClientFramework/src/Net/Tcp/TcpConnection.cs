using System;
using System.Net;
using System.Net.Sockets;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net.Tcp
{
	
	// <summary>
	// Handles the TCP connection to the parent server
	// in the instance that this is the client.
	// </summary>
	public class TcpConnection : IDisposable
	{
		
		/// <summary>
		/// Recreated whenever the address family changes; null after Disconnect.
		/// </summary>
		protected TcpClient client;
		private bool disposed;
		public event EventHandler ConnectedEvent;
		public event EventHandler DisconnectedEvent;
		public event EventHandler DeauthenticateEvent;
		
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
		// Initialises a new instance of the <see cref="TcpConnection"/> class.
		// </summary>
		public TcpConnection ()
		{
		}
		
		// <summary>
		// Starts to resolve the specified DNS address and initiates a connection attempt
		// after successful resolution.
		// 
		// Fires an Disconnected event if the provided hostname cannot be resolved.
		// </summary>
		/// <param name="url">
		/// A <see cref="System.String"/> containing the host to resolve and attempt to connect to.
		/// </param>
		/// <param name="port">
		/// A <see cref="System.Int32"/> containing the port to connect on.
		/// </param>
		private void ResolveDns (string url, int port)
		{
			try {
				// The port travels as the async state and is read back in ReceiveDnsResponse.
				Dns.BeginGetHostAddresses (url, ReceiveDnsResponse, port);
			} catch (Exception e) {
				FrameworkLogger.Exception (e);
				Disconnect (TcpDisconnectReason.UnableToConnect);
			}
		}
		
		// <summary>
		// Receives the DNS resolution response result object and attempts to use the resulting
		// list of addresses to establish a connection to the destination host.
		// </summary>
		/// <param name="result">
		/// A <see cref="IAsyncResult"/> containing the async result for this resolution.
		/// </param>
		private void ReceiveDnsResponse (IAsyncResult result)
		{
			if (disposed) {
				return;
			}
			IPAddress[] hostAddresses = null;
			try {
				hostAddresses = Dns.EndGetHostAddresses (result);
			} catch (Exception e) {
				FrameworkLogger.Exception (e);
				Disconnect (TcpDisconnectReason.UnableToConnect);
				return;
			}
			if (hostAddresses == null) {
				return;
			}
			int port = (int)result.AsyncState;
			// Addresses are tried in resolver order; the first attempt that starts without
			// throwing ends the loop.
			for (int i = 0; i < hostAddresses.Length; i++) {
				IPAddress address = hostAddresses [i];
				if (AttemptConnect (address, port)) {
					return;
				}
			}
			// Reached only when every address threw while the attempt was being started.
			Disconnect (TcpDisconnectReason.UnableToConnect);
		}
		
		// <summary>
		// Attempts to connect to the specified IP address on the specified port.
		// </summary>
		/// <param name="address">
		/// A <see cref="IPAddress"/> containing the IP address to connect to.
		/// </param>
		/// <param name="port">
		/// A <see cref="System.Int32"/> containing the port to connect to.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing false if the connection attempt has failed,
		/// or true if the connection attempt has succeeded.
		/// </returns>
		private bool AttemptConnect (IPAddress address, int port)
		{
			if (disposed) {
				return false;
			}
			// Create a new client with the best suitable protocol.
			if (client == null) {
				// The client must match the address family, so a switch such as IPv4 to IPv6
				// closes the old client and builds a new one.
				client = new TcpClient (address.AddressFamily);
			} else if (client.Client == null || 
				client.Client.AddressFamily != address.AddressFamily) {
				// Close the socket.
				client.Close ();
				
				// Create a new client to override the old one.
				client = new TcpClient (address.AddressFamily);
			}
			try {
				// Begin the connection and wait.
				IAsyncResult connectionAttempt = client.BeginConnect (address, port, ConnectResponse, null);
				// Blocks until the attempt completes; true means it finished, not that it
				// connected. ConnectResponse reports the outcome.
				connectionAttempt.AsyncWaitHandle.WaitOne ();
				return true;
			} catch (Exception e) {
				// A failure to start raises DeauthenticateEvent before the next address is tried.
				MessageQueue.Invoke (DeauthenticateEvent);
				FrameworkLogger.Exception (e);
				return false;
			}
		}
		
		// <summary>
		// Receives the connection response and fires a codification of this event using
		// the connected or disconnected event instance functions.
		// </summary>
		/// <param name="result">
		/// A <see cref="IAsyncResult"/> containing the result of this connection attempt.
		/// </param>
		private void ConnectResponse (IAsyncResult result)
		{
			if (disposed) {
				return;
			}
			try {
				// A null client means Disconnect already ran, so no second disconnect is raised.
				if (client == null) {
					FrameworkLogger.Error ("Already disconnected. Not throwing a disconnect.");
					return;
				}
				// Throws if the connect failed; the catch below raises DeauthenticateEvent and an
				// UnableToConnect disconnect.
				client.EndConnect (result);
				NetworkStream stream = client.GetStream ();
				// The stream goes to listeners; TcpHandler attaches its reader and writer to it.
				MessageQueue.Invoke (ConnectedEvent, this, new TcpConnectedEventArgs (stream));
			} catch (Exception e) {
				MessageQueue.Invoke (DeauthenticateEvent);
				FrameworkLogger.Exception (e);
				Disconnect (TcpDisconnectReason.UnableToConnect);
			}
		}
		
		// <summary>
		// Starts a resolution of the specified DNS hostname or IP address and attempts to return
		// with a connection to this address on the specified port. Disconnects if a suitable IP
		// address cannot be found.
		// </summary>
		/// <param name="url">
		/// A <see cref="System.String"/> containing the DNS hostname or IP address to connect to.
		/// </param>
		/// <param name="port">
		/// A <see cref="System.Int32"/> containing the port to connect on.
		/// </param>
		/// <exception cref="ObjectDisposedException">
		/// Thrown if this TCP connection instance is disposed of.
		/// </exception>
		public void Connect (string url, int port)
		{
			if (disposed) {
				throw new ObjectDisposedException (this.ToString ());
			}
			// Already connected: returns without raising any event.
			if (client != null && client.Connected) {
				return;
			}
			ResolveDns (url, port);
		}
		
		// <summary>
		// Starts a connection with the specified IP address on the specified port. Disconnects if
		// a suitable IP address cannot be found.
		// </summary>
		/// <param name="address">
		/// A <see cref="IPAddress"/> containing the DNS hostname or IP address to connect to.
		/// </param>
		/// <param name="port">
		/// A <see cref="System.Int32"/> containing the port to connect on.
		/// </param>
		/// <exception cref="ObjectDisposedException">
		/// Thrown if this TCP connection instance is disposed of.
		/// </exception>
		public void Connect (IPAddress address, int port)
		{
			if (disposed) {
				throw new ObjectDisposedException (this.ToString ());
			}
			if (client != null && client.Connected) {
				return;
			}
			// Create a new client with the best suitable protocol.
			if (client == null) {
				client = new TcpClient (address.AddressFamily);
			}
			// A failed attempt ends in DeauthenticateEvent and an UnableToConnect disconnect.
			if (!AttemptConnect (address, port)) {
				MessageQueue.Invoke (DeauthenticateEvent);
				Disconnect (TcpDisconnectReason.UnableToConnect);
			}
		}
		
		// <summary>
		// Disconnects this TCP connection with the specified TCP disconnect reason,
		// then notifies listeners of the disconnection.
		// </summary>
		/// <param name="reason">
		/// A <see cref="TcpDisconnectReason"/> containing the value of the reason for the
		/// TCP disconnection.
		/// </param>
		public void Disconnect (TcpDisconnectReason reason)
		{
			if (disposed)
				return;
			try {
				// Errors while closing are ignored.
				if (client != null) {
					client.Close ();
					client = null;
				}
			} catch (Exception) {
				// Do nothing.
			}
			// Raised even when no client was open, so every call yields a DisconnectedEvent.
			MessageQueue.Invoke (DisconnectedEvent, this, new TcpDisconnectedEventArgs (this, reason));
		}
		
		// <summary>
		// Returns a value indicating whether or not this TCP connection is connected to any remote TCP endpoint.
		// </summary>
		/// <returns>
		/// A <see cref="System.Boolean"/> containing a value indicating if this TCP connection is connected.
		/// </returns>
		public bool IsConnected ()
		{
			if (disposed) {
				return false;
			} else if (client != null) {
				return client.Connected;
			} else {
				return (client != null ? client.Connected : false);
			}
		}
			
		// <summary>
		// Implementation of the IDIsposable Dispose method. Disposes child IDisposable classes.
		// </summary>
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		// <seealso cref="Dispose"/>
		// <summary>
		// Implementation of the IDisposable Dispose method. Disposes child IDisposable
		// classes.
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
			// The client is closed but not cleared; the disposed flag makes later callbacks return
			// early.
			if (client != null) {
				client.Close ();
			}
			disposed = true;
		}
		
		// <seealso cref="Dispose"/>
		// Finaliser for this instance.
		~TcpConnection ()
		{
			Dispose (false);
		}
		
	}

}
