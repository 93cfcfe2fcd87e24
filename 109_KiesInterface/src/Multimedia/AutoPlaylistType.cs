/*
 * Lists eight automatic playlist kinds, numbered 0 to 7 in declaration order by default.
 */
using System.Xml.Serialization;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;

namespace Kies.Interface.Multimedia
{
    public enum AutoPlaylistType
    {
        Recently_Imported,
        Recently_Played,
        Mostly_Played,
        Recently_Modified,
        Purchased_Music,
        Highest_Rated,
        Ringtone_Files,
        Star_Marked
    }
}
