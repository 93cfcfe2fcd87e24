/*
 * Callback types for IAStore's async calls: a success flag for uninstall and an integer result for
 * install.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void JobCompleted(IAStore astore, bool isSucceeded);
    public delegate void JobCompletedInstall(IAStore astore, int rValue);
}
