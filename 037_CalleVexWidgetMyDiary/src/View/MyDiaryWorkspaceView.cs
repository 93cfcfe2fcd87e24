/*
 * Code-behind for the diary workspace, wired to its MyDiaryWorkspaceViewModel on Loaded. It keeps
 * the thumbnail and detail radio buttons in step with the view model's ItemType and with broadcast
 * widget events, and enables the service combo box once several services exist. A user's change of
 * service returns the view model to the today view. Trimmed search text goes to the content view
 * model, and five routed search commands either clear the box or are swallowed.
 */
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Widget.MyDiary.ViewModel;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MyDiary.View
{
    /// <summary>
    /// Interaction logic for MyDiaryWorkspaceView.xaml
    /// </summary>
    public partial class MyDiaryWorkspaceView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Read from DataContext on Loaded and used again on Unloaded to detach the property-change
        /// handler, so it refers to the DataContext seen at the last load.
        /// </summary>
        private MyDiaryWorkspaceViewModel viewModel;
        /// <summary>
        /// Stays false until the first SelectionChanged arrives. That event is ignored and sets
        /// this to true, and nothing sets it back, even across unload and reload.
        /// </summary>
        bool isFirst = false;
        public MyDiaryWorkspaceView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MyDiaryWorkspaceView_Loaded);
            this.Unloaded += new RoutedEventHandler(MyDiaryWorkspaceView_Unloaded);
        }

        private void MyDiaryWorkspaceView_Unloaded(object sender, RoutedEventArgs e)
        {
            viewModel.PropertyChanged -= vm_PropertyChanged;
            WidgetEventAgent.WidgetEventCalled -= WidgetEventAgent_WidgetEventCalled;
            this.ui_cobServices.SelectionChanged -= this.ComboBox_SelectionChanged;
        }

        void MyDiaryWorkspaceView_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel = DataContext as MyDiaryWorkspaceViewModel;
            viewModel.Services.CollectionChanged += new NotifyCollectionChangedEventHandler(Services_CollectionChanged);
            viewModel.PropertyChanged += vm_PropertyChanged;
            // WidgetEventCalled is static, so the agent keeps a reference to this view until
            // Unloaded removes the handler.
            WidgetEventAgent.WidgetEventCalled += WidgetEventAgent_WidgetEventCalled;
            this.ui_cobServices.SelectionChanged += ComboBox_SelectionChanged;
        }

        void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MyDiaryWorkspaceViewModel viewModel = this.DataContext as MyDiaryWorkspaceViewModel;
            // Only ItemType changes matter here. Both radio buttons are set explicitly, so the
            // pair always shows the new value.
            if (e.PropertyName.Equals("ItemType"))
            {
                
                if (viewModel.ItemType == MyDiaryListItemStyle.ThumnailItem)
                {
                    this.ui_rdbViewThumbnail.IsChecked = true;
                    this.ui_rdbViewDetail.IsChecked = false;
                }
                else
                {
                    this.ui_rdbViewThumbnail.IsChecked = false;
                    this.ui_rdbViewDetail.IsChecked = true;
                }
            }
        }

        void Services_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions are handled, so removing or resetting services leaves IsEnabled as
            // it was. For example, the first add gives Count 1 and leaves the box disabled, and
            // the second add gives 2 and enables it.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (viewModel.Services.Count > 1)
                {
                    this.ui_cobServices.IsEnabled = true;
                }
                else
                {
                    this.ui_cobServices.IsEnabled = false;
                }
            }
        }

        void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
        {
            // Events for other destinations or other names are ignored. For a view change, the
            // args are expected to be a MydiaryEvent that carries the chosen item style.
            if (args.Destination == WidgetEventDestination.MyDiaryManager     )
            {
                if (args.EventName == WidgetEventName.IsChangedView)
                {
                    MydiaryEvent Meve = args as MydiaryEvent;
                    // Unlike vm_PropertyChanged, this sets only the chosen button to true and
                    // leaves the other one untouched.
                    if (Meve.PeventName == MyDiaryListItemStyle.ThumnailItem)
                    {
                        this.ui_rdbViewThumbnail.IsChecked = true;
                    }
                    else
                    {
                        this.ui_rdbViewDetail.IsChecked = true;
                    }
                }
            }
        }

        private void ui_btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Setting Text raises TextChanged, which hides this button and clears the content view
            // model's search string.
            this.ui_tbxSearch.Text = "";
        }

        private void ui_tbxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            string searchStr = (e.Source as TextBox).Text;
            // Trimming makes whitespace-only input count as empty: "  " collapses the clear button
            // and sends "" as the search string.
            searchStr = searchStr.Trim();

            if (searchStr.Length > 0)
            {
                this.ui_btnClear.Visibility = Visibility.Visible;
            }
            else
            {
                this.ui_btnClear.Visibility = Visibility.Collapsed;
            }

            // The search target comes from the content presenter's DataContext, not from this
            // control's, and nothing is sent if that or its ContentViewModel is null.
            MyDiaryWorkspaceViewModel viewModel = this.ui_ctcContentVM.DataContext as MyDiaryWorkspaceViewModel;
            if (viewModel != null && viewModel.ContentViewModel != null)
            {
                viewModel.ContentViewModel.SearchStr = searchStr;
            }
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            object viewModel = this.ui_ctcContentVM.DataContext;
            // Commands are compared by reference to the single instances that SearchCommands
            // creates. Undo and Delete both empty the box, which in turn resets the search through
            // TextChanged.
            if (e.Command == SearchCommands.Undo)
            {
                this.ui_tbxSearch.Text = "";
            }
            else if (e.Command == SearchCommands.Cut)
            {
                // Cut, Copy and Paste are marked handled, which stops their routing here without
                // changing the text.
                e.Handled = true;
            }
            else if (e.Command == SearchCommands.Copy)
            {
                e.Handled = true;
            }
            else if (e.Command == SearchCommands.Paste)
            {
                e.Handled = true;
            }
            else if (e.Command == SearchCommands.Delete)
            {
                this.ui_tbxSearch.Text = "";
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Each of the five commands is enabled only while the box holds text. The length is
            // not trimmed, so a single space is enough to enable them.
            if (e.Command == SearchCommands.Undo)
            {
                if (this.ui_tbxSearch.Text.Length > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if (e.Command == SearchCommands.Cut)
            {
                if (this.ui_tbxSearch.Text.Length > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if (e.Command == SearchCommands.Copy)
            {
                if (this.ui_tbxSearch.Text.Length > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if (e.Command == SearchCommands.Paste)
            {
                if (this.ui_tbxSearch.Text.Length > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if (e.Command == SearchCommands.Delete)
            {
                if (this.ui_tbxSearch.Text.Length > 0)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }


        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isFirst)
            {
                isFirst = true;
                return;
            }
            MyDiaryWorkspaceViewModel vm = this.DataContext as MyDiaryWorkspaceViewModel;
            // A selection that leaves no current service does nothing.
            if (vm.CurrentService == null)
            {
                return;
            }
            // Switching service resets the view model to the today view, and only the today folder
            // button is checked to match.
            vm.ChangeViewType(DiaryType.Today);
            this.ui_rdbFolderTotay.IsChecked = true;
            this.ui_rdbFolderDiary.IsChecked = false;
            this.ui_rdbFolderAnylog.IsChecked = false;
        }
    }

    /// <summary>
    /// Holds one RoutedUICommand per search action. Each is created once in the static constructor
    /// and returned by read-only properties, so handlers can compare them by reference.
    /// </summary>
    public class SearchCommands
    {
        private static RoutedUICommand _undo;
        private static RoutedUICommand _cut;
        private static RoutedUICommand _copy;
        private static RoutedUICommand _paste;
        private static RoutedUICommand _delete;
        /// <summary>
        /// Each command gets a localized display text, a name and one Ctrl key gesture. Delete is
        /// bound to Ctrl+A, not to the Delete key.
        /// </summary>
        static SearchCommands()
        {
            InputGestureCollection undoInput = new InputGestureCollection();
            undoInput.Add(new KeyGesture(Key.Z, ModifierKeys.Control, "Undo"));
            _undo = new RoutedUICommand(Res.IEW_TOOLTIP_UNDO, "Undo", typeof(SearchCommands), undoInput);


            InputGestureCollection CutInput = new InputGestureCollection();
            CutInput.Add(new KeyGesture(Key.X, ModifierKeys.Control, "Cut"));
            _cut = new RoutedUICommand(Res.CMN_Menu_Cut, "Cut", typeof(SearchCommands), CutInput);


            InputGestureCollection CopyInput = new InputGestureCollection();
            CopyInput.Add(new KeyGesture(Key.C, ModifierKeys.Control, "Copy"));
            _copy = new RoutedUICommand(Res.CMN_Copy, "Copy", typeof(SearchCommands), CopyInput);


            InputGestureCollection PasteInput = new InputGestureCollection();
            PasteInput.Add(new KeyGesture(Key.V, ModifierKeys.Control, "Paste"));
            _paste = new RoutedUICommand(Res.CMN_Menu_Paste, "Paste", typeof(SearchCommands), PasteInput);

            InputGestureCollection DeleteInput = new InputGestureCollection();
            DeleteInput.Add(new KeyGesture(Key.A, ModifierKeys.Control, "Delete"));
            _delete = new RoutedUICommand(Res.CMN_Delete, "Delete", typeof(SearchCommands), DeleteInput);
        }
        public static RoutedUICommand Undo
        {
            get { return _undo;  }
        }

        public static RoutedUICommand Cut
        {
            get { return _cut; }
        }
        public static RoutedUICommand Copy
        {
            get { return _copy; }
        }
        public static RoutedUICommand Paste
        {
            get { return _paste; }
        }
        public static RoutedUICommand Delete
        {
            get { return _delete; }
        }
    }
}
