/*
 * Base for requests that may name a shop. shopId is appended only when ShopId is neither null nor
 * empty, and the string then goes to AStoreRequestArgs.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreShopInfoRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _shopId;
        #endregion

        #region Property
        public string ShopId
        {
            get { return _shopId; }
            set { _shopId = value; }
        }
        #endregion

        /// <summary>
        /// Leaves ShopId null, so no shopId is sent until a derived constructor or the setter
        /// supplies one.
        /// </summary>
        public AStoreShopInfoRequestArgs()
        {
            
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultArgs = string.Empty;

            if (string.IsNullOrEmpty(ShopId))
            {
                resultArgs = args;
            }
            else
            {
                resultArgs = string.Format("{0}&{1}={2}", args, "shopId", ShopId);
            }

            return base.GenerateArgumentStrings(resultArgs);
        }
    }
}
