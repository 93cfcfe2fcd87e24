/*
 * Builds the product-detail sub-request arguments by appending a single productId pair to the
 * caller's prefix and handing the result to the base.
 */
namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// 설명탭, 리뷰댓글, 관련앱 3가지 서브 요청을 한번에 한다. 
    /// </summary>
    public class AStoreDetailSubRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;

        public AStoreDetailSubRequestArgs(string productId)
        {
            ProductId = productId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // A null ProductId formats as an empty "productId=" value.
            var arg = string.Format(
                    "{0}&{1}={2}",
                    args,
                    "productId", ProductId);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
