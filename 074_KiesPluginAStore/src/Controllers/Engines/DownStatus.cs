/*
 * Internal states of a download: in progress, failed, cancelled or finished successfully.
 */
namespace Kies.Plugin.AStore.Controllers.Engines
{
    enum DownStatus
    {
        downloading,
        error,
        cancel,
        success
    }

}
