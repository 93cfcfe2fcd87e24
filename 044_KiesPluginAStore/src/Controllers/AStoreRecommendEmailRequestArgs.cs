/*
 * Builds the arguments for recommending a product by email: addresses, product id, sender and a
 * short message. The three free-text fields are escaped through EscapeValue, and the product id is
 * not.
 */
namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// 이메일 추천
    /// </summary>
    public class AStoreRecommendEmailRequestArgs : AStoreRequestArgs
	{
        public readonly string Addr;
        public readonly string ProductId;
        public readonly string Sender;
        public readonly string ShortMsg;

        public AStoreRecommendEmailRequestArgs(string addr, string productId, string sender, string shortMsg)
        {
            Addr = addr;
            ProductId = productId;
            Sender = sender;
            ShortMsg = shortMsg;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // addr, sender and shortMsg are escaped so that '&' or '=' in an address list or
            // message stays inside its own pair.
            var arg = string.Format(
                    "{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                    args,
                    "addr", EscapeValue(Addr),
                    "productId", ProductId,
                    "sender", EscapeValue(Sender),
                    "shortMsg", EscapeValue(ShortMsg));

            return base.GenerateArgumentStrings(arg);
        }

        /// <summary>
        /// Example: "Tom &amp; Jerry" becomes "Tom%20%26%20Jerry".
        /// </summary>
        private static string EscapeValue(string value)
        {
            // A null stays null here rather than becoming empty. String.Format then writes it as
            // an empty value, so "addr=" results in either case.
            return value == null ? null : System.Uri.EscapeDataString(value);
        }
    }
}
