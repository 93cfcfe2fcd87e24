/*
 * Contract for the widget manager: pop up a widget by namespace, with or without WidgetEventArgs,
 * or pop up the whole widget list; fetch addable widget infos, download one, read the install
 * queue, and hear firmware update closes.
 */
namespace CalleVex.UI.Controls
{
    #region namespaceList
    using System.Collections.Generic; 
    using CalleVex.UI.Events;
    using CalleVex.Common.Interfaces.DeviceManagement;
    #endregion namespaceList

    public interface IWidgetManager
    {
        event FirmWareUpdateCloseDelegate FirmWareUpdateCloseEventHandler;

        WidgetBase PopupWidget(string widgetNamespace);

        WidgetBase PopupWidget(string widgetNamespace, WidgetEventArgs widgetArgument);

        bool PopupAllWidgetList();
        
        AddableWidgetInfo[] DownloadWidgetInfos();
        
        IList<AddableWidgetInfo> InstallWidgetQueue
        {
            get; 
        }

        void DownloadWidget(AddableWidgetInfo addableWidgetInfo);
    }
}
