using System.Collections.Generic;
using System.Net;

namespace Networking
{
    internal class WebClients : Singleton<WebClients>
    {
        // Destructors

        ~WebClients()
        {
        }

        // Methods

        public WebClient Get(Dictionary<string, string> Headers = null)
        {
            WebClient value = null;

            // Each call creates a new client; nothing here pools or reuses one.
            value = new WebClient();
            // A null dictionary adds no headers.
            if (Headers != null)
                foreach (string key in Headers.Keys)
                    value.Headers.Add(key, Headers[key]);

            return value;
        }

        public void Free(WebClient Client)
        {
        }
    }
}
