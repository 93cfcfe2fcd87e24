/*
 * Holds the filter, sort order and search text for the my-downloads view. It has no base class and
 * builds no argument string, and its three properties stay settable after construction.
 */
using System.Windows;
using System;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreMyDownloadsArgs
    {

		public AStoreMyDownFilter Filter
		{
			get;set;
		}

		public AStoreMyDownSort Sort
		{
			get;set;
		}

		public String SearchStr
		{
			get;set;
		}

		public AStoreMyDownloadsArgs(AStoreMyDownFilter filter, AStoreMyDownSort sort, string searchStr)
		{
			Filter = filter;
			Sort = sort;
			SearchStr = searchStr;
		}
    }

}
