/*
 * Describes one list column by type, name, position and visibility, with helpers for a
 * colon-separated setting string.
 */
namespace CalleVex.Widget.CDRip
{
    using System;

    public class ColumnItem
    {

        public ColumnType Type { get; set; }
        public string Name { get; set; }
        public int Index { get; set; }
        public bool Visible { get; set; }

        public ColumnItem(ColumnType type, string name, int idx, bool visible)
        {
            Type = type;
            Name = name;
            Index = idx;
            Visible = visible;
        }

        /// <summary>
        /// Returns the integer before the first colon; for example, "3:1" gives 3.
        /// </summary>
        public static int ValueOfIndex(string value)
        {
            string[] tmpStr = value.Split(new char[] { ':' });
            return int.Parse(tmpStr[0]);
        }

        /// <summary>
        /// Tests the integer after the first colon: "3:0" gives false and "3:2" gives true. Text
        /// with no colon throws IndexOutOfRangeException.
        /// </summary>
        public static bool ValueOfBool(string value)
        {
            string[] tmpStr = value.Split(new char[] { ':' });
            if (int.Parse(tmpStr[1]) != 0)
            {
                return true;
            }
            return false;
        }

        public string GetSettingValue()
        {
            // Writes the Type enum's name, a colon, then 1 if Visible and 0 otherwise.
            return string.Format("{0}:{1}", this.Type.ToString(), this.Visible ? "1" : "0");
        }
             
    }
}
