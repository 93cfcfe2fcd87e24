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
            // addr, sender and shortMsg are inserted unescaped. An address list or message
            // containing '&' or '=' would split into extra pairs.
            var arg = string.Format(
                    "{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                    args,
                    "addr", Addr,
                    "productId", ProductId,
                    "sender", Sender,
                    "shortMsg", ShortMsg);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
