using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    public abstract partial class AStorePopupArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Protected, so only subclasses can create popup arguments.
        /// </summary>
        protected AStorePopupArgs()
        {

        }
    }
}
