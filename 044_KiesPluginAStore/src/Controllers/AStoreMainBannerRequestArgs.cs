/*
 * Builds the main banner arguments on top of the device-info args, sending the constructor's
 * banner type under the key bannerType.
 */
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreMainBannerRequestArgs : AStoreDeviceInfoRequstArgs
    {
        public readonly string MainBannerType;

        public AStoreMainBannerRequestArgs(string mainBannerType)
        {
            MainBannerType = mainBannerType;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // A null type formats as "bannerType=".
            var arg = string.Format("{0}&{1}={2}", args, "bannerType", MainBannerType);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
