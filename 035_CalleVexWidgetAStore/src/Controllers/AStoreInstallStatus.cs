/*
 * Three install progress states; Installing is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreInstallStatus
    {
        Installing,
        InstallSuccess,
        InstallFail
    }
}
