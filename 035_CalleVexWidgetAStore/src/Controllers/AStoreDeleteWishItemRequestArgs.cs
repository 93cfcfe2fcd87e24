/*
 * Holds a single wish item id, fixed at construction in a readonly field, and renders it as
 * "?wishItemId=<id>" through the base request class.
 */
namespace CalleVex.Widget.AStore.Controllers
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
            string resultString = string.Format("{0}&{1}={2}", args, "wishItemId", WishItemId);

            return base.GenerateArgumentStrings(resultString);
        }
    }
}
