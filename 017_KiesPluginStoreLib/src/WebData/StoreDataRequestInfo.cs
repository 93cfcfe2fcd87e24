/*
 * Holds the request parameter and completion callback of one pending web data request. Both are
 * set once in the constructor and read when its response arrives.
 */
using System;
using Kies.Plugin.StoreLib.Arguments;

namespace Kies.Plugin.StoreLib.WebData
{
    public class StoreDataRequestInfo
    {
        public IDataRequestParam DataRequestParam { get; private set; }
        public Action<ModelLoadedEventArgs> CallBack { get; private set; }

        public StoreDataRequestInfo(IDataRequestParam param, Action<ModelLoadedEventArgs> callBack)
        {
            DataRequestParam = param;
            CallBack = callBack;
        }
    }
}
