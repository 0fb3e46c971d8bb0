// Stand-in for UnityEngine.WWW: an HTTP GET/POST or file:// read done in the background; a coroutine can wait on it.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        byte[] data;
        string failure;
        Texture2D tex;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Task.Run(() => Fetch(url, postData));
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        async Task Fetch(string address, byte[] postData)
        {
            try
            {
                if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(new Uri(address).LocalPath);
                }
                else
                {
                    HttpResponseMessage response;
                    if (postData != null)
                    {
                        var content = new ByteArrayContent(postData);
                        content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                        response = await client.PostAsync(address, content).ConfigureAwait(false);
                    }
                    else response = await client.GetAsync(address).ConfigureAwait(false);
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e is AggregateException && e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally { done = true; }
        }

        /// <summary>
        /// Does nothing here, and a running fetch carries on to its end; Unity's Dispose aborts an
        /// unfinished request and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
