using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using CDBurnData;

namespace CalleVex.Widget.CDBurn
{
    public partial class CDBurnMainWindow
    {
        /// <summary>
        /// Listens to the shared CD device watcher; UninitializeBurningWraper detaches the same
        /// handlers.
        /// </summary>
        private void InitializeBurningWraper()
        {
            CDDeviceManager.Init();

            _DetectDevice = CDBURN_CDDetectedEvent;
            _RemoveDevice = CDBURN_CDRemovedEvent;
            _CDDeviceConnected = CDBURN_CDDeviceConnectedEvent;
            _CDDeviceDisConnected = CDBURN_CDDeviceDisConnectedEvent;

            CDDeviceManager.m_BruningWraper.CDDetectedEvent += _DetectDevice;
            CDDeviceManager.m_BruningWraper.CDRemovedEvent += _RemoveDevice;
            CDDeviceManager.m_BruningWraper.CDDeviceConnected += _CDDeviceConnected;
            CDDeviceManager.m_BruningWraper.CDDeviceDisconnected += _CDDeviceDisConnected;
        }

        /// <summary>
        /// Files dropped on the list or the notice are queued like the files another widget hands
        /// over, and added by the timer.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            string[] paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (paths == null || paths.Length == 0)
            {
                return;
            }

            FileWidgetEventArgs args = new FileWidgetEventArgs();
            args.FilePaths = paths;
            WidgetFileList.Add(args);

            if (!_timer.IsEnabled)
                StartTimer();
        }

        private ListViewItem GetListViewItem(int index)
        {
            if (ui_listviewFileList.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;

            return ui_listviewFileList.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
        }

        private ListViewItem GetListViewItem(FileItem item)
        {
            if (ui_listviewFileList.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;

            return ui_listviewFileList.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
        }
    }

    /// <summary>
    /// Marks the list row that the dragged items are over.
    /// </summary>
    public static class ListViewItemDragState
    {
        public static readonly DependencyProperty IsUnderDragCursorProperty =
            DependencyProperty.RegisterAttached("IsUnderDragCursor", typeof(bool), typeof(ListViewItemDragState), new UIPropertyMetadata(false));

        public static bool GetIsUnderDragCursor(ListViewItem item)
        {
            return (bool)item.GetValue(IsUnderDragCursorProperty);
        }

        public static void SetIsUnderDragCursor(ListViewItem item, bool value)
        {
            item.SetValue(IsUnderDragCursorProperty, value);
        }
    }

    /// <summary>
    /// An entry of the folder combo: a folder of the burn list, indented by its depth.
    /// </summary>
    public class DriveComboData : CalleVex.UI.Common.DriveComboData
    {
        public FileItem fileItem;

        public DriveComboData(string name, string fullPath, int indent, FileItem fileItem)
            : base(name, fullPath, indent)
        {
            this.fileItem = fileItem;
        }
    }
}
