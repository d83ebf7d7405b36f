// Stand-in for HTTPLib's WWWClient: a form POST through HttpClient, run from its owner's coroutine.
// The URL's host is replaced by the setting HTTPLIB_HOST ("host" or "host:port", default 127.0.0.1), over plain http.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTPLib
{
    public class WWWClient
    {
        readonly MonoBehaviour owner;
        readonly string url;
        readonly List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();

        public Action<WWWClient> OnDone, OnFail;
        public Action OnDisposed;
        public float Timeout;

        // The reply: its body, or the reason it failed (null on success).
        public string text, error;

        public WWWClient(MonoBehaviour owner, string url)
        {
            this.owner = owner;
            var host = Environment.GetEnvironmentVariable("HTTPLIB_HOST");
            this.url = "http://" + (string.IsNullOrEmpty(host) ? "127.0.0.1" : host) + new Uri(url).PathAndQuery;
        }

        public void AddData(string key, string value) { form.Add(new KeyValuePair<string, string>(key, value)); }

        public void Request() { owner.StartCoroutine(Run()); }

        IEnumerator Run()
        {
            using var http = new HttpClient();
            using var cancel = new CancellationTokenSource();
            var clock = Stopwatch.StartNew();
            Task<string> task = Send(http, cancel.Token);
            while (!task.IsCompleted)
            {
                // Timeout is read each frame (callers set it after Request); 0 means none.
                if (Timeout > 0 && clock.Elapsed.TotalSeconds > Timeout)
                {
                    cancel.Cancel();
                    OnDisposed?.Invoke();
                    yield break;
                }
                yield return null;
            }
            if (task.IsCompletedSuccessfully) { text = task.Result; OnDone?.Invoke(this); }
            else { error = task.Exception?.GetBaseException().Message ?? "cancelled"; OnFail?.Invoke(this); }
        }

        async Task<string> Send(HttpClient http, CancellationToken ct)
        {
            var reply = await http.PostAsync(url, new FormUrlEncodedContent(form), ct);
            reply.EnsureSuccessStatusCode();
            return await reply.Content.ReadAsStringAsync(ct);
        }
    }
}
