/*
 * WPF value converters, a save-choice popup and two widget controls for a message viewer. The
 * converters turn a message date into a relative week or month label, and turn a message's
 * attachments or media-type flags into button visibility or an icon URI. Others turn a bool, a
 * service state, a collection size or a service count into visibility, enabled state or a margin.
 * The popup records which save option was picked and closes the sub-frame it was given. The
 * thumbnail control keeps a list of file paths, hands it to its image item control and raises
 * fileUpdateEvent with a name and size text. The main window runs a one-time codec check on load
 * and forwards a guide request to the shell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Data;
using System.Security.Permissions;
using System.Globalization;
using System.Printing;
using System.Xml.Serialization;
using System.IO;

using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Media;
using CalleVex.Widget;
using CalleVex.UI;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.Widget.MessageViewer
{
    /// <summary>
    /// Converter from DateTime to the name of its week group
    /// </summary>
    public class WeekGroupConvertor : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Counts whole days between today and the value's date, then divides by 7, so groups are
        /// 7-day buckets rather than calendar weeks. For example, an item 10 days old gives 10/7 =
        /// 1, which is last week, and one 6 days old gives 0, which is this week. The value must be
        /// a DateTime, because any other type throws at the cast.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            DateTime now = (DateTime)value;
            DateTime currentshowDate = System.DateTime.Today;

            TimeSpan dateSpan;
            int nGapWeek = 0;
            string sShowName = "";

            dateSpan = currentshowDate - now.Date;
            nGapWeek = dateSpan.Days / 7;

            if (nGapWeek == 0)
            {
                sShowName = Res.MMW_ThisWeek;
            }
            else if (nGapWeek == 1)
            {
                sShowName = Res.MMW_LastWeek;
            }
            else
            {
                // The format string gets the week count as argument {0}, for example 3 for an item
                // 21 to 27 days old.
                string format = Res.MMW_Before_N_Weeks;
                sShowName = string.Format(format, nGapWeek);
            }

            return sShowName;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Converter from DateTime to the name of its month group
    /// </summary>
    public class MonthGroupConvertor : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Compares calendar months, not elapsed days, so the day of the month is ignored. If today
        /// is in February and the item is from the previous December, nGapYear is 1 and nGapMonth
        /// is 2 - 12 = -10, giving 12 - 10 = 2 months.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            DateTime now = (DateTime)value;
            DateTime currentshowDate = System.DateTime.Today;
            int nGapYear = 0;
            int nGapMonth = 0;
            int nGapTotalMonth = 0;
            string sShowName = "";

            nGapYear = currentshowDate.Year - now.Date.Year;
            nGapMonth = currentshowDate.Month - now.Date.Month;
            nGapTotalMonth = (nGapYear * 12) + nGapMonth;

            if (nGapTotalMonth == 0)
            {
                sShowName = Res.MMW_ThisMonth;
            }
            else if (nGapTotalMonth == 1)
            {
                sShowName = Res.MMW_LastMonth;
            }
            else
            {
                string format = Res.MMW_Before_N_Months;
                sShowName = string.Format(format, nGapTotalMonth);
            }

            return sShowName;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Converter for Visible Attach button of Menu
    /// </summary>
    public class AttatchBtnVisibleConvertor : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Shows the attach button if the item has at least one attached file or any page carries
        /// an image, sound or video. Each check returns on its first hit, so later pages are not
        /// scanned.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value is MessageItem == false)
                return Visibility.Collapsed;

            MessageItem item = (MessageItem)value;

            if (item.AttachedFileList.Count > 0)
                return Visibility.Visible;

            foreach (MessagePage page in item.PageList)
            {
                if (page.HasImage)
                    return Visibility.Visible;

                if (page.HasSound)
                    return Visibility.Visible;

                if (page.HasVideo)
                    return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Converter from media type of an attached file to its icon
    /// </summary>
    public class AttatchFileTypeConvertor : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The flags are tested in the order Sound, Video, Image, so a value with several flags
        /// gets the first matching icon. Sound plus Image yields the music icon. A type with none
        /// of these flags gets the generic icon, and a value that is not an EMediaType yields null.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value is EMediaType == false)
                return null;

            EMediaType type = (EMediaType)value;


            if ((type & EMediaType.Sound) == EMediaType.Sound)
            {
                return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/MessageViewer_music.png";
            }
            if ((type & EMediaType.Video) == EMediaType.Video)
            {
                return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/MessageViewer_movie.png";
            }
            if ((type & EMediaType.Image) == EMediaType.Image)
            {
                return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/MessageViewer_image.png";
            }

            return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/MessageViewer_etc.png";
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return null;
        }
    }


    /// <summary>
    /// Converter to Visible or Invisible.
    /// </summary>
    public class BoolToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Non-bool and null values always collapse. When any converter parameter is supplied,
        /// whatever its value, the mapping is inverted, so true collapses and false shows.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value == null || (value is bool) == false)
                return System.Windows.Visibility.Collapsed;

            if (param == null)  //default
            {
                if ((bool)value)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
            else                //revert
            {
                if ((bool)value)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converter to Enabled or Disabled.
    /// </summary>
    public class NullToDisableConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Each bound value is optional by position. A null first value disables. A second value of
        /// Wakeup or Sleep disables. A third value that is an empty collection disables. Anything
        /// else enables, including a third value that is not a collection.
        /// </summary>
        public object Convert(object[] value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value.Length > 0 && value[0] == null)
                return false;

            // for WakeUp
            if (value.Length > 1 && value[1] is ServiceState)
            {
                if (((ServiceState)value[1] == ServiceState.Wakeup) || ((ServiceState)value[1] == ServiceState.Sleep))
                    return false;
            }

            if (value.Length > 2 && value[2] is System.Collections.ICollection)
            {
                if (value[2] == null || ((System.Collections.ICollection)(value[2])).Count == 0)
                    return false;
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] typeTarget, object param, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converter to Enabled or Disabled.
    /// </summary>
    public class SingleNullServiceDisableConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Enables only when the value is an ObservableCollection&lt;IService&gt; holding two or
        /// more services. A collection of one or zero, or any other type, disables.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value is ObservableCollection<IService>)
            {
                if ((value as ObservableCollection<IService>).Count <= 1)
                    return false;

                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converter to the margin of the save notice.
    /// </summary>
    public class SaveNoticePositionConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            // A non-bool value is treated like true and gets the 50-pixel left margin. Only an
            // explicit false moves the notice to 80.
            if (!(value is bool) || (bool)value)
                return new Thickness(50, 60, 0, 0);
            else
                return new Thickness(80, 60, 0, 0);
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Interaction logic for SelectedSavePopUp.xaml
    /// </summary>
    public partial class SelectedSavePopUp : UserControl
    {
        /// <summary>
        /// 1 means save the selected item and 2 means save all, as set by the radio buttons. It
        /// starts at 1.
        /// </summary>
        public int SaveIndex = 1;
        /// <summary>
        /// Set to true only by the confirm button, so closing by any other path leaves it false.
        /// </summary>
        public bool IsOK = false;

        /// <summary>
        /// Must be assigned by the caller before either button is clicked, since both handlers call
        /// Close on it.
        /// </summary>
        public SubFrame SubFrameInstance;

        public SelectedSavePopUp()
        {
            InitializeComponent();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (false == (sender is System.Windows.Controls.RadioButton))
                return;

            // Tags are compared with Object.Equals, so only the exact strings "Select" and "All"
            // change SaveIndex. Any other tag leaves the previous choice.
            if (Object.Equals((sender as System.Windows.Controls.RadioButton).Tag, "Select"))
            {
                SaveIndex = 1;
            }
            else if (Object.Equals((sender as System.Windows.Controls.RadioButton).Tag, "All"))
            {
                SaveIndex = 2;
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IsOK = true;
            SubFrameInstance.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            SubFrameInstance.Close();
        }
    }

    /// <summary>
    /// Interaction logic for MessageThumbnailImageContent.xaml
    /// </summary>
    public partial class MessageThumbnailImageContent : UserControl, IThumbnailMediaBase
    {
        /// <summary>
        /// Raised with a file name and a size or resolution text whenever the shown image changes.
        /// </summary>
        public event ImageFileUpdateEventHandler fileUpdateEvent;

        private ArrayList _playItemList;
        /// <summary>
        /// Index into _playItemList used by UiUpdate. SaveCurrentFile uses the image control's
        /// CurrentItemIndex instead.
        /// </summary>
        private int _playItemCurrentIndex;

        public MessageThumbnailImageContent()
        {
            InitializeComponent();

            _playItemList = new ArrayList();
            _playItemCurrentIndex = 0;

            ui_iicContent.ItemChanged += new RoutedEventHandler(ui_iicContent_ItemChanged);

            ui_iicContent.MouseEnter += new MouseEventHandler(IicContent_MouseEnter);
            ui_iicContent.MouseLeave += new MouseEventHandler(IicContent_MouseLeave);
        }

        /// <summary>
        /// Builds the text as resolution, " - ", then file size, taken from the image control that
        /// raised the change.
        /// </summary>
        void ui_iicContent_ItemChanged(object sender, RoutedEventArgs e)
        {
            ImageItemCtrl iic = sender as ImageItemCtrl;
            string resolution = iic.ImageResolution + " - " + iic.ImageFileSize;

            if (fileUpdateEvent != null)
                fileUpdateEvent(iic.FileName, resolution);
        }

        void IicContent_MouseEnter(object sender, MouseEventArgs e)
        {
            ui_iicContent.ImgView_MouseEnter(sender, e);
        }

        private void IicContent_MouseLeave(object sender, MouseEventArgs e)
        {
            ui_iicContent.ImgView_MouseLeave(sender, e);
        }

        public void TestAddFile()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = Res.CMN_FILETYPEALLFILES;
            dialog.Title = "Add File";

            // ShowDialog returns a nullable bool, and only an explicit true adds the chosen path.
            if (dialog.ShowDialog().Value == true)
            {
                AddPlayItem(dialog.FileName);
            }
        }

        public void SaveCurrentFile()
        {
            // Guards the list lookup below. When the control's current index is at or beyond the
            // list count, no file is saved and a message is shown.
            if (_playItemList.Count <= ui_iicContent.CurrentItemIndex)
            {
                System.Windows.MessageBox.Show(Res.MMW_MSG_SaveNoFile);
                return;
            }

            SaveFileWindow _saveFileWindow = new SaveFileWindow();
            _saveFileWindow.Filter = "All Files|*.*";
            // The suggested name is the text after the last '-' in the stored path, see
            // ConvertFilePathToFileName.
            _saveFileWindow.InitialFileName = ConvertFilePathToFileName((string)_playItemList[ui_iicContent.CurrentItemIndex]);

            MessageBoxFrame _saveFrame = new MessageBoxFrame(_saveFileWindow, Res.CMN_SaveAs_File);
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, _saveFrame, true);

            // An empty or null FileName means the dialog gave no target and nothing is copied.
            // An existing target file is overwritten.
            if (_saveFileWindow.FileName != null && _saveFileWindow.FileName != string.Empty)
                System.IO.File.Copy((string)_playItemList[ui_iicContent.CurrentItemIndex], _saveFileWindow.FileName, true);
        }

        /// <summary>
        /// Clear empties the previous ArrayList object itself, so any holder of that object, such
        /// as one handed out by SetPlayList, also sees it emptied. The list is then replaced by a
        /// shallow clone, so later Add and Del calls do not change the caller's list.
        /// </summary>
        public void SetPlayItem(ArrayList clonePlayList)
        {
            _playItemList.Clear();
            _playItemList = (ArrayList)clonePlayList.Clone();
        }
        public void AddPlayItem(string playItemPath)
        {
            _playItemList.Add(playItemPath);
        }
        /// <summary>
        /// Removes only the first entry equal to the path. A path that is not in the list is
        /// ignored.
        /// </summary>
        public void DelPlayItem(string delItemPath)
        {
            int ret = _playItemList.IndexOf(delItemPath);
            if (ret >= 0)
            {
                _playItemList.RemoveAt(ret);
            }
        }
        /// <summary>
        /// Passes the list itself, not a copy, to the image control. An empty or null list is not
        /// passed, so the control keeps whatever list it had before.
        /// </summary>
        public void SetPlayList()
        {
            if (_playItemList != null && _playItemList.Count > 0)
            {
                ui_iicContent.ImageItemList = _playItemList;
            }
        }

        void UiUpdate()
        {
            if (fileUpdateEvent != null)
            {
                String resolution;
                PhotoInfo photoInfo = GetImageInfo((string)_playItemList[_playItemCurrentIndex]);

                if (photoInfo != null)
                {
                    // Size is bytes / 1024 rounded to two places, for example 1536 bytes gives 1.5
                    // kb. The text reads like "640*480 | 1.5 kb".
                    resolution = String.Format("{0}*{1} | {2} kb", photoInfo.Width, photoInfo.Height, Math.Round((float)photoInfo.FileSize / 1024, 2));
                }
                else
                {
                    // When photo info cannot be read, the file length is used instead and the
                    // resolution part becomes the literal "null".
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo((string)_playItemList[_playItemCurrentIndex]);
                    resolution = String.Format("null | {0} kb", Math.Round((float)fileInfo.Length / 1024, 2));
                }

                fileUpdateEvent(ConvertFilePathToFileName((string)_playItemList[_playItemCurrentIndex]), resolution);
            }
        }

        /// <summary>
        /// Returns the substring after the last '-'. For example, "C:\\data\\12-photo.jpg" gives
        /// "photo.jpg". A path without '-' returns null, and a path ending in '-' returns an empty
        /// string.
        /// </summary>
        private String ConvertFilePathToFileName(String filepath)
        {
            String filename = null;
            int findNum = filepath.LastIndexOf("-");
            if (findNum >= 0 && findNum < filepath.Length)
                filename = filepath.Substring(findNum + 1, filepath.Length - (findNum + 1));

            return filename;
        }

        /// <summary>
        /// Returns null when the media manager reports failure, which lets UiUpdate fall back to
        /// plain file size.
        /// </summary>
        PhotoInfo GetImageInfo(string filePath)
        {
            MediaFileManager mediaFileManager = new MediaFileManager();
            PhotoInfo photoInfo = new PhotoInfo(filePath);

            if (mediaFileManager.GetPhotoInfo(ref photoInfo) == false)
                return null;

            return photoInfo;
        }
    }

    /// <summary>
    /// Interaction logic for MessageViewerMainWindow.xaml
    /// </summary>
    public partial class MessageViewerMainWindow : System.Windows.Controls.UserControl
    {
        public enum MMW_MessageType
        {
            NoDataSource,
            LockApplication,
            LockInbox,
            LockSent,
            LockDraft,
            LockStored,
            DisableMode,
            DataLoad,
            NoMessageData,
            NotSupport,
            None
        }

        bool _isLoded = false;

        public MessageViewerMainWindow()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(MessageViewerMainWindow_Loaded);
        }

        /// <summary>
        /// The flag and the handler removal together keep the check to the first load, even if the
        /// control is loaded again after being re-attached to the visual tree.
        /// </summary>
        void MessageViewerMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isLoded == false)
            {
                if (!string.Equals(RegistryManager.Region, "KR"))
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate() { MyFreeCheck.CheckMyfreeCodec(Res.CMN_Install_MyfreeCodec); }));

                Loaded -= new RoutedEventHandler(MessageViewerMainWindow_Loaded);
                _isLoded = true;
            }
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            // The event carries this assembly's name as the widget namespace, so the shell can
            // tell which widget's guide to show.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                PopupEasyGuideArgs guideArgs = new PopupEasyGuideArgs();
                guideArgs.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;
                guideArgs.EventName = WidgetEventName.PopupEasyGuide;
                guideArgs.Destination = WidgetEventDestination.Shell;
                WidgetEventAgent.CallEvent(this, guideArgs);
            }));
        }

    }
}
