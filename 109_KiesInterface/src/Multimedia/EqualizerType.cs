/*
 * Equalizer presets numbered from 0 in declaration order. ET_NONE is 0 and is therefore also the
 * default value of a fresh field.
 */
namespace Kies.Interface.Multimedia
{
    public enum EqualizerType
    {
        ET_NONE,
        ET_NORMAL,
        ET_ACOUSTIC,
        ET_BASS_BOOSTER,
        ET_BASS_REDUCER,
        ET_CLASSICAL,
        ET_DANCE,
        ET_DEEP,
        ET_ELECTRONIC,
        ET_FLAT,
        ET_HIP_HOP,
        ET_JAZZ,
        ET_LATIN,
        ET_LOUDNESS,
        ET_LOUNGE
    }
}
