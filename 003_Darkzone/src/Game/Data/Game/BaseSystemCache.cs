/*
 * Maps long ids to containers in one dictionary, building a missing container on first request
 * through the subclass's CreateContainer.
 */
using System.Collections.Generic;

namespace Game.Data.Game
{
	public abstract class BaseSystemCache<T>
	{
		protected readonly Dictionary<long, T> cache;

		public BaseSystemCache ()
		{
			this.cache = new Dictionary<long, T> ();
		}

		public int Limit { get; set; }

		public void ClearCache()
		{
			cache.Clear ();
		}

		public void RemoveFromCache(long uid)
		{
			cache.Remove (uid);
		}

		protected abstract T CreateContainer(long uid);

		public virtual T GetContainer(long uid)
		{
			if (cache.ContainsKey (uid)) {
				return cache [uid];
			}

			// The container is created before it is stored, so any entry a subclass evicts in
			// CreateContainer is gone before the new one is added.
			var container = CreateContainer (uid);
			cache [uid] = container;

			return container;
		}

		public bool HasContainer(long uid)
		{
			return cache.ContainsKey (uid);
		}
	}
}
