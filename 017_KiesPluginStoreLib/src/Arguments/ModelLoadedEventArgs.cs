using System;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.StoreLib.Arguments
{
    /// <summary>
    /// A finished data request: the caller's parameter and the model parsed from the answer (an
    /// Error model when the request or the parsing failed).
    /// </summary>
    public class ModelLoadedEventArgs : EventArgs
    {
        public ModelLoadedEventArgs(IDataRequestParam dataRequestParam, IContentsStoreModel model)
        {
            DataRequestParam = dataRequestParam;
            Model = model;
        }

        public IDataRequestParam DataRequestParam { get; private set; }
        public IContentsStoreModel Model { get; private set; }
    }
}
