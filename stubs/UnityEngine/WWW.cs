// Stand-in for UnityEngine (Unity 5.4 API): WWW and WWWForm (real HTTP through System.Net.Http; replies complete on the main thread's next frame).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(60) };
        private static readonly ConcurrentQueue<Action> s_completed = new ConcurrentQueue<Action>();

        private readonly string m_url;
        private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        private bool m_isDone;
        private string m_error;
        private byte[] m_bytes = new byte[0];
        private Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data)
        {
        }

        public WWW(string url, byte[] postData)
        {
            m_url = url;
            HttpRequestMessage request;
            try
            {
                if (postData == null)
                {
                    request = new HttpRequestMessage(HttpMethod.Get, url);
                }
                else
                {
                    request = new HttpRequestMessage(HttpMethod.Post, url);
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    request.Content = content;
                }
            }
            catch (Exception e)
            {
                string message = e.Message;
                s_completed.Enqueue(() => Complete(message, new byte[0], null));
                return;
            }
            Task.Run(() => Send(request));
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.SendAsync(request, m_cancel.Token).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                    {
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                    {
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    int code = (int)response.StatusCode;
                    string error = code >= 200 && code < 300 ? null : code + " " + response.ReasonPhrase;
                    s_completed.Enqueue(() => Complete(error, body, headers));
                }
            }
            catch (Exception e)
            {
                string message = e is TaskCanceledException ? "Request timeout" : e.Message;
                s_completed.Enqueue(() => Complete(message, new byte[0], null));
            }
        }

        private void Complete(string error, byte[] body, Dictionary<string, string> headers)
        {
            m_error = error;
            m_bytes = body ?? new byte[0];
            if (headers != null)
            {
                m_responseHeaders = headers;
            }
            m_isDone = true;
        }

        // Called by the engine at the start of each frame, on the main thread.
        internal static void CompletePending()
        {
            Action a;
            while (s_completed.TryDequeue(out a))
            {
                a();
            }
        }

        public string url
        {
            get { return m_url; }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }

        public string error
        {
            get { return m_error; }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public int bytesDownloaded
        {
            get { return m_bytes.Length; }
        }

        public string text
        {
            get { return m_isDone ? new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF') : ""; }
        }

        public Texture2D texture
        {
            get { return new Texture2D(m_bytes); }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_responseHeaders; }
        }

        public void Dispose()
        {
            if (!m_isDone)
            {
                m_cancel.Cancel();
            }
        }

        // Spaces become '+', other reserved bytes %XX (UTF-8).
        public static string EscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlDecode(s);
        }
    }

    public sealed class WWWForm
    {
        private readonly StringBuilder m_body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_body.Length > 0)
            {
                m_body.Append('&');
            }
            m_body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(m_body.ToString()); }
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }
    }
}
