/*
 * Popup where the user enters one title, description and, where offered, an open level that are
 * applied to every file in a pending transfer. Popup shows it inside a MessageBoxFrame, and the
 * constructor sets limits, hides fields and fills the open-level choices for each site. The
 * confirm button copies the entries onto the shared file objects, and both buttons close the
 * enclosing SubFrame. Closing by any path other than confirm sets CANCLE on the first file, which
 * the caller can check after the popup closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.Network.ToWeb
{
    public partial class DataEnteringPopup : UserControl
    {
        public ObservableCollection<ToWebFileObj> fileList;
        /// <summary>
        /// Starts true and is cleared only by the confirm button, so any other close counts as a
        /// cancel.
        /// </summary>
        private bool _iscencle = true;

        public DataEnteringPopup(WebApiType sitetype)
        {
            InitializeComponent();
            // 65001 is the Windows code page number for UTF-8; both text fields are set to it
            // before the per-site limits below.
            Txt_title.CodePage = 65001;
            Txt_Desc.CodePage = 65001;

            // Only Daum and YouTube get byte limits here; Picasa and photobucket keep the
            // defaults, and site types with no case are left unchanged.
            switch (sitetype)
            {
                case WebApiType.Daum:
                    Txt_title.MaxBytes = 78;
                    Txt_Desc.MaxBytes = 1000;
                    UI_OpenLevel.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.Flickr:
                    OpenLevel_Flickr();
                    ui_tblkByte1.Visibility = Visibility.Collapsed;
                    ui_tblkByte2.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.YouTube:
                    Txt_title.MaxBytes = 66;
                    UI_OpenLevel.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.Facebook:
                    UI_OpenLevel.Visibility = Visibility.Collapsed;
                    ui_tblkByte1.Visibility = Visibility.Collapsed;
                    ui_tblkByte2.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.RenRen:
                    UI_OpenLevel.Visibility = Visibility.Collapsed;
                    ui_tblkByte1.Visibility = Visibility.Collapsed;
                    ui_tblkByte2.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.Kaixin:
                    UI_OpenLevel.Visibility = Visibility.Collapsed;
                    ui_tblkByte1.Visibility = Visibility.Collapsed;
                    ui_tblkByte2.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.NaverBlog:
                    OpenLevel_simple();
                    ui_tblkByte1.Visibility = Visibility.Collapsed;
                    ui_tblkByte2.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.Picasa:
                    break;
                case WebApiType.Myspace:
                    OpenLevel_simple();
                    ui_tblkByte1.Visibility = Visibility.Collapsed;
                    ui_tblkByte2.Visibility = Visibility.Collapsed;
                    break;
                case WebApiType.photobucket:
                    break;
            }
        }

        private void OpenLevel_simple()
        {
            // Two choices, public and private, with the first one preselected.
            UI_ComboOpenLevel.Items.Add(Res.WEB_PUBLICK.ToString());
            UI_ComboOpenLevel.Items.Add(Res.SCH_Todo_Private.ToString());
            UI_ComboOpenLevel.SelectedIndex = 0;
        }

        private void OpenLevel_Flickr()
        {
            // Five choices for Flickr, with the first one preselected.
            UI_ComboOpenLevel.Items.Add(Res.WEB_PUBLICK_ME);
            UI_ComboOpenLevel.Items.Add(Res.WEB_PUBLICK_FRIEND);
            UI_ComboOpenLevel.Items.Add(Res.WEB_PUBLICK_FAMILY);
            UI_ComboOpenLevel.Items.Add(Res.WEB_PUBLICK_FRIEND_FAMILY);
            UI_ComboOpenLevel.Items.Add(Res.WEB_PUBLICK_ALL);
            UI_ComboOpenLevel.SelectedIndex = 0;
        }

        /// <summary>
        /// Confirm handler. The same title, description and open level are written onto every file
        /// in the list.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            foreach (ToWebFileObj obj in fileList)
            {
                obj.Title = Txt_title.Text;
                obj.Desc = Txt_Desc.Text;
                // When the site added no choices, as for Daum or YouTube, each file's OpenLeVel
                // keeps its earlier value.
                if (UI_ComboOpenLevel.Items.Count != 0)
                {
                    obj.OpenLeVel = UI_ComboOpenLevel.SelectedItem.ToString();
                }
            }
            _iscencle = false;
            ClosePopupWindow();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            if (_iscencle)
            {
                // Only the first file is flagged, so an empty list throws here.
                fileList[0].CANCLE = true;
            }

            // If no SubFrame ancestor is found, the as-cast yields null and the Close call throws.
            SubFrame temp = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            temp.Close();
        }

        /// <summary>
        /// The popup edits the items of the caller's collection directly; the ref parameter is
        /// never reassigned, so the caller keeps the same collection.
        /// </summary>
        public static void Popup(object owner, ref ObservableCollection<ToWebFileObj> _fileList, WebApiType sitetype)
        {
            DataEnteringPopup temp = new DataEnteringPopup(sitetype);
            temp.fileList = _fileList;
            MessageBoxFrame subFrameTemp = new MessageBoxFrame(temp, Res.CTM_ToWebTransfer);
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(owner, subFrameTemp, true);
        }
    }
}
