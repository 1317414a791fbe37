/*
 * Creates one shared T lazily on the first Instance read, and allows a non-public constructor such
 * as WebRequest's.
 */
namespace Networking
{
	public class Singleton<T>
	{
		private static T instance = default(T);

		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = (T)System.Activator.CreateInstance(typeof(T), true);
				return instance;
			}
		}
	}
}
