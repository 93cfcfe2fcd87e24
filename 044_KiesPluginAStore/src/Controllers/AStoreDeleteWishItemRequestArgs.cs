/*
 * Request arguments for deleting one wish item. The id given at construction is fixed and is
 * appended as a wishItemId parameter before the string goes to the base class.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreDeleteWishItemRequestArgs : AStoreRequestArgs
    {
        public readonly string WishItemId;

        public AStoreDeleteWishItemRequestArgs(string wishItemId)
        {
            WishItemId = wishItemId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultArgs = string.Format("{0}&{1}={2}", args, "wishItemId", WishItemId);
            return base.GenerateArgumentStrings(resultArgs);
        }
    }
}
