/*
 * Reports the result of adding files to the burn list, inside a SubFrame. On load it chooses text
 * from whether the added-files and failed-files items are set, and when both are set it binds the
 * failed files to a two-column error list. A toggle button grows or shrinks the hosting frame to
 * show or hide that list, and OK empties both file lists before closing the frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.CDBurn {
    /// <summary>
    /// Interaction logic for FileAddResultViewer.xaml
    /// </summary>
    public partial class FileAddResultViewer : UserControl {
        /// <summary>
        /// The callers fill these fields before the control loads. AddFile and ErrorFile carry
        /// their files in FileList.
        /// </summary>
        public CDBurnMainWindow _MainWindow;
        public CDBurnData.FileItem AddFile;
        public CDBurnData.FileItem ErrorFile;
        public CalleVex.UI.Controls.SubFrame SubFrameInstance { set; get; }

        public FileAddResultViewer() {
            InitializeComponent();
            // Makes the control itself the binding source for its XAML.
            DataContext = this;
        }

        private void ui_FileAddResultViewer_Load(object sender, RoutedEventArgs e) {
         
            // No added item means every file failed, so only the failure count is shown.
            if (AddFile == null) {
                ui_tbkViewerResult.Text = ErrorFile.FileList.Count.ToString() + CalleVex.Common.Resources.Res.CDB_MSG_FILEADD_CANCEL;
            }
            else {
                // When nothing failed, the view shows the completion message and the number of
                // files added.
                if (ErrorFile == null) {
                    ui_tbkViewerResult.Text = CalleVex.Common.Resources.Res.CDB_MSG_FILEADD_COMPLATE;
                    ui_tbkViewerFileCount.Text = string.Format(CalleVex.Common.Resources.Res.CDB_ADDFILE, AddFile.FileList.Count.ToString());    

                }
                else {
                    ui_tbkViewerResult.Text = string.Format(CalleVex.Common.Resources.Res.CDB_MSG_FILEADD_CANCEL, ErrorFile.FileList.Count.ToString());     
                    ui_tbkViewerFileCount.Text = string.Format(CalleVex.Common.Resources.Res.CDB_ADDFILE, AddFile.FileList.Count.ToString());
                    ui_TbxViewerFileList.Text = CalleVex.Common.Resources.Res.CDB_FILELIST_VISIBLE;


                    // The failed files fill the error list, and the name and error columns get
                    // fixed widths of 125 and 250.
                    ui_lbxErrorMessage.ItemsSource = ErrorFile.FileList;
                    GridViewColumn ui_grdFileName = this.FindName("ui_grdFileName") as GridViewColumn;
                    GridViewColumn ui_grdErrorCode = this.FindName("ui_grdErrorCode") as GridViewColumn;
                    ui_grdFileName.Width = 125;
                    ui_grdErrorCode.Width = 250;
                }
            }
        }

        /// <summary>
        /// Changes the frame's height by eight times the column header's height, added when checked
        /// and taken away when unchecked.
        /// </summary>
        private void ui_btnViewerFileList_Click(object sender, RoutedEventArgs e) {
            GridViewColumnHeader reftbkViewerFileList = VisualTreeSearch.GetDescendantByName(this, "ui_lbxErrorFileName") as GridViewColumnHeader;
            ToggleButton btn = sender as ToggleButton;

            if (btn.IsChecked.Value == false) {

                this.SubFrameInstance.Height = (this.ActualHeight - (reftbkViewerFileList.ActualHeight *8));
                ui_TbxViewerFileList.Text = CalleVex.Common.Resources.Res.CDB_FILELIST_VISIBLE;
            }else {
                 this.SubFrameInstance.Height = (this.ActualHeight + (reftbkViewerFileList.ActualHeight*8));
                ui_TbxViewerFileList.Text = CalleVex.Common.Resources.Res.CDB_FILELIST_HIDDEN;
            }
        }

        /// <summary>
        /// Clears both file lists so the caller's items start empty next time, then closes the
        /// frame.
        /// </summary>
        private void ui_btnOK(object sender, RoutedEventArgs e) {
            if (AddFile != null) AddFile.FileList.Clear();
            if (ErrorFile != null) ErrorFile.FileList.Clear();
            this.Close();
        }

        public void Close() {
            CalleVex.UI.Controls.SubFrame refSubFrame = VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;
            refSubFrame.Close();
        }



        
    }
}
