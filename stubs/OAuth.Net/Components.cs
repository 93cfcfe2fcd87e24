// Stand-in for the OAuth.Net library (OAuth.Net.Components), which no registry serves: nonces and the
// HMAC-SHA1 signature of OAuth 1.0 (RFC 5849 section 3.4.2).
using System;
using System.Security.Cryptography;
using System.Text;
using OAuth.Net.Common;

namespace OAuth.Net.Components
{
    public class GuidNonceProvider
    {
        /// <summary>A value used once: a new GUID (the timestamp does not enter it).</summary>
        public string GenerateNonce(long timestamp)
        {
            return Guid.NewGuid().ToString("N");
        }
    }

    public class HmacSha1SigningProvider
    {
        public string SignatureMethod
        {
            get { return "HMAC-SHA1"; }
        }

        /// <summary>Base64 of HMAC-SHA1 over the signature base, keyed "consumer secret &amp; token secret".</summary>
        public string ComputeSignature(string signatureBase, string consumerSecret, string tokenSecret)
        {
            string key = Rfc3986.Encode(consumerSecret) + "&" + Rfc3986.Encode(tokenSecret);
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
            }
        }
    }
}
