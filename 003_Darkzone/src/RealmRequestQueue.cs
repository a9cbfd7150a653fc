/*
 * Holds at most one active sector request and replaces it when a new one is set. Setting cancels
 * the old request, drops a new one whose grids are all cached and fresh, raises
 * RequestChangedEvent and starts the remaining request after its delay.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using UnityEngine;

public class RealmRequestQueue
{
	private RealmSectorRequest request;
	
	public EventHandler RequestChangedEvent;

	public RealmRequestQueue()
	{
		
	}

	public bool IsRequestingGrid(long realmUid, int x, int y)
	{
		// A grid counts only if the active request is for the same realm and lists it.
		return request != null && request.GetRealmUid() == realmUid && request.ContainsGrid(x, y);
	}

	public bool IsRequestingGrids(long realmUid, IList<RealmVectorStruct> grids)
	{
		if (request == null || request.GetRealmUid() != realmUid)
		{
			return false;
		}
		// Every grid must be listed; an empty list returns true whenever a request for that realm
		// exists.
		for (int i = 0; i < grids.Count; i++)
		{
			var grid = grids[i];
			if (!request.ContainsGrid(grid.x, grid.y))
			{
				return false;
			}
		}
		return true;
	}

	public void SetRequest(RealmSectorRequest request)
	{
		// Cancel the previous request if one exists
		if (this.request != null)
		{
			this.request.Cancel();
			this.request = null;
		}
		// Clear the queue if there are no pending requests
		if (request != null && !request.HasPendingRequests())
		{
			request = null;
		}
		// Save the new request
		this.request = request;
		// The event fires even when the request is null, so listeners also see a clear.
		MessageQueue.Invoke(RequestChangedEvent, request);
		if (request != null)
		{
			request.DelayedStart();
		}
	}

	public RealmSectorRequest GetRequest()
	{
		return request;
	}

	public void Clear()
	{
		SetRequest(null);
	}
}
