/*
 * Holds the disk browser's hidden-item filter plus the comparers and converter its file list uses,
 * and declares on MyComputer a drag-drop delegate and an IsLoading dependency property. Each
 * comparer takes two IFileSystemObject_ items and keeps folders and files in separate groups. For
 * ascending direction folders come first, and descending puts them last. Same-group items are
 * ordered by one key: name, size, a timestamp or the extension. ThumbnailTypeConverter turns a
 * ThumbIconCtrl's file-system and media type into the icon kind to show, and for mounted drives it
 * also sets the control's drive type.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using System.IO;
using CalleVex.UI.Controls;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;
using CalleVex.Media;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// MyComputer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyComputer : UserControl
    {
        /// <summary>
        /// Values run from 1 upward, so no named member equals zero and
        /// default(EContentsTypeForDragDrop) matches none of them.
        /// </summary>
        private enum EContentsTypeForDragDrop
        {
            ALBUM = 0x00000001,
            SONG = 0x00000002,
            MUSICVIDEO = 0x00000003,
            VIDEO = 0x00000004,
            RECOMMENDALBUM = 0x00000005,
            LIVEBELL = 0x00000006,
            RING = 0x00000007,
            BELL = 0x00000008,
            AUDIOBOOK = 0x00000009,
            LECTURE = 0x0000000A,
            GAME = 0x0000000B
        }

        /// <summary>
        /// Signature for a handler that receives the drop target path, the list of dropped entries,
        /// several string descriptors of the dragged content and an album's total song count.
        /// </summary>
        public delegate void MyComputerBrowserDropDelegate(string targetPath, List<String> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount);


        /// <summary>
        /// Registered with a default of false; each change of the value is routed through
        /// OnIsLoadingChanged.
        /// </summary>
        public static DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(MyComputer),
                new PropertyMetadata(false, OnIsLoadingChanged));

        /// <summary>
        /// Static, so one value is shared by every MyComputer instance instead of being kept per
        /// control.
        /// </summary>
        private static string _lastPath = string.Empty;

        /// <summary>
        /// Its IsShown method fits a Predicate&lt;object&gt;-style filter, and hiddenCount tallies
        /// how many items were rejected as hidden across all calls on the same filter object.
        /// </summary>
        private class HiddenItemFilter
        {
            public int hiddenCount = 0;

            public bool IsShown( object item)
            {
                bool retVal = false;
                // Items that are not IFileSystemObject_ fall through with retVal false and are not
                // counted as hidden.
                IFileSystemObject_ tObj = item as IFileSystemObject_;
                if (tObj != null)
                {
                    // The registry setting overrides the hidden flag, so with "show hidden files"
                    // on every file-system item passes and hiddenCount stays unchanged.
                    if( tObj.FileInfo.IsHidden == false || RegistryManager.IsDisplayHideFile() == true)
                    {
                        retVal = true;
                    }
                    else
                    {
                        // Only counted when the item is hidden and hidden files are not being
                        // displayed; the count is never reset here, so a reused filter keeps
                        // accumulating.
                        hiddenCount++;
                    }
                }

                return retVal;
            }
        }
    }

    /// <summary>
    /// Orders items by name with folders grouped ahead of files in ascending order and behind them
    /// in descending order.
    /// </summary>
    public class ListNameSort : System.Collections.IComparer
    {

        public ListNameSort(System.ComponentModel.ListSortDirection direction)
        {
            _direction = direction;
        }
        private readonly System.ComponentModel.ListSortDirection _direction;

        #region IComparer Members

        public int Compare(Object x, Object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            // The test is on the exact runtime class, not the interface, so two items are compared
            // by name only when they are instances of the same concrete type.
            if( xItem.GetType() == yItem.GetType())
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    // Swapping the operands reverses the order instead of negating the result;
                    // string.CompareTo uses the current culture's rules.
                    return yItem.Name.CompareTo(xItem.Name);
                }
                else
                {
                    return  xItem.Name.CompareTo(yItem.Name);
                }
            }
            else if( xItem is IFolder_ )
            {
                // x is a folder and y is not, so x sorts first when ascending (-1) and last when
                // descending (1).
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                // Here x is the non-folder, so the signs mirror the folder branch and keep files
                // after folders in ascending order.
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Folders have no size key, so they are grouped and ordered among themselves by name; only
    /// file-versus-file pairs compare FileSize.
    /// </summary>
    public class ListSizeSort : System.Collections.IComparer
    {
        public ListSizeSort(System.ComponentModel.ListSortDirection direction)
        {
            _direction = direction;
        }

        private readonly System.ComponentModel.ListSortDirection _direction;

        #region IComparer Members

        public int Compare(Object x, Object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            // Unlike the other comparers this checks the IFolder_ interface on both items, so any
            // two folders compare by name regardless of their concrete class.
            if (xItem is IFolder_ && yItem is IFolder_)
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return yItem.Name.CompareTo(xItem.Name);
                }
                else
                {
                    return xItem.Name.CompareTo(yItem.Name);
                }
            }
            else if (xItem is IFolder_)
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else if (yItem is IFolder_)
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                // The cast assumes every non-folder item implements IFile_; an item that does not
                // throws InvalidCastException.
                IFile_ srcFile = (IFile_)xItem;
                IFile_ dstFile = (IFile_)yItem;

                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    // Example: sizes 100 and 250 give 250.CompareTo(100) = 1 when descending,
                    // placing the 250-byte file first.
                    return dstFile.FileSize.CompareTo(srcFile.FileSize);
                }
                else
                {
                    return srcFile.FileSize.CompareTo(dstFile.FileSize);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Orders same-type items by the selected timestamp, creation, last access or last write,
    /// chosen at construction by TimeType.
    /// </summary>
    public class ListTimeSort : System.Collections.IComparer
    {
        public enum TimeType
        {
            Creation,
            LastAccess,
            LastWrite
        }

        public ListTimeSort(TimeType tt, System.ComponentModel.ListSortDirection direction)
        {
            _tt = tt;
            _direction = direction;
        }

        private readonly System.ComponentModel.ListSortDirection _direction;
        /// <summary>
        /// Only read inside Compare; a TimeType value outside the three named members leaves gap at
        /// zero, so all such items compare equal.
        /// </summary>
        private TimeType _tt;

        #region IComparer Members

        public int Compare(Object x, Object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            if (xItem.GetType() == yItem.GetType())
            {
                TimeSpan gap = TimeSpan.Zero;
                // The subtraction order carries the direction: ascending subtracts y from x,
                // descending subtracts x from y.
                if (_direction == System.ComponentModel.ListSortDirection.Ascending)
                {
                    switch (_tt)
                    {
                        case TimeType.Creation:
                            {
                                gap = xItem.TimeCreation.Subtract(yItem.TimeCreation);
                            }
                            break;
                        case TimeType.LastAccess:
                            {
                                gap = xItem.TimeLastAccess.Subtract(yItem.TimeLastAccess);
                            }
                            break;
                        case TimeType.LastWrite:
                            {
                                gap = xItem.TimeLastWrite.Subtract(yItem.TimeLastWrite);
                            }
                            break;
                    }
                }
                else
                {
                    switch (_tt)
                    {
                        case TimeType.Creation:
                            {
                                gap = yItem.TimeCreation.Subtract(xItem.TimeCreation);
                            }
                            break;
                        case TimeType.LastAccess:
                            {
                                gap = yItem.TimeLastAccess.Subtract(xItem.TimeLastAccess);
                            }
                            break;
                        case TimeType.LastWrite:
                            {
                                gap = yItem.TimeLastWrite.Subtract(xItem.TimeLastWrite);
                            }
                            break;
                    }
                }

                // The sign of the truncated seconds is the result. Example: x created at 10:00:05
                // and y at 10:00:00 in ascending order gives a gap of 5 seconds and returns 5, so
                // x sorts after y. Gaps shorter than one second truncate to 0, so such items are
                // treated as equal.
                return (int)gap.TotalSeconds;
                          
            }
            else if (xItem is IFolder_)
            {
                // Same folder-versus-file grouping as the name comparer: a folder x returns -1
                // ascending and 1 descending.
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Orders same-type items by extension text, folders grouped before files in ascending order.
    /// </summary>
    public class ListExtensionSort : System.Collections.IComparer
    {
        public ListExtensionSort(System.ComponentModel.ListSortDirection direction)
        {
            _direction = direction;
        }
        private readonly System.ComponentModel.ListSortDirection _direction;

        #region IComparer Members

        public int Compare(Object x, Object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            if (xItem.GetType() == yItem.GetType())
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    // Path.GetExtension includes the leading dot, so ".mp3" and ".wav" are
                    // compared as strings; a name without an extension yields an empty string and
                    // sorts before any dotted extension.
                    return Path.GetExtension(yItem.FullPath).CompareTo(Path.GetExtension(xItem.FullPath));
                }
                else
                {
                    return Path.GetExtension(xItem.FullPath).CompareTo(Path.GetExtension(yItem.FullPath));
                }
            }
            else if (xItem is IFolder_)
            {
                // x is the folder here; the mirrored else branch below handles a file x against a
                // different-type y.
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (_direction == System.ComponentModel.ListSortDirection.Descending)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// One-way converter from a ThumbIconCtrl to the ThumbIconCtrl.Type icon to display; ETC is the
    /// result when nothing else matches.
    /// </summary>
    [ValueConversion(typeof(CalleVex.UI.Controls.ThumbIconCtrl), typeof(CalleVex.UI.Controls.ThumbIconCtrl.Type))]
    public class ThumbnailTypeConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CalleVex.UI.Controls.ThumbIconCtrl.Type retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.ETC;

            // The as-cast gives null for any other value, and the property reads that follow would
            // then throw NullReferenceException.
            CalleVex.UI.Controls.ThumbIconCtrl tbInfo = value as CalleVex.UI.Controls.ThumbIconCtrl;

            if (tbInfo.FileSystemType == (int)ServiceFacadeHolder.FileSystemType.DIRECTORY)
            {
                retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.FOLDER;
            }
            else if (tbInfo.FileSystemType == (int)ServiceFacadeHolder.FileSystemType.MOUNTED_DIRECTORY)
            {
                retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.LOCAL_DRIVE;

                // The drive letter is taken from the first character of FilePath, e.g. "D:\" gives
                // 'D', which DriveInfo accepts as a drive name; an empty path throws here.
                char wChar = tbInfo.FilePath[0];

                DriveInfo dInfo = new DriveInfo(wChar.ToString());

                // A side effect of conversion: the control's DriveType is set from the real drive,
                // and drive kinds other than CD, fixed and removable map to ETC.
                switch (dInfo.DriveType)
                {
                    case DriveType.CDRom:
                        tbInfo.DriveType = CalleVex.UI.Controls.ThumbIconCtrl.LocalDriveType.CD;
                        break;
                    case DriveType.Fixed:
                        tbInfo.DriveType = CalleVex.UI.Controls.ThumbIconCtrl.LocalDriveType.FIXED;
                        break;
                    case DriveType.Removable:
                        tbInfo.DriveType = CalleVex.UI.Controls.ThumbIconCtrl.LocalDriveType.REMOVABLE;
                        break;
                    default:
                        tbInfo.DriveType = CalleVex.UI.Controls.ThumbIconCtrl.LocalDriveType.ETC;
                        break;
                }
            }
            else if (tbInfo.FileSystemType == (int)ServiceFacadeHolder.FileSystemType.SERVER_DIRECTORY)
            {
                retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.DEFAULT;
            }
            else
            {
                // The media type is masked with the TYPE bits before matching, so only the
                // category part of FileMediaType decides the icon; unmatched categories keep ETC.
                switch (tbInfo.FileMediaType & (int)CalleVex.Common.Constants.DbResourceType.TYPE)
                {
                    case (int)CalleVex.Common.Constants.DbResourceType.IMAGE:
                        retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.IMAGE;
                        break;
                    case (int)CalleVex.Common.Constants.DbResourceType.VIDEO:
                        retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.VIDEO;
                        break;
                    case (int)CalleVex.Common.Constants.DbResourceType.AUDIO:
                        retIconType = CalleVex.UI.Controls.ThumbIconCtrl.Type.AUDIO;
                        break;
                    default:
                        break;
                }
            }

            return retIconType;
        }

        /// <summary>
        /// Only the forward direction is implemented, so bindings using this converter must not
        /// write values back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

}
