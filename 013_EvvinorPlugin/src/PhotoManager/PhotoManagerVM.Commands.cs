/*
 * Adds the photo list's context-menu commands to the view model, all working on the rows currently
 * selected. Each command is built on first read and cached in its field, so bindings always get
 * the same instance. SelectedRows rebuilds its list on every read, and HasSelection, which is the
 * CanExecute of the info, rotate and adjust commands, depends on it. Rotate and auto-adjust first
 * keep only the rows whose files CommonVMFunctions.CheckFileCanEdit accepts. If none remain, they
 * show a write error. Otherwise they pass the rows to CommonVMFunctions together with the image
 * helper, the contents DB and the progress manager.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.PhotoManager.Popup;
using Kies.UI.Dialogs;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// What the photo list's context menu does with the selected photos: open one, show them as a
    /// slide show, show their information, turn them or auto-adjust them.
    /// </summary>
    public partial class PhotoManagerVM
    {
        private RelayCommand _slideShowCommand;
        private RelayCommand _photoInfoCommand;
        private RelayCommand _rotateLeftCommand;
        private RelayCommand _rotateRightCommand;
        private RelayCommand _autoAdjustCommand;

        private List<DataRowView> SelectedRows
        {
            get
            {
                // A null SelectedItems gives an empty list, so HasSelection returns false instead
                // of throwing; items that are not DataRowView are dropped, and each read builds a
                // new list.
                return SelectedItems == null ? new List<DataRowView>() : SelectedItems.OfType<DataRowView>().ToList();
            }
        }

        private bool HasSelection(object parameter)
        {
            return SelectedRows.Count > 0;
        }

        /// <summary>
        /// Opens the photo under the pointer in the photo view.
        /// </summary>
        public override void DoubleClickCommand_Executed(object sender)
        {
            // The path comes from the single SelectedItem, not from SelectedRows, so this works on
            // the one row the user double-clicked.
            string path = GetFilePath(SelectedItem as DataRowView);
            // An empty path, or a file that CheckFileExist rejects, ends here without opening a
            // view.
            if (string.IsNullOrEmpty(path) || !CheckFileExist(path, true))
            {
                return;
            }
            PhotoView view = new PhotoView();
            PhotoViewVM vm = new PhotoViewVM(Plugin.PluginHost.AllShareCenter);
            vm.CurrentImagePath = path;
            view.DataContext = vm;
            // The popup is titled with the file name only; for example, C:\Photos\a.jpg gives the
            // title a.jpg.
            KiesPopupFrame.Show(Application.Current.MainWindow, view, Path.GetFileName(path), true, true);
        }

        public ICommand SlideShowCommand
        {
            get
            {
                // Enabled only while the filtered DefaultView lists at least one row, so the slide
                // show can run with nothing selected.
                return _slideShowCommand ??
                    (_slideShowCommand = new RelayCommand(p => SlideShowCommand_Execute(p), p => ItemsTable != null && ItemsTable.DefaultView.Count > 0));
            }
        }

        /// <summary>
        /// Shows the selected photos, or all listed photos when one or none is selected.
        /// </summary>
        public void SlideShowCommand_Execute(object sender)
        {
            // For example, three selected rows give a show of those three, while one or no
            // selected row gives every row of DefaultView in view order; the provider copies the
            // rows into its own array.
            PhotoPlayListProvider provider = SelectedRows.Count > 1
                ? new PhotoPlayListProvider(SelectedRows)
                : new PhotoPlayListProvider(ItemsTable.DefaultView);
            CommonVMFunctions.ShowSlideShow(Plugin.PluginHost.ImageHelper, provider, Plugin.PluginHost.MetadataManager, null, Plugin, this);
        }

        public ICommand PhotoInfoCommand
        {
            get
            {
                return _photoInfoCommand ??
                    (_photoInfoCommand = new RelayCommand(p => PhotoInfoCommand_Execute(p), HasSelection));
            }
        }

        /// <summary>
        /// One selected photo shows its details; several show their count, types and size.
        /// </summary>
        public void PhotoInfoCommand_Execute(object sender)
        {
            List<DataRowView> rows = SelectedRows;
            UserControl view;
            // Exactly one row gets the detailed view, which is given the contents DB and the row;
            // any other count, including zero when called directly, goes to the multi view.
            if (rows.Count == 1)
            {
                view = new PhotoInfoView();
                view.DataContext = new PhotoInfoVM(Plugin.PluginHost, MyContentsDB, rows[0], this);
            }
            else
            {
                view = new PhotoInfoViewMulti();
                view.DataContext = new PhotoInfoViewMultiVM(rows);
            }
            KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_Information);
        }

        public ICommand RotateLeftCommand
        {
            get
            {
                return _rotateLeftCommand ??
                    (_rotateLeftCommand = new RelayCommand(p => BeginRotate(false), HasSelection));
            }
        }

        public ICommand RotateRightCommand
        {
            get
            {
                return _rotateRightCommand ??
                    (_rotateRightCommand = new RelayCommand(p => BeginRotate(true), HasSelection));
            }
        }

        /// <summary>
        /// Turns the selected photos that may be written by a quarter turn.
        /// </summary>
        private void BeginRotate(bool isClockWise)
        {
            // Rows whose files may not be edited are dropped without notice as long as at least
            // one editable row remains.
            List<DataRowView> rows = SelectedRows.Where(r => CommonVMFunctions.CheckFileCanEdit(GetFilePath(r))).ToList();
            if (rows.Count == 0)
            {
                KiesMessageBox.Show(Res.MSG_FileWriteError, Res.MNU_Confirm, MessageBoxButton.OK);
                return;
            }
            // Reset before every run, so the result of an earlier rotation does not carry over.
            IsRotateSuccess = true;
            // Always a quarter turn; only isClockWise chooses the direction.
            CommonVMFunctions.BeginRotateImage(Plugin.PluginHost.ImageHelper, MyContentsDB, Plugin.PluginHost.ProgressManager, rows, Rotation.Rotate90, isClockWise, null, this);
        }

        public ICommand AutoAdjustCommand
        {
            get
            {
                return _autoAdjustCommand ??
                    (_autoAdjustCommand = new RelayCommand(p => AutoAdjustCommand_Execute(p), HasSelection));
            }
        }

        public void AutoAdjustCommand_Execute(object sender)
        {
            // Same filter as BeginRotate: only editable files are adjusted, and an empty result
            // shows the write error.
            List<DataRowView> rows = SelectedRows.Where(r => CommonVMFunctions.CheckFileCanEdit(GetFilePath(r))).ToList();
            if (rows.Count == 0)
            {
                KiesMessageBox.Show(Res.MSG_FileWriteError, Res.MNU_Confirm, MessageBoxButton.OK);
                return;
            }
            CommonVMFunctions.BeginAdjustImage(Plugin.PluginHost.ImageHelper, MyContentsDB, Plugin.PluginHost.ProgressManager, rows, null, this);
        }
    }
}
