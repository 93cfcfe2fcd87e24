/*
 * Lists each stage-0 widget that can be created, with a flag for whether its balloon help is
 * shown, and moves those flags to and from the registry. The constructor adds one ListWidgetData
 * per widget to data. The first change to that collection binds it to the ListView.
 * ReadFromRegistry and WriteToRegistry then load and save the flags, keyed by widget namespace.
 * Row and header CheckBox clicks set IsModified, which enables the Apply button of the enclosing
 * SettingMainWindow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.Common.Util;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Common;

namespace CalleVex.Widget.Setting
{
    /// <summary>
    /// SettingHelp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingHelp : Page
    {

        #region properties

        /// <summary>
        /// Filled lazily by the getter and overwritten by every constructor run, so Instance
        /// returns the last page built.
        /// </summary>
        private static SettingHelp _instance = null;

        public bool _isModified = false;
        
        public bool IsModified
        {
            get { return _isModified; }
            set
            {   
                // Only true reaches the window: setting false clears the flag but leaves Apply
                // enabled. The window is found by walking up from this page, so nothing is enabled
                // before the page sits inside a SettingMainWindow.
                if(value)
                {
                    SettingMainWindow win = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (win != null)
                        win.ui_btnApply.IsEnabled = true;
                }
                _isModified = value;
            }
        }

        public static SettingHelp Instance
        {
            get 
            {
                if(_instance == null) 
                    _instance = new SettingHelp();

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        
        /// <summary>
        /// One entry per listed widget, in the order the registry returned the namespaces; the
        /// header handlers index it in step with the ListView rows.
        /// </summary>
        public ObservableCollection<ListWidgetData> data = new ObservableCollection<ListWidgetData>();

        #endregion

        #region system handlers
        public SettingHelp()
        {
            InitializeComponent();

            // Hooked before the loop so the first Add binds the ListView; if no widget is created,
            // ItemsSource is never set and the list stays empty.
            data.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(data_CollectionChanged);

            //UI 초기화
            string[] WidgetNames = RegistryManager.GetWidgetNamespacesofStage(0);

            ui_lsvWidgets.Items.Clear();

            // Empty names, and names for which no widget instance comes back, are skipped; each
            // kept row starts with balloon help off until ReadFromRegistry runs.
            foreach (string one in WidgetNames)
            {               
                CalleVex.UI.Controls.WidgetBase widget = null;

                if (!String.IsNullOrEmpty(one))
                    widget = WidgetHelper.CreateWidgetInstance(one);

                if (widget != null)
                {
                    data.Add(new ListWidgetData(false, widget.Title, one));
                }
            }

            _instance = this;
        }

        void data_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ui_lsvWidgets.ItemsSource = data;
        }

        #endregion

        #region public functions
        #endregion

        /// <summary>
        /// Only rows present in data are written, one flag per widget namespace.
        /// </summary>
        public void WriteToRegistry()
        {
            foreach (ListWidgetData helpShow in data)
            {
                RegistryManager.SetWidgetShowBalloonHelp(helpShow.WidgetNameSpace, helpShow.IsBalloonUse);
            }
        }

        /// <summary>
        /// Replaces every row's flag with the stored value; rows are built with false, so this must
        /// run before the list shows saved settings.
        /// </summary>
        public void ReadFromRegistry()
        {
            foreach (ListWidgetData helpShow in data)
            {
                helpShow.IsBalloonUse = RegistryManager.IsWidgetShowBalloonHelp(helpShow.WidgetNameSpace);
            }
        }

        /// <summary>
        /// 사용자 도움말 사용여부 적용
        /// </summary>
        private void ui_chbUseHelpCheck_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
                (sender as CheckBox).IsChecked = true;

            IsModified = true;

            // Items mirrors data through ItemsSource, so index i is the same widget in both.
            // ContainerFromIndex gives null for a row with no generated container; FindByName then
            // returns null and only the data flag changes.
            for (int i = 0; i < ui_lsvWidgets.Items.Count; ++i)
            {
                data[i].IsBalloonUse = true;
                // Get the DataTemplate-generated CheckBox.
                FrameworkElement targetElement = FindByName("ui_chbUseHelpCheck", ui_lsvWidgets.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem);
                if (targetElement is CheckBox)
                    (targetElement as CheckBox).IsChecked = true;
            }
        }
        private void ui_chbColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
                (sender as CheckBox).IsChecked = false;
            IsModified = true;

            for (int i = 0; i < ui_lsvWidgets.Items.Count; ++i)
            {
                data[i].IsBalloonUse = false;
                FrameworkElement targetElement = FindByName("ui_chbUseHelpCheck", ui_lsvWidgets.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem);
                if (targetElement is CheckBox)
                    (targetElement as CheckBox).IsChecked = false;
            }
        }

        /// <summary>
        /// Depth-first search below root, root included, returning the first FrameworkElement with
        /// a matching Name, or null. A null root returns null at once. Children are pushed in
        /// order, so the last child's branch is searched first, and nothing under a
        /// non-FrameworkElement visual is reached.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            System.Collections.Generic.Stack<FrameworkElement> tree = new System.Collections.Generic.Stack<FrameworkElement>();
            if (root != null)
                tree.Push(root);

            while (tree.Count > 0)
            {
                FrameworkElement current = tree.Pop();
                if (current.Name == name)
                    return current;

                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; ++i)
                {
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(current, i);
                    if (child is FrameworkElement)
                        tree.Push((FrameworkElement)child);
                }
            }

            return null;
        }

    }

    /// <summary>
    /// Row model for the help list: display title, registry key namespace and balloon-help flag. It
    /// raises no property-change notifications, so the header handlers set each row's CheckBox as
    /// well as the flag.
    /// </summary>
    public class ListWidgetData
    {
        private bool _isBalloonUse = false;
        public bool IsBalloonUse
        {
            set
            {
                _isBalloonUse = value;
            }
            get
            {
                return _isBalloonUse;
            }
        }

        private string _widgetName;
        public string WidgetName
        {
            set
            {
                _widgetName = value;
            }
            get
            {
                return _widgetName;
            }
        }

        private string _widgetNameSpace;
        public string WidgetNameSpace
        {
            set
            {
                _widgetNameSpace = value;
            }
            get
            {
                return _widgetNameSpace;
            }
        }

        public ListWidgetData(bool bIsUse, string strName, string strNameSpace)
        {
            _isBalloonUse = bIsUse;
            _widgetName = strName;
            _widgetNameSpace = strNameSpace;
        }
    }
}
