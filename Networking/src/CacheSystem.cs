using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace Networking
{
	/// <summary>
	/// Keeps recently downloaded bytes per URI through an ICachePortal; with no portal set, reads
	/// miss and writes are dropped.
	/// </summary>
	public class CacheSystem : Singleton<CacheSystem>
	{
		private MD5 md5 = MD5.Create();
		private ICachePortal portal;

		/// <summary>
		/// The caller hands in its storage here, e.g. the game's WebRequestsCachePortal.
		/// </summary>
		public ICachePortal Portal
		{
			get { return portal; }
			set { portal = value; }
		}

		internal bool Read(Uri URI, ref byte[] Data)
		{
			if (portal == null)
				return false;

			string name = GetName(URI);

			if (!portal.Exists(name))
				return false;
			// Entry layout: 4-byte length N, then N data bytes, then the write time as ASCII text in
			// the round-trip ("o") form. For 10 bytes of data the time text starts at offset 14.
			byte[] cachedData = portal.Read(name);
			int dataLength = BitConverter.ToInt32(cachedData, 0);
			int timeStart = 4 + dataLength;
			DateTime time;
			bool timeRead = DateTime.TryParseExact(Encoding.ASCII.GetString(cachedData, timeStart, cachedData.Length - timeStart), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time);

			// Entries whose time is in another form (written in the locale's format) and entries 60
			// seconds old or older count as misses, and Data is left untouched.
			if (!timeRead || (DateTime.Now - time).TotalSeconds >= 60)
				return false;

			Data = new byte[dataLength];
			for (int i = 0; i < dataLength; ++i)
				Data[i] = cachedData[i + 4];
			return true;
		}

		/// <summary>
		/// The length prefix uses BitConverter so that Read decodes it with the same byte order.
		/// </summary>
		internal void Write(Uri URI, byte[] Data)
		{
			if (portal == null)
				return;

			byte[] lengthBytes = BitConverter.GetBytes(Data.Length);
			byte[] timeBytes = Encoding.ASCII.GetBytes(DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
			byte[] cache = new byte[lengthBytes.Length + Data.Length + timeBytes.Length];

			int index = 0;
			for (int i = 0; i < lengthBytes.Length; ++i)
				cache[index++] = lengthBytes[i];
			for (int i = 0; i < Data.Length; ++i)
				cache[index++] = Data[i];
			for (int i = 0; i < timeBytes.Length; ++i)
				cache[index++] = timeBytes[i];

			portal.Write(GetName(URI), cache);
		}

		private string GetName(Uri URI)
		{
			// The name is the 32-character uppercase hex form of the 16-byte MD5 of the URI text.
			byte[] byteHash;
			// Reads and writes run on different threads, and one MD5 object hashes one input at a time.
			lock (md5)
				byteHash = md5.ComputeHash(Encoding.ASCII.GetBytes(URI.ToString()));
			string name = "";

			foreach (byte by in byteHash)
				name += by.ToString("X2");

			return name;
		}
	}
}
