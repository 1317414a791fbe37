using System.Collections.Generic;

namespace Networking
{
	/// <summary>
	/// Add, Clear and Take each take syncLock, so calls from different threads run one at a time.
	/// </summary>
	internal class ThreadSafeList<T>
	{
		private List<T> items = new List<T>();
		private object syncLock = new object();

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

		/// <summary>
		/// Removes and returns up to Count items from the front.
		/// </summary>
		public List<T> Take(int Count)
		{
			lock (syncLock)
			{
				List<T> taken = items.GetRange(0, System.Math.Max(0, System.Math.Min(Count, items.Count)));
				items.RemoveRange(0, taken.Count);
				return taken;
			}
		}
	}
}
