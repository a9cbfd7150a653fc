/*
 * Loads a list of realm grid cells one at a time from the server, skipping cells that are already
 * cached and not expired. DelayedStart waits 300 ms on a thread-pool timer, then RequestNext walks
 * the list. Each response updates the realm cache, raises OnGridResponse through MessageQueue and
 * requests the next cell. Cancel pushes the index past the end so the next step completes, and
 * completion clears the queue if this request is still the active one, then disposes it.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using UnityEngine;

public class RealmSectorRequest : IDisposable
{
	private static readonly int InitialRequestDelayMs = 300;

	private readonly RealmController controller;
	private readonly long realmUid;
	private readonly IList<RealmVectorStruct> grids;

	private bool disposed;
	private System.Threading.Timer timer;
	
	private int currentGrid;
	
	public event EventHandler OnGridResponse;

	public RealmSectorRequest(RealmController controller, long realmUid, IList<RealmVectorStruct> grids)
	{
		this.controller = controller;
		this.realmUid = realmUid;
		this.grids = grids;
		if (controller == null)
		{
			LogUtils.LogWarning("Realm controller should not be null.");
			// With no controller the constructor stops early; currentGrid is still zero by
			// default.
			return;
		}
		currentGrid = 0;
	}

	public long GetRealmUid()
	{
		return realmUid;
	}

	/**
	 * Returns true if the requester is requesting a grid from the queue.
	 */
	public bool ContainsGrid(int x, int y)
	{
		if (disposed)
		{
			return false;
		}
		if (grids == null)
		{
			return false;
		}
		for (int i = 0; i < grids.Count; ++i)
		{
			var grid = grids[i];
			if (grid.x == x && grid.y == y)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasPendingRequests()
	{
		RealmCache realmCache = RealmController.Get().GetRealmCache(realmUid);
		int maxGridIndex = RealmController.RealmMaxGridSize;
		for (int i = 0; i < grids.Count; ++i)
		{
			var grid = grids[i];
			// Only cells inside 0..RealmMaxGridSize-1 count; any such cell that is missing or
			// expired makes the request pending, and an empty list is not pending.
			if (grid.x >= 0 && grid.y >= 0 && grid.x < maxGridIndex && grid.y < maxGridIndex)
			{
				var gridData = realmCache.GetGridData(grid.x, grid.y);
				if (gridData == null || gridData.IsExpired())
				{
					return true;
				}
			}
		}
		return false;
	}

	public void Cancel()
	{
		// The index is pushed past any list length, so the next RequestNext completes instead of
		// fetching.
		currentGrid = Int32.MaxValue;
	}

	public void DelayedStart()
	{
		// One-shot timer: a period of -1 disables repeats, and the callback runs on a thread-pool
		// thread.
		timer = new System.Threading.Timer(DelayExpired, null, InitialRequestDelayMs, -1);
	}

	private void DelayExpired(System.Object state)
	{
		timer.Dispose();
		RequestNext();
	}

	private void RequestNext()
	{
		RealmCache realmCache = controller.GetRealmCache(realmUid);
		if (disposed || currentGrid >= grids.Count)
		{
			Complete();
		}
		else
		{
			var grid = grids[currentGrid];
			// The index advances before the task starts, so the response handler's RequestNext
			// moves on to the following cell.
			currentGrid++;
			var gridData = realmCache.GetGridData(grid.x, grid.y);
			if (gridData == null || gridData.IsExpired())
			{
				RealmRetrieveGridTask getRealmGridTask = new RealmRetrieveGridTask(realmUid, grid.x, grid.y);
				getRealmGridTask.GridResponseEvent += OnResponse;
				// If the task does not start, the handler is detached and the next cell is tried
				// at once, recursively.
				if (!getRealmGridTask.Execute())
				{
					getRealmGridTask.GridResponseEvent -= OnResponse;
					RequestNext();
				}
			}
			else
			{
				RequestNext();
			}
		}
	}

	private void Complete()
	{
		// Only the active request clears the queue, so a replaced request cannot clear its
		// successor.
		if (controller.requestQueue.GetRequest() == this)
		{
			controller.requestQueue.Clear();
		}
		Dispose();
	}

	private void OnResponse(object sender, EventArgs e)
	{
		if (disposed)
		{
			return;
		}

		// Only a RealmGridData sender updates the cache; the event still fires and the walk
		// continues for any other sender.
		RealmGridData realmGridData = sender as RealmGridData;
		if (realmGridData != null)
		{
			RealmCache realmCache = controller.GetRealmCache(this.realmUid);
			realmCache.UpdateGridData(realmGridData);
		}
		MessageQueue.Invoke(OnGridResponse, sender, e);
		RequestNext();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// Repeated calls, including from the finalizer, do nothing after the first.
		if (disposed)
		{
			return;
		}
		if (timer != null)
		{
			timer.Dispose();
			timer = null;
		}
		disposed = true;
	}

	~RealmSectorRequest()
	{
		Dispose(false);
	}
}
