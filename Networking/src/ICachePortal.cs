/*
 * Storage that CacheSystem keeps whole entries in, keyed by a 32-character hex name.
 */
namespace Networking
{
	public interface ICachePortal
	{
		bool Exists(string Name);

		byte[] Read(string Name);

		void Write(string Name, byte[] Data);
	}
}
