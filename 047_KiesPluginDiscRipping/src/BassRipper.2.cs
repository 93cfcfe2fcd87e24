using Un4seen.Bass;
using Un4seen.Bass.AddOn.Cd;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.EncMp3;
using Un4seen.Bass.AddOn.EncOgg;
using Un4seen.Bass.AddOn.EncAac;
using Un4seen.Bass.AddOn.Tags;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// Carries a BASS error code to its listeners.
    /// </summary>
    public delegate void BassErrorHandler(BASSError e);
}
