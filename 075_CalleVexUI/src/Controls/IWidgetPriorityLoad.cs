/*
 * Loads widgets ahead of use, all at once or one by namespace, and reports completion.
 */
namespace CalleVex.UI.Controls
{
    public interface IWidgetPriorityLoad
    {
        void PriorityLoadAll();

        void PriorityLoad(string widgetNamespace);

        bool IsPriorityLoadComplete(string widgetNamespace);
    }
}
