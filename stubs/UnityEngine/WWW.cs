// Stand-in for the engine's WWW (UnityEngine): a real HTTP POST, run to completion in the constructor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public bool isDone { get; private set; }
        public string text { get; private set; } = "";

        /// <summary>Set when there is no answer or the status is not a success.</summary>
        public string error { get; private set; }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData ?? Array.Empty<byte>()) };
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = client.Send(request);
                text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }
}
