// Stand-in for UnityEngine (Unity 5.4 API): WWW and WWWForm (real HTTP through System.Net.Http; replies complete on the main thread's next frame).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        /// <summary>
        /// Unity's WWW sets no timeout. Here a request fails with the error "Request timeout" after
        /// 60 seconds.
        /// </summary>
        private static readonly HttpClient s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(60) };
        private static readonly ConcurrentQueue<Action> s_completed = new ConcurrentQueue<Action>();

        private readonly string m_url;
        private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        private bool m_isDone;
        private string m_error;
        private byte[] m_bytes = new byte[0];

        public WWW(string url) : this(url, (byte[])null)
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
                s_completed.Enqueue(() => Complete(message, new byte[0]));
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
                    int code = (int)response.StatusCode;
                    string error = code >= 200 && code < 300 ? null : code + " " + response.ReasonPhrase;
                    s_completed.Enqueue(() => Complete(error, body));
                }
            }
            catch (Exception e)
            {
                string message = e is TaskCanceledException ? "Request timeout" : e.Message;
                s_completed.Enqueue(() => Complete(message, new byte[0]));
            }
        }

        private void Complete(string error, byte[] body)
        {
            m_error = error;
            m_bytes = body ?? new byte[0];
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

        public string error
        {
            get { return m_error; }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public string text
        {
            get { return m_isDone ? new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF') : ""; }
        }

        public Texture2D texture
        {
            get { return new Texture2D(m_bytes); }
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

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(m_body.ToString()); }
        }
    }
}
