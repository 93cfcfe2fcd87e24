/*
 * Builds the sign-in arguments: the id, password and carrier code are appended unescaped to the
 * caller's prefix, and the result is passed to the base.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreSignInRequestArgs : AStoreRequestArgs
    {
        public readonly string Id;
        public readonly string Password;

        /// <summary>
        /// 통신사코드(KTE , SKT, LGT, TLC)
        /// </summary>
        public readonly string Galsaren;

        public AStoreSignInRequestArgs(string id, string password, string galsaren)
        {
            this.Id = id;
            this.Password = password;
            this.Galsaren = galsaren;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The id key is spelled "Id" with a capital letter, unlike the other two keys.
            string arg = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}",
                args, "Id", Id,
                "password", Password,
                "galsaren", Galsaren);
            return base.GenerateArgumentStrings(arg);
        }
    }
}
