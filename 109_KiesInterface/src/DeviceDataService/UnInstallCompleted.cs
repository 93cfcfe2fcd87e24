namespace Kies.Interface.DeviceDataService
{
    // result - if succeeded, true
    public delegate void UnInstallCompleted(IAStoreEx astore, bool result);
}
