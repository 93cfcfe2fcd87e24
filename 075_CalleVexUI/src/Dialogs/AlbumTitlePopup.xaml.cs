using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;

//*******************************************************************************
// 기능 설명 : 일반적인 경우의 앨범, 쁠레이리스트 추가를 구현함
//*******************************************************************************
namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// AlbumTitlePopup.xaml에 대한 상호 작용 논리입니다.
    /// </summary>
    public partial class AlbumTitlePopup : UserControl
    {
        /// <summary>
        /// Album and Playlist share this popup; the value chooses which resource word fills the
        /// prompt and warning texts.
        /// </summary>
        public enum _enumAlbumType
        {
            Album,      // 일반 앨범
            Playlist    // 재생 목록
        } // 일반 앨범과 팝업 UI 재사용하기 위함

        #region Property
        // 이 팝업에 대한 Subframe 인스턴스
        public SubFrame SubFrameInstance { get; set; }

        //멀티 팝업에서 앨범/재생리스트 제목.
        //입력창에서 넘어온 앨범 제목
        public string AlbumName
        {
            get { return this._albumName; }
            set { this._albumName = value; }
        }
        #endregion

        #region Variable
        private string _albumName;
        /// <summary>
        /// Stored as the int form of the enum, so the switches in ClosePopup compare against casted
        /// enum values.
        /// </summary>
        private int _albumType; //앨범타입이면0, 재생리스트면1, 앨범타입을 int형으로 넘겨 ui 재사용int형으로...
        #endregion

        #region Public Method
        /// <summary>
        /// 생성자(constructor) 초기화Method.
        /// </summary>
        public AlbumTitlePopup()
            : this(string.Empty, _enumAlbumType.Album)
        {
        } // 앨범 이름 없이 생성

        /// <summary>
        /// albumName에 입력된 문자가 있는 상태로 초기화Method.
        /// </summary>
        /// <param name="albumName"> album Name </param>
        public AlbumTitlePopup(string albumName)
            : this(albumName, _enumAlbumType.Album)
        { } // 앨범 이름 초기값 입력하여 생성

        /// <summary>
        /// 타입을 albumType으로 받아서 앨범 추가, 플레이리스트 추가 담당함
        /// </summary>
        /// <param name="albumName"> album Name </param>
        /// <param name="albumType"> album Type 정보(_enumAlbumType.Album, _enumAlbumType.Playlist) </param>
        public AlbumTitlePopup(string albumName, _enumAlbumType albumType)
        {
            // InitializeComponent must run first, since the named controls it creates are used
            // right after.
            this.InitializeComponent();
            this.ui_txtAlbumName.Text = albumName;
            this._albumType = (int)albumType;

            switch (albumType)
            {
                case _enumAlbumType.Album:
                    this.ui_lbTextOut.Content = string.Format(Res.CMN_InsertAlbumName, Res.CMN_Album);   // Insert Album Name
                    break;

                case _enumAlbumType.Playlist:
                    this.ui_lbTextOut.Content = string.Format(Res.CMN_InsertAlbumName, Res.CMN_Playlist);   // Insert Playlist Name
                    break;

                default:
                    break;
            }

            // Enter in the text box closes through the same validation as the confirm button.
            this.ui_txtAlbumName.KeyDown += new KeyEventHandler(this.TxtAlbumName_KeyDown);

            this.Loaded += new RoutedEventHandler(this.AddAlbumPopup_Loaded);
        }
        #endregion

        #region Private Method
        #region Event Method
        /// <summary>
        /// close Popup Method(버튼 클릭, Enter Action).
        /// </summary>
        private void ClosePopup()
        {
            // Close only after validation; every failed check keeps the popup open, shows a
            // warning, and returns focus with the text selected.
            if (this.ui_txtAlbumName.Text == null)              // error
            {
                OBRARENLogger.Log("[UI.Dialogs] ClosePopup : if(this.ui_txtAlbumName.Text == null)");
                return;
            }

            string text;
            // Names longer than 30 characters are refused; exactly 30 is accepted. Whitespace
            // counts, and the text is never trimmed.
            if (this.ui_txtAlbumName.Text.Length > 30)          // 최대 글자수를 넘어감
            {
                switch (this._albumType)
                {
                    case (int)_enumAlbumType.Album:
                        text = string.Format(Res.CMN_AlbumNameLimit, Res.CMN_Album);
                        break;

                    case (int)_enumAlbumType.Playlist:
                        text = string.Format(Res.CMN_AlbumNameLimit, Res.CMN_Playlist);
                        break;

                    default:
                        text = string.Format(Res.CMN_AlbumNameLimit, Res.CMN_Album);
                        break;
                }
                WidgetEventAgent.MessageBoxPopup(
                    this
                    , TypedMessagePanel.MessageType.WARNING
                    , text
                    , Res.CMN_Error   // Error
                    , MessageBoxOption.OK);

                this.ui_txtAlbumName.Focus();
                this.ui_txtAlbumName.SelectAll();
                return;
            }

            // Null이면 오류 창을 띄워 준 다음 종료
            if (string.IsNullOrEmpty(this.ui_txtAlbumName.Text))        // empty
            {
                switch (this._albumType)
                {
                    case (int)_enumAlbumType.Album:
                        text = string.Format(Res.CMN_InsertAlbumName, Res.CMN_Album);
                        break;

                    case (int)_enumAlbumType.Playlist:
                        text = string.Format(Res.CMN_InsertAlbumName, Res.CMN_Playlist);
                        break;

                    default:
                        text = string.Format(Res.CMN_InsertAlbumName, Res.CMN_Album);
                        break;
                }
                WidgetEventAgent.MessageBoxPopup(
                    this
                    , TypedMessagePanel.MessageType.WARNING
                    , text
                    , Res.CMN_Error   // Error
                    , MessageBoxOption.OK);

                this.ui_txtAlbumName.Focus();
                this.ui_txtAlbumName.SelectAll();
                return;
            }

            // AlbumName is set only on successful close, so a caller reading it after a cancelled
            // popup gets the constructor's initial value, not the typed text.
            this._albumName = this.ui_txtAlbumName.Text;
            // SubFrameInstance must be set before the user can confirm, or this line throws.
            this.SubFrameInstance.Close();
        }
        #endregion

        #region Control Method
        /// <summary>
        /// 생성(추가) button action method.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">RoutedEventAre e</param>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePopup();
        }
        #endregion

        #region Initialize Method
        /// <summary>
        /// txt album name key down method(Enter 처리).
        /// </summary>
        /// <param name="obj">Document Object</param>
        /// <param name="e">txt album name의 key down event argument</param>
        private void TxtAlbumName_KeyDown(object obj, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter 키 입력에 대한 처리
                this.ClosePopup();
            }
        }

        /// <summary>
        /// 본 widget에 대한 생성(AddAlbumPopup) loaded method.
        /// </summary>
        /// <param name="obj">Object Object</param>
        /// <param name="e">RoutedEvent Argument</param>
        private void AddAlbumPopup_Loaded(object obj, RoutedEventArgs e)
        {
            // Runs on Loaded, when the box can take keyboard focus, so the preset name is selected
            // ready to be typed over.
            this.ui_txtAlbumName.SelectAll();
            this.ui_txtAlbumName.Focus();
        }
        #endregion
        #endregion
    }
}
