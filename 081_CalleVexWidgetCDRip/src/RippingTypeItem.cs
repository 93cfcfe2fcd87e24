/*
 * Pairs a music format and quality with the display name a selection list shows for them, and can
 * be copied shallowly.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.ComponentModel;


    /// <summary>
    /// this class present the display element on combox widget
    /// </summary>
    public class RippingTypeItem : ICloneable
    {
        public MusicType Type { get; set; }
        public MusicQuality Quality { get; set; }
        public string DisplayName { get; set; }

        public RippingTypeItem(MusicType type, MusicQuality quality, string displayName)
        {
            Type = type;
            Quality = quality;
            DisplayName = displayName;
        }

        #region IClonable
        /// <summary>
        /// Shallow copy: the enums are copied by value and the name string is shared.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
