/*
 * Code-behind for the downloads list that links XAML elements to commands and keeps list layout
 * across runs. Two attached properties route menu item clicks and Delete key presses to ICommands.
 * A Sortupdate property, bound two-way to the data context on first load, makes the view reapply
 * the last remembered sort whenever it turns true and then resets it to false. Column widths are
 * restored from Settings.Default.MyDownloadHeaderSize on load and written back when the
 * application exits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Controls;
namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// MyDownloadsView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyDownloadsView : UserControl
    {
        /// <summary>
        /// Attached command run when the menu item it is set on is clicked; setting it hooks the
        /// Click handler through OnMenuItemClicked.
        /// </summary>
        public static DependencyProperty MenuItemClickProperty = DependencyProperty.RegisterAttached("MenuItemClick", typeof(ICommand), typeof(MyDownloadsView), new UIPropertyMetadata(OnMenuItemClicked));
        public static void SetMenuItemClick(DependencyObject target, ICommand value)
        {
            target.SetValue(MenuItemClickProperty, value);
        }
        public static ICommand GetMenuItemClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(MenuItemClickProperty);
        }

        /// <summary>
        /// Attached command run when Delete is pressed on the element it is set on; setting it
        /// hooks KeyDown through OnDeleteKeyClicked.
        /// </summary>
        public static DependencyProperty DeleteKeyClickProperty = DependencyProperty.RegisterAttached("DeleteKeyClick", typeof(ICommand), typeof(MyDownloadsView), new UIPropertyMetadata(OnDeleteKeyClicked));
        public static void SetDeleteKeyClick(DependencyObject target, ICommand value)
        {
            target.SetValue(DeleteKeyClickProperty, value);
        }
        public static ICommand GetDeleteKeyClick(DependencyObject target)
        {
            return (ICommand)target.GetValue(DeleteKeyClickProperty);
        }

        /// <summary>
        /// Last non-empty sort reported by the list; SortupdateBack reapplies it and falls back to
        /// DownloadDate descending while it has no name.
        /// </summary>
        private SortableListView.SortMember ListSortType;
        /// <summary>
        /// Does nothing unless Sortupdate is true. After sorting it sets Sortupdate back to false,
        /// which the two-way binding pushes to the source, so the next true is a real change and
        /// sorts again. If the list box is null the flag stays true, and setting true again raises
        /// no change.
        /// </summary>
        public void SortupdateBack()
        {
            if (Sortupdate == false) return;

            if (string.IsNullOrEmpty(this.ListSortType.SortName))
            {
                this.ListSortType.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                this.ListSortType.SortName = "DownloadDate";
            }
            if (this.ui_myDownLoadListBox != null)
            {
                this.ui_myDownLoadListBox.Sort(ListSortType, this.ui_myDownLoadListBox);
                Sortupdate = false;
            }
        }

        /// <summary>
        /// Trigger flag bound to the data context's Sortupdate; each change to true runs
        /// SortupdateCall.
        /// </summary>
        public bool Sortupdate
        {
            get { return (bool)GetValue(SortupdateProperty); }
            set { SetValue(SortupdateProperty, value); }
        }
        public static readonly DependencyProperty SortupdateProperty =
            DependencyProperty.Register("Sortupdate", typeof(bool), typeof(MyDownloadsView), new PropertyMetadata(false,SortupdateCall));

        public MyDownloadsView()
        {
            InitializeComponent();
            // Setup waits for Loaded because the settings, the Exit hook and the binding need the
            // rendered columns and a data context.
            this.Loaded += new RoutedEventHandler(MyDownloadsView_Loaded);
            this.Unloaded += new RoutedEventHandler(MyDownloadsView_Unloaded);
        }
        /// <summary>
        /// Subscribes only on a null to non-null change and unsubscribes on non-null to null, so
        /// swapping one command for another keeps a single subscription; the handler reads the
        /// current command at click time.
        /// </summary>
        private static void OnMenuItemClicked(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var menuItem = target as MenuItem;
            
            if (menuItem == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            if (e.NewValue != null && e.OldValue == null)
            {
                menuItem.Click += MenuItemClicked;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                menuItem.Click -= MenuItemClicked;
            }
        }

        /// <summary>
        /// Same subscribe and unsubscribe rule as the menu item behavior, applied to KeyDown on any
        /// FrameworkElement.
        /// </summary>
        private static void OnDeleteKeyClicked(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var element = target as FrameworkElement;

            if (element == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Menu item only.");
            }

            if (e.NewValue != null && e.OldValue == null)
            {
                element.KeyDown += Element_KeyDown;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.KeyDown -= Element_KeyDown;
            }
        }

        private static void SortupdateCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MyDownloadsView view = o as MyDownloadsView;
            if (view != null)
                view.SortupdateBack();
        }

        /// <summary>
        /// The command receives the data holder that AStoreDataHolder builds from the menu item's
        /// CommandParameter, not the parameter itself; if the parameter is not a DependencyObject,
        /// nothing runs.
        /// </summary>
        private static void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            var element = sender as UIElement;

            if (element != null)
            {
                var cmd = element.GetValue(MenuItemClickProperty) as ICommand;

                if (cmd != null)
                {
                    var parameter = element.GetValue(MenuItem.CommandParameterProperty) as DependencyObject;

                    if (parameter != null)
                    {
                        var dataHolder = AStoreDataHolder.GetDataHolder(parameter);
                        cmd.Execute(dataHolder);
                    }
                }
            }
        }

        /// <summary>
        /// Only the Delete key acts, and the command is given the element that raised the event.
        /// </summary>
        private static void Element_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                    var element = sender as UIElement;
                    if (element != null)
                    {
                        var cmd = element.GetValue(DeleteKeyClickProperty) as ICommand;
                        if (cmd != null)
                        {
                            cmd.Execute(sender);
                        }
                    }
            }
        }

        void MyDownloadsView_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler first means initialization, the Exit hook and the binding are
            // set up only on the first load, even if the view is loaded again.
            this.Loaded -= new RoutedEventHandler(MyDownloadsView_Loaded);
            InitMyDownload();
            Application.Current.Exit += new ExitEventHandler(Current_Exit);

            // A binding with no source resolves Sortupdate against the DataContext, so the view
            // model drives resorting.
            Binding bi = new Binding("Sortupdate");
            bi.Mode = BindingMode.TwoWay;
            this.SetBinding(SortupdateProperty, bi);
        }

        void MyDownloadsView_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);
        }

        /// <summary>
        /// Grid view whose columns are sized from settings; InitMyDownload sets it and SaveSetting
        /// reads it.
        /// </summary>
        private GridView _view;

       
        

        /// <summary>
        /// Widths are saved on application exit rather than on unload, so they are written once per
        /// run.
        /// </summary>
        void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        /// <summary>
        /// Closes the border's context menu on any visibility change so it cannot stay open once
        /// its owner is hidden.
        /// </summary>
        private void Bd_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Border bd = sender as Border;
            if (bd != null)
            {
                bd.ContextMenu.IsOpen = false;
            }
        }

        private void InitMyDownload()
        {
            _view = ui_lsvGridView;

            // Stored widths are discarded when missing or when their count differs from the column
            // count; with 5 columns and 4 stored widths, the list is reset and refilled from the
            // XAML widths.
            if (Settings.Default.MyDownloadHeaderSize == null || Settings.Default.MyDownloadHeaderSize.Count != _view.Columns.Count)
            {
                Settings.Default.MyDownloadHeaderSize = new System.Collections.ArrayList();
            }

            if (Settings.Default.MyDownloadHeaderSize.Count == 0)
            {
                foreach (var item in _view.Columns)
                {
                    if ((item as GridViewColumn).Header != null)
                    {
                        Settings.Default.MyDownloadHeaderSize.Add((item as GridViewColumn).Width);
                    }
                }
            }
            else
            {
                // Stored widths are applied by column position, so entry 0 sizes the first column.
                foreach (GridViewColumn item in _view.Columns)
                {
                    var idx = _view.Columns.IndexOf(item);
                    item.Width = (double)Settings.Default.MyDownloadHeaderSize[idx];
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored list from the current width of every column, then saves it.
        /// </summary>
        private void SaveSetting()
        {
            if (Settings.Default.MyDownloadHeaderSize != null)
            {
                Settings.Default.MyDownloadHeaderSize.Clear();

                foreach (var item in _view.Columns)
                {
                    var gvc = item as GridViewColumn;

                    if (gvc != null)
                    {
                        Settings.Default.MyDownloadHeaderSize.Add(gvc.Width);
                    }
                }

                // Save failures are swallowed so exit goes on; the widths are simply not kept for
                // the next run.
                try
                {
                    Settings.Default.Save();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Updates with an empty sort name are ignored, so ListSortType keeps the last real sort
        /// for SortupdateBack to reapply.
        /// </summary>
        private void SortChangedEvent(object sender, SortableListView.SortMember e)
        {
            if (e.SortName.Length > 0) 
            {
                this.ListSortType = e;
            }
        }
        
    }

}
