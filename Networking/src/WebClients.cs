/*
 * Singleton that builds a new WebClient on every Get call and copies each supplied header onto it
 * before returning it.
 */
using System.Collections.Generic;
using System.Net;

namespace Networking
{
    internal class WebClients : Singleton<WebClients>
    {
        ~WebClients()
        {
        }

        public WebClient Get(Dictionary<string, string> Headers = null)
        {
            WebClient client = new WebClient();
            // When Headers is null, the client comes back with no added headers.
            if (Headers != null)
                foreach (string key in Headers.Keys)
                    client.Headers.Add(key, Headers[key]);

            return client;
        }

        public void Free(WebClient Client)
        {
        }
    }
}
