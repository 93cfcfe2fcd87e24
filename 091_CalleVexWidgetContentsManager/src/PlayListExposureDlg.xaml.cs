/*
 * Code-behind for a playlist exposure settings control hosted in a SubFrame, plus a converter that
 * shows a playlist type number as text. The list is sorted by NOrder once the control loads. Each
 * spin-button change swaps the edited playlist's NOrder with a neighbour's and refreshes the view
 * so the rows move. On Loaded, header thumbs are found in the ListView's visual tree so width
 * changes on custom columns can be clamped to their bounds, and the same walk on Unloaded detaches
 * those watchers. OK and Cancel record DlgResult before closing the hosting SubFrame.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ContentsManager
{
    public partial class PlayListExposureDlg : UserControl
    {
        public static readonly DependencyProperty PlayListCountProperty = DependencyProperty.Register("PlayListCount", typeof(int), typeof(PlayListExposureDlg), new UIPropertyMetadata(0));

        public string DialogTitle
        {
            get { return Common.Resources.Res.CTM_PlayListExposureSettings; }
        }
        public int PlayListCount
        {
            get { return (int)this.GetValue(PlayListCountProperty); }
            set { this.SetValue(PlayListCountProperty, value); }
        }

        /// <summary>
        /// Stays None until OK or Cancel is clicked, so a frame closed any other way leaves None.
        /// </summary>
        public MessageBoxResult DlgResult { get; private set; }
        public PlayListExposureDlg()
        {
            InitializeComponent();
            InitControls();
        }

        private void InitControls()
        {
            this.DlgResult = MessageBoxResult.None;
        }

        private void ui_btnConrifm_Click(object sender, RoutedEventArgs e)
        {
            this.DlgResult = MessageBoxResult.OK;
            this.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DlgResult = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Closes the SubFrame stored on this control through the MainSubFrameProperty attached
        /// property; without one nothing closes, and only DlgResult has changed.
        /// </summary>
        private void Close()
        {
            SubFrame subFrame = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.Close();
            }
        }

        private void ui_chbColumnHeader_Click(object sender, RoutedEventArgs e)
        {
        }

        private void thisUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself first, so the sort description is added only once even if the
            // control loads again.
            this.Loaded -= thisUC_Loaded;
            SortAndRebindListView();
        }

        /// <summary>
        /// Moves the edited playlist exactly one place, however far the spin value jumped, by
        /// swapping NOrder with a neighbour. A value below the current NOrder swaps with NOrder +
        /// 1, and a value above swaps with NOrder - 1. Example: with NOrder 1 to 4, the row at 2
        /// spun down to 1 takes 3, and the old 3 takes 2. The last row (NOrder equal to Count) and
        /// the first row (NOrder 1) stay put in the matching direction. NOrder values must run from
        /// 1 to Count without gaps, since First throws when the neighbour is missing.
        /// </summary>
        private void SpinButton_SpinButtonTextChanged(object sender, EventArgs e)
        {
            SpinButton spinButton = sender as SpinButton;

            PlayListProperty curData = spinButton.DataContext as PlayListProperty;
            int changeValue = (int)spinButton.Value;
            if (curData.NOrder == changeValue)
                return;

            ObservableCollection<PlayListProperty> rebindingCollection = ui_lsvPlayList.DataContext as ObservableCollection<PlayListProperty>;

            int curSeqNo = curData.NOrder;
            if (curSeqNo > changeValue) // Decrease
            {
                if (curSeqNo != rebindingCollection.Count)
                {
                    PlayListProperty next = rebindingCollection.First(
                        info => info.NOrder == curSeqNo + 1
                    );

                    curData.NOrder = curSeqNo + 1;
                    next.NOrder = curSeqNo;
                }
            }
            else // Increase
            {
                if (curSeqNo != 1)
                {
                    PlayListProperty prev = rebindingCollection.First(
                        info => info.NOrder == curSeqNo - 1
                    );

                    curData.NOrder = curSeqNo - 1;
                    prev.NOrder = curSeqNo;
                }
            }

            
            // Refresh re-applies the NOrder sort added on Loaded, so the swapped rows change
            // places on screen.
            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lsvPlayList.ItemsSource);
            view.Refresh();
        }

        private void SortAndRebindListView()
        {

            ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lsvPlayList.ItemsSource);
            view.SortDescriptions.Add(new SortDescription("NOrder", ListSortDirection.Ascending));
        }

        private void SpinButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key as handled, so the number can change only through the spin buttons,
            // not by typing.
            e.Handled = true;
        }

        private void ui_lsvPlayList_Loaded(object sender, RoutedEventArgs e)
        {
            // UpdateLayout makes sure the header row and its thumbs exist in the visual tree
            // before it is walked.
            ui_lsvPlayList.UpdateLayout();
            RegisterChildEvent(ui_lsvPlayList);
        }

        private void ui_lsvPlayList_Unloaded(object sender, RoutedEventArgs e)
        {
            UnRegisterChildEvent(ui_lsvPlayList);
        }

        /// <summary>
        /// Walks the whole visual tree under sender. For each Thumb inside a GridViewColumnHeader,
        /// it watches that header's column Width through its dependency property descriptor; thumbs
        /// outside a header are skipped.
        /// </summary>
        private void RegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); ++i)
            {
                Visual child = VisualTreeHelper.GetChild(sender, i) as Visual;

                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    GridViewColumn column = FindParentColumn(child);
                    if (column == null)
                        continue;
                    DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn)).AddValueChanged(column, GridColumnWidthChanged);
                }

                RegisterChildEvent(child);
            }
        }

        /// <summary>
        /// Mirror of RegisterChildEvent; removing the Width watchers on Unloaded means the
        /// descriptor no longer holds references to the columns and this control.
        /// </summary>
        private void UnRegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); ++i)
            {
                Visual child = VisualTreeHelper.GetChild(sender, i) as Visual;

                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    GridViewColumn column = FindParentColumn(child);
                    if (column == null)
                        continue;
                    DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn)).RemoveValueChanged(column, GridColumnWidthChanged);
                }

                UnRegisterChildEvent(child);
            }
        }

        #region ColumnWidth Event

        /// <summary>
        /// Fixed columns are ignored. Custom columns are clamped by SetRangeColumnToBounds, and all
        /// other columns pass unchanged.
        /// </summary>
        private void GridColumnWidthChanged(object sender, EventArgs e)
        {
            GridViewColumn col = sender as GridViewColumn;
            if (CustomListViewColumn.IsFixedColumn(col))
                return;

            if (CustomListViewColumn.IsCustomListViewColumn(col))
            {
                this.SetRangeColumnToBounds(col);
            }
        }

        /// <summary>
        /// Clamps the column's rendered width into its optional min and max and returns the
        /// correction applied. Example with min 50 and max 200: an actual width of 30 sets Width 50
        /// and returns 20, and 250 sets 200 and returns -50. A width of 120 sets Width to 120 and
        /// returns 0, which also turns an auto (NaN) Width into a fixed one. A null column returns
        /// 0.
        /// </summary>
        private double SetRangeColumnToBounds(GridViewColumn column)
        {
            if (column == null)
                return 0;

            double storedWidth = column.ActualWidth;
            double? minWidth = CustomListViewColumn.GetMinWidth(column);
            double? maxWidth = CustomListViewColumn.GetMaxWidth(column);

            if (minWidth != null && minWidth > storedWidth)
                column.Width = (double)minWidth;
            else if (maxWidth != null && maxWidth < storedWidth)
                column.Width = (double)maxWidth;
            else
                column.Width = storedWidth;

            return column.Width - storedWidth;
        }

        /// <summary>
        /// Climbs visual parents from element up to a GridViewColumnHeader and returns that
        /// header's column; returns null when no header is above it.
        /// </summary>
        private GridViewColumn FindParentColumn(DependencyObject element)
        {
            if (element == null)
                return null;

            while (element != null)
            {
                if (element is GridViewColumnHeader)
                    return ((GridViewColumnHeader)element).Column;

                element = VisualTreeHelper.GetParent(element);
            }

            return null;
        }

        #endregion
    }

    [ValueConversion(typeof(int), typeof(string))]
    public class PlayListTypeConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Maps a playlist type number through Number2EPlayListType to a label. User playlists get
        /// the user label, album and favorite smart playlists share the smart label, and any other
        /// type gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnStr = "";
            PlayListProperty.EPlayListType type = ContentsManagerData.Number2EPlayListType((int)value);

            switch (type)
            {
                case PlayListProperty.EPlayListType.UserPlayList:
					returnStr = Common.Resources.Res.CTM_UserPlayList;
                    break;

                case PlayListProperty.EPlayListType.SmartPlayList_Album:
                case PlayListProperty.EPlayListType.SmartPlayList_Favorite:
					returnStr = Common.Resources.Res.CTM_SmartPlayList;
                    break;
            }

            return returnStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the int-to-text direction is supported, so bindings using this converter must
            // be one-way.
            throw new NotSupportedException();

        }

        #endregion
    }
}
