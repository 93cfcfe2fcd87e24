/*
 * Arguments for a seller's detail. The seller id is appended as sellerId, so args "a" with id "S7"
 * gives "a&sellerId=S7", and the result goes on to AStoreRequestArgs.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreSellerDetailRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _sellerId;
        #endregion

        #region Property
        public string SellerId
        {
            get { return _sellerId; }
            set { _sellerId = value; }
        }
        #endregion

        /*
         *sellerId : 판매자 아이디
         */
        public AStoreSellerDetailRequestArgs(string sellerId)
        {
            SellerId = sellerId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // A null SellerId becomes an empty value, giving "a&sellerId=".
            string requestUri = string.Format("{0}&{1}={2}", args, "sellerId", SellerId);
            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
