// Stand-in for the OAuth.Net library (OAuth.Net.Common), which no registry serves: the OAuth 1.0
// request parameters, their RFC 3986 encoding, the signature base string and Unix times (RFC 5849).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

namespace OAuth.Net.Common
{
    public static class UnixTime
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Whole seconds since 1970-01-01 UTC.</summary>
        public static int ToUnixTime(DateTime time)
        {
            return (int)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }

    public static class Rfc3986
    {
        private const string Unreserved = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-._~";

        /// <summary>Percent-encodes every byte of the UTF-8 text but the unreserved characters.</summary>
        public static string Encode(string value)
        {
            if (value == null)
                return string.Empty;
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                if (Unreserved.IndexOf((char)b) >= 0)
                    result.Append((char)b);
                else
                    result.Append('%').Append(b.ToString("X2"));
            }
            return result.ToString();
        }

        public static string Decode(string value)
        {
            return value == null ? null : Uri.UnescapeDataString(value);
        }

        /// <summary>"a=1&amp;b=2" as decoded name/value pairs.</summary>
        public static NameValueCollection SplitAndDecode(string query)
        {
            NameValueCollection pairs = new NameValueCollection();
            foreach (string part in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                    pairs.Add(Decode(part), string.Empty);
                else
                    pairs.Add(Decode(part.Substring(0, equals)), Decode(part.Substring(equals + 1)));
            }
            return pairs;
        }
    }

    public class OAuthParameters
    {
        public OAuthParameters()
        {
            AdditionalParameters = new NameValueCollection();
        }

        public string Realm { get; set; }
        public string ConsumerKey { get; set; }
        public string Token { get; set; }
        public string SignatureMethod { get; set; }
        public string Signature { get; set; }
        public string Timestamp { get; set; }
        public string Nonce { get; set; }
        public string Version { get; set; }
        public NameValueCollection AdditionalParameters { get; private set; }

        /// <summary>The oauth_ parameters that are set, by name (the signature only once it is computed).</summary>
        internal List<KeyValuePair<string, string>> OAuthPairs(bool withSignature)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            Add(pairs, "oauth_consumer_key", ConsumerKey);
            Add(pairs, "oauth_token", Token);
            Add(pairs, "oauth_signature_method", SignatureMethod);
            if (withSignature)
                Add(pairs, "oauth_signature", Signature);
            Add(pairs, "oauth_timestamp", Timestamp);
            Add(pairs, "oauth_nonce", Nonce);
            Add(pairs, "oauth_version", Version);
            return pairs;
        }

        private static void Add(List<KeyValuePair<string, string>> pairs, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                pairs.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>The Authorization header's value: OAuth realm="...", oauth_...="...".</summary>
        public string ToHeaderFormat()
        {
            List<string> parts = new List<string>();
            if (Realm != null)
                parts.Add("realm=\"" + Rfc3986.Encode(Realm) + "\"");
            foreach (KeyValuePair<string, string> pair in OAuthPairs(true))
                parts.Add(pair.Key + "=\"" + Rfc3986.Encode(pair.Value) + "\"");
            return "OAuth " + string.Join(",", parts.ToArray());
        }
    }

    public static class SignatureBase
    {
        /// <summary>
        /// METHOD &amp; encoded base URL &amp; encoded, sorted parameters (the oauth_ ones but the
        /// signature and realm, and the additional ones), as RFC 5849 section 3.4.1 builds it.
        /// </summary>
        public static string Create(string httpMethod, Uri requestUrl, OAuthParameters parameters)
        {
            List<KeyValuePair<string, string>> pairs = parameters.OAuthPairs(false);
            foreach (string name in parameters.AdditionalParameters.AllKeys)
            {
                foreach (string value in parameters.AdditionalParameters.GetValues(name))
                    pairs.Add(new KeyValuePair<string, string>(name, value));
            }
            string normalized = string.Join("&", pairs
                .Select(p => new KeyValuePair<string, string>(Rfc3986.Encode(p.Key), Rfc3986.Encode(p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value).ToArray());

            string scheme = requestUrl.Scheme.ToLowerInvariant();
            string host = requestUrl.Host.ToLowerInvariant();
            bool defaultPort = (scheme == "http" && requestUrl.Port == 80) || (scheme == "https" && requestUrl.Port == 443);
            string baseUrl = scheme + "://" + host + (defaultPort ? "" : ":" + requestUrl.Port) + requestUrl.AbsolutePath;

            return httpMethod.ToUpperInvariant() + "&" + Rfc3986.Encode(baseUrl) + "&" + Rfc3986.Encode(normalized);
        }
    }
}
