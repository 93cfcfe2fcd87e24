/*
 * Requests web data; the loaded model comes back through the callback.
 */
using System;
using Kies.Plugin.StoreLib.Arguments;

namespace Kies.Plugin.StoreLib.WebData
{
    public interface IDataProvider
    {
        int RequestWebData(IDataRequestParam param, Action<ModelLoadedEventArgs> callback);
    }
}
