/*
 * View model for one icon in a widget dock. It launches the icon's widget, tracks whether that
 * widget is running or minimized, and routes the icon's button and menu commands to the widget's
 * main SubFrame. Each instance listens to the static WidgetBase.WidgetPopup event and acts only on
 * its own namespace. On a match it keeps the popped-up widget and hooks that frame's close and
 * minimize events, which later update Widget, IsRunning and IsMinimized. Ordinary widgets launch
 * through WidgetManager, while the firmware-update and settings namespaces launch through
 * WidgetEventAgent events.
 */
using System;
using System.Windows.Input;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    public class WidgetIconCtrlVM : ViewModelBase
    {
        /// <summary>
        /// Created on first read and reused afterwards. Executing it ignores the parameter and goes
        /// through OnClicked.
        /// </summary>
        public ICommand ClickCommand
        {
            get
            {
                if (_clickCommand == null)
                    _clickCommand = new RelayCommand((param) => OnClicked());
                return _clickCommand;
            }
        }
        readonly string _widgetIconUri;
        readonly string _widgetName;
        /// <summary>
        /// The identity of this icon. It is compared with popup event namespaces and with the
        /// firmware-update and settings symbols, and it is passed when launching or removing the
        /// widget.
        /// </summary>
        readonly string _widgetNamespace;
        readonly string _widgetDescription;
        private WidgetBase _widget = null;
        bool _isDragInProgress = false;
        private IWidgetManager _widgetManager;
        private WidgetDockVM _parentWidgetDockVM;
        private bool _isMinimized = false;
        private bool _isRunning = false;
        private System.Windows.Visibility _visibility;
        private ButtonViewModel _btnWidgetIcon;
        private MenuItemViewModel _mnuRestoreWidget;
        private MenuItemViewModel _mnuCloseWidget;
        private MenuItemViewModel _mnuMinimizeWidget;
        private MenuItemViewModel _mnuRemoveWidget;
        private ButtonViewModel _btnRemoveWidget;
        private ICommand _clickCommand;

        public System.Windows.Visibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; OnPropertyChanged("Visibility"); }
        }

        public ButtonViewModel BtnRemoveWidget
        {
            get
            {
                if (_btnRemoveWidget == null)
                    _btnRemoveWidget = new ButtonViewModel(this, "BtnRemoveWidget");
                return _btnRemoveWidget;
            }
        }

        public MenuItemViewModel MnuRestoreWidget
        {
            get
            {
                if (_mnuRestoreWidget == null)
                    _mnuRestoreWidget = new MenuItemViewModel(this, "MnuRestoreWidget");
                return _mnuRestoreWidget;
            }
        }

        public ButtonViewModel BtnWidgetIcon
        {
            get
            {
                if (_btnWidgetIcon == null)
                    _btnWidgetIcon = new ButtonViewModel(this, "BtnWidgetIcon");
                return _btnWidgetIcon;
            }
        }

        public MenuItemViewModel MnuCloseWidget
        {
            get
            {
                if (_mnuCloseWidget == null)
                    _mnuCloseWidget = new MenuItemViewModel(this, "MnuCloseWidget");
                return _mnuCloseWidget;
            }
        }

        public MenuItemViewModel MnuMinimizeWidget
        {
            get
            {
                if (_mnuMinimizeWidget == null)
                    _mnuMinimizeWidget = new MenuItemViewModel(this, "MnuMinimizeWidget");
                return _mnuMinimizeWidget;
            }
        }

        public MenuItemViewModel MnuRemoveWidget
        {
            get
            {
                if (_mnuRemoveWidget == null)
                    _mnuRemoveWidget = new MenuItemViewModel(this, "MnuRemoveWidget");
                return _mnuRemoveWidget;
            }
        }

        public IWidgetManager WidgetManager
        {
            get
            {
                return _widgetManager;
            }
            set
            {
                _widgetManager = value;
                OnPropertyChanged("WidgetManager");
            }
        }
        public WidgetBase Widget
        {
            get
            {
                return _widget;
            }
            set
            {
                _widget = value;
                OnPropertyChanged("Widget");
            }
        }

        public WidgetDockVM ParentWidgetDockVM
        {
            get
            {
                return _parentWidgetDockVM;
            }
            set
            {
                _parentWidgetDockVM = value;
            }
        }
        private bool _isCanRemove = true;
        public int StageIndex
        {
            get
            {
                return _stageIndex;
            }
            set
            {
                _stageIndex = value;
                OnPropertyChanged("StageIndex");
            }
        }
        /// <summary>
        /// Starts at -1. RemoveWidget_Click does nothing until the index is set to 0 or more.
        /// </summary>
        private int _stageIndex = -1;
        public bool IsCanRemove
        {
            get
            {
                return _isCanRemove;
            }
            set
            {
                _isCanRemove = value;
                OnPropertyChanged("IsCanRemove");
            }
        }
        public bool IsMinimized
        {
            get
            {
                return _isMinimized;
            }
            set
            {
                _isMinimized = value;
                OnPropertyChanged("IsMinimized");
            }
        }

        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                _isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        public bool IsDragInProgress
        {
            get { return _isDragInProgress; }
            set { _isDragInProgress = value; OnPropertyChanged("IsDragInProgress"); }
        }

        public string WidgetNamespace
        {
            get { return _widgetNamespace; }
        }

        public string WidgetIconUri
        {
            get { return _widgetIconUri; }
        }

        public string WidgetDescription
        {
            get { return _widgetDescription; }
        }

        public string WidgetName
        {
            get { return _widgetName; }
        }

        /// <summary>
        /// Same as the five-argument constructor, then sets IsCanRemove, which otherwise stays
        /// true.
        /// </summary>
        public WidgetIconCtrlVM(WidgetDockVM parentWidgetDockVM, string widgetNamespace, string widgetName, string widgetIconUri, string widgetDescription, bool isCanRemove)
            : this(parentWidgetDockVM, widgetNamespace, widgetName, widgetIconUri, widgetDescription)
        {
            IsCanRemove = isCanRemove;
        }
        public WidgetIconCtrlVM(WidgetDockVM parentWidgetDockVM, string widgetNamespace, string widgetName, string widgetIconUri, string widgetDescription)
        {
            _widgetNamespace = widgetNamespace;
            _widgetName = widgetName;
            _widgetIconUri = widgetIconUri;
            _widgetDescription = widgetDescription;
            // Reading each view model property here also creates it, so all five exist with
            // handlers attached once construction finishes.
            BtnRemoveWidget.Clicked += RemoveWidget_Click;
            MnuRemoveWidget.Clicked += RemoveWidget_Click;
            MnuMinimizeWidget.Clicked += MinimizeMenu_Click;
            MnuCloseWidget.Clicked += CloseMenu_Click;
            MnuRestoreWidget.Clicked += RestoreWidget_Click;
            ParentWidgetDockVM = parentWidgetDockVM;

            // WidgetPopup is static, so every icon receives every widget's popup and
            // WidgetBase_WidgetPopup filters by namespace.
            WidgetBase.WidgetPopup += new WidgetBase.WidgetPopupHandler(WidgetBase_WidgetPopup);
        }

        void WidgetBase_WidgetPopup(object sender, WidgetPopupEventArgs args)
        {
            if (args.WidgetNamespace == WidgetNamespace)
            {
                // Records whether no widget was tracked before this popup. The frame's close and
                // minimize handlers are then attached only on the first popup after a launch or a
                // close, not again on every popup.
                bool f = Widget == null;
                // A sender that is not a WidgetBase keeps the current Widget, which may still be
                // null.
                if (sender is WidgetBase)
                    Widget = sender as WidgetBase;
                if (Widget != null)
                {
                    if (Widget.MainSubFrame == null)
                        OBRARENLogger.Log("Widget.MainSubFrame is null!.");
                    else
                    {
                        if (f)
                        {
                            Widget.MainSubFrame.SubFrameClose += OnSubFrameClose;
                            Widget.MainSubFrame.SubFrameMinimize += OnSubFrameMinimize;
                        }
                        // Minimize(true) on a minimized frame brings it back, as
                        // RestoreWidget_Click also does, before the flags are set to not minimized
                        // and running.
                        if (IsMinimized)
                            Widget.MainSubFrame.Minimize(true);
                        IsMinimized = false;
                        IsRunning = true;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches both frame handlers before dropping Widget. The next popup then finds Widget
        /// null and attaches them to the new frame.
        /// </summary>
        void OnSubFrameClose(object obj, EventArgs args)
        {
            Widget.MainSubFrame.SubFrameClose -= OnSubFrameClose;
            Widget.MainSubFrame.SubFrameMinimize -= OnSubFrameMinimize;
            Widget = null;
            IsRunning = false;
        }

        void OnSubFrameMinimize(object obj, EventArgs args)
        {
            // The event args are expected to be SubFrameEventArgs. An EventOption of "Rollback"
            // undoes the minimized state, and any other option marks the widget minimized.
            if ((args as SubFrameEventArgs).EventOption.Equals("Rollback"))
                IsMinimized = false;
            else
                IsMinimized = true;
        }

        /// <summary>
        /// The firmware-update branch takes IsRunning from whether the event reports a popup, then
        /// waits for the manager's close notification to clear it. The settings branch opens the
        /// General tab and leaves IsRunning unchanged.
        /// </summary>
        public void PopupThisWidget()
        {
            if (WidgetNamespace == WidgetIconCtrl.FirmwareUpdateWidgetSymbol)
            {
                var eventArgs = new FirmwareUpgradeEventArgs();
                eventArgs.Destination = WidgetEventDestination.Widget_FirmwareUpdate;
                eventArgs.EventName = WidgetEventName.FirmwareUpdate;
                WidgetEventAgent.CallEvent(this, eventArgs);
                IsRunning = eventArgs.Popuped;
                WidgetManager.FirmWareUpdateCloseEventHandler += WidgetManager_FirmWareUpdateCloseEventHandler;
            }
            else if (WidgetNamespace == WidgetIconCtrl.SettingsWidgetSymbol)
            {
                PopupSettingEventArgs settingEventArgs = new PopupSettingEventArgs(SettingTabList.General);

                WidgetEventAgent.CallEvent(this, settingEventArgs);
            }
            else
            {
                if (WidgetManager != null)
                    WidgetManager.PopupWidget(WidgetNamespace);
            }
        }

        /// <summary>
        /// Unsubscribes itself first, so each close notification clears IsRunning once for the
        /// launch that subscribed.
        /// </summary>
        void WidgetManager_FirmWareUpdateCloseEventHandler()
        {
            WidgetManager.FirmWareUpdateCloseEventHandler -= WidgetManager_FirmWareUpdateCloseEventHandler;
            IsRunning = false;
        }

        private void CloseMenu_Click(object sender, EventArgs e)
        {
            // Close reports whether the frame actually closed. IsMinimized is cleared only then,
            // so a refused close keeps the minimized state.
            if (Widget != null && Widget.MainSubFrame.Close())
                IsMinimized = false;
        }

        private void MinimizeMenu_Click(object sender, EventArgs e)
        {
            if (Widget != null)
                Widget.MainSubFrame.Minimize(false);
        }

        private void RestoreWidget_Click(object sender, EventArgs e)
        {
            if (Widget != null)
            {
                // A minimized frame is restored, and an open frame that IsSkewed reports is
                // brought forward with Select. Otherwise nothing happens.
                if (Widget.MainSubFrame.IsMinimized)
                    Widget.MainSubFrame.Minimize(true);
                else if (Widget.MainSubFrame.IsSkewed)
                    Widget.MainSubFrame.Select();
            }
        }

        private void RemoveWidget_Click(object sender, EventArgs e)
        {
            // Removal needs three things: removal allowed, a stage index assigned, since the
            // default -1 blocks it, and a parent dock whose list can hold this icon.
            if (IsCanRemove && StageIndex >= 0 && _parentWidgetDockVM != null)
            {
                // The icon is hidden first and shown again if the helper reports it could not
                // remove the namespace, so a failed removal leaves it visible.
                this.Visibility = System.Windows.Visibility.Collapsed;
                if (!WidgetIconCtrlVMListHelper.RemoveWidget(_parentWidgetDockVM.WidgetIconVMList, this.WidgetNamespace))
                    this.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void OnClicked()
        {
            // A click is ignored while the tracked frame is still running its hide animation, so
            // the widget is not popped up again mid-close.
            if (Widget != null && Widget.MainSubFrame._isHideAnimationRuning) return;
            PopupThisWidget();
        }
    }
}
