/*
 * Shows and edits the attributes of the files selected in the main window's file list, inside an
 * enclosing SubFrame. When it loads, a single selection shows an editable title and artist with
 * the running time, and any other count shows the number of files, their total size and their
 * total duration. Confirming a single edit writes the values back to the selected item, refreshes
 * the list and closes the frame. Every button ends by closing the nearest parent SubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.CDBurn {
    /// <summary>
    /// Interaction logic for AttributeView.xaml
    /// </summary>
    public partial class AttributeView : UserControl {
        /// <summary>
        /// Must be assigned before the control loads, because InitUI reads the main window's list
        /// and data source.
        /// </summary>
        public CDBurnMainWindow MainWindow { get; set;}
        public CalleVex.UI.Controls.SubFrame SubFrameInstance { set; get; }

        public AttributeView() {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded handler: the view is built only once the main window's selection can be read.
        /// </summary>
        public void ui_AttributeViewLoad(object sender, RoutedEventArgs e) {
            InitUI();
        }


        /// <summary>
        /// Chooses between the single-selection and multi-selection grids. A count of zero also
        /// takes the multi-selection branch and shows zero files, zero size and 0:0:0.
        /// </summary>
        public void InitUI() {
            int tSelectCount = MainWindow.ui_listviewFileList.SelectedItems.Count;
            if (1 == tSelectCount) {
                ui_tbkTitle.Text = CalleVex.Common.Resources.Res.CTM_Title;
                ui_tbkArtist.Text = CalleVex.Common.Resources.Res.CTM_MusicArtist;
                ui_tbkRunTime.Text = CalleVex.Common.Resources.Res.VCW_Main_Playtime;
                ui_btnOK.Content = CalleVex.Common.Resources.Res.CMN_Ok;
                ui_btnCancle.Content = CalleVex.Common.Resources.Res.CMN_Cancel;
                // The selected index is used as a position in _srcTemp, so the list's order has to
                // match that collection's order.
                int tIndex = MainWindow.ui_listviewFileList.SelectedIndex;
                CDBurnData.FileItem tSelectItem = MainWindow._srcTemp[tIndex];
                if (tSelectItem == null) return;
                ui_tbxTitle.Text = tSelectItem.TargetName;
                ui_tbxArtist.Text = tSelectItem.Artist;
                ui_tbkRunTimeSecond.Text = tSelectItem.FormattedRunningtime;
                ui_grdSingleSelect.Visibility = Visibility.Visible;
                ui_grdMultySelect.Visibility = Visibility.Collapsed;
            } else {
                ui_tbkChoice.Text = CalleVex.Common.Resources.Res.PHB_OpenFIle_OpenSelectedFIle;
                ui_tbkSize.Text = CalleVex.Common.Resources.Res.VCW_Main_FileSize;
                ui_tbkMultyRunTime.Text = CalleVex.Common.Resources.Res.CMN_Duration;
                ui_btnMultyOK.Content = CalleVex.Common.Resources.Res.CMN_Ok;
                int tSelectCapacity = 0;
                int tTotalSeconds = 0;
                // Sums size and playing time over the selected items, cast to FileItem.
                for (int i = 0; i < tSelectCount; i++) {
                    CDBurnData.FileItem tSelectItem = (CDBurnData.FileItem)MainWindow.ui_listviewFileList.SelectedItems[i];
                    tSelectCapacity += (int)tSelectItem.Size;
                    tTotalSeconds += tSelectItem.RealRunningSeconds;
                }

                this.ui_tbkChoiceNumber.Text = string.Format(CalleVex.Common.Resources.Res.MEM_MainWnd_TotalCount, tSelectCount.ToString());
                // Bytes become whole megabytes by integer division, so 5,500,000 bytes shows as 5.
                ui_tbkSizeValue.Text = (tSelectCapacity / 1024/1024).ToString() + CalleVex.Common.Resources.Res.CDB_CurrentSize;
                // Hours, minutes and seconds have no zero padding, so 3725 seconds shows as 1:2:5.
                ui_tbkMultyRunTimeSecond.Text = (tTotalSeconds / 3600).ToString() + ":" + (tTotalSeconds / 60 % 60).ToString() + ":" + (tTotalSeconds % 60).ToString();

                ui_grdSingleSelect.Visibility = Visibility.Collapsed;
                ui_grdMultySelect.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Writes the edited title into both Name and TargetName and the artist into Artist, then
        /// marks the hosting MessageBoxFrame's result as OK.
        /// </summary>
        public void ui_btnOKClick(object sender, RoutedEventArgs e) {
            CDBurnData.FileItem tItem = MainWindow.ui_listviewFileList.SelectedItem as CDBurnData.FileItem;
            tItem.Name = ui_tbxTitle.Text;
            tItem.TargetName = ui_tbxTitle.Text;
            tItem.Artist = ui_tbxArtist.Text;
            CalleVex.UI.Controls.MessageBoxFrame sf = this.SubFrameInstance as CalleVex.UI.Controls.MessageBoxFrame;
            sf.ReturnMessageBoxResult = System.Windows.MessageBoxResult.OK;
            // Refresh makes the list view show the edited values.
            MainWindow.ui_listviewFileList.Items.Refresh();
            this.Close();
        }

        public void ui_btnCancleClick(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Finds the SubFrame that hosts this control by walking up the visual tree and closes it.
        /// </summary>
        public void Close() {
            CalleVex.UI.Controls.SubFrame refSubFrame = VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;
            refSubFrame.Close();
        }


        public void ui_btnMultyOk_Click(object sender, RoutedEventArgs e) {
            Close();
        }

    }
}
