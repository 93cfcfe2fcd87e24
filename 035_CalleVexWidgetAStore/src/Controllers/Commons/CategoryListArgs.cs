/*
 * Event data pairing a CategoryList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class CategoryListArgs : DataRequestResultArgs
    {
        public CategoryList Result { get; set; }
    }
}
