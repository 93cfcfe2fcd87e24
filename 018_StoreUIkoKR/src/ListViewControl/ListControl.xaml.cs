/*
 * Shows store rows, each an XmlElement, in a GridView and turns the clicks, keys and commands on
 * those rows into calls to the static Utils helpers for playback, download, ringtone download or
 * gift, page navigation and cart deletion. Columns are built once, on the first Loaded event, from
 * whichever header-text dependency properties the host has set to a non-empty string; the order of
 * checks in SetBindingList fixes the column order. Command handlers receive the row element as
 * their parameter and read its child nodes by name. PRIVINIXContentType and PRIVINIXSaveboxType
 * choose the download and delete branches, and the paging properties copy their values into static
 * Utils fields that every instance shares. The playback handlers share a set of private string
 * fields that SetSelectedItemData fills from the chosen row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using StoreUI_ko_KR.Common;
using CalleVex.Common;
using CalleVex.UI.Dialogs;
using StoreUI_ko_KR.Properties;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// ListControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ListControl : UserControl
    {
        /// <summary>
        /// Only sets a default header type, loads the XAML, and hooks the context-menu guard.
        /// Column building waits for Loaded so that header properties set by the host's markup,
        /// which are applied after this constructor returns, are already present.
        /// </summary>
        public ListControl()
        {
            // Assigned before InitializeComponent as a default. A value set in the host's markup
            // is applied later and replaces it. SetBindingHeaderStyle has no case for "G", so with
            // this default the styles declared in ListControl.xaml stay in place.
            PRIVINIXListHederType = "G";

            InitializeComponent();

            // Context Menu를 열 때, 아이템이 선택 되지 않았으면 열리지 않도록 처리
            this.ContextMenuOpening += new ContextMenuEventHandler(ListControl_ContextMenuOpening);
        }

        #region DependencyProperty

        /// <summary>
        /// Each string property from here to PRIVINIXBellDownCnt is the header text of one optional
        /// column. The default is string.Empty, and SetBindingList adds the column only when the
        /// text is non-empty. A value set after the first Loaded event adds nothing, because
        /// columns are built only once.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXSongTitleProperty = DependencyProperty.RegisterAttached("PRIVINIXSongTitle", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty PRIVINIXSongPriceProperty = DependencyProperty.RegisterAttached("PRIVINIXSongPrice", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));


        public static readonly DependencyProperty PRIVINIXDownloadSongPriceProperty = DependencyProperty.RegisterAttached("PRIVINIXDownloadSongPrice", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty PRIVINIXSongPlayTimeProperty = DependencyProperty.RegisterAttached("PRIVINIXSongPlayTime", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXSongGenreProperty = DependencyProperty.RegisterAttached("PRIVINIXSongGenre", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXArtistNameProperty = DependencyProperty.RegisterAttached("PRIVINIXArtistName", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty PRIVINIXAlbumTitleProperty = DependencyProperty.RegisterAttached("PRIVINIXAlbumTitle", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXReleaseDateProperty = DependencyProperty.RegisterAttached("PRIVINIXReleaseDate", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXDownloadSongProperty = DependencyProperty.RegisterAttached("PRIVINIXDownloadSong", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        
        public static readonly DependencyProperty PRIVINIXHumanRoleNameProperty = DependencyProperty.RegisterAttached("PRIVINIXHumanRoleName", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty PRIVINIXHumanRoleName2Property = DependencyProperty.RegisterAttached("PRIVINIXHumanRoleName2", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        
        
        public static readonly DependencyProperty PRIVINIXMusicVideoTitleProperty = DependencyProperty.RegisterAttached("PRIVINIXMusicVideoTitle", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXMusicVideoPriceProperty = DependencyProperty.RegisterAttached("PRIVINIXMusicVideoPrice", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty PRIVINIXVideoTitleProperty = DependencyProperty.RegisterAttached("PRIVINIXVideoTitle", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXVideoPriceProperty = DependencyProperty.RegisterAttached("PRIVINIXVideoPrice", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXVideoGenreProperty = DependencyProperty.RegisterAttached("PRIVINIXVideoGenre", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXVideoPlayTimeProperty = DependencyProperty.RegisterAttached("PRIVINIXVideoPlayTime", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXFileSizeProperty = DependencyProperty.RegisterAttached("PRIVINIXFileSize", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        
        public static readonly DependencyProperty PRIVINIXDeleteItemProperty = DependencyProperty.RegisterAttached("PRIVINIXDeleteItem", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty PRIVINIXBellTitleProperty = DependencyProperty.RegisterAttached("PRIVINIXBellTitle", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXBellArtistProperty = DependencyProperty.RegisterAttached("PRIVINIXBellArtist", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXBellPlayProperty = DependencyProperty.RegisterAttached("PRIVINIXBellPlay", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXBellDownProperty = DependencyProperty.RegisterAttached("PRIVINIXBellDown", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXBellPresentProperty = DependencyProperty.RegisterAttached("PRIVINIXBellPresent", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXBellTelecomProperty = DependencyProperty.RegisterAttached("PRIVINIXBellTelecom", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));
        public static readonly DependencyProperty PRIVINIXBellDownCntProperty = DependencyProperty.RegisterAttached("PRIVINIXBellDownCnt", typeof(string), typeof(ListControl), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to SelectionMode.Extended, so several rows can be selected. The Delete-key
        /// handler relies on this when it removes every selected row.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXSelectionModeProperty = DependencyProperty.RegisterAttached("PRIVINIXSelectionMode", typeof(SelectionMode), typeof(ListControl), new UIPropertyMetadata(SelectionMode.Extended));
        /// <summary>
        /// Int32.MinValue is the "not set" default for both paging properties. The change callback
        /// ignores that value, so the static Utils fields are written only when the host supplies a
        /// real number.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXDataPerPageProperty = DependencyProperty.RegisterAttached("PRIVINIXDataPerPage", typeof(int), typeof(ListControl), new UIPropertyMetadata(Int32.MinValue, new PropertyChangedCallback(pagingInfoChangedCallBack)));
        public static readonly DependencyProperty PRIVINIXCurrentPageProperty = DependencyProperty.RegisterAttached("PRIVINIXCurrentPage", typeof(int), typeof(ListControl), new UIPropertyMetadata(Int32.MinValue, new PropertyChangedCallback(pagingInfoChangedCallBack)));
        
        /// <summary>
        /// No default is given, so an unset value reads as int's default, 0. GetDownloadType maps 0
        /// to Music/Normal, and DeleteProcess leaves the cart content type empty for it.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXContentTypeProperty = DependencyProperty.RegisterAttached("PRIVINIXContentType", typeof(int), typeof(ListControl), new UIPropertyMetadata());
        /// <summary>
        /// No default is given, so an unset value reads as null. That is unequal to "U", "C" and
        /// "B" in the handlers, and GetSaveboxType maps it to NonDrm.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXSaveboxTypeProperty = DependencyProperty.RegisterAttached("PRIVINIXSaveboxType", typeof(string), typeof(ListControl), new UIPropertyMetadata());
        
        /// <summary>
        /// Like every wrapper below, this only forwards to GetValue/SetValue. WPF markup and
        /// bindings write the dependency property directly, so any extra logic placed in these
        /// setters would not run for them.
        /// </summary>
        public string PRIVINIXSongTitle
        {
            get
            {
                return (string)GetValue(PRIVINIXSongTitleProperty);
            }
            set
            {
                SetValue(PRIVINIXSongTitleProperty, value);
            }
        }

        public string PRIVINIXSongPrice
        {
            get
            {
                return (string)GetValue(PRIVINIXSongPriceProperty);
            }
            set
            {
                SetValue(PRIVINIXSongPriceProperty, value);
            }
        }

        public string PRIVINIXDownloadSongPrice
        {
            get
            {
                return (string)GetValue(PRIVINIXDownloadSongPriceProperty);
            }
            set
            {
                SetValue(PRIVINIXDownloadSongPriceProperty, value);
            }
        }

        public string PRIVINIXSongPlayTime
        {
            get
            {
                return (string)GetValue(PRIVINIXSongPlayTimeProperty);
            }
            set
            {
                SetValue(PRIVINIXSongPlayTimeProperty, value);
            }
        }
        public string PRIVINIXSongGenre
        {
            get
            {
                return (string)GetValue(PRIVINIXSongGenreProperty);
            }
            set
            {
                SetValue(PRIVINIXSongGenreProperty, value);
            }
        }
        public string PRIVINIXArtistName
        {
            get
            {
                return (string)GetValue(PRIVINIXArtistNameProperty);
            }
            set
            {
                SetValue(PRIVINIXArtistNameProperty, value);
            }
        }

        public string PRIVINIXAlbumTitle
        {
            get
            {
                return (string)GetValue(PRIVINIXAlbumTitleProperty);
            }
            set
            {
                SetValue(PRIVINIXAlbumTitleProperty, value);
            }
        }
        public string PRIVINIXReleaseDate
        {
            get
            {
                return (string)GetValue(PRIVINIXReleaseDateProperty);
            }
            set
            {
                SetValue(PRIVINIXReleaseDateProperty, value);
            }
        }
        public string PRIVINIXDownloadSong
        {
            get
            {
                return (string)GetValue(PRIVINIXDownloadSongProperty);
            }
            set
            {
                SetValue(PRIVINIXDownloadSongProperty, value);
            }
        }
        
        public string PRIVINIXHumanRoleName 
        {
            get
            {
                return (string)GetValue(PRIVINIXHumanRoleNameProperty);
            }
            set
            {
                SetValue(PRIVINIXHumanRoleNameProperty, value);
            }
        }

        public string PRIVINIXHumanRoleName2
        {
            get
            {
                return (string)GetValue(PRIVINIXHumanRoleName2Property);
            }
            set
            {
                SetValue(PRIVINIXHumanRoleName2Property, value);
            }
        }
        
        public string PRIVINIXMusicVideoTitle
        {
            get
            {
                return (string)GetValue(PRIVINIXMusicVideoTitleProperty);
            }
            set
            {
                SetValue(PRIVINIXMusicVideoTitleProperty, value);
            }
        }
        public string PRIVINIXMusicVideoPrice
        {
            get
            {
                return (string)GetValue(PRIVINIXMusicVideoPriceProperty);
            }
            set
            {
                SetValue(PRIVINIXMusicVideoPriceProperty, value);
            }
        }

        public string PRIVINIXVideoTitle
        {
            get
            {
                return (string)GetValue(PRIVINIXVideoTitleProperty);
            }
            set
            {
                SetValue(PRIVINIXVideoTitleProperty, value);
            }
        }
        public string PRIVINIXVideoPrice
        {
            get
            {
                return (string)GetValue(PRIVINIXVideoPriceProperty);
            }
            set
            {
                SetValue(PRIVINIXVideoPriceProperty, value);
            }
        }
        public string PRIVINIXVideoPlayTime
        {
            get
            {
                return (string)GetValue(PRIVINIXVideoPlayTimeProperty);
            }
            set
            {
                SetValue(PRIVINIXVideoPlayTimeProperty, value);
            }
        }
        public string PRIVINIXVideoGenre
        {
            get
            {
                return (string)GetValue(PRIVINIXVideoGenreProperty);
            }
            set
            {
                SetValue(PRIVINIXVideoGenreProperty, value);
            }
        }
        public string PRIVINIXFileSize
        {
            get
            {
                return (string)GetValue(PRIVINIXFileSizeProperty);
            }
            set
            {
                SetValue(PRIVINIXFileSizeProperty, value);
            }
        }
        public string PRIVINIXDeleteItem
        {
            get
            {
                return (string)GetValue(PRIVINIXDeleteItemProperty);
            }
            set
            {
                SetValue(PRIVINIXDeleteItemProperty, value);
            }
        }

        public string PRIVINIXBellTitle
        {
            get
            {
                return (string)GetValue(PRIVINIXBellTitleProperty);
            }
            set
            {
                SetValue(PRIVINIXBellTitleProperty, value);
            }
        }
        public string PRIVINIXBellArtist
        {
            get
            {
                return (string)GetValue(PRIVINIXBellArtistProperty);
            }
            set
            {
                SetValue(PRIVINIXBellArtistProperty, value);
            }
        }
        public string PRIVINIXBellPlay
        {
            get
            {
                return (string)GetValue(PRIVINIXBellPlayProperty);
            }
            set
            {
                SetValue(PRIVINIXBellPlayProperty, value);
            }
        }
        public string PRIVINIXBellDown
        {
            get
            {
                return (string)GetValue(PRIVINIXBellDownProperty);
            }
            set
            {
                SetValue(PRIVINIXBellDownProperty, value);
            }
        }
        public string PRIVINIXBellPresent
        {
            get
            {
                return (string)GetValue(PRIVINIXBellPresentProperty);
            }
            set
            {
                SetValue(PRIVINIXBellPresentProperty, value);
            }
        }
        public string PRIVINIXBellTelecom
        {
            get
            {
                return (string)GetValue(PRIVINIXBellTelecomProperty);
            }
            set
            {
                SetValue(PRIVINIXBellTelecomProperty, value);
            }
        }
        public string PRIVINIXBellDownCnt
        {
            get
            {
                return (string)GetValue(PRIVINIXBellDownCntProperty);
            }
            set
            {
                SetValue(PRIVINIXBellDownCntProperty, value);
            }
        }

        public SelectionMode PRIVINIXSelectionMode
        {
            get
            {
                return (SelectionMode)GetValue(PRIVINIXSelectionModeProperty);
            }
            set
            {
                SetValue(PRIVINIXSelectionModeProperty, value);
            }
        }
        
        /// <summary>
        /// Also put into the cart URL that DeleteProcess navigates to. If the host never sets it,
        /// the URL carries -2147483648.
        /// </summary>
        public Int32 PRIVINIXCurrentPage
        {
            get
            {
                return (Int32)GetValue(PRIVINIXCurrentPageProperty);
            }
            set
            {
                SetValue(PRIVINIXCurrentPageProperty, value);
            }
        }
        public Int32 PRIVINIXDataPerPage
        {
            get
            {
                return (Int32)GetValue(PRIVINIXDataPerPageProperty);
            }
            set
            {
                SetValue(PRIVINIXDataPerPageProperty, value);
            }
        }

        /// <summary>
        /// Read by OnClickDownload, DownloadExecuted and DeleteProcess. The value is an int code: 1
        /// album, 2 music, 3 music video, 4 video, 5 audiobook, and 6 to 8 are handled as listed in
        /// GetDownloadType and DeleteProcess.
        /// </summary>
        public Int32 PRIVINIXContentType
        {
            get
            {
                return (Int32)GetValue(PRIVINIXContentTypeProperty);
            }
            set
            {
                SetValue(PRIVINIXContentTypeProperty, value);
            }
        }
        /// <summary>
        /// A one-letter code. "U", "C" and "B" steer the download branches, and "D", "N", "U" and
        /// "M" map to SaveboxType values. The download branches compare it only when the control's
        /// Name is "lstDownload", except that "C" is also checked on its own.
        /// </summary>
        public string PRIVINIXSaveboxType
        {
            get
            {
                return (string)GetValue(PRIVINIXSaveboxTypeProperty);
            }
            set
            {
                SetValue(PRIVINIXSaveboxTypeProperty, value);
            }
        }

        /// <summary>
        /// A plain field, not a dependency property, so it cannot be bound. It is read only in
        /// UserControl_Loaded, each time Loaded fires.
        /// </summary>
        string  listHeaderType;
        public string PRIVINIXListHederType
        {
            get
            {
                return listHeaderType;
            }
            set
            {
                listHeaderType = value;
            }
        }

        /// <summary>
        /// Shared by both paging properties, so args.Property.Name decides which static field
        /// receives the value. The fields are static, so when several ListControl instances set
        /// paging values, the last write wins for all of them.
        /// </summary>
        private static void pagingInfoChangedCallBack(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            // NewValue is a boxed int. The first test skips the Int32.MinValue sentinel, and the
            // string.Empty test is never true for an int. WPF raises this callback only on a real
            // change, so setting the default value again calls nothing. A later return to MinValue
            // leaves the old static value in place.
            if (!args.NewValue.Equals(Int32.MinValue) && !args.NewValue.Equals(string.Empty))
            {
                if (args.Property.Name == "PRIVINIXCurrentPage")
                {
                    StoreUI_ko_KR.Common.Utils.nCurrentPage = Convert.ToInt32(args.NewValue);
                }
                else if (args.Property.Name == "PRIVINIXDataPerPage")
                {
                    StoreUI_ko_KR.Common.Utils.nDataPerPage = Convert.ToInt32(args.NewValue);
                }
            }
        }

        #endregion

        /// <summary>
        /// Cache of the last row passed to SetSelectedItemData, used as the arguments to
        /// Utils.PlaybackItem. The double-click handler clears these fields before refilling them;
        /// the bell-play handler does not.
        /// </summary>
        private string strSongUid = string.Empty;
        private string strStreamingUrl = string.Empty;
        private string strLdbLyric = string.Empty;
        private string strAlbumImage = string.Empty;
        private string strAlbumUid = string.Empty;
        private string strSongTitle = string.Empty;
        private string strSongArtist = string.Empty;
        private string strAlbumID = string.Empty;
        private string strArtistID = string.Empty;
        /// <summary>
        /// Set by SetBindingList when a song-title or bell-title column is added. Double-click
        /// playback runs only when it is true.
        /// </summary>
        private bool bIsSongItem = false;
        private string strAdultYN = string.Empty;
        /// <summary>
        /// Keeps SetBindingList to a single run per instance. Loaded can fire again after the
        /// control is removed from the visual tree and re-added, and a second run would append
        /// duplicate columns.
        /// </summary>
        private bool bColumnsBuilt = false;

        /// <summary>
        /// After each render pass, the static ListViewLayoutManager.IsMouseLeftButtonDown flag is
        /// reset to false, so a press recorded before the pass does not carry over into later
        /// layout work.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            ListViewLayoutManager.IsMouseLeftButtonDown = false;
        }
        /// <summary>
        /// Runs every time the control is loaded. The header style is reapplied on each load, while
        /// the columns are built only on the first.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetBindingHeaderStyle(PRIVINIXListHederType);
            if (!bColumnsBuilt)
            {
                SetBindingList();
                bColumnsBuilt = true;
            }

            // Removing before adding keeps exactly one subscription. A new delegate with the same
            // target and method compares equal, so the removal finds the one added in the
            // constructor, or the one added on an earlier load. Without it, each reload would add
            // another copy.
            this.ContextMenuOpening -= new ContextMenuEventHandler(ListControl_ContextMenuOpening);
            this.ContextMenuOpening += new ContextMenuEventHandler(ListControl_ContextMenuOpening);
        }

        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Detaches the handler added in the constructor and drops the command bindings so the
            // unloaded control no longer handles commands. If the control is loaded again, the
            // bindings come back and the Loaded handler re-attaches the context-menu guard.
            this.ContextMenuOpening -= new ContextMenuEventHandler(ListControl_ContextMenuOpening);
            Utils.ClearCommandBindingsUntilLoaded(this);
        }

        /// <summary>
        /// Downloads the row passed as the command parameter. Which uid node is read depends on
        /// PRIVINIXContentType. AudioBook (content type 5) matches no case, so its uid stays "".
        /// </summary>
        private void OnClickDownload(object sender, ExecutedRoutedEventArgs arg)
        {
            // GetDownloadType overwrites this through its out parameter; only content type 1
            // changes it, to Album.
            DownloadKind kind = DownloadKind.Normal;
            // The command parameter is the row element. When the parameter is absent, the else
            // branch below reports an error instead of downloading.
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            if (xmlElement != null)
            {
                // Example: ContentType 3 gives MusicVideo, so the uid is read from the row's
                // MusicVideoUid child. ContentType 1 gives Music with kind Album, and the uid is
                // read from SongUid.
                DownloadType downloadType = GetDownloadType((int)PRIVINIXContentType, out kind);
                string uid = "";
                switch (downloadType)
                {
                    case DownloadType.Music:
                        uid = xmlElement.SelectSingleNode("SongUid").InnerText;
                        break;
                    case DownloadType.MusicVideo:
                        uid = xmlElement.SelectSingleNode("MusicVideoUid").InnerText;
                        break;
                    case DownloadType.Video:
                        uid = xmlElement.SelectSingleNode("MovieUid").InnerText;
                        break;
                }

                // #20215 보관함 > 곡 > 라이브러리에서 하나의 곡을 선택해서 다운로드를 할 경우 drm 타입으로 다운로드 시도하는 문제.
                if ((sender as ListControl).Name == "lstDownload" && PRIVINIXSaveboxType != "U")
                {
                    // Taken when the control is named "lstDownload" and the savebox type is
                    // anything but "U", including "C" and null. Example: "D" downloads as a
                    // Savebox purchase with SaveboxType.DrmPermanent; "C" here falls to
                    // GetSaveboxType's default, NonDrm.
                    StoreUI_ko_KR.Common.Utils.DownloadItem(sender, downloadType, kind, PurchaseType.Savebox, GetSaveboxType(PRIVINIXSaveboxType), uid);
                }
                else if (PRIVINIXSaveboxType == "C")
                {
                    // Reached only when the first test failed and the type is "C", which means the
                    // control is not named "lstDownload". Cart downloads are always sent as
                    // NonDrm.
                    Utils.DownloadItem(sender, downloadType, kind, PurchaseType.CartDownload, SaveboxType.NonDrm, uid);
                }
                else
                {
                    // Covers "lstDownload" with type "U", and every other control whose type is
                    // not "C". This overload takes no purchase or savebox type.
                    StoreUI_ko_KR.Common.Utils.DownloadItem(sender, downloadType, kind, uid);
                }
            }
            else
            {
                StoreUI_ko_KR.Common.Utils.MessageBox(this, "do Not exist data.", CalleVex.Common.Resources.Res.GARTENIX_MainTitle, TypedMessagePanel.MessageType.Error, MessageBoxOption.OK);
            }
        }

        /// <summary>
        /// Dispatches on the Name of the Button that raised the command. A button with any other
        /// name does nothing. Each case calls the same helper as the matching single-purpose
        /// command handler below.
        /// </summary>
        private void OnImageClickButton(object sender, ExecutedRoutedEventArgs arg)
        {
            string goPageUrl = string.Empty;
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            // The cast assumes the original source is a Button. The row element comes from the
            // command parameter, not from the button.
            String button = (arg.OriginalSource as Button).Name;
            switch (button)
            {
                case "btnMusicVideo":
                    GoToMusicVideoPage(sender, xmlElement);
                    break;
                case "btnOpenLyrics":
                    OpenLayrics(sender, xmlElement.SelectSingleNode("LdbLyric").InnerText);
                    break;
                case "btnAdultContent":
                    PlaySong(sender, xmlElement);
                    break;
                case "btnDeleteItem":
                    DeleteItemProcess(sender, xmlElement);
                    break;
                case "btnDeleteSongPrice":
                    // Same helper as btnDeleteItem, but with the cart-removal wording.
                    // btnDeleteItem uses the default confirmation text of the two-argument
                    // overload.
                    DeleteItemProcess(sender, xmlElement, "장바구니", "선택한 곡을 장바구니에서 삭제 하시겠습니까?");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Command handler with the same effect as the btnMusicVideo button case.
        /// </summary>
        private void OnMusicVideoControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            GoToMusicVideoPage(sender, xmlElement);
        }

        /// <summary>
        /// Reads the LdbLyric child and passes its text on; OpenLayrics ignores an empty string.
        /// </summary>
        private void OnOpenLyricsControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            OpenLayrics(sender, xmlElement.SelectSingleNode("LdbLyric").InnerText);
        }

        /// <summary>
        /// Plays the row directly from its child nodes, without using the cached selection fields.
        /// </summary>
        private void OnAdultContentControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            PlaySong(sender, xmlElement);
        }

        /// <summary>
        /// Asks for confirmation with the default text, then deletes the row and reloads the cart
        /// page.
        /// </summary>
        private void OnDeleteItemControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            DeleteItemProcess(sender, xmlElement);
        }

        /// <summary>
        /// Same flow as OnDeleteItemControl, with the message asking to remove the song from the
        /// cart.
        /// </summary>
        private void OnDeleteSongPriceControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            DeleteItemProcess(sender, xmlElement, "장바구니", "선택한 곡을 장바구니에서 삭제 하시겠습니까?");
        }

        /// <summary>
        /// Plays a ringtone row as DownloadKind.Bell. The row is copied into the cached fields
        /// first and passed from there.
        /// </summary>
        private void OnBellPlayControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            if (xmlElement != null)
            {
                // The cache is not cleared here, unlike the double-click handler. A field whose
                // node this row lacks keeps the value from an earlier row.
                SetSelectedItemData(xmlElement);

                // Playback is skipped only when no SongUid has been stored, either by this row or
                // by an earlier call.
                if (strSongUid != string.Empty)
                {
                    Utils.PlaybackItem(sender, strSongUid, strStreamingUrl, strLdbLyric, strAlbumImage, strSongTitle, strSongArtist, strAlbumID, strArtistID, strAdultYN, DownloadKind.Bell);
                }
            }
        }
        /// <summary>
        /// Downloads a ringtone row. In the savebox list with type "B", the row is re-downloaded
        /// with its stored box id and phone details. Otherwise the row's element name chooses the
        /// download type.
        /// </summary>
        private void OnBellDownControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            if (xmlElement != null)
            {
                // The SongUid child is read up front because both branches need it.
                string songUid = xmlElement.SelectSingleNode("SongUid").InnerText;

                if ((sender as ListControl).Name == "lstDownload" && PRIVINIXSaveboxType == "B")
                {
                    // Only rows in this savebox mode are expected to carry MyBoxId, SPHONE and
                    // STELECOM children.
                    string boxid = xmlElement.SelectSingleNode("MyBoxId").InnerText;
                    string SPHONE = xmlElement.SelectSingleNode("SPHONE").InnerText;
                    string STELECOM = xmlElement.SelectSingleNode("STELECOM").InnerText;
                    StoreUI_ko_KR.Common.Utils.BellReDownload(sender, boxid, songUid, SPHONE, STELECOM);
                }
                else
                {
                    // The element name (LiveBell, Ring or Bell) is the content kind. Any other
                    // name matches no case and the command does nothing.
                    switch (xmlElement.Name)
                    {
                        case "LiveBell": // LiveBell
                            Utils.BellDownload(sender, DownloadType.LiveBell, songUid);
                            break;
                        case "Ring": // Ring                            
                            Utils.BellDownload(sender, DownloadType.Ring, songUid);
                            break;
                        case "Bell":    // Bell
                            Utils.BellDownload(sender, DownloadType.Bell, songUid);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Sends a ringtone as a gift. The element name maps to the download type, as in
        /// OnBellDownControl, but there is no savebox branch. Other element names do nothing.
        /// </summary>
        private void OnBellPresentControl(object sender, ExecutedRoutedEventArgs arg)
        {
            XmlElement xmlElement = (XmlElement)arg.Parameter;
            if (xmlElement != null)
            {
                switch (xmlElement.Name)
                {
                    case "LiveBell": // LiveBell
                        Utils.BellPresent(sender, DownloadType.LiveBell, xmlElement.SelectSingleNode("SongUid").InnerText);
                        break;
                    case "Ring": // Ring                            
                        Utils.BellPresent(sender, DownloadType.Ring, xmlElement.SelectSingleNode("SongUid").InnerText);
                        break;
                    case "Bell":    // Bell
                        Utils.BellPresent(sender, DownloadType.Bell, xmlElement.SelectSingleNode("SongUid").InnerText);
                        break;
                }
            }
        }
        /// <summary>
        /// Every command bound to this handler is always enabled. Whether a command acts at all is
        /// decided inside its Executed handler, for example by a null parameter check.
        /// </summary>
        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// 플랫폼 ( REAL-UP DOWNLOAD )
        /// UP DOWNLOAD KEYDOWN 선택 삭제 기능
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvMusicList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // These flags record whether the list shows a cart-price column or a delete column.
            // Delete-key removal works only in such lists.
            bool chkDownloadSongPriceTemplate = false;
            bool chkDeleteItemTemplate = false;

            // Left Shift alone is ignored, so pressing it to extend a selection skips the column
            // scan below.
            if (e.Key == Key.LeftShift) return;

            // The templates are looked up by the same keys AddGridViewColumn used. The column's
            // CellTemplate is compared by Equals with the resource found here, so the check works
            // only while both lookups return the same template object.
            DataTemplate downloadSongPriceTemplate = this.TryFindResource("dtDownloadSongPriceTemplate") as DataTemplate;
            DataTemplate deleteItemTemplate = this.TryFindResource("dtDeleteItemTemplate") as DataTemplate;

            // Stops at the first column that uses the cart-price template.
            foreach (GridViewColumn col in gvMusicList.Columns)
            {
                if (col.CellTemplate.Equals(downloadSongPriceTemplate))
                {
                    chkDownloadSongPriceTemplate = true;
                    break;
                }
            }

            // A second pass, looking for the delete-button template.
            foreach (GridViewColumn col in gvMusicList.Columns)
            {
                if (col.CellTemplate.Equals(deleteItemTemplate))
                {
                    chkDeleteItemTemplate = true;
                    break;
                }
            }

            // Other keys fall through with no effect, as does Delete in a list that has neither
            // column.
            if (chkDownloadSongPriceTemplate || chkDeleteItemTemplate)
            {
                if (e.Key == Key.Delete)
                {
                    ListView listView = sender as ListView;
                    // The message shows the selection count. Example: with 3 rows selected, it
                    // asks whether to remove all 3 songs from the cart.
                    MessageBoxResult messageBoxResult = StoreUI_ko_KR.Common.Utils.MessageBox(sender, string.Format("선택한 곡 {0}개를 모두 장바구니에서 삭제 하시겠습니까?", listView.SelectedItems.Count.ToString()), "장바구니", TypedMessagePanel.MessageType.Warning, MessageBoxOption.YesNo);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        // Each selected row goes through DeleteProcess on its own, so each one
                        // sends its own delete request and triggers its own cart-page navigation.
                        for (int i = 0; i < listView.SelectedItems.Count; i++)
                        {
                            XmlElement data = listView.SelectedItems[i] as XmlElement;
                            DeleteProcess(sender, data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 곡 재생
        /// UP DOWNLOAD MOUSEDOUBLECLICK 재생을 실행 합니다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvMusicList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click made while the right button is held does not start playback.
            if (e.RightButton == MouseButtonState.Pressed) return;
            // Lists without a song-title or bell-title column never play on double-click.
            if (bIsSongItem == false) return;

            // The cache is cleared first so that fields missing from the new row stay empty
            // instead of keeping values from an earlier row.
            strSongUid = string.Empty;
            strStreamingUrl = string.Empty;
            strLdbLyric = string.Empty;
            strAlbumImage = string.Empty;
            strAlbumUid = string.Empty;
            strSongTitle = string.Empty;
            strSongArtist = string.Empty;
            strAlbumID = string.Empty;
            strArtistID = string.Empty;
            strAdultYN = string.Empty;
            ListView listview = (ListView)sender;
            XmlElement xmlElement = (XmlElement)listview.SelectedItem;
            if (xmlElement != null)
            {
                // Fills the cache from the selected row's direct child nodes.
                SetSelectedItemData(xmlElement);

                if (strSongUid != string.Empty)
                {
                    // Ringtone rows, recognised by their element name, play as DownloadKind.Bell;
                    // every other row plays as Normal.
                    if (xmlElement.Name == "LiveBell" || xmlElement.Name == "Ring" || xmlElement.Name == "Bell")
                    {
                        Utils.PlaybackItem(sender, strSongUid, strStreamingUrl, strLdbLyric, strAlbumImage, strSongTitle, strSongArtist, strAlbumID, strArtistID, strAdultYN, DownloadKind.Bell);
                    }
                    else
                    {
                        Utils.PlaybackItem(sender, strSongUid, strStreamingUrl, strLdbLyric, strAlbumImage, strSongTitle, strSongArtist, strAlbumID, strArtistID, strAdultYN, DownloadKind.Normal);
                    }
                }
            }
        }

        
        /// <summary>
        /// A click on the grid's own background, where no row or child element is hit, clears the
        /// selection. This is what lets the context-menu guard below block the menu afterwards.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left Ctrl and Shift keys are checked. With either one held, the click keeps
            // the selection so that it can be extended.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftShift))
            {
                HitTestResult hitTestResult = VisualTreeHelper.HitTest(sender as UIElement, e.GetPosition(sender as UIElement));
                if (hitTestResult != null)
                {
                    // VisualHit equals the sender only when the hit test lands on the grid itself
                    // and not on one of its visual children.
                    if (hitTestResult.VisualHit == sender)
                    {
                        lvMusicList.SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// The context menu acts on the selected row, so it is cancelled when nothing is selected.
        /// Setting Handled to true stops the menu from opening.
        /// </summary>
        private void ListControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (lvMusicList.SelectedIndex == -1)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 실바라이트 - GridView Header Setting
        /// </summary>
        /// <param name="type">Header Type</param>
        private void SetBindingHeaderStyle(string type)
        {
            // Only "F" has a case. Any other value, including the constructor's default "G",
            // leaves the styles from the XAML untouched.
            switch (type)
            {
                case "F":
                    lvMusicList.Style = this.TryFindResource("FlatListView") as Style;
                    lvMusicList.ItemContainerStyle = this.TryFindResource("FlatListViewItem") as Style;
                    gvMusicList.ColumnHeaderContainerStyle = this.TryFindResource("FlatListGridViewColumnHeader") as Style;
                    // Turns on ListViewLayoutManager for the list. AddGridViewColumn stores the
                    // widths of resizing columns in ProportionalColumn.WidthProperty.
                    lvMusicList.SetValue(ListViewLayoutManager.EnabledProperty, true);
                    // Runs a layout pass at once, so the new styles take effect before the control
                    // is first shown.
                    lvMusicList.UpdateLayout();
                    break;
            }
        }

        #region " GridView Column 설정 및 컨트롤의 속성 바인딩 "

        /// <summary>
        /// Shortcut that adds a fixed-width column.
        /// </summary>
        private void AddGridViewColumn(string header, string dataTemplateName, string sortPropertyName, double width)
        {
            AddGridViewColumn(header, dataTemplateName, sortPropertyName, width, false);
        }

        /// <summary>
        /// Appends one column to gvMusicList. The header text is also the key GetColumnIndex
        /// searches for. The template is looked up by resource key, and if the key is not found the
        /// CellTemplate is null.
        /// </summary>
        private void AddGridViewColumn(string header, string dataTemplateName, string sortPropertyName, double width, bool isResizingColumn)
        {
            SortGridViewColumn column = null;
            try
            {
                column = new SortGridViewColumn();

                column.Header = header;
                column.SortPropertyName = sortPropertyName;
                // A resizing column gets the number in the attached
                // ProportionalColumn.WidthProperty and leaves Width unset. A fixed column gets
                // Width in device-independent units. For example, the song title's 4 is read by
                // ProportionalColumn, while the artist column's 180 is a width.
                if (isResizingColumn == true)
                    column.SetValue(ProportionalColumn.WidthProperty, width);
                else
                    column.Width = width;
                column.CellTemplate = this.TryFindResource(dataTemplateName) as DataTemplate;

                gvMusicList.Columns.Add(column);

            }
            catch
            {
                throw;
            }
            finally
            {
                if (column != null)
                    column = null;
            }
        }
        /// <summary>
        /// Checks each header property in a fixed order and adds a column for each non-empty one.
        /// The result is that the column order depends on this code and not on the order of
        /// attributes in the host's markup. Called only once per instance, from UserControl_Loaded.
        /// </summary>
        private void SetBindingList()
        {
            #region FlatList
            //     ---------------------------------------------------
            //    곡명                 가수                    다운
            //     ---------------------------------------------------

            if (PRIVINIXSongTitle.Equals(string.Empty) == false)
            {
                // Marks the list as holding playable songs, so a double-click on a row starts
                // playback.
                bIsSongItem = true;
                this.AddGridViewColumn(PRIVINIXSongTitle, "dtSongListItemTemplate", "SongTitle", 4, true);
            }

            if (PRIVINIXMusicVideoTitle.Equals(string.Empty) == false)
            {
                this.AddGridViewColumn(PRIVINIXMusicVideoTitle, "dtListMusicVideoTitleTemplate", "MusicVideoTitle", 4, true);
            }

            if (PRIVINIXVideoTitle.Equals(string.Empty) == false)
            {
                this.AddGridViewColumn(PRIVINIXVideoTitle, "dtListVideoTitleTemplate", "SongTitle", 4, true);
            }

            if (PRIVINIXArtistName.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXArtistName, "dtListArtistNameTemplate", "ArtistName", 180);
            }

            if (PRIVINIXSongGenre.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXSongGenre, "dtListSongGenreTemplate", "SongGenre", 80);
            }

            if (PRIVINIXVideoGenre.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXVideoGenre, "dtListVideoGenreTemplate", "", 100);
            }

            if (PRIVINIXAlbumTitle.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXAlbumTitle, "dtListAlbumTitleTemplate", "AlbumTitle", 3, true);
            }

            if (PRIVINIXReleaseDate.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXReleaseDate, "dtListReleaseDateTemplate", "", 80);
            }

            if (PRIVINIXSongPlayTime.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXSongPlayTime, "dtListSongPlayTimeTemplate", "SongPlayTime", 50);
            }

            if (PRIVINIXVideoPlayTime.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXVideoPlayTime, "dtListVideoPlayTimeTemplate", "", 110);
            }

            if (PRIVINIXSongPrice.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXSongPrice, "dtMusicListPriceTemplate", "SongPrice", 45);
            }

            if (PRIVINIXMusicVideoPrice.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXMusicVideoPrice, "dtListMusicVideoPriceTemplate", "MusicVideoPrice", 60);
            }

            if (PRIVINIXVideoPrice.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXVideoPrice, "dtListVideoPriceTemplate", "", 60);
            }

            if (PRIVINIXDownloadSongPrice.Equals(string.Empty) == false)
            {
                // The cart-price column. Its template key is one of the two that
                // lvMusicList_PreviewKeyDown looks for to allow Delete-key removal.
                AddGridViewColumn(PRIVINIXDownloadSongPrice, "dtDownloadSongPriceTemplate", "", 70);
            }

            if (PRIVINIXFileSize.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXFileSize, "dtListFileSizeTemplate", "", 80);
            }

            if (PRIVINIXDownloadSong.Equals(string.Empty) == false)
            {
                // The template key is used exactly as spelled here; it must match the resource key
                // in the XAML for the cell to get a template.
                AddGridViewColumn(PRIVINIXDownloadSong, "dtDownloadSongItemTelpate", "", 90);
            }
            
            if (PRIVINIXHumanRoleName.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXHumanRoleName, "dtHumanRoleNameTemplate", "", 30);
            }

            if (PRIVINIXBellTitle.Equals(string.Empty) == false)
            {
                // Ringtone lists are also marked playable on double-click; the double-click
                // handler then plays these rows as Bell.
                bIsSongItem = true;
                AddGridViewColumn(PRIVINIXBellTitle, "dtBellTitleItemTemplate", "SongTitle", 4, true);
            }

            if (PRIVINIXBellArtist.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXBellArtist, "dtBellArtistItemTemplate", "ArtistName", 126);
            }

            if (PRIVINIXBellDownCnt.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXBellDownCnt, "dtBellDownCntItemTemplate", "DownCount", 80);
            }
            if (PRIVINIXBellPlay.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXBellPlay, "dtBellPlayItemTemplate", "", 30);
            }
            if (PRIVINIXBellDown.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXBellDown, "dtBellDownItemTemplate", "", 30);
            }
            if (PRIVINIXBellPresent.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXBellPresent, "dtBellPresentItemTemplate", "", 30);
            }
            if (PRIVINIXBellTelecom.Equals(string.Empty) == false)
            {
                AddGridViewColumn(PRIVINIXBellTelecom, "dtBellTelecomItemTemplate", "", 152);
            }

            if (PRIVINIXDeleteItem.Equals(string.Empty) == false)
            {
                // The delete-button column. Its template is the other one that enables Delete-key
                // removal.
                AddGridViewColumn(PRIVINIXDeleteItem, "dtDeleteItemTemplate", "", 50);
            }
            #endregion

        }

        #region " Goto Artist, Album URL 셋팅"

        /// <summary>
        /// Sets goPageUrl for an album-title or artist-name text control. Any other name leaves the
        /// ref argument unchanged. These URLs start with the resource page path alone, without
        /// StoreUITemplate.XAML_DOMAIN.
        /// </summary>
        private void GetGoPageUrl(string controlName, XmlElement items, ref string goPageUrl)
        {
            switch (controlName)
            {
                case "txtAlbumTitle":
                    // Example: a row with AlbumUid A1 and ArtistUid R1 gives "<album detail
                    // page>?albumUid=A1&artistUid=R1".
                    goPageUrl = string.Format("{0}?albumUid={1}&artistUid={2}", StoreUI_ko_KR.Properties.Resources.PAGE_ALBUM_ALBUMDETAILINFO, items.SelectSingleNode("AlbumUid").InnerText, items.SelectSingleNode("ArtistUid").InnerText);
                    break;
                case "txtArtistName":
                    goPageUrl = string.Format("{0}?artistUid={1}&albumType=A", StoreUI_ko_KR.Properties.Resources.PAGE_ARTIST_ARTIST, items.SelectSingleNode("ArtistUid").InnerText);
                    break;
            }
        }
        #endregion

        #region " 리스트의 선택된 아이템 정보 셋팅 "
        /// <summary>
        /// Scans only direct child nodes and copies the text of each known name into its cache
        /// field. If a name appears more than once, the last one wins. Fields whose node is absent
        /// keep whatever they held before. A null element changes nothing.
        /// </summary>
        private void SetSelectedItemData(XmlElement nodeList)
        {
            if (nodeList != null)
            {
                foreach (XmlNode data in nodeList)
                {
                    if (data.Name == "SongUid")
                    {
                        strSongUid = data.InnerText;
                    }
                    if (data.Name == "StreamingUrl")
                    {
                        strStreamingUrl = data.InnerText;
                    }
                    if (data.Name == "LdbLyric")
                    {
                        strLdbLyric = data.InnerText;
                    }
                    if (data.Name == "AlbumImageUrl")
                    {
                        strAlbumImage = data.InnerText;
                    }
                    // AlbumUid is copied into both strAlbumUid and strAlbumID. Only strAlbumID is
                    // passed to PlaybackItem.
                    if (data.Name == "AlbumUid")
                    {
                        strAlbumUid = data.InnerText;
                    }
                    if (data.Name == "SongTitle")
                    {
                        strSongTitle = data.InnerText;
                    }
                    if (data.Name == "ArtistName")
                    {
                        strSongArtist = data.InnerText;
                    }
                    if (data.Name == "AlbumUid")
                    {
                        strAlbumID = data.InnerText;
                    }
                    if (data.Name == "ArtistUid")
                    {
                        strArtistID = data.InnerText;
                    }
                    // Under19Yn is passed to PlaybackItem as the adult flag.
                    if (data.Name == "Under19Yn")
                    {
                        strAdultYN = data.InnerText;
                    }

                }
            }
        }

        #endregion

        #region " Collapsed Column Method"

        /// <summary>
        /// Int32.MinValue is the "no such column" result of GetColumnIndex, so passing that result
        /// straight in is a no-op when the header is missing. Any other index outside the column
        /// range throws from Columns.
        /// </summary>
        private void SetCollapsedColumns(Int32 columnIndex)
        {
            if (columnIndex != Int32.MinValue)
            {
                GridViewColumn gridViewCol = gvMusicList.Columns[columnIndex];
                gvMusicList.Columns.RemoveAt(columnIndex);
            }
        }

        /// <summary>
        /// Returns the index of the first column whose header text equals headerName exactly, or
        /// Int32.MinValue. Example: with headers "Title" and "Artist", "Artist" gives 1 and "Album"
        /// gives Int32.MinValue.
        /// </summary>
        private Int32 GetColumnIndex(string headerName)
        {
            Int32 index = Int32.MinValue;

            for (int i = 0; i < gvMusicList.Columns.Count; i++)
            {
                if (gvMusicList.Columns[i].Header.ToString() == headerName)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        #endregion

        #region " 가사보기"
        /// <summary>
        /// An empty URL opens nothing. Each call creates its own Lyrics instance to show the
        /// lyrics.
        /// </summary>
        private void OpenLayrics(object sender, string lyricsUrl)
        {
            if (lyricsUrl != string.Empty)
            {
                Lyrics ly = new Lyrics();
                ly.ShowLyrics(sender, lyricsUrl);
            }
        }
        #endregion

        #region " DownLoadType 엉렬 및 보관함 타입을 리턴해 줌"

        /// <summary>
        /// Maps PRIVINIXContentType to a download type. Only 1 (album) changes the kind. 6 is
        /// downloaded as Video. Any unknown value, including the default 0, becomes Music/Normal.
        /// </summary>
        private DownloadType GetDownloadType(Int32 contentType, out DownloadKind kind)
        {
            // The out parameter must be assigned on every path; only the album case overwrites
            // this default.
            kind = DownloadKind.Normal;

            switch (contentType)
            {
                case 1: // Album
                    kind = DownloadKind.Album;
                    return DownloadType.Music;
                case 2: // Music
                    return DownloadType.Music;
                case 3: // MusicVideo
                    return DownloadType.MusicVideo;
                case 4: // Video
                    return DownloadType.Video;
                case 5: // AudioBook
                    return DownloadType.AudioBook;
                // Content type 6 has no label but is downloaded as Video, the same as 4.
                case 6:
                    return DownloadType.Video ;
                default:
                    return DownloadType.Music;
            }
        }

        /// <summary>
        /// Maps the one-letter savebox code to SaveboxType. Any other value, including "C", "B" and
        /// null, becomes NonDrm.
        /// </summary>
        private SaveboxType GetSaveboxType(string saveboxType)
        {
            switch (saveboxType)
            {
                case "D": return SaveboxType.DrmPermanent;
                case "N": return SaveboxType.NonDrm;
                case "U": return SaveboxType.Period;
                case "M": return SaveboxType.MultiMedia;
                default: return SaveboxType.NonDrm;
            }
        }

        #endregion

        /// <summary>
        /// Opens the detail page for the row's music video. The row must carry MusicVideoUid and
        /// ArtistUid children.
        /// </summary>
        private void GoToMusicVideoPage(object sender, XmlElement xmlData)
        {
            string goPageUrl = String.Empty;
            // Unlike GetGoPageUrl, this URL is prefixed with StoreUITemplate.XAML_DOMAIN. Example:
            // uids V1 and R1 give "<domain><music video detail
            // page>?musicVideoUid=V1&artistUid=R1".
            goPageUrl = string.Format("{0}{1}?musicVideoUid={2}&artistUid={3}", StoreUITemplate.XAML_DOMAIN, StoreUI_ko_KR.Properties.Resources.PAGE_MUSICVIDEO_MUSICVIDEODETAIL, xmlData.SelectSingleNode("MusicVideoUid").InnerText, xmlData.SelectSingleNode("ArtistUid").InnerText);
            Utils.GoToPageItem(sender, goPageUrl);
        }

        /// <summary>
        /// Reads nine child nodes straight from the row instead of using the selection cache, so
        /// every one of them must be present. It calls the PlaybackItem overload that takes no
        /// DownloadKind.
        /// </summary>
        private void PlaySong(object sender,XmlElement xmlData)
        {
             StoreUI_ko_KR.Common.Utils.PlaybackItem(
                 sender,
                 xmlData.SelectSingleNode("SongUid").InnerText,
                 xmlData.SelectSingleNode("StreamingUrl").InnerText,
                 xmlData.SelectSingleNode("LdbLyric").InnerText,
                 xmlData.SelectSingleNode("AlbumImageUrl").InnerText,
                 xmlData.SelectSingleNode("SongTitle").InnerText,
                 xmlData.SelectSingleNode("ArtistName").InnerText,
                 xmlData.SelectSingleNode("AlbumUid").InnerText,
                 xmlData.SelectSingleNode("ArtistUid").InnerText,
                 xmlData.SelectSingleNode("Under19Yn").InnerText);
        }

        /// <summary>
        /// Uses the generic confirmation text under the cart title.
        /// </summary>
        private void DeleteItemProcess(object sender, XmlElement list)
        {
            DeleteItemProcess(sender, list, "장바구니", "선택한 곡을 삭제 하시겠습니까?");
        }

        /// <summary>
        /// Nothing is deleted unless the user answers Yes. No, or closing the box, leaves the row
        /// alone.
        /// </summary>
        private void DeleteItemProcess(object sender, XmlElement list, string title, string confirmMessage)
        {
            MessageBoxResult messageBoxResult = MessageBoxResult.None;

            messageBoxResult = StoreUI_ko_KR.Common.Utils.MessageBox(sender, confirmMessage, title, TypedMessagePanel.MessageType.Warning, MessageBoxOption.YesNo);

            if (messageBoxResult == MessageBoxResult.Yes)
            {
                DeleteProcess(sender, list);
            }
        }

        /// <summary>
        /// Sends the delete request for one row and then reloads the cart page at the current page.
        /// The cart page's content code comes from PRIVINIXContentType.
        /// </summary>
        private void DeleteProcess(object sender, XmlElement list)
        {
            string currentUrl = string.Empty;
            string kindOfSaveBox = string.Empty;

            // Types 1 and 5, and any unlisted value, leave the code empty. The URL then ends in
            // "contentType=".
            switch (PRIVINIXContentType)
            {
                case 2: kindOfSaveBox = "S"; break;
                case 3: kindOfSaveBox = "M"; break;
                case 4: kindOfSaveBox = "V"; break;
                case 6: kindOfSaveBox = "L"; break;
                case 7: kindOfSaveBox = "R"; break;
                case 8: kindOfSaveBox = "B"; break;
            }

            // Example: ContentType 3 and CurrentPage 2 give "<domain><cart
            // page>?currentPage=2&contentType=M".
            currentUrl = string.Format("{0}{1}?currentPage={2}&contentType={3}", StoreUITemplate.XAML_DOMAIN, StoreUI_ko_KR.Properties.Resources.PAGE_MEMBER_CART, PRIVINIXCurrentPage, kindOfSaveBox);

            // The delete request is issued before the navigation call, so the reload is requested
            // after the delete has been sent.
            DeleteItem(list);

            StoreUI_ko_KR.Common.Utils.GoToPageItem(sender, currentUrl, GoPageType.SecurePage, "Y");
            
        }
        /// <summary>
        /// The row's element name picks a content code and the child that holds its uid. The
        /// ringtone kinds use the numeric codes 6, 7 and 8. An unknown element name leaves type
        /// empty and no request is sent.
        /// </summary>
        private void DeleteItem(XmlElement dataList)
        {
            string uri = string.Empty;
            string type = string.Empty;
            string contentList = string.Empty;
            string selectedItem = string.Empty;

            if (dataList.Name == "Song")
            {
                type = "S";
                contentList = GetDeleteData(dataList, "SongUid");
            }
            else if (dataList.Name == "Album")
            {
                type = "A";
                contentList = GetDeleteData(dataList, "AlbumUid");
            }
            else if (dataList.Name == "MusicVideo")
            {
                type = "M";
                contentList = GetDeleteData(dataList, "MusicVideoUid");
            }
            else if (dataList.Name == "Movie")
            {
                type = "V";
                contentList = GetDeleteData(dataList, "MovieUid");
            }
            else if (dataList.Name == "LiveBell")
            {
                type = "6";
                contentList = GetDeleteData(dataList, "SongUid");
            }
            else if (dataList.Name == "Ring")
            {
                type = "7";
                contentList = GetDeleteData(dataList, "SongUid");
            }
            else if (dataList.Name == "Bell")
            {
                type = "8";
                contentList = GetDeleteData(dataList, "SongUid");
            }

            if (type != string.Empty)
            {
                string userNo = StoreUI_ko_KR.Common.Utils.GetUserNo(this);

                // Ringtone deletions go to a separate domain constant from StoreUITemplate and
                // include the user number. Every other kind goes to the cart XML endpoint with
                // cartAction=D.
                if(type.Equals("6") || type.Equals("7") || type.Equals("8"))
                {
                    uri = string.Format("{0}/xml/basket.asp?idx={1}&useridx={2}&stype={3}&umode=D", StoreUITemplate.DANAL_DAMAIN, contentList, userNo, type);
                }
                else
                {
                    // Example: a Song row with SongUid S1 gives
                    // "<domain>/xml/member/cart.xml?cartAction=D&contentType=S&contentList=S1".
                    uri = string.Format("{0}/xml/member/cart.xml?cartAction=D&contentType={1}&contentList={2}", StoreUITemplate.XAML_DOMAIN, type, contentList);
                }

                // The request goes through Utils.GetPage. The pointer it returns is not read here.
                IntPtr ptr = IntPtr.Zero;
                StoreUI_ko_KR.Common.Utils.GetPage(uri, out ptr);
            }
        }
        /// <summary>
        /// Returns the uid text for one row, or an underscore-joined list built from the element's
        /// children.
        /// </summary>
        private string GetDeleteData(XmlElement dataList, string nodeName)
        {
            string deleteData = string.Empty;

            // SelectNodes with a bare name matches direct child elements. Exactly one match
            // returns that text, for example "S1".
            if (dataList.SelectNodes(nodeName).Count == 1)
                deleteData = dataList.SelectSingleNode(nodeName).InnerText;
            else
            {
                // Reached with zero or several direct matches. Each child node is then searched
                // for its own nodeName child, so every child is expected to have one. Example:
                // children holding "a" and "b" build "a_b_".
                foreach (XmlNode node in dataList)
                {
                    deleteData = deleteData + node.SelectSingleNode(nodeName).InnerText + "_";
                }

                // Removes the trailing separator, so "a_b_" becomes "a_b".
                if (deleteData.EndsWith("_"))
                    deleteData = deleteData.Remove(deleteData.LastIndexOf("_"));
            }

            return deleteData;
        }

        /// <summary>
        /// Downloads by the name of the clicked text control. "txtSongItem" uses SongUid and
        /// "txtAlbumTitle" uses AlbumUid, and any other name does nothing. Both go through
        /// GetDownloadType, so the kind becomes Album only when PRIVINIXContentType is 1, not
        /// merely because the album control was clicked.
        /// </summary>
        private void DownloadExecuted(object sender, string type, XmlElement data)
        {
            DownloadKind kind = DownloadKind.Normal;

            if (type == "txtSongItem")
            {
                StoreUI_ko_KR.Common.Utils.DownloadItem(sender, GetDownloadType((int)PRIVINIXContentType, out kind), kind, data.SelectSingleNode("SongUid").InnerText);
            }
            else if (type == "txtAlbumTitle")
            {
                StoreUI_ko_KR.Common.Utils.DownloadItem(sender, GetDownloadType((int)PRIVINIXContentType, out kind), kind, data.SelectSingleNode("AlbumUid").InnerText);
            }
        }

        /// <summary>
        /// Playback by control name. A song plays with all nine fields from the row; an album uses
        /// the short overload with only the AlbumUid.
        /// </summary>
        private void PalybackExecuted(object sender, string type, XmlElement data)
        {
            if (type == "txtSongItem")
            {
                StoreUI_ko_KR.Common.Utils.PlaybackItem(sender, data.SelectSingleNode("SongUid").InnerText, data.SelectSingleNode("StreamingUrl").InnerText, data.SelectSingleNode("LdbLyric").InnerText, data.SelectSingleNode("AlbumImageUrl").InnerText, data.SelectSingleNode("SongTitle").InnerText, data.SelectSingleNode("ArtistName").InnerText, data.SelectSingleNode("AlbumUid").InnerText, data.SelectSingleNode("ArtistUid").InnerText, data.SelectSingleNode("Under19Yn").InnerText);
            }
            else if (type == "txtAlbumTitle")
            {
                // The literal string "NULL" is passed as given, in place of a song uid.
                StoreUI_ko_KR.Common.Utils.PlaybackItem(sender, "NULL", data.SelectSingleNode("AlbumUid").InnerText);
            }
        }

        #endregion

    }
}
