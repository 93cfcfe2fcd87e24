/*
 * Carries one wish item id into a request; the override appends it as a wishItemId pair and hands
 * the longer string to the base builder.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreDeleteWishItemRequestArgs : AStoreRequestArgs
    {
        public readonly string WishItemId;

        public AStoreDeleteWishItemRequestArgs(string wishItemId)
        {
            WishItemId = wishItemId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string append = string.Format("{0}&{1}={2}", args, "wishItemId", WishItemId);
            return base.GenerateArgumentStrings(append);
        }
    }
}
