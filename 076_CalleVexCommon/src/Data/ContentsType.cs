/*
 * Media mixes of an item, 0 to 8: single media first, then combinations with text or sound.
 */
namespace CalleVex.Common.Data
{
    public enum ContentsType
    {
        TextOnly = 0,
        ImageOnly = 1,
        SoundOnly = 2,
        VideoOnly = 3,
        ImageText = 4,
        SoundText = 5,
        VideoText = 6,
        ImageSound = 7,
        ImageSoundText = 8
    }
}
