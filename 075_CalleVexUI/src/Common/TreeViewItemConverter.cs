/*
 * Supplies WPF binding converters that turn tree-item state into display values: folder icon paths
 * or bitmaps from selection, expansion and the folder's location, a text brush from selection and
 * hover, and a left indent from folder nesting depth. The converters are independent and keep no
 * state between calls. None supports converting back, so each fits only one-way bindings. The
 * multi-value converters read their inputs by position, so a binding must list its values in the
 * order that Convert casts them.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using CalleVex.Services.FileServiceImpl;
using System.Globalization;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;


namespace CalleVex.UI.Common
{
    class TreeViewItemConverter
    {
    }

    /// <summary>
    /// Maps a single bool, the item's selection state, to a component-relative image path string.
    /// The cast throws if the bound value is not a bool, including when it is null.
    /// </summary>
    public class TreeViewItemFolderIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string folderIcon = "";
            bool isSelected = (bool)value;
            if (isSelected)
            {
                // Selected items get the open folder icon and unselected ones get the empty folder
                // icon.
                folderIcon = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_folder_open_icon.png";
            }
            else
            {
                folderIcon = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png";
            }

            return folderIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Chooses a folder icon as a BitmapImage. The documents, music, pictures and video folders get
    /// their own icons whatever their selection state. Any other folder falls back to the open or
    /// empty icon chosen by selection.
    /// </summary>
    public class TreeViewItemFolderIconConverter2 : IMultiValueConverter
    {
        /// <summary>
        /// Buffer capacity passed to SHGetSpecialFolderPath. This is the Windows maximum path
        /// length.
        /// </summary>
        private const int MAX_PATH = 260;

        /// <summary>
        /// Win32 shell call that writes the path of the folder with the given CSIDL into lpszPath.
        /// With fCreate false, the folder is not created if it is missing.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner,
        System.Text.StringBuilder lpszPath, int nFolder, bool fCreate);
        //特殊的文件夹
        public enum CSIDL : int
        {
            CSIDL_DESKTOP = 0,
            /// <summary>
            /// 我的文档 Personal
            /// </summary>
            CSIDL_MYDOCUMENTS = 12,
            /// <summary>
            /// 我的音乐 My Music 
            /// </summary>
            CSIDL_MYMUSIC = 13,
            /// <summary>
            /// 我的视频 Video
            /// </summary>
            CSIDL_MYVIDEO = 14,
            CSIDL_DESKTOPDIRECTORY = 16,
            CSIDL_DRIVES = 17,
            /// <summary>
            /// 我的图片 My Pictures
            /// </summary>
            CSIDL_MYPICTURES = 39
        }

        /// <summary>
        /// values[0] must be the selection bool and values[1] the FileInfo_ for the folder. The
        /// casts throw for other types.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string folderIcon = "";
            bool isSelected = (bool)values[0];
            ImageSourceConverter converter = new ImageSourceConverter();
            FileInfo_ folderInfo = (FileInfo_)values[1];
            // Rebuilds the full path for comparison. For example, ParentPath C:\Users\me and Name
            // Music give C:\Users\me\Music. This must equal the special folder string exactly,
            // character case included.
            string path = folderInfo.ParentPath + "\\" + folderInfo.Name;
            StringBuilder myPath = new StringBuilder(MAX_PATH);
            // The video folder is looked up through the shell by CSIDL, while the other three
            // folders come from Environment.GetFolderPath. All of these lookups run again on every
            // conversion.
            SHGetSpecialFolderPath(IntPtr.Zero, myPath, (int)CSIDL.CSIDL_MYVIDEO, false);
            if (path == Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            {
                folderIcon = "/CalleVex.MainStage;component/Images/myComputer/icon/iconMyDocument.png";
            }
            else if (path == Environment.GetFolderPath(Environment.SpecialFolder.MyMusic))
            {
                folderIcon = "/CalleVex.MainStage;component/Images/myComputer/icon/iconMyMusic.png";
            }
            else if (path == Environment.GetFolderPath(Environment.SpecialFolder.MyPictures))
            {
                folderIcon = "/CalleVex.MainStage;component/Images/myComputer/icon/iconMyPicture.png";
            }
            else if (path == myPath.ToString())
            {
                folderIcon = "/CalleVex.MainStage;component/Images/myComputer/icon/iconMyVideo.png";
            }
            else
            {
                if (isSelected)
                {
                    folderIcon = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_folder_open_icon.png";
                }
                else
                {
                    folderIcon = "/CalleVex.MainStage;component/Images/myComputer/Icon16/16x16_empty_folder_icon.png";
                }
            }
            // Unlike TreeViewItemFolderIconConverter, this returns a BitmapImage rather than a
            // path string.
            return new BitmapImage(new Uri(folderIcon, UriKind.RelativeOrAbsolute));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class DMSListFolderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string iconUrl = "";
            // values[0] is the expanded state and values[1] the selected state. The four branches
            // cover every combination of the two. For example, expanded and selected gives
            // icon_folder_3, while collapsed and selected gives iconFolderOpen.
            bool isExpanded = (bool)values[0];
            bool isSelected = (bool)values[1];

            if (isExpanded && isSelected != false)
            {
                iconUrl = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_folder_3.png";
            }
            else if (!isExpanded && isSelected != false)
            {
                iconUrl = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/iconFolderOpen.png";
            }
            else if (!isExpanded && !isSelected)
            {
                iconUrl = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/iconFolderClose.png";
            }
            else if (isExpanded && !isSelected)
            {
                iconUrl = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_folder_2.png";
            }

            // Returns an absolute pack URI as a string, so the binding target must accept or
            // convert a string.
            return iconUrl;
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TreeViewForegroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush foreground = null;
            // values[0] is the selected state and values[1] the mouse-over state. A new brush is
            // created on every call.
            bool isSelected = (bool)values[0];
            bool isMouseOver = (bool)values[1];
            // Selected and hovered gives white text. Selected without hover gives a mid gray
            // (93,93,93). Every unselected item gets a darker gray (51,51,51), hovered or not.
            if (isSelected && isMouseOver != false)
            {
                foreground = new SolidColorBrush(Colors.White);
            }
            else if (isSelected && !isMouseOver)
            {
                foreground = new SolidColorBrush(Color.FromRgb(93, 93, 93));
            }
            else
            {
                foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            }
            return foreground;
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TreeViewLevelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a TreeViewItem; any other value leaves treeViewItem null, and the
            // Header access then throws. A header that is not a LocalFolder_ keeps level 1.
            TreeViewItem treeViewItem = value as TreeViewItem;
            LocalFolder_ localFolder = treeViewItem.Header as LocalFolder_;
            int level = 1;
            if (localFolder != null)
            {
                LocalFolder_ parentFolder = localFolder.Parent as LocalFolder_;
                // Counts consecutive LocalFolder_ ancestors and stops at the first parent that is
                // not a LocalFolder_. Example: a folder whose parent is a LocalFolder_, where that
                // parent's own parent is not one, ends at level 2.
                while (parentFolder != null)
                {
                    level++;
                    if (!(parentFolder.Parent is LocalFolder_))
                    {
                        break;
                    }
                    parentFolder = parentFolder.Parent as LocalFolder_;
                }
            }
            // The indent grows by 12 per level, so level 1 gives a left margin of 12 and level 2
            // gives 24.
            return new Thickness(12 * level, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
