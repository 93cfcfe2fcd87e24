/*
 * Backs the popup that picks a contact picture. The user can copy an image file into the
 * application's Phone_name folder under a numbered name, choose an icon from categories built from
 * PhoneIconParser output, or reset to no image. Each choice ends in SelectedPhotoSetting, which
 * writes the type, local path and icon index into SelectedPhotoInfo. File and icon choices also
 * close the popup with DialogResult true, while delete leaves it open. Icon categories are loaded
 * only when IsIconSupported is set to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Collections.Generic;

using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Plugin.Phonebook;
using Phonebook.Popup;
using Kies.UI.Util;

namespace Phonebook.ViewModels
{
    /// <summary>
    /// Dependency object so bound views follow changes. Its defaults, index -1, type NONE and the
    /// default contact image, match what DeleteImageCommand_Execute writes.
    /// </summary>
    public class PhotoInfo : DependencyObject
    {
        public static readonly DependencyProperty PhotoIndexProperty =
            DependencyProperty.Register("PhotoIndex", typeof(int), typeof(PhotoInfo), new UIPropertyMetadata(-1));
        public int PhotoIndex { get { return (int)GetValue(PhotoIndexProperty); } set { SetValue(PhotoIndexProperty, value); } }

        public static readonly DependencyProperty PhotoLocalPathProperty =
            DependencyProperty.Register("PhotoLocalPath", typeof(string), typeof(PhotoInfo), new UIPropertyMetadata("pack://application:,,,/Kies.Theme;Component/Images/Contact/contact_cardview_image.png"));
        public string PhotoLocalPath { get { return (string)GetValue(PhotoLocalPathProperty); } set { SetValue(PhotoLocalPathProperty, value); } }

        public static readonly DependencyProperty PhotoTypeProperty =
            DependencyProperty.Register("PhotoType", typeof(string), typeof(PhotoInfo), new UIPropertyMetadata("NONE"));
        public string PhotoType { get { return (string)GetValue(PhotoTypeProperty); } set { SetValue(PhotoTypeProperty, value); } }
    }

    /// <summary>
    /// 주소록 편집창의 이미지 크게보기 팝업기능 ViewModel
    /// </summary>
    public class PhonebookImageEditPopupViewModel : ViewModelBase
    {
        Dictionary<string, IconItems> _iconDictionary = null;
        /// <summary>
        /// 아이콘 후보그룹 Dictionary
        /// <para> Key : 아이콘그룹 카테고리 이름 </para>
        /// <para> Value : 카테고리에 해당하는 아이콘 그룹리스트 (IconItems 형) </para>
        /// </summary>
        public Dictionary<string, IconItems> IconDictionary { get { return _iconDictionary; } set { _iconDictionary = value; OnPropertyChanged("IconDictionary"); } }

        // 업로드할 사진 정보
        public PhotoInfo SelectedPhotoInfo { get; set; }

        // 아이콘 지원 여부 프로퍼티
        bool _isIconSupported = false;
        public bool IsIconSupported
        {
            get { return _isIconSupported; }
            // Each assignment of true rebuilds IconDictionary from the copied icon file when it
            // exists, or from an empty path otherwise. Assigning false leaves any loaded
            // dictionary in place.
            set
            {
                _isIconSupported = value;
                if (_isIconSupported)
                {
                    string filePath = File.Exists(PhonebookDeviceDataStore.PhonebookIconCopyedPath) ? PhonebookDeviceDataStore.PhonebookIconCopyedPath : String.Empty;

                    // May become null when the parser yields no icons, which callers binding to it
                    // must allow for.
                    IconDictionary = GetItemDictionary(filePath);
                }

                OnPropertyChanged("IsIconSupported");
            }
        }
        // No-Image 로 롤백시킬 때 사용
        private static string TmpIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Contact/contact_cardview_image.png";

        public PhonebookImageEditPopupViewModel() : base()
        {
            SelectedPhotoInfo = new PhotoInfo();
        }

        #region Command properties

        private RelayCommand _openFileDialogCommand;
        public ICommand OpenFileDialogCommand
        {
            get
            {
                if (_openFileDialogCommand == null)
                {
                    _openFileDialogCommand = new RelayCommand(
                        param => OpenFileDialogCommand_Execute(param),
                        canexecute => true);
                }

                return _openFileDialogCommand;
            }
        }

        private RelayCommand _deleteImageCommand;
        public ICommand DeleteImageCommand
        {
            get
            {
                if (_deleteImageCommand == null)
                {
                    _deleteImageCommand = new RelayCommand(
                        param => DeleteImageCommand_Execute(param),
                        canexecute => true);
                }
                return _deleteImageCommand;
            }
        }

        private RelayCommand _selectIconCommand;
        public ICommand SelectIconCommand
        {
            get
            {
                if (_selectIconCommand == null)
                {
                    _selectIconCommand = new RelayCommand(
                        param => SelectIconCommand_Execute(param),
                        canexecute => true);
                }
                return _selectIconCommand;
            }
        }
        #endregion

        #region Command methods

        /// <summary>
        /// The current directory is saved before the dialog and reassigned at the end, so the
        /// process-wide working directory is unchanged on the normal paths.
        /// </summary>
        public void OpenFileDialogCommand_Execute(object sender)
        {
            string curDirectory = Environment.CurrentDirectory;

            Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();
            open.RestoreDirectory = true;

            open.Filter = string.Empty;
            // Four filter pairs are built; the first, combining all image types, is the one
            // selected when the dialog opens.
            open.Filter += "All Image Files (.jpg,.png,.bmp)|" + "*.jpg;*.jpeg;*.png;*.bmp";  // 처음에 이미 만들어져 있는 '*.jpg' 나 '*.png' 형식이 나온다
            open.Filter += "|jpg Files (.jpg)|" + "*.jpg;*.jpeg"; 
            open.Filter += "|png Files (.png)|" + "*.png";
            open.Filter += "|bmp Files (.bmp)|" + "*.bmp";
            if (open.ShowDialog() == true)
            {
                // The command parameter must be the popup itself; for any other sender the chosen
                // file is ignored and nothing is copied.
                PhonebookImageEditPopUp popup = sender as PhonebookImageEditPopUp;
                
                if (popup != null)
                {
                    if (File.Exists(open.FileName))
                    {
                        string iconPath = PimsEnvironment._defaultPIMSPath + @"\Phone_name\";
                        if (!System.IO.Directory.Exists(iconPath))
                            System.IO.Directory.CreateDirectory(iconPath);

                        System.IO.FileInfo fileinfo = new System.IO.FileInfo(open.FileName);
                        string copyFilePath = "";
                        // The copy is named after the source file plus a counter that starts at 0,
                        // so photo.jpg becomes photo(0).jpg, or photo(1).jpg when photo(0).jpg
                        // already exists.
                        string filename = fileinfo.Name.Replace(fileinfo.Extension, "");
                        int cnt = 0;

                        while (true)
                        {
                            copyFilePath = iconPath + filename + "(" + cnt + ")" + fileinfo.Extension;

                            if (!File.Exists(copyFilePath))
                                break;

                            cnt++;
                        }

                        try
                        {
                            // If the copy fails, the exception is logged and the method returns
                            // with the popup still open and SelectedPhotoInfo unchanged.
                            File.Copy(open.FileName, copyFilePath);
                        }
                        catch (Exception e)
                        {
                            Log(e.ToString());

                            return;
                        }

                        // Records the copied path rather than the original, with index -1 because
                        // a file photo has no icon index.
                        SelectedPhotoSetting("IMAGE_PHOTO", copyFilePath, -1);

                        popup.DialogResult = true;
                        popup.Close();
                    }
                }
            }

            Environment.CurrentDirectory = curDirectory;
        }

        public void DeleteImageCommand_Execute(object sender)
        {
            // Resets to the NONE type and the default image without closing the popup.
            SelectedPhotoSetting("NONE", TmpIconPath, -1);
        }

        public void SelectIconCommand_Execute(object sender)
        {
            // The sender is the Border of an icon tile whose DataContext is an IconItem. The popup
            // is then found by walking up from that Border to its UserControl ancestor and closed
            // even when no IconItem was found.
            Border border = sender as Border;
            if (border != null)
            {
                IconItem item = border.DataContext as IconItem;
                if (item != null)
                {
                    SelectedPhotoSetting("IMAGE_ICON", item.FilePath, item.Index);
                }
            }

            PhonebookImageEditPopUp popup = VisualTreeSearch.FindByParentType(border, typeof(UserControl)) as PhonebookImageEditPopUp;
            if (popup != null)
            {
                popup.DialogResult = true;
                popup.Close();
            }
        }

        #endregion

        public void SelectedPhotoSetting(string photoType, string photoLocalPath, int photoIndex)
        {
            SelectedPhotoInfo.PhotoType = photoType;
            SelectedPhotoInfo.PhotoLocalPath = photoLocalPath;
            SelectedPhotoInfo.PhotoIndex = photoIndex;
        }

        /// <summary>
        /// 전체 아이콘 중 주소록에 사용할 수 있는 column 의 icon 들을 분류하는 함수
        /// </summary>
        /// <param name="groupIconPath"> 주소록 모든 icon 이 적힌 csv 파일 경로 </param>
        /// <returns></returns>
        private Dictionary<String, IconItems> GetItemDictionary(string groupIconPath)
        {
            // Returns null when the parser finds no icons; otherwise returns exactly three
            // localized categories, any of which may be empty. For example, icons with categories
            // 0, 1 and 7 land one each in animal, human and other.
            IconItems items = new PhoneIconParser(groupIconPath).IconList;
            if (items.Count == 0)
                return null;

            Dictionary<String, IconItems> retItemsDic = new Dictionary<string, IconItems>();
            retItemsDic.Add(Res.MNU_Animal, new IconItems());
            retItemsDic.Add(Res.MNU_Human, new IconItems());
            retItemsDic.Add(Res.MNU_CalType_Other, new IconItems());

            foreach (IconItem item in items)
            {
                switch (item.Category)
                {
                    // 0 : animal
                    case 0:
                        retItemsDic[Res.MNU_Animal].Add(item);
                        break;

                    // 1 : human
                    case 1:
                        retItemsDic[Res.MNU_Human].Add(item);
                        break;

                    default:
                        retItemsDic[Res.MNU_CalType_Other].Add(item);
                        break;
                }
            }

            return retItemsDic;
        }

        #region Logger

        /// <summary>
        /// Must be assigned before any Log call. The one-argument overload passes a call stack
        /// depth of 3 to the logger.
        /// </summary>
        public static ILogger Logger = null;
        public static void Log(String msg, int callStackDepth)
        {
            Logger.Log(msg, callStackDepth);
        }

        public static void Log(String msg)
        {
            Log(msg, 3);
        }

        #endregion
    }
}
