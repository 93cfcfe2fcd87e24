/*
 * Carries one apps-for-me status as managed args; the constructor always overwrites the field's
 * initial DISAGREE_USE_APPS_FOR_ME default.
 */
using Kies.Plugin.AStore.Properties;
using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreAppsForMeRequestArgs : AStoreManagedArgs
    {
        public readonly AStoreAppsForMeStatus Status = AStoreAppsForMeStatus.DISAGREE_USE_APPS_FOR_ME;
        
        public AStoreAppsForMeRequestArgs(AStoreAppsForMeStatus status) 
        {
            this.Status = status;
        }
    }
}
