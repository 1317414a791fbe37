/*
 * Runs a GET that skips GetRequest's cache check, first taking a fresh client through
 * RefineClient.
 */
using System.Collections.Generic;

namespace Networking
{
	internal class ConnectionCheckRequest : GetRequest
	{
		public ConnectionCheckRequest(string URI, Dictionary<string, string> Headers, int TryCount) : base(URI, Headers, TryCount)
		{
		}

		public override void Do()
		{
			RefineClient();
			Client.DownloadDataAsync(URI);
		}
	}
}
