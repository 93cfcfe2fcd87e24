/*
 * Holds parsed CSV contents: the column names in Header and each data row as a string array in
 * Item.
 */
using System.Collections.Generic;

namespace CalleVex.Common.Util.CSVUtil
{
    public class CSVItem
    {
        #region member

        public List<string> _header = new List<string>();
        /// <summary>
        /// Each array is one row, and nothing here checks its length against Header.Count.
        /// </summary>
        public List<string[]> _item = new List<string[]>();

        #endregion member

        #region property

        public List<string> Header
        {
            set
            {
                _header = value;
            }

            get
            {
                return _header;
            }
        }

        public List<string[]> Item
        {
            set
            {
                _item = value;
            }

            get
            {
                return _item;
            }
        }

        #endregion property
    }
}
