// Stand-in for the engine's UnityEngine.WWW: a real HTTP request, sent to the host in WWW_HOST ("host[:port]", default 127.0.0.1) over plain HTTP.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IEnumerator
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task request;
        public byte[] bytes = new byte[0];
        public string error;

        public WWW(string url) : this(url, null, null) { }

        // With postData the request is a POST; the headers go with it.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string[] host = (Environment.GetEnvironmentVariable("WWW_HOST") ?? "127.0.0.1").Split(':');
            var uri = new UriBuilder(url) { Scheme = "http", Host = host[0], Port = host.Length > 1 ? int.Parse(host[1]) : 80 };
            var msg = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri.Uri);
            if (postData != null) msg.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            request = Send(msg);
        }

        async Task Send(HttpRequestMessage msg)
        {
            try
            {
                using HttpResponseMessage r = await http.SendAsync(msg);
                bytes = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (HttpRequestException e) { error = e.Message; }
        }

        public bool isDone => request.IsCompleted;
        public string text => Encoding.UTF8.GetString(bytes);

        // A coroutine that yields this waits until the request is done.
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !isDone;
        void IEnumerator.Reset() { }
    }
}
