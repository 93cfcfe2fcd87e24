// Stand-in for the OAuth.Net library (its Common and Components assemblies in one): OAuth 1.0
// request signing as RFC 5849 sets it out: the signature base string, HMAC-SHA1 signing, nonce,
// Unix timestamp and the Authorization header.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OAuth.Net.Common
{
    public class OAuthParameters
    {
        public string ConsumerKey { get; set; }
        public string Token { get; set; }
        public string SignatureMethod { get; set; }
        public string Signature { get; set; }
        public string Timestamp { get; set; }
        public string Nonce { get; set; }
        public string Version { get; set; }

        internal IEnumerable<KeyValuePair<string, string>> Pairs(bool withSignature)
        {
            var pairs = new[]
            {
                new KeyValuePair<string, string>("oauth_consumer_key", ConsumerKey),
                new KeyValuePair<string, string>("oauth_nonce", Nonce),
                new KeyValuePair<string, string>("oauth_signature", withSignature ? Signature : null),
                new KeyValuePair<string, string>("oauth_signature_method", SignatureMethod),
                new KeyValuePair<string, string>("oauth_timestamp", Timestamp),
                new KeyValuePair<string, string>("oauth_token", Token),
                new KeyValuePair<string, string>("oauth_version", Version)
            };
            return pairs.Where(p => p.Value != null);
        }

        public string ToHeaderFormat()
        {
            return "OAuth " + string.Join(", ", Pairs(true).Select(p => Rfc3986.Encode(p.Key) + "=\"" + Rfc3986.Encode(p.Value) + "\""));
        }
    }

    public static class SignatureBase
    {
        public static string Create(string httpMethod, Uri requestUri, OAuthParameters parameters)
        {
            var pairs = parameters.Pairs(false).Select(p => new KeyValuePair<string, string>(Rfc3986.Encode(p.Key), Rfc3986.Encode(p.Value))).ToList();
            foreach (string part in requestUri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split(new[] { '=' }, 2);
                pairs.Add(new KeyValuePair<string, string>(Rfc3986.Encode(Uri.UnescapeDataString(kv[0])), Rfc3986.Encode(kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "")));
            }
            string normalized = string.Join("&", pairs.OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
            string baseUri = requestUri.Scheme.ToLowerInvariant() + "://" + requestUri.Host.ToLowerInvariant() + (requestUri.IsDefaultPort ? "" : ":" + requestUri.Port) + requestUri.AbsolutePath;
            return httpMethod.ToUpperInvariant() + "&" + Rfc3986.Encode(baseUri) + "&" + Rfc3986.Encode(normalized);
        }
    }

    public static class UnixTime
    {
        public static int ToUnixTime(DateTime time)
        {
            return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }

    static class Rfc3986
    {
        public static string Encode(string value)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? ""))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
                    sb.Append(c);
                else
                    sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}

namespace OAuth.Net.Components
{
    using OAuth.Net.Common;

    public class GuidNonceProvider
    {
        public string GenerateNonce(long timestamp)
        {
            return Guid.NewGuid().ToString("N");
        }
    }

    public class HmacSha1SigningProvider
    {
        public string ComputeSignature(string signatureBase, string consumerSecret, string tokenSecret)
        {
            byte[] key = Encoding.UTF8.GetBytes(Rfc3986.Encode(consumerSecret) + "&" + Rfc3986.Encode(tokenSecret));
            using (var hmac = new HMACSHA1(key))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(signatureBase)));
        }
    }
}
