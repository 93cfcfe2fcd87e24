/*
 * Lists the widget namespaces recorded in the registry, shows one AllWidgetItem for each namespace
 * whose widget can be instantiated, and lets the user uninstall widgets or open an add-widget
 * dialog. The list is filled on the first Loaded event. The constructor's callback receives true
 * on every Loaded and false on every Unloaded. Uninstalling asks for confirmation, removes the
 * widget from the dock view model when it is docked, then updates the registry and drops the list
 * item. The add dialog opens only after a wininet connectivity check, and its update event
 * rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using System.Runtime.InteropServices;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// AllWidgetListWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AllWidgetListWindow : UserControl
    {
        /// <summary>
        /// Bit flags that InternetGetConnectedState writes into its by-ref argument;
        /// IsNetworkAvailable looks only at the call's boolean result.
        /// </summary>
        [Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// May be null; it is checked before each call in OnLoaded and OnUnLoaded.
        /// </summary>
        private readonly WidgetDockVM.DockTriggerCtrlDelegate callback;

        public IWidgetManager WidgetManager { get; set; }



        /// <summary>
        /// Null when the dependency property is unset; an uninstall confirmed with Yes then does
        /// nothing.
        /// </summary>
        public WidgetDockVM MainWidgetDockVM
        {
            get { return (WidgetDockVM)this.GetValue(DependencyProperties.MainWidgetDockVMProperty); }
        }

        public WidgetDockVM.DockTriggerCtrlDelegate DockTriggerCtrlCallback { get; set; }

        public AllWidgetListWindow(WidgetDockVM.DockTriggerCtrlDelegate callback)
        {
            InitializeComponent();

            this.callback = callback;

            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Unloaded += new RoutedEventHandler(OnUnLoaded);
        }

        /// <summary>
        /// Must be set before the first Loaded event, because LoadInstalledWidgets uses it to
        /// choose each item's flag and passes it on to every item.
        /// </summary>
        public int StageIndex { get; set; }

        private bool _isInitialized = false;

        /// <summary>
        /// Loaded can fire again when the control is re-attached, so _isInitialized limits the
        /// initial fill to the first load, while the callback still runs on every load.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            if (!_isInitialized)
            {
                LoadInstalledWidgets();
            }

            if (callback != null)
            {
                callback(true);
            }

            _isInitialized = true;
        }

        /// <summary>
        /// Clears and rebuilds the whole list, so repeated calls after an add never leave duplicate
        /// items. A namespace whose widget cannot be created is logged and skipped. The two
        /// branches differ only in the seventh argument, which is true when the namespace is
        /// already in stage StageIndex. For namespaces A and B where only B is in the stage, A's
        /// item gets false and B's item gets true.
        /// </summary>
        private void LoadInstalledWidgets()
        {
            ui_lsvInstalledWidgets.Items.Clear();

            String[] widgetNameSpaces = RegistryManager.WidgetNamespaces;

            if (widgetNameSpaces.Length > 0)
            {
                for (int i = 0; i < widgetNameSpaces.Length; i++)
                {
                    WidgetBase widgetInstanse = WidgetHelper.CreateWidgetInstance(widgetNameSpaces[i]);
                    if (widgetInstanse == null)
                    {
                        OBRARENLogger.Log("CreateInstance Failure :" + widgetNameSpaces[i]);
                    }
                    else
                    {
                        if (RegistryManager.IsExistWidgetNamespacesInStage(StageIndex, widgetNameSpaces[i]))
                        {
                            var manageCowd = new AllWidgetItem(widgetNameSpaces[i]
                                , widgetInstanse.Title, widgetInstanse.WidgetIconUri, widgetInstanse.Description, false, true, true, StageIndex);
                            ui_lsvInstalledWidgets.Items.Add(manageCowd);

                            manageCowd.MyWidgetItemUninstall += new RoutedEventHandler(OnMyWidgetItemUninstall);
                        }
                        else
                        {
                            var manageCowd = new AllWidgetItem(widgetNameSpaces[i]
                                , widgetInstanse.Title, widgetInstanse.WidgetIconUri, widgetInstanse.Description, false, true, false, StageIndex);
                            ui_lsvInstalledWidgets.Items.Add(manageCowd);

                            manageCowd.MyWidgetItemUninstall += new RoutedEventHandler(OnMyWidgetItemUninstall);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the widget from the dock first. If it is docked and RemoveWidget fails, the
        /// early return leaves the registry and the list untouched. Otherwise a fresh instance is
        /// notified through OnUninstalled, the namespace moves from the installed set to the
        /// uninstalled set, and the item leaves the list.
        /// </summary>
        private void OnMyWidgetItemUninstall(object sender, RoutedEventArgs e)
        {
            var item = sender as AllWidgetItem;

            var str = string.Format(Res.WGD_MSG_Uninstall, WidgetNameConverter.WidgetNameFromNamespace(item.WidgetNamespace));

            if (WidgetEventAgent.MessageBoxPopup(this, str, MessageBoxOption.YESNO) == MessageBoxResult.Yes 
                && MainWidgetDockVM != null)
            {
                if(MainWidgetDockVM.IsExistWidget(item.WidgetNamespace))
                {
                    if(!MainWidgetDockVM.RemoveWidget(item.WidgetNamespace))
                    {
                        return;
                    }
                }

                WidgetBase widgetInstance = WidgetHelper.CreateWidgetInstance(item.WidgetNamespace);
                widgetInstance.OnUninstalled();

                RegistryManager.RemoveWidgetNamespace(item.WidgetNamespace);

                RegistryManager.AddUnInstallWidgetNamespace(item.WidgetNamespace);

                ui_lsvInstalledWidgets.Items.Remove(item);
            }
        }

        /// <summary>
        /// Registers the completed item's namespace, then rebuilds the list so the new widget
        /// appears.
        /// </summary>
        void AddableWidgetItem_Completed(object sender, RoutedEventArgs e)
        {
            var item = sender as AddableWidgetItem;
            RegistryManager.AddWidgetNamespace(item.WidgetNamespace);

            LoadInstalledWidgets();
        }

        private void OnUnLoaded(object sender, RoutedEventArgs e)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>
        /// Closes the nearest SubFrame ancestor, which is the frame hosting this control.
        /// </summary>
        private void ui_btnAllWidgetClose_Click(object sender, RoutedEventArgs e)
        {
            SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subFrame.Close();
        }

        private void ui_btnAddWidgets_Click(object sender, RoutedEventArgs e)
        {
            // Without a connection, shows an error message and returns before the add dialog is
            // created.
            if (!IsNetworkAvailable())
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
                return;
            }

            AddWidgetListWindow addWidgetListWindow = new AddWidgetListWindow();

            addWidgetListWindow.WidgetManager = WidgetManager;
            addWidgetListWindow.WidgetItemUpdate += new RoutedEventHandler(OnAddWidgetWin_WidgetItemUpdate);

            // Hosts the add dialog in a fixed 347 by 356 message-box frame; the third argument to
            // PopupSubFrame is true.
            SubFrame frame = new MessageBoxFrame(addWidgetListWindow, Res.MST_AddWidget)
            {
                Height = 347,
                Width = 356
            };

            WidgetEventAgent.PopupSubFrame(this, frame, true);
        }

        private void OnAddWidgetWin_WidgetItemUpdate(object sender, RoutedEventArgs e)
        {
            LoadInstalledWidgets();
        }

        #region --- Check Network Status ---
        [DllImport("wininet", CharSet = CharSet.Auto)]
        private extern static bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        /// <summary>
        /// Returns only the native call's result; the flags written into state are discarded.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState state = 0;
            return InternetGetConnectedState(ref state, 0);
        }
        #endregion
    }
}
