using System.Collections.Generic;

namespace BelsaNex.ClientFramework.Threading
{
	/// <summary>
	/// A list that writers fill from any thread while the reader works on the batch it took: Swap
	/// hands back everything added so far and starts a fresh buffer for new items.
	/// </summary>
	public class DoubleBufferList<T>
	{
		private readonly object bufferLock = new object();
		private List<T> input = new List<T>();

		public void Add(T item)
		{
			lock (bufferLock)
			{
				input.Add(item);
			}
		}

		public bool HasInput()
		{
			lock (bufferLock)
			{
				return input.Count > 0;
			}
		}

		public List<T> Swap()
		{
			lock (bufferLock)
			{
				List<T> items = input;
				input = new List<T>();
				return items;
			}
		}
	}
}
