/*
 * Contract for an object that exposes a settable byte array named MiniHomeToWidgetId.
 */
namespace Kies.Plugin.Phonebook
{
    public interface IConvertMiniHomeToWidgetId
    {
        byte[] MiniHomeToWidgetId { get; set; }
    }
}
