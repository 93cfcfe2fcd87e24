using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceMusic.Properties;

namespace Kies.Plugin.DeviceMusic
{
    /// <summary>
    /// The music list of the device. Once loaded it hands its list view to the view model, which
    /// fills it and follows its selection.
    /// </summary>
    public partial class DeviceMusicView : UserControl
    {
        public DeviceMusicView()
        {
            InitializeComponent();
            Loaded += DeviceMusicView_Loaded;
        }

        private void DeviceMusicView_Loaded(object sender, RoutedEventArgs e)
        {
            DeviceMusicVM vm = DataContext as DeviceMusicVM;
            if (vm != null && vm.LoadGridViewCommand.CanExecute(ui_listview))
            {
                vm.LoadGridViewCommand.Execute(ui_listview);
            }
        }

        /// <summary>
        /// The resource name of a column's header text, so a saved layout does not depend on the
        /// language; the text itself when it is no known header.
        /// </summary>
        public string GetResourceName(string header)
        {
            if (header == Res.MNU_Title) return "Res.MNU_Title";
            if (header == Res.MNU_Artist) return "Res.MNU_Artist";
            if (header == Res.MNU_Album) return "Res.MNU_Album";
            if (header == Res.MNU_Genre) return "Res.MNU_Genre";
            if (header == Res.MNU_Time) return "Res.MNU_Time";
            if (header == Res.MNU_FileName) return "Res.MNU_FileName";
            if (header == Res.MNU_FileSize) return "Res.MNU_FileSize";
            if (header == Res.MNU_Location) return "Res.MNU_Location";
            return header;
        }

        /// <summary>
        /// Saves the list's sort as two entries: the direction, then the column name.
        /// </summary>
        public void SaveDeviceMusicSortMember()
        {
            if (Settings.Default.DeviceMusicSortedItemListTemp == null)
            {
                Settings.Default.DeviceMusicSortedItemListTemp = new ArrayList();
            }
            else
            {
                Settings.Default.DeviceMusicSortedItemListTemp.Clear();
            }
            if (ui_listview.Items.SortDescriptions.Count > 0)
            {
                SortDescription sort = ui_listview.Items.SortDescriptions[0];
                Settings.Default.DeviceMusicSortedItemListTemp.Add(sort.Direction.ToString());
                Settings.Default.DeviceMusicSortedItemListTemp.Add(sort.PropertyName);
            }
            Settings.Default.Save();
        }
    }
}
