/*
 * A list of dragged items whose file type is taken from its first item alone, or UnKnown when
 * empty.
 */
using System.Collections.Generic;

namespace CalleVex.UI.Common
{
    public class DraggedItemCollection : List<DraggedItem>
    {
        public DragFileType GetMostFileType()
        {
            if (this.Count == 0)
            {
                return DragFileType.UnKnown;
            }
            return this[0].FileType;
        }
    }
}
