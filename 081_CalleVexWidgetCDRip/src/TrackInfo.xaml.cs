/*
 * A track-information dialog bound to an AlbumInfoViewModel, together with two value converters
 * that show or hide elements by the track count. OK copies the edited title and artist back to
 * Item only when exactly one track is shown. In every case it then closes the enclosing SubFrame.
 */
using System;
using CalleVex.Common.Util;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.CDRip {

    public partial class TrackInfo : UserControl {

        /// <summary>
        /// Also the DataContext, so bound edits land in vm.Item before OK copies them.
        /// </summary>
        private AlbumInfoViewModel vm;

        public SubFrame SubFrameInstance { get; set; }

        public RippingItem Item { get; set; }

        public TrackInfo(AlbumInfoViewModel vm) {
            this.InitializeComponent();
            this.vm = vm;
            this.DataContext = vm;
        }

        private void CloseWindow() {
            SubFrame subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subframe.Close();
        }

        /// <summary>
        /// Item must be set before OK when vm.Count is 1, or the assignments throw. With any other
        /// count nothing is written back.
        /// </summary>
        private void ui_btnOk_Click(object sender, RoutedEventArgs e) {
            if (vm.Count == 1) {
                this.Item.Title = vm.Item.Title;
                this.Item.Artist = vm.Item.Artist;
            } 
            CloseWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e) {
            CloseWindow();
        }
    }

    /// <summary>
    /// Visible when value parses to 1 and param is "One", or above 1 and param is "More". Example:
    /// a count of 3 with "More" gives Visible, and with "One" gives Collapsed. A null or
    /// non-numeric value throws inside the try and gives Collapsed.
    /// </summary>
    public class PropertyVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture) {

            Visibility visibility = Visibility.Collapsed;

            try {
                if (Int32.Parse(value.ToString()) == 1 && param.ToString().Equals("One")) {
                    visibility = Visibility.Visible;
                } else if (Int32.Parse(value.ToString()) > 1 && param.ToString().Equals("More")) {
                    visibility = Visibility.Visible;
                } else {
                    visibility = Visibility.Collapsed;
                }
                return visibility;
            }
            catch {
                return Visibility.Collapsed;
            }
        }
        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture) {
            return "";
        }
    }

    /// <summary>
    /// Ignores param and shows the element only when the value parses to exactly 1; parse failures
    /// give Collapsed.
    /// </summary>
    public class ButtonVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture) {

            Visibility visibility = Visibility.Collapsed;

            try {
                if (Int32.Parse(value.ToString()) == 1) {
                    visibility = Visibility.Visible; 
                } else {
                    visibility = Visibility.Collapsed;
                }
                return visibility;
            }
            catch {
                return Visibility.Collapsed;
            }
        }
        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture) {
            return "";
        }
    }

    /// <summary>
    /// A plain data holder for the dialog. The converters read Count, and the OK handler reads
    /// Count and Item.
    /// </summary>
    public class AlbumInfoViewModel {

        public int Count { set; get; }
        public int Size { set; get; }
        public string RunTime { set; get; }
        public RippingItem Item { set; get; }
    }
}
