// Stand-in for UnityEngine.WWW and WWWForm (Unity engine, not available here): real HTTP, done at once in the constructor.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    // The request finishes (or fails, after at most 5 s) before the constructor returns, so runs are
    // repeatable; a coroutine that yields it resumes on the next frame.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        string _text = "";
        string _error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try {
                HttpRequestMessage request = form == null
                    ? new HttpRequestMessage(HttpMethod.Get, url)
                    : new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
                using (HttpResponseMessage response = client.Send(request)) {
                    _text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                _error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
        }

        public string text => _text;
        public string error => _error;
    }
}
