// Plain stand-in for Unity's WWW and WWWForm: real HTTP through one shared HttpClient in the background; file:// reads local files (the engine is not rebuilt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        // Everything below is set before done, so a reader that sees isDone sees the whole answer.
        volatile bool done;
        volatile float loaded;
        string err;
        byte[] data;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        // As in the engine, an answer is seen no earlier than the frame after the request was made.
        readonly int frame = EngineHost.frame;

        public WWW(string url) : this(url, null) { }

        // With a form the request is a POST of its fields (application/x-www-form-urlencoded), else a GET.
        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith("file://"))
            {
                string path = url.Substring(7);
                while (path.StartsWith("//")) path = path.Substring(1);
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) { err = e.Message; }
                Finish();
            }
            else
                Task.Run(() => Fetch(url, form));
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    var body = new MemoryStream();
                    long? total = response.Content.Headers.ContentLength;
                    using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        byte[] buffer = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, cancel.Token)) > 0)
                        {
                            body.Write(buffer, 0, n);
                            if (total > 0) loaded = (float)body.Length / total.Value;
                        }
                    }
                    var h = new Dictionary<string, string>();
                    foreach (var header in response.Headers.Concat(response.Content.Headers))
                        h[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                    h["STATUS"] = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
                    if (!response.IsSuccessStatusCode) err = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                    data = body.ToArray();
                    headers = h;
                }
            }
            catch (Exception e) { err = e.Message; }
            Finish();
        }

        void Finish() { loaded = 1f; done = true; }

        public bool isDone => done && EngineHost.frame > frame;
        public float progress => loaded;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone ? data : null;
        public string text => isDone && data != null ? Encoding.UTF8.GetString(data) : "";
        public Dictionary<string, string> responseHeaders => isDone ? headers : new Dictionary<string, string>();
        public Texture2D texture => new Texture2D();
        /// <summary>
        /// Ignores its arguments and the data. It only marks the clip Loaded or Failed from error,
        /// which is null before isDone, giving Loaded. Unity builds the clip from the downloaded
        /// audio.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) =>
            new AudioClip { loadState = error == null ? AudioDataLoadState.Loaded : AudioDataLoadState.Failed };
        public void Dispose() => cancel.Cancel();
    }
}
