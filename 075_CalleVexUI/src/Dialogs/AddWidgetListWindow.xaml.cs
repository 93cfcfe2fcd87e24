/*
 * Lists the widgets a user can still add. On its first Loaded event it asks WidgetManager for the
 * available widget infos and skips those whose namespace RegistryManager already reports. It adds
 * a tile for each remaining widget, or shows the empty-state grid when none are left. When a tile
 * raises InstallCompleted, the handler records that namespace in RegistryManager and raises the
 * bubbling WidgetItemUpdate event, so an ancestor can react.
 */
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Controls;
using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
    public partial class AddWidgetListWindow : UserControl
    {
        /// <summary>
        /// Loaded can fire more than once, for example when the control is re-added to the tree;
        /// this flag makes the list build only once.
        /// </summary>
        private bool bInitiallized = false;

        /// <summary>
        /// Must be set before the first Loaded event: it is used there and passed on to every tile.
        /// </summary>
        public IWidgetManager WidgetManager { get; set; }

        /// <summary>
        /// Bubbling lets any ancestor handle the update through WidgetItemUpdate without holding a
        /// reference to this control.
        /// </summary>
        public static RoutedEvent WidgetItemUpdateEvent = EventManager.RegisterRoutedEvent(
            "WidgetItemUpdate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AddWidgetListWindow));

        public event RoutedEventHandler WidgetItemUpdate { add { AddHandler(WidgetItemUpdateEvent, value); } remove { RemoveHandler(WidgetItemUpdateEvent, value); } }

        public AddWidgetListWindow()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(AddWidgetListWindow_Loaded);
        }

        private void AddWidgetListWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (false == bInitiallized)
            {
                AddableWidgetInfo[] widgetInfoArray = WidgetManager.DownloadWidgetInfos();

                // A null result is treated like an empty list and ends with the empty-state grid
                // shown.
                if (widgetInfoArray != null)
                {
                    for (int i = 0; i < widgetInfoArray.Length; i++)
                    {
                        if (false == RegistryManager.IsExistWidgetNamespace(widgetInfoArray[i].WidgetNamespace))
                        {
                            AddableWidgetItem widgetTile = new AddableWidgetItem(widgetInfoArray[i].WidgetNamespace, widgetInfoArray[i].WidgetName, widgetInfoArray[i].WidgetIconUrl, false, false);
                            widgetTile.WidgetInfo = widgetInfoArray[i];
                            widgetTile.WidgetManager = WidgetManager;
                            widgetTile.Description = widgetInfoArray[i].WidgetDescription;
                            widgetTile.InstallCompleted += new RoutedEventHandler(AddableWidgetItem_Completed);
                            ui_lsvAddableWidgets.Items.Add(widgetTile);
                        }
                    }
                }

                // Covers both cases: nothing downloaded, or every downloaded widget already
                // recorded as existing.
                if (0 == ui_lsvAddableWidgets.Items.Count)
                {
                    ui_grdEmptyAddableWidget.Visibility = System.Windows.Visibility.Visible;
                }

                bInitiallized = true;
            }
        }

        private void AddableWidgetItem_Completed(object sender, RoutedEventArgs e)
        {
            AddableWidgetItem widget = sender as AddableWidgetItem;
            // Recording the namespace makes a later instance of this list skip the widget when it
            // loads.
            RegistryManager.AddWidgetNamespace(widget.WidgetNamespace);
            RoutedEventArgs widgetItemUpdateEventArgs = new RoutedEventArgs(WidgetItemUpdateEvent);
            this.RaiseEvent(widgetItemUpdateEventArgs);
        }
    }
}
