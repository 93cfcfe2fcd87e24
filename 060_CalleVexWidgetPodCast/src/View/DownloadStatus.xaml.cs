/*
 * Code-behind for a list of downloads that works with the enclosing MainView. On load it finds
 * that ancestor, subscribes to its bottom-button and select-all events, and reports whether the
 * list has items. Every later change to the list's items repeats that report, and unload detaches
 * all of it. Right-clicks on empty space clear the selection, and context-menu items are enabled
 * according to the clicked row's download status. The selected items go to MainView whenever its
 * bottom-button event asks for them.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Specialized;

using CalleVex.Widget.PodCast.Controls;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;

namespace CalleVex.Widget.PodCast.View
{
    public partial class DownloadStatus : UserControl, ICommandView
    {
        /// <summary>
        /// PodCastCommand is a dependency property so the constructor can bind it to the
        /// DataContext's PodCastCommand; the CLR wrapper has only a getter, so the value comes from
        /// that binding.
        /// </summary>
        public static readonly DependencyProperty PodCastCommandProperty =
            DependencyProperty.Register("PodCastCommand", typeof(ICommand), typeof(DownloadStatus));
        
        /// <summary>
        /// Set only between Loaded and Unloaded; null when no MainView ancestor was found.
        /// </summary>
        private MainView _mainView;

        public DownloadStatus()
        {
            InitializeComponent();
            // This overload binds to a path on this control's DataContext, so the command follows
            // whatever data object is assigned.
            SetBinding(PodCastCommandProperty, "PodCastCommand");
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.Unloaded += new RoutedEventHandler(OnUnLoaded);
            // The mouse and context-menu handlers are attached here as well as in OnLoaded; the
            // collection handler is attached only in OnLoaded.
            ui_lsvDowloading.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ui_lsvDowloading_PreviewMouseLeftButtonDown);
            ui_lsvDowloading.MouseRightButtonDown += new MouseButtonEventHandler(ui_lsvDowloading_MouseRightButtonDown);
            ui_lsvDowloading.ContextMenuOpening += new ContextMenuEventHandler(ui_lsvDowloading_ContextMenuOpening);
        }
        
        public ICommand PodCastCommand
        {
            get { return (ICommand)GetValue(PodCastCommandProperty); }
        }

        /// <summary>
        /// Detaches everything OnLoaded attaches and drops the MainView reference, so the detached
        /// control stops receiving MainView's events.
        /// </summary>
        void OnUnLoaded(object sender, RoutedEventArgs e)
        {
            ui_lsvDowloading.PreviewMouseLeftButtonDown-=new MouseButtonEventHandler(ui_lsvDowloading_PreviewMouseLeftButtonDown);
            ui_lsvDowloading.MouseRightButtonDown-=new MouseButtonEventHandler(ui_lsvDowloading_MouseRightButtonDown);
            ui_lsvDowloading.ContextMenuOpening-=new ContextMenuEventHandler(ui_lsvDowloading_ContextMenuOpening);
            (ui_lsvDowloading.Items as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(ui_lsvDowloading_CollectionChanged);
            if (_mainView != null)
            {
                _mainView.BottomButtonClickEvent -= new MainView.BottomButtonClick(OnDownLoadClickEvent);
                _mainView.SelectAllEvent -= new MainView.SelectAll(OnDownloadingViewSelectAllEvent);
                _mainView = null;
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Load and Unload run on every attach and detach, so Load restores what Unload removed.
            ui_lsvDowloading.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(ui_lsvDowloading_PreviewMouseLeftButtonDown);
            // Each += is preceded by -= so the constructor's subscription and this one do not add
            // up to two calls per event; removing a delegate that is not attached does nothing.
            ui_lsvDowloading.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ui_lsvDowloading_PreviewMouseLeftButtonDown);
            ui_lsvDowloading.MouseRightButtonDown -= new MouseButtonEventHandler(ui_lsvDowloading_MouseRightButtonDown);
            ui_lsvDowloading.MouseRightButtonDown += new MouseButtonEventHandler(ui_lsvDowloading_MouseRightButtonDown);
            ui_lsvDowloading.ContextMenuOpening -= new ContextMenuEventHandler(ui_lsvDowloading_ContextMenuOpening);
            ui_lsvDowloading.ContextMenuOpening += new ContextMenuEventHandler(ui_lsvDowloading_ContextMenuOpening);
            (ui_lsvDowloading.Items as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(ui_lsvDowloading_CollectionChanged);
            (ui_lsvDowloading.Items as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(ui_lsvDowloading_CollectionChanged);
            // Looked up again on each load, because Unloaded cleared the reference.
            _mainView = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(this, typeof(MainView)) as MainView;
            if (_mainView != null)
            {
                _mainView.BottomButtonClickEvent += new MainView.BottomButtonClick(OnDownLoadClickEvent);
                _mainView.SelectAllEvent += new MainView.SelectAll(OnDownloadingViewSelectAllEvent);
                // Reports the current item state now, since CollectionChanged fires only on later
                // changes.
                _mainView.CurrentItemCheck(ui_lsvDowloading.HasItems);
            }
        }
        /// <summary>
        /// Forwards a context command to MainView with a target. For a btnImgHandler source, the
        /// target is the data item of the element under the mouse; otherwise it is the list itself.
        /// </summary>
        void ContextCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.OriginalSource is btnImgHandler)
            {
                _mainView.ContextCommand_Executed(this, (Mouse.DirectlyOver as FrameworkElement).DataContext, e);
            }
            else
            {
                _mainView.ContextCommand_Executed(this, ui_lsvDowloading, e);
            }
        }

        /// <summary>
        /// Selecting all also focuses the list; false clears the selection without moving focus.
        /// </summary>
        void OnDownloadingViewSelectAllEvent(bool isSelect)
        {
            if (isSelect)
            {
                ui_lsvDowloading.SelectAll();
                ui_lsvDowloading.Focus();
            }
            else
                ui_lsvDowloading.UnselectAll();
        }
        private void ui_lsvDowloading_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A ScrollViewer as the original source means the click landed on empty list space
            // rather than on an item.
            if (e.OriginalSource is ScrollViewer)
            {
                ui_lsvDowloading.UnselectAll();
            }
        }
        void ui_lsvDowloading_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // For empty space, every menu item is disabled; non-MenuItem entries such as
            // separators are left as they are.
            if (e.OriginalSource is ScrollViewer)
            {
                foreach (Control control in ui_lsvDowloading.ContextMenu.Items)
                {
                    if (control is MenuItem)
                    {
                        control.IsEnabled = false;
                    }
                }
            }
            else if ((e.OriginalSource as FrameworkElement).DataContext.ToString().Contains("PodCastDownloadInfo"))
            {
                // The row test matches the DataContext's ToString text, which for a type that does
                // not override it is its full type name.
                PodCastDownloadInfo item = (e.OriginalSource as FrameworkElement).DataContext as PodCastDownloadInfo;
                // Downloading rows enable only CancelDownload; paused rows enable only
                // DeletePostItem; cancelled or failed rows enable everything except
                // CancelDownload; any other status disables all. Menu items are matched by their
                // RoutedUICommand's Name.
                if (item.DownloadStatus == PodCastDownloadStatus.Downloading)
                {
                    foreach (Control control in ui_lsvDowloading.ContextMenu.Items)
                    {
                        if (control is MenuItem)
                        {
                            RoutedUICommand command = (control as MenuItem).Command as RoutedUICommand;
                            if (command.Name == ContextCommands.CancelDownload.Name)
                            {
                                control.IsEnabled = true;
                            }
                            else
                            {
                                control.IsEnabled = false;
                            }
                        }
                    }
                }
                else if (item.DownloadStatus == PodCastDownloadStatus.Pause)
                {
                    foreach (Control control in ui_lsvDowloading.ContextMenu.Items)
                    {
                        if (control is MenuItem)
                        {
                            RoutedUICommand command = (control as MenuItem).Command as RoutedUICommand;
                            if (command.Name == ContextCommands.DeletePostItem.Name)
                            {
                                control.IsEnabled = true;
                            }
                            else
                            {
                                control.IsEnabled = false;
                            }
                        }
                    }

                }
                else if (item.DownloadStatus == PodCastDownloadStatus.Cancel || item.DownloadStatus ==PodCastDownloadStatus.Error)
                {
                    foreach (Control control in ui_lsvDowloading.ContextMenu.Items)
                    {
                        if (control is MenuItem)
                        {
                            RoutedUICommand command = (control as MenuItem).Command as RoutedUICommand;
                            if (command.Name == ContextCommands.CancelDownload.Name)
                            {
                                control.IsEnabled = false;
                            }
                            else
                            {
                                control.IsEnabled = true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Control control in ui_lsvDowloading.ContextMenu.Items)
                    {
                        if (control is MenuItem)
                        {
                            control.IsEnabled = false;
                        }
                    }
                }
            }
            else
            {
                (sender as ListView).ContextMenu.IsOpen = false;
                // Anything else closes the menu and marks the event handled so the menu is not
                // shown.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Returns the list's own SelectedItems collection, not a copy, so MainView sees the
        /// selection as it stands when it reads it.
        /// </summary>
        private IList OnDownLoadClickEvent()
        {
            return ui_lsvDowloading.SelectedItems;
        }
        void ui_lsvDowloading_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Focus is taken in the tunnelling preview phase, before the list's own click handling
            // runs.
            ui_lsvDowloading.Focus();
        }
        private void ui_lsvDowloading_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps MainView told whether any downloads remain after each add, remove or reset.
            _mainView.CurrentItemCheck(ui_lsvDowloading.HasItems);
        }
    }
}
