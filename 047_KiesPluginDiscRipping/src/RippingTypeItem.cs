namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// One output format with its quality, as the ripping settings store it.
    /// </summary>
    public class RippingTypeItem
    {
        public MusicType Type { get; set; }
        public MusicQuality Quality { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// File extension of the format, with its dot (".mp3" for MP3 and MP3HD).
        /// </summary>
        public string Extension
        {
            get { return DiscRippingUtil.GetAudioFormat(Type); }
        }

        public RippingTypeItem(MusicType type, MusicQuality quality, string displayName)
        {
            Type = type;
            Quality = quality;
            DisplayName = displayName;
        }
    }
}
