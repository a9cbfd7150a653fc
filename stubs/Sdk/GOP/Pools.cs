// Stand-in for the GOP game-object pool library (GOP.Manager, GOP.Pool, GOP.Pool.Desc): pools keep
// freed objects inactive under a hidden root and hand them out again before making new ones.
using System;
using System.Collections.Generic;
using GOP.Pool;
using GOP.Pool.Desc;
using UnityEngine;

namespace GOP.Manager
{
	public class PoolManager
	{
		public static PoolManager Instance { get; } = new PoolManager();

		private readonly Dictionary<GameObject, IPool> pools = new Dictionary<GameObject, IPool>();

		public bool TryGetPool(GameObject key, out IPool pool)
		{
			if (key != null && pools.TryGetValue(key, out pool))
			{
				return true;
			}
			pool = null;
			return false;
		}

		public void Add(GameObject key, IPool pool)
		{
			pools[key] = pool;
		}
	}
}

namespace GOP.Pool.Desc
{
	public class ExpandingPoolDesc
	{
		public readonly GOP.Manager.PoolManager Manager;
		public readonly Func<GameObject> Create;
		public readonly string Name;
		public readonly int InitialSize;
		public readonly int GrowBy;

		public ExpandingPoolDesc(GOP.Manager.PoolManager manager, Func<GameObject> create, string name, int initialSize, int growBy)
		{
			Manager = manager;
			Create = create;
			Name = name;
			InitialSize = initialSize;
			GrowBy = Math.Max(1, growBy);
		}
	}
}

namespace GOP.Pool
{
	public interface IPool
	{
		GameObject Alloc(GameObject parent);
		void Free(GameObject pooled);
		void Free(List<GameObject> pooled);
	}

	/// <summary>Makes InitialSize objects at first and GrowBy more whenever it runs out.</summary>
	public class ExpandingPool : IPool
	{
		private readonly ExpandingPoolDesc desc;
		private readonly Stack<GameObject> free = new Stack<GameObject>();
		private GameObject root;

		public ExpandingPool(ExpandingPoolDesc desc)
		{
			this.desc = desc;
			Grow(desc.InitialSize);
		}

		private Transform Root
		{
			get
			{
				if (root == null)
				{
					root = new GameObject("[Pool] " + desc.Name);
					root.SetActive(false);
					UnityEngine.Object.DontDestroyOnLoad(root);
				}
				return root.transform;
			}
		}

		private void Grow(int count)
		{
			for (int i = 0; i < count; i++)
			{
				GameObject made = desc.Create();
				if (made != null)
				{
					Park(made);
				}
			}
		}

		private void Park(GameObject pooled)
		{
			pooled.SetActive(false);
			pooled.transform.SetParent(Root, false);
			free.Push(pooled);
		}

		public GameObject Alloc(GameObject parent)
		{
			GameObject pooled = null;
			while (pooled == null)
			{
				if (free.Count == 0)
				{
					Grow(desc.GrowBy);
					if (free.Count == 0)
					{
						return null;
					}
				}
				pooled = free.Pop();
			}
			pooled.transform.SetParent(parent != null ? parent.transform : null, false);
			pooled.SetActive(true);
			return pooled;
		}

		public void Free(GameObject pooled)
		{
			if (pooled != null && !free.Contains(pooled))
			{
				Park(pooled);
			}
		}

		/// <summary>Frees every object of the list and empties it.</summary>
		public void Free(List<GameObject> pooled)
		{
			foreach (GameObject item in pooled)
			{
				Free(item);
			}
			pooled.Clear();
		}
	}

	public static class GameObjectPoolUtils
	{
		/// <summary>
		/// Makes the list hold count objects: the first ones are refilled through recycle, the ones past
		/// count go back to the pool, and add is called for each index still missing (it adds to the list).
		/// </summary>
		public static void Recycle(IPool pool, List<GameObject> elements, int count, Action<GameObject, int> recycle, Action<int> add)
		{
			while (elements.Count > count)
			{
				GameObject extra = elements[elements.Count - 1];
				elements.RemoveAt(elements.Count - 1);
				pool.Free(extra);
			}
			int have = elements.Count;
			for (int i = 0; i < have; i++)
			{
				recycle(elements[i], i);
			}
			for (int i = have; i < count; i++)
			{
				add(i);
			}
		}
	}
}
