using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// The list rules of the device lists: which memory a row's "Position" names, the rows of one
    /// memory, and the row filter of a search.
    /// </summary>
    public static class MemoryFilter
    {
        /// <summary>
        /// The position name that the item table stores for a memory; empty for Total.
        /// </summary>
        public static string PositionOf(EMemoryType type)
        {
            switch (type)
            {
                case EMemoryType.Internal_1: return "in";
                case EMemoryType.Internal_2: return "in_2";
                case EMemoryType.Internal_3: return "in_3";
                case EMemoryType.external_1: return "out_add1";
                case EMemoryType.external_2: return "out_add2";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The memory of a position name; an unknown name is the whole device.
        /// </summary>
        public static EMemoryType MemoryTypeOf(string position)
        {
            switch (position)
            {
                case "in": return EMemoryType.Internal_1;
                case "in_2": return EMemoryType.Internal_2;
                case "in_3": return EMemoryType.Internal_3;
                case "out_add1": return EMemoryType.external_1;
                case "out_add2": return EMemoryType.external_2;
                default: return EMemoryType.Total;
            }
        }

        /// <summary>
        /// The live rows of one memory in a new table; the table itself for Total or a table
        /// without positions.
        /// </summary>
        public static DataTable Filter(DataTable origin, EMemoryType type)
        {
            if (type == EMemoryType.Total || !origin.Columns.Contains("Position"))
                return origin;
            DataTable table = origin.Clone();
            string position = PositionOf(type);
            foreach (DataRow row in origin.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;
                if (row["Position"].ToString() == position)
                    table.ImportRow(row);
            }
            return table;
        }

        /// <summary>
        /// The filter condition on "Position" for a memory, after " AND " when it joins another
        /// condition; empty for the whole device.
        /// </summary>
        public static string PositionCondition(EMemoryType type, bool withAnd)
        {
            string position = PositionOf(type);
            if (position.Length == 0)
                return string.Empty;
            return string.Format("{0}Position = '{1}'", withAnd ? " AND " : string.Empty, position);
        }

        /// <summary>
        /// The name itself when no other has it, else the name with the first free " (n)".
        /// </summary>
        public static string UniqueName(string name, ICollection<string> taken)
        {
            if (!taken.Contains(name))
                return name;
            int n = 1;
            while (taken.Contains(string.Format("{0} ({1})", name, n)))
                n++;
            return string.Format("{0} ({1})", name, n);
        }

        /// <summary>
        /// A DataView row filter that keeps the rows whose file name, title, artist or album holds
        /// the text; empty (every row) for no text.
        /// </summary>
        public static string SearchFilter(DataTable table, string text)
        {
            List<string> terms = new List<string>();
            if (!string.IsNullOrEmpty(text))
            {
                string escaped = EscapeLike(text);
                foreach (string column in new string[] { "FileName", "Title", "Artist", "Album" })
                {
                    if (table.Columns.Contains(column))
                        terms.Add(string.Format("[{0}] LIKE '%{1}%'", column, escaped));
                }
            }
            return string.Join(" OR ", terms.ToArray());
        }

        /// <summary>Quotes the characters that a DataView filter's LIKE reads as its own.</summary>
        public static string EscapeLike(string text)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    builder.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    builder.Append("''");
                else
                    builder.Append(c);
            }
            return builder.ToString();
        }
    }
}
