using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// 인증만배포용
    /// </summary>
    public class AStoreDisclaimerRequestArgs : AStoreRequestArgs
    {
        public readonly string Galsaren;

        public AStoreDisclaimerRequestArgs(string galsaren)
        {
            Galsaren = galsaren;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The only pair added is galsaren. A null Galsaren formats as an empty "galsaren=".
            var arg = string.Format(
                    "{0}&{1}={2}",
                    args,
                    "galsaren", Galsaren);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
