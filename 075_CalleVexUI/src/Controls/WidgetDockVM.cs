using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// What a drop on the widget dock hands to its command: the dragged data and the gap it
    /// was dropped in.
    /// </summary>
    public class ManageWidgetIconVMListArgument
    {
        public IDataObject DropObject { get; set; }

        public int TargetIndex { get; set; }
    }

    /// <summary>
    /// View model of the widget dock: the icons of the widgets docked on the current stage, as
    /// the registry keeps them for that stage, and the commands the dock binds to.
    /// </summary>
    public class WidgetDockVM : ViewModelBase
    {
        /// <summary>
        /// Told true when the window of all widgets opens and false when it closes.
        /// </summary>
        public delegate void DockTriggerCtrlDelegate(bool isOpen);

        /// <summary>
        /// Position a dragged dock icon came from; -1 when none was recorded.
        /// </summary>
        public static int nDragIndex = -1;

        private readonly ObservableCollection<WidgetIconCtrlVM> _widgetIconVMList = new ObservableCollection<WidgetIconCtrlVM>();
        private readonly ObservableCollection<WidgetIconCtrlVM> _specialWidgetIconVMList = new ObservableCollection<WidgetIconCtrlVM>();
        private IWidgetManager _widgetManager;
        private int _stageIndex;
        private bool _isAllWidgetWindowOpen;
        private bool _isWidgetDockAutoHide;
        private bool _isAutoHide;
        private ICommand _insertWidgetCommand;
        private ICommand _removeWidgetCommand;
        private ICommand _dropTargetIndexCommand;

        public WidgetDockVM()
        {
            Update();
        }

        public ObservableCollection<WidgetIconCtrlVM> WidgetIconVMList
        {
            get { return _widgetIconVMList; }
        }

        public ObservableCollection<WidgetIconCtrlVM> SpecialWidgetIconVMList
        {
            get { return _specialWidgetIconVMList; }
        }

        public IWidgetManager WidgetManager
        {
            get { return _widgetManager; }
            set { _widgetManager = value; OnPropertyChanged("WidgetManager"); }
        }

        public int StageIndex
        {
            get { return _stageIndex; }
            set { _stageIndex = value; OnPropertyChanged("StageIndex"); }
        }

        public bool IsAllWidgetWindowOpen
        {
            get { return _isAllWidgetWindowOpen; }
            set { _isAllWidgetWindowOpen = value; OnPropertyChanged("IsAllWidgetWindowOpen"); }
        }

        public bool IsWidgetDockAutoHide
        {
            get { return _isWidgetDockAutoHide; }
            set { _isWidgetDockAutoHide = value; OnPropertyChanged("IsWidgetDockAutoHide"); }
        }

        public bool IsAutoHide
        {
            get { return _isAutoHide; }
            set { _isAutoHide = value; OnPropertyChanged("IsAutoHide"); }
        }

        /// <summary>
        /// Docks the widget icon view model given as parameter.
        /// </summary>
        public ICommand InsertWidgetCommand
        {
            get
            {
                if (_insertWidgetCommand == null)
                    _insertWidgetCommand = new RelayCommand(param => AddWidget(param as WidgetIconCtrlVM));
                return _insertWidgetCommand;
            }
        }

        /// <summary>
        /// Takes the widget of the namespace given as parameter off the dock.
        /// </summary>
        public ICommand RemoveWidgetCommand
        {
            get
            {
                if (_removeWidgetCommand == null)
                    _removeWidgetCommand = new RelayCommand(param => RemoveWidget(param as string));
                return _removeWidgetCommand;
            }
        }

        /// <summary>
        /// Puts the dropped widget icon (a ManageWidgetIconVMListArgument) at the gap it was
        /// dropped in.
        /// </summary>
        public ICommand DropTargetIndexCommand
        {
            get
            {
                if (_dropTargetIndexCommand == null)
                    _dropTargetIndexCommand = new RelayCommand(param => DropWidget(param as ManageWidgetIconVMListArgument));
                return _dropTargetIndexCommand;
            }
        }

        /// <summary>
        /// Reads the docked widgets of the current stage from the registry again.
        /// </summary>
        public void Update()
        {
            _widgetIconVMList.Clear();
            foreach (string widgetNamespace in RegistryManager.GetWidgetNamespacesofStage(StageIndex))
            {
                WidgetIconCtrlVM vm = CreateWidgetIconVM(widgetNamespace);
                if (vm != null)
                    WidgetIconCtrlVMListHelper.AddWidget(_widgetIconVMList, vm);
            }
        }

        public bool IsExistWidget(string widgetNamespace)
        {
            return WidgetIconCtrlVMListHelper.IsExistWidget(_widgetIconVMList, widgetNamespace);
        }

        public void AddWidget(string widgetNamespace)
        {
            AddWidget(CreateWidgetIconVM(widgetNamespace));
        }

        public bool RemoveWidget(string widgetNamespace)
        {
            if (widgetNamespace == null || !WidgetIconCtrlVMListHelper.RemoveWidget(_widgetIconVMList, widgetNamespace))
                return false;
            RegistryManager.RemoveWidgetNamespacesofStage(StageIndex, widgetNamespace);
            return true;
        }

        /// <summary>
        /// Opens the window of all installed widgets for the current stage.
        /// </summary>
        public void LaunchMyWidgetWindow()
        {
            if (IsAllWidgetWindowOpen)
                return;
            AllWidgetListWindow window = new AllWidgetListWindow(isOpen => IsAllWidgetWindowOpen = isOpen);
            window.StageIndex = StageIndex;
            window.WidgetManager = WidgetManager;
            WidgetEventAgent.PopupSubFrame(null, new MessageBoxFrame(window, Res.CMN_MyWidgets), true);
        }

        private void AddWidget(WidgetIconCtrlVM vm)
        {
            if (vm == null)
                return;
            WidgetIconCtrlVMListHelper.AddWidget(_widgetIconVMList, vm);
            if (!RegistryManager.IsExistWidgetNamespacesInStage(StageIndex, vm.WidgetNamespace))
                RegistryManager.AddWidgetNamespacesofStage(StageIndex, vm.WidgetNamespace);
        }

        private void DropWidget(ManageWidgetIconVMListArgument arg)
        {
            if (arg == null || arg.DropObject == null || !arg.DropObject.GetDataPresent("WidgetIconVM"))
                return;
            object data = arg.DropObject.GetData("WidgetIconVM");
            DraggedData dragged = data as DraggedData;
            WidgetIconCtrlVM vm = (dragged != null ? dragged.Data : data) as WidgetIconCtrlVM;
            if (vm == null)
                return;
            WidgetIconCtrlVMListHelper.InsertWidget(_widgetIconVMList, vm, arg.TargetIndex);
            if (!RegistryManager.IsExistWidgetNamespacesInStage(StageIndex, vm.WidgetNamespace))
                RegistryManager.AddWidgetNamespacesofStage(StageIndex, vm.WidgetNamespace);
        }

        private WidgetIconCtrlVM CreateWidgetIconVM(string widgetNamespace)
        {
            WidgetBase widget = WidgetHelper.CreateWidgetInstance(widgetNamespace);
            if (widget == null)
                return null;
            WidgetIconCtrlVM vm = new WidgetIconCtrlVM(this, widgetNamespace, widget.Title, widget.WidgetIconUri, widget.Description, true);
            vm.StageIndex = StageIndex;
            return vm;
        }
    }
}
