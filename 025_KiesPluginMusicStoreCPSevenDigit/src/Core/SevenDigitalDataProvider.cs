/*
 * Provides the data-provider overrides for the 7Digital content provider; neither fetches nor
 * parses anything.
 */
using Kies.Plugin.StoreLib.WebData;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.SevenDigital.Core
{
    public class SevenDigitalDataProvider:StoreDataProviderBase
    {
       
        #region implemented abstract members of StoreDataProviderBase

        public override IContentsStoreModel ParseData(IDataRequestParam dataRequestParam, string document)
        {
            // Yields no model whatever the request or document, so callers must handle null.
            return null;
        }

        public override string GetUri(IDataRequestParam dataRequestType)
        {
            // No request type maps to a URI here; every call gets an empty string.
            return "";
        }

        #endregion
    }
}
