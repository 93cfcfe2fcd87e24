/*
 * Bundles a title, view and data request types as plain enums, and a model.
 */
using System;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.StoreLib.Navigation
{
	public interface INavigationParam
	{
		string Title { get; set; }
		Enum StoreViewType { get; set; }
		Enum DataRequestType { get; set; }
		IContentsStoreModel Model { get; set; }
	}
}
