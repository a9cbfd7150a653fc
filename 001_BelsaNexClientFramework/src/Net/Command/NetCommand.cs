/*
 * Holds one server command name and a parameter string that can be changed later, and passes
 * request outcomes on to listeners. OnResponse and OnFailure post ResponseReceived or
 * ResponseFailed through MessageQueue, with the request as sender, and OnResponse then marks the
 * command as answered.
 */
using System;

using LitJson;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net.Command
{
	/// <summary>
	/// Holds the command, params, and an optional Prerequisite so the command can be sent in the correct order
	/// </summary>
	public class NetCommand
	{
		public event EventHandler ResponseReceived;
		public event EventHandler ResponseFailed;

		private readonly string command;
		private string   @params;

		public string Command				{ get { return command; } }
		public string Params				{ get { return @params; } set { @params = value; } }

		public bool IsResponseReceived		{ get; set; }
		public IPrerequisite Prerequisite	{ get; set; }
		public bool RecoverableSyncError	{ get; set; }
		
		public NetCommand(string command) : this(command, null, false)
		{
		}

		public NetCommand(string command, string @params, bool recoverSyncError = false)
		{
			this.command = command;
			this.@params = @params;
			RecoverableSyncError = recoverSyncError;
			IsResponseReceived  = false;
		}

		public void OnFailure( NetCommandRequest request )
		{
			MessageQueue.Invoke( ResponseFailed, request, null );
		}

		public void OnResponse( NetCommandRequest request )
		{
			MessageQueue.Invoke( ResponseReceived, request, null );
			// OnFailure leaves this flag alone, so a failed attempt does not count as answered.
			IsResponseReceived = true;
		}

		/// <summary>
		/// Drops every subscriber of both events, so any later OnResponse or OnFailure call reaches
		/// no listener.
		/// </summary>
		public void ClearEvents()
		{
			ResponseReceived = null;
			ResponseFailed = null;
		}
	}
}
