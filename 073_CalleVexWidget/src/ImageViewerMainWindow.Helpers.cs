/*
 * Helpers and small data types for an image viewer window. SelectItem finds a thumbnail row by
 * file path, selects it and scrolls to it. CheckDeviceFiles gathers the paths of dropped
 * file-system objects. The double-typed fade helpers truncate their type and forward to the int
 * overloads. CustomDataRow wraps a DataRow for the thumbnail list: getters read named columns and
 * fall back to defaults once the row is cleared, and UpdateThumbnail re-reads a file whose size
 * changed and writes the new image to the database and back to the row.
 */
#region

using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalleVex.Services.FileServiceImpl;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using CalleVex.Common.Interfaces.DeviceManagement;

#endregion

namespace CalleVex.Widget
{
    public partial class ImageViewerMainWindow
    {
        #region Field

        private delegate void MyDelegate();

        #endregion

        #region Helpers

        /// <summary>
        /// Selects the thumbnail of <paramref name="filePath"/> (case ignored) and scrolls it into
        /// view; the selection stays as it is when the file is not in the list.
        /// </summary>
        private void SelectItem(string filePath)
        {
            // A null or empty path returns before any scan, so the current selection is left as it
            // is.
            if (string.IsNullOrEmpty(filePath))
                return;
            // The foreach casts each list item to CustomDataRow, so every item in the thumbnail
            // list must be one, or the loop throws InvalidCastException.
            foreach (CustomDataRow row in this.ui_lsvImageThumbnail.Items)
            {
                // The comparison is ordinal and ignores case, so "C:\A.JPG" matches "c:\a.jpg".
                if (string.Equals(row.FilePath, filePath, StringComparison.OrdinalIgnoreCase))
                {
                    this.ui_lsvImageThumbnail.SelectedItem = row;
                    this.ui_lsvImageThumbnail.ScrollIntoView(row);
                    // Returning at once means only the first matching row is selected when paths
                    // repeat.
                    return;
                }
            }
        }

        /// <summary>
        /// The paths of the dropped file objects, or null when none is a file object. Device files
        /// keep their path on the device (<paramref name="firstDeviceFile"/> is the first item when
        /// it is one): adding them to the album finds them not local, and the viewer then shows its
        /// warning once.
        /// </summary>
        private string[] CheckDeviceFiles(ObservableCollection<object> items, DeviceFile_ firstDeviceFile)
        {
            // A null collection gives the same result as one holding no file object.
            if (items == null)
                return null;
            List<string> paths = new List<string>();
            foreach (object item in items)
            {
                IFileSystemObject_ fileObject = item as IFileSystemObject_;
                // Items that are not IFileSystemObject_ or have an empty FullPath are skipped. The
                // rest keep their order, and duplicates stay.
                if (fileObject != null && !string.IsNullOrEmpty(fileObject.FullPath))
                    paths.Add(fileObject.FullPath);
            }
            // An empty list becomes null, so callers only need to test for null.
            return paths.Count == 0 ? null : paths.ToArray();
        }

        /// <summary>
        /// The fades called with a type given as 1.0.
        /// </summary>
        private void DoFadeInAnimation(object obj, double dfAniSec, double aniType)
        {
            // The cast truncates toward zero: 1.9 becomes 1 and -0.5 becomes 0.
            DoFadeInAnimation(obj, dfAniSec, (int)aniType);
        }

        private void DoFadeOutAnimation(object obj, double dfAniSec, double aniType)
        {
            DoFadeOutAnimation(obj, dfAniSec, (int)aniType);
        }

        #endregion

    }

    /// <summary>
    /// Reads the payload that a drag carries.
    /// </summary>
    internal static class DragDataExtension
    {
        /// <summary>
        /// The payload as <typeparamref name="T"/>, or null when it is none.
        /// </summary>
        public static T ToData<T>(this object data) where T : class
        {
            // The as operator gives null both when data is null and when it is not a T, which is
            // why T must be a class.
            return data as T;
        }
    }

    public class UploadItem
    {
        #region Field

        public IFileJob_ FileJob;

        #endregion
        #region Constructor & Destructor

        public UploadItem()
        {
            // Each instance starts with its own new job, so FileJob is not null after construction
            // unless the public field is later replaced.
            this.FileJob = new CalleVex.Services.FileServiceImpl.FileJob_();
        }

        #endregion

        #region Property

        public string FullPath { get; set; }

        #endregion

    }

    public class DeviceMenu
    {
        #region Property

        public string DeviceName { get; set; }

        public int DeviceID { get; set; }

        public ConnectedDeviceType DeviceType { get; set; }

        public string Drive { get; set; }

        public string InternalDrive { get; set; }

        public string ExternalDrive { get; set; }

        #endregion

        #region Constructor & Destructor

        public DeviceMenu()
        {
            // The defaults are empty strings rather than null, with DeviceID -1 and type None
            // meaning no device.
            DeviceName = "";
            DeviceID = -1;
            DeviceType = ConnectedDeviceType.None;

            Drive = "";
            InternalDrive = "";
            ExternalDrive = "";
        }

        #endregion
    }

    public class CustomDataRow : INotifyPropertyChanged, IDisposable
    {
        #region Field

        private bool _isSelected;

        private ImageViewerMainWindow _parent;
        private DataRow _dataRow;

        #endregion

        #region Event Handler

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor & Destructor

        public CustomDataRow(DataRow data, ImageViewerMainWindow mainUI)
        {
            _dataRow = data;
            _parent = mainUI;
        }

        #endregion

        #region Provider

        /// <summary>
        /// After this call, getters return their fallbacks. The Image setter and UpdateThumbnail
        /// still dereference the row and the parent, so they need to be called before Dispose.
        /// </summary>
        public void Dispose()
        {
            _dataRow = null;
            _parent = null;
        }

        #endregion

        #region Property

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The event is raised even when the value is unchanged.
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public byte[] Image
        {
            // The as cast turns DBNull or any non-byte[] value into null.
            get { return _dataRow != null ? _dataRow["image"] as byte[] : null; }
            set
            {
                _dataRow["image"] = value;
                OnPropertyChanged("Image");
            }
        }

        public string FilePath
        {
            get { return _dataRow != null ? _dataRow["FilePath"].ToString() : string.Empty; }
        }

        public int NID
        {
            // int.Parse needs numeric text: "42" gives 42, while DBNull's empty text throws
            // FormatException.
            get { return _dataRow != null ? int.Parse(_dataRow["NID"].ToString()) : -1; }
        }

        public bool IsManaged
        {
            // bool.Parse accepts "True" or "false" in any case. The && returns false without
            // parsing when the row is gone.
            get { return _dataRow != null && bool.Parse(_dataRow["IsManaged"].ToString()); }
        }

        public string Creator
        {
            get { return _dataRow != null ? _dataRow["Creator"].ToString() : string.Empty; }
        }

        public string Location
        {
            get { return _dataRow != null ? _dataRow["Location"].ToString() : string.Empty; }
        }

        public string Description
        {
            get { return _dataRow != null ? _dataRow["Description"].ToString() : string.Empty; }
        }

        public string DateAdded
        {
            get { return _dataRow != null ? _dataRow["DateAdded"].ToString() : string.Empty; }
        }

        public int FileSize
        {
            get { return _dataRow != null ? int.Parse(_dataRow["FileSize"].ToString()) : 0; }
        }

        public DataRow Data
        {
            // Replacing the row raises no PropertyChanged, so bound views keep their old values
            // until another notification.
            set { _dataRow = value; }
        }

        #endregion

        #region Method

        public void UpdateThumbnail()
        {
            // The stored size comes from the row, and the current size comes from the file on
            // disk. FileInfo.Length throws FileNotFoundException if the file is gone.
            int OldSize = this.FileSize;

            long CurSize = new FileInfo(this.FilePath).Length;

            // 사진 파일 용량이 변경되었다는 것은 수정되였다는 뜻...
            if (OldSize != CurSize)
            {
                PhotoInfo photoInfo = new PhotoInfo(this.FilePath);

                // GetPhotoInfo takes the instance by ref and may replace it. Only on success with
                // a non-null image are the database and thumbnail touched; otherwise the row stays
                // unchanged.
                if (photoInfo != null && _parent._FileManager.GetPhotoInfo(ref photoInfo)
                    && photoInfo != null && photoInfo.Image != null)
                {
                    // The photo is stored with the row's IsManaged flag, then the photo table is
                    // refreshed, before the UI image changes.
                    DBManager.Instance.AddPhoto(photoInfo, this.IsManaged);

                    DBManager.Instance.UpdateTable(DBManager._tableEnum._t_Photo);

                    // The setter writes the row's "image" column and raises PropertyChanged so the
                    // bound thumbnail redraws.
                    this.Image = photoInfo.Image;
                }
            }
        }

        #endregion

        #region Complementation

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
