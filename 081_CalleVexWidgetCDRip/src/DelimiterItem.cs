/*
 * Pairs a Delimiter value with a display name and a string value, and can be copied shallowly.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.ComponentModel;

    public class DelimiterItem : ICloneable
    {
        public Delimiter Type { get; set; }
        public string Value { get; set; }
        public string DisplayName { get; set; }

        public DelimiterItem(Delimiter type, string displayName,string value)
        {
            Type = type;
            Value = value;
            DisplayName = displayName;
        }

        #region IClonable
        /// <summary>
        /// Shallow copy: the copy shares the same string instances, which cannot change.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

    }
}
