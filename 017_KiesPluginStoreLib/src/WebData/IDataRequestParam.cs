/*
 * Web data request: enum type, model, string page number, and an inherited optional tail model.
 */
using System;
using Kies.Plugin.StoreLib.ViewModels;

namespace Kies.Plugin.StoreLib.WebData
{
    public interface IDataRequestParam : Interfaces.IHavingTailModel
    {
        Enum DataRequestType { get; set; }
        Models.IContentsStoreModel Model { get; set; }
        string PageNumber { get; set; }
    }
}
