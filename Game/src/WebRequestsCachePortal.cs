/*
 * Stores cache entries as files named Name plus ".nc" in a Caches folder under
 * Application.persistentDataPath, creating the folder when constructed. Exists, Read and Write map
 * a name directly to that file path.
 */
using System.IO;
using UnityEngine;

class WebRequestsCachePortal : Networking.ICachePortal
{
	private const string Extension = ".nc";
	private string networkCachePath;

	public WebRequestsCachePortal ()
	{
		networkCachePath = Application.persistentDataPath + "/Caches/";

		if (!Directory.Exists (networkCachePath))
		{
			Directory.CreateDirectory (networkCachePath);
		}
	}

	public bool Exists (string Name)
	{
		return File.Exists (networkCachePath + Name + Extension);
	}

	public byte[] Read (string Name)
	{
		return File.ReadAllBytes (networkCachePath + Name + Extension);
	}

	public void Write (string Name, byte[] Data)
	{
		// WriteAllBytes replaces any existing file with the same name.
		File.WriteAllBytes (networkCachePath + Name + Extension, Data);
	}

}
