/*
 * Adds a LoadModel that asks the manager for this page item's model, using the argument set by
 * subclasses.
 */
using System.Windows.Controls;
using System.Windows;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Interfaces;

namespace CalleVex.Widget.AStore.ViewModels
{
    public abstract class PageItemViewModelBase : ManagedViewModelBase, IAStoreModelLoadable
    {
        #region Properties
        public virtual void LoadModel()      
        {
            // An inactive instance only gets a warning; the load job still runs, though its
            // ModelLoaded reply will not reach OnModelLoaded.
            if (_canActivate == true)
            {
                AStoreLogger.Warning(string.Format("[PageViewModelBase] {0} is not activated!!", this.ToString()));
            }

            this.DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
        #endregion Events


        #region data

		protected AStoreManagedArgs _currentArgument;

        #endregion data

    }
}
