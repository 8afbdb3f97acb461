// Part of the stand-in for the game's account/social server: one request's fields (query and form).
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// The client posts a urlencoded form (WWWForm) and the social paths add "?t=" to the URL; both
    /// are read here, the form winning on a clash.
    /// </summary>
    public class Request
    {
        public string Path;
        public string Method;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();

        public Request(string path, string method, string query, string body)
        {
            Path = path;
            Method = method;
            AddPairs(query);
            AddPairs(body);
        }

        void AddPairs(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (text.StartsWith("?"))
            {
                text = text.Substring(1);
            }
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                Fields[key] = value;
            }
        }

        public bool Has(string name)
        {
            return Fields.ContainsKey(name);
        }

        /// <summary>The field's text, or "" when it was not sent.</summary>
        public string Str(string name)
        {
            string v;
            return Fields.TryGetValue(name, out v) && v != null ? v.Trim() : string.Empty;
        }

        public bool TryInt(string name, out int value)
        {
            return int.TryParse(Str(name), out value);
        }

        public int Int(string name, int fallback)
        {
            int v;
            return TryInt(name, out v) ? v : fallback;
        }

        /// <summary>"1"/"true" as true, anything else as false.</summary>
        public bool Bool(string name)
        {
            string v = Str(name).ToLowerInvariant();
            return v == "1" || v == "true";
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Fields)
            {
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(kv.Key).Append('=').Append(kv.Value);
            }
            return sb.ToString();
        }
    }
}
