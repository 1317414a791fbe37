using System.Collections.Generic;

namespace Networking
{
	/// <summary>
	/// Add and Clear each take syncLock, so calls from different threads run one at a time.
	/// </summary>
	internal class ThreadSafeList<T>
	{
		private List<T> items;
		private object syncLock;

		public void Clear()
		{
			lock (syncLock)
			{
				items.Clear();
			}
		}

		public void Add(T Item)
		{
			lock (syncLock)
			{
				items.Add(Item);
			}
		}
	}
}
