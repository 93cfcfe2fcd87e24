/*
 * Callback type for IAStoreEx.Install, which hands the store back together with an InstallResult.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void InstallCompleted(IAStoreEx astore, InstallResult result);    
}
