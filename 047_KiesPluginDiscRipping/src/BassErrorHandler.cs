/*
 * Declares a delegate type for callbacks that receive a BASS library error code.
 */
using Un4seen.Bass;

namespace Kies.Plugin.DiscRipping
{
    public delegate void BassErrorHandler(BASSError e);
}
