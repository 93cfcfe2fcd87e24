/*
 * Implements IConvertMiniHomeToWidgetId by keeping its byte array in an auto-property.
 */
using System.Diagnostics.CodeAnalysis;

namespace Kies.Plugin.Phonebook
{
    public class ConvertMiniHomeToWidgetId : IConvertMiniHomeToWidgetId
    {
        public byte[] MiniHomeToWidgetId { get; set; }
    }
}
