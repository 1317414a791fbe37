/*
 * Sets the timeouts and the decompression of each HTTP request that the WebClient base creates.
 */
using System;
using System.Net;

namespace Networking
{
	internal class WebClient : System.Net.WebClient
	{
		private int timeout = 100000;

		public WebClient()
		{
		}

		protected override System.Net.WebRequest GetWebRequest(Uri Address)
		{
			HttpWebRequest req = base.GetWebRequest(Address) as HttpWebRequest;
			// 100000 ms, so a request can wait up to 100 seconds.
			req.Timeout = req.ReadWriteTimeout = timeout;
			req.AutomaticDecompression = Singleton<WebRequest>.Instance.DecompressionMethod;
			return req;
		}
	}
}
