using System.Collections.Generic;

namespace BelsaNex.ClientFramework.Net.Command
{
	/// <summary>
	/// Holds the current process Requests
	/// </summary>
	public class NetCommandProcessQueue
	{
		private const int	maxRequests = 1;

		private List<NetCommandRequest>	processList;
		/// <summary>
		/// Increments before use, so after a reset the first id is 1.
		/// </summary>
		private int						requestIdCounter;

		public NetCommandProcessQueue()
		{
			processList = new List<NetCommandRequest>(maxRequests);
		}

		/// <summary>
		/// Gets a process request by requestID.
		/// </summary>
		public NetCommandRequest GetByRequestId( int requestId )
		{
			lock ( processList )
			{
				for ( int index = 0; index < processList.Count; index++ )
				{
					NetCommandRequest request = processList[ index ];
					if ( request != null && request.RequestId == requestId )
						return request;
				}
			}

			return null;
		}

		/// <summary>
		/// Checks if the processing requests has id associated with the command
		/// </summary>
		public bool ContainsCommand( NetCommand command )
		{
			lock ( processList )
			{
				for ( int i = 0; i < processList.Count; ++i )
				{
					NetCommandRequest request = processList[ i ];
					if ( request != null && request.NetCommand == command )
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Createss a NetCommandRequest and adds it to the list.
		/// </summary>
		/// <param name="command">Command.</param>
		public NetCommandRequest CreateRequest( NetCommand command )
		{
			// Locks are re-entrant for the same thread, so the nested lock in ContainsCommand does
			// not deadlock.
			lock(processList)
			{
				//No longer allow duplicates
				if ( ContainsCommand( command ) )
				{
					return null;
				}

				requestIdCounter++;

				NetCommandRequest request = new NetCommandRequest( requestIdCounter, command );
				processList.Add( request );
				return request;
			}
		}

		public void Clear()
		{
			lock ( processList )
			{
				processList.Clear();
			}
		}

		/// <summary>
		/// Only the counter is reset; requests still in the list keep their old ids, which may
		/// clash with new ones.
		/// </summary>
		public void ResetCallID()
		{
			requestIdCounter = 0;
		}

		/// <summary>
		/// Also true when the count goes above the limit, so nothing is pushed then.
		/// </summary>
		public bool IsFull()
		{
			lock ( processList )
			{
				return processList.Count >= maxRequests;
			}
		}

		/// <summary>
		/// Returns the number of requests currently being processed
		/// </summary>
		public int NumRequestsProcessing()
		{
			lock ( processList )
			{
				return processList.Count;
			}
		}

		/// <summary>
		/// Clears any requets that are currently processing and returns the cleared requests, or null if there were none.
		/// </summary>
		public NetCommandRequest[] ClearProcessingRequests()
		{
			lock ( processList )
			{
				if ( processList.Count == 0 )
				{
					return null;
				}

				var cancelled = new NetCommandRequest[ processList.Count ];

				for ( int i = 0; i < processList.Count; i++ )
				{
					NetCommandRequest request = processList[ i ];
					request.Dispose();
					cancelled[ i ] = request;
				}

				processList.Clear( );

				return cancelled;
			}
		}

		/// <summary>
		/// The number of requests that can be sent.
		/// </summary>
		/// <returns>The space.</returns>
		public int Space()
		{
			lock( processList )
			{
				// 0 when the only slot is taken.
				return maxRequests - processList.Count;
			}
		}

		/// <summary>
		/// Returns if there are no requests processing
		/// </summary>
		public bool IsEmpty()
		{
			lock ( processList )
			{
				return processList.Count == 0;
			}
		}

		/// <summary>
		/// Removes a request from the process list.
		/// </summary>
		/// <param name="request">Request.</param>
		public void Remove(NetCommandRequest request)
		{
			// A request without a command is never removed by this call.
			if ( request == null || request.NetCommand == null )
				return;

			lock( processList )
			{
				processList.Remove( request );
			}
		}
	}
}
