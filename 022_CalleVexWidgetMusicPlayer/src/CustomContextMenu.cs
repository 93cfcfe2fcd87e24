/*
 * Builds a WPF context menu that shows one of four fixed layouts, chosen by a menu type. Every
 * menu item is created as a public field with the object. AddMenuItem first gives all of them
 * localized headers and shortcut text from the shared resource strings, then appends to Items only
 * the items for the chosen type, with separators. The type-taking constructor does this at once,
 * while the parameterless one leaves the menu empty until AddMenuItem is called.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MusicPlayer
{
    public class CustomContextMenu : ContextMenu
    {
        #region Public Field
        /// <summary>
        /// All item fields are public and exist for every instance, even those whose layout never
        /// adds them to Items. The shortcut texts set later are display-only InputGestureText and
        /// bind no keys by themselves.
        /// </summary>
        public MenuItem mi_titleOpenFile = new MenuItem();
        public MenuItem mi_titleHelp = new MenuItem();
        public MenuItem mi_titleVersion = new MenuItem();

        public MenuItem mi_viewTitle = new MenuItem();
        public MenuItem mi_viewSpectrum = new MenuItem();
        public MenuItem mi_viewLyric = new MenuItem();

        public MenuItem mi_songPlay = new MenuItem();
        public MenuItem mi_songFolder = new MenuItem();
        public MenuItem mi_songUnSelect = new MenuItem();
        public MenuItem mi_songSelectAll = new MenuItem();
        public MenuItem mi_songDelete = new MenuItem();
        public MenuItem mi_songMoveUp = new MenuItem();
        public MenuItem mi_songMoveDown = new MenuItem();
        public MenuItem mi_songProperty = new MenuItem();

        public MenuItem mi_albumRename = new MenuItem();
        public MenuItem mi_albumCover = new MenuItem();
        public MenuItem mi_albumNew = new MenuItem();
        public MenuItem mi_albumDelete = new MenuItem();
        #endregion

        #region Private Field
        /// <summary>
        /// Holds the layout chosen by the most recent AddMenuItem call, which the switch reads to
        /// pick the items.
        /// </summary>
        private _enumMenuType _contextMenuType;
        #endregion

        #region Private Method
        /// <summary>
        /// 컨텍스트 맨유형에 맞는 메뉴의 이름과 단축키를 잡아줍니다.
        /// </summary>
        private void InitMenuItems()
        {
            mi_titleOpenFile.Header = Res.CMN_OpenFile;
            mi_titleOpenFile.InputGestureText = Res.CMN_HotKey_Ctrl_O;

            mi_titleHelp.Header = Res.CMN_Help;
            mi_titleHelp.InputGestureText = Res.CMN_HotKey_F1;

            mi_titleVersion.Header = Res.CMN_Version;
            mi_titleVersion.InputGestureText = Res.CMN_HotKey_F9;


            mi_viewTitle.Header = Res.MPW_TitleView;
            mi_viewSpectrum.Header = Res.MPW_SpectrumView;
            mi_viewLyric.Header = Res.MPW_LyricView;


            mi_songPlay.Header = Res.CMN_PlayBack;
            mi_songPlay.InputGestureText = Res.CMN_HotKey_Enter;

            mi_songFolder.Header = Res.CMN_OpenFolder;

            mi_songUnSelect.Header = Res.VPW_Select_None;
            mi_songSelectAll.Header = Res.VPW_Select_All;
            mi_songSelectAll.InputGestureText = Res.CMN_HotKey_Ctrl_A;

            mi_songDelete.Header = Res.CMN_Delete;
            mi_songDelete.InputGestureText = Res.CMN_HotKey_Delete;

            mi_songMoveUp.Header = Res.VPW_Move_Up;
            mi_songMoveDown.Header = Res.VPW_Move_Down;

            mi_songProperty.Header = Res.CMN_Properties;


            mi_albumRename.Header = Res.CMN_Rename;
            mi_albumRename.InputGestureText = Res.CMN_HotKey_F2;

            mi_albumCover.Header = Res.CMN_RegisterAlbumArt;

            // The playlist word is inserted into the add-album format string. If that format names
            // an index above 0, string.Format throws FormatException.
            mi_albumNew.Header = string.Format(Res.CMN_AddNewAlbum, Res.CMN_Playlist);
            mi_albumDelete.Header = Res.CMN_Del_Playlist;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// 컨텍스트 맨유형에 맞는 부분 메뉴만 만들어줍니다.
        /// </summary>
        /// <param name="type">컨텍스트 맨유형(Title, Visual, List, Album)</param>
        public void AddMenuItem(_enumMenuType type)
        {
            _contextMenuType = type;

            // Labels every item regardless of type, so repeated calls only reassign the same
            // strings.
            InitMenuItems();

            // Items are appended without clearing, so each call adds its layout after whatever the
            // menu already holds. An enum value outside the four cases adds nothing.
            switch(_contextMenuType) {
                case _enumMenuType.Title:
                    this.Items.Add(mi_titleOpenFile);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_titleHelp);
                    this.Items.Add(mi_titleVersion);
                    break;
                case _enumMenuType.Visual:
                    this.Items.Add(mi_viewTitle);
                    this.Items.Add(mi_viewSpectrum);
                    this.Items.Add(mi_viewLyric);
                    break;
                // Separators leave Play, Open folder, Select none, Select all and Delete each in
                // its own group. Move up and Move down share one group before Properties.
                case _enumMenuType.List:
                    this.Items.Add(mi_songPlay);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_songFolder);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_songUnSelect);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_songSelectAll);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_songDelete);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_songMoveUp);
                    this.Items.Add(mi_songMoveDown);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_songProperty);
                    break;
                case _enumMenuType.Album:
                    this.Items.Add(mi_albumRename);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_albumCover);
                    this.Items.Add(new Separator());
                    this.Items.Add(mi_albumNew);
                    this.Items.Add(mi_albumDelete);
                    break;
            }
        }
        #endregion

        #region Enums
        public enum _enumMenuType
        {
            Title,
            Visual,
            List,
            Album
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves Items empty, so AddMenuItem must be called to fill the menu.
        /// </summary>
        public CustomContextMenu() 
        {
            
        }

        public CustomContextMenu(_enumMenuType type)
            : this()
        {
            _contextMenuType = type;

            AddMenuItem(type);
        }
        #endregion
    }
}
