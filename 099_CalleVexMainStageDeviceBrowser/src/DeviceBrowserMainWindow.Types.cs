/*
 * Supplies the supporting types for the device browser's file view: window-level members such as a
 * drop handler signature, a content-type enum, the IsLoading dependency property,
 * delete-completion handlers and two notice popups, plus standalone helpers. AddressInfo items
 * feed the address combo box, indenting each folder by its depth and showing its full path as
 * text. FSCommands builds one shared set of routed commands with keyboard gestures the first time
 * the class is touched. Three IComparer classes order file system items by name, size or a chosen
 * timestamp; where a folder meets a non-folder, the folder goes first when ascending and last when
 * descending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;


namespace CalleVex.MainStage.DeviceBrowser
{
    public partial class DeviceBrowserMainWindow : UserControl
    {
        /// <summary>
        /// Handler signature for drops onto the browser, carrying the target path, the dragged item
        /// list, several type and location strings, and an album song count.
        /// </summary>
        public delegate void DeviceBrowserDropDelegate(string targetPath, List<string> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount);

        /// <summary>
        /// Members are numbered from 1, so the default value 0 matches no named content type.
        /// </summary>
        enum EContentsType
        {
            ALBUM = 1,  //음악
            SONG = 2,  //음원
            MUSICVIDEO = 3,  //뮤비
            VIDEO = 4, //동영상
            RECOMMENDALBUM = 5, //필청음악 - 앨범
            LIVEBELL = 6,     //라이브 벨
            RING = 7,   //통화연결
            BELL = 8,   //부재중통화
            AUDIOBOOK = 9,  //오디오북
            LECTURE = 10,  //강연
            GAME = 11,      //게임
        }

        #region IsLoading 윈도우 로딩 여부 프로퍼티

        /// <summary>
        /// 디바이스 브라우져가 로딩 처리와 관련된 프로퍼티 
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(DeviceBrowserMainWindow), new PropertyMetadata(false, OnIsLoadingChanged));

        #endregion

        #region 삭제 완료 처리

        /// <summary>
        /// Runs when a folder delete job ends successfully: it hides the loading view, refreshes
        /// memory usage for the selected tree node on the current drive index, and resets the
        /// selected-items counter to zero.
        /// </summary>
        private void FolderDeleteSuccess(object sender, JobEndEventArgs e)
        {
            SetLodingView(false);
            // The `as` cast yields null when nothing is selected or the selection is not a file
            // system object, and that null is passed on to RefreshMemoryInfo.
            IFileSystemObject_ selected = ui_trvFolderList.SelectedItem as IFileSystemObject_;
            RefreshMemoryInfo(selected, _driveindex);
            ui_tbkSelectedItemsInfo.Text = string.Format(Res.SBR_ItemsInfo, 0);
        }

        /// <summary>
        /// The failure path restores the same UI state as the success path, so the view does not
        /// stay stuck in loading and the stale selection count is cleared whichever way the job
        /// ends.
        /// </summary>
        private void FolderDeleteFail(object sender, JobEndEventArgs e)
        {
            SetLodingView(false);
            IFileSystemObject_ selected = ui_trvFolderList.SelectedItem as IFileSystemObject_;
            RefreshMemoryInfo(selected, _driveindex);
            ui_tbkSelectedItemsInfo.Text = string.Format(Res.SBR_ItemsInfo, 0);
        }

        #endregion

        #region 안내 메시지

        /// <summary>
        /// Formats the device model name into the not-supported message and also passes the model
        /// name as the second popup argument; the owner passed is null rather than this control.
        /// </summary>
        private void ShowNotSupportBrowsingMessage()
        {
            WidgetEventAgent.MessageBoxPopup(null, string.Format(Res.DBW_NotSupport_Browsing, DeviceConnection.ModelName), DeviceConnection.ModelName, MessageBoxOption.None);
        }

        /// <summary>
        /// Uses this control as the popup owner and the cancel message type, with a fixed resource
        /// text and an OK button label.
        /// </summary>
        private void ShowExternalMemoryNotReadyMessage()
        {
            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CMN_CANCEL, Res.CMN_NotReady_ExternalMemory, Res.CMN_Ok, MessageBoxOption.None);
        }

        #endregion
    }

    /// <summary>
    /// 콤보 박스의 데이타로 넣을 파일 시스템 AddressInfo 정의
    /// </summary>
    public class AddressInfo
    {
        /// <summary>
        /// Indentation prefix built from the depth given to the constructor, two spaces per level.
        /// </summary>
        public string Space { set; get; }   //댑스 별 공백 표시
        public string ImageUrl { set; get; }    //AddressBar에 표시되는 이미지
        public string Name { set; get; }    //폴더 이름
        public string FullPath { set; get; }    //폴더의 FullPath

        /// <summary>
        /// Returning FullPath means any control that falls back to ToString, such as combo box
        /// text, shows the folder's full path rather than its name.
        /// </summary>
        public override string ToString()
        {
            return this.FullPath;
        }

        /// <summary>
        /// Depth sets the indent: depth 3 gives six spaces, and a depth of 0 or less leaves Space
        /// empty because the loop body never runs.
        /// </summary>
        public AddressInfo(int depth, string imageUrl, string name, string fullPath)
        {
            this.Space = "";
            for (int i = 0; i < depth; i++)
            {
                this.Space += "  ";
            }

            this.ImageUrl = imageUrl;
            this.Name = name;
            this.FullPath = fullPath;
        }
    }

    /// <summary>
    /// Holds one static instance per file-browser command, so command bindings and input bindings
    /// that name FSCommands.X all share the same object.
    /// </summary>
    public class FSCommands
    {

        #region Routed Command 생성

        static RoutedUICommand _copy;
        static RoutedUICommand _cut;
        static RoutedUICommand _paste;
        static RoutedUICommand _delete;
        static RoutedUICommand _rename;
        static RoutedUICommand _newfolder;
        static RoutedUICommand _topc;
        static RoutedUICommand _refresh;
        static RoutedUICommand _selectall;
        static RoutedUICommand _unselectall;
        static RoutedUICommand _property;

        /// <summary>
        /// The static constructor runs once, before the first use of any property, so each
        /// command's display text is read from Res at that moment and later resource changes do not
        /// update it.
        /// </summary>
        static FSCommands()
        {
            InputGestureCollection copyInputs = new InputGestureCollection();
            copyInputs.Add(new KeyGesture(Key.C, ModifierKeys.Control, "Ctrl+C"));
            _copy = new RoutedUICommand(Res.CMN_Copy, "Copy", typeof(FSCommands), copyInputs);

            InputGestureCollection cutInputs = new InputGestureCollection();
            cutInputs.Add(new KeyGesture(Key.X, ModifierKeys.Control, "Ctrl+X"));
            _cut = new RoutedUICommand(Res.CMN_Cut, "Cut", typeof(FSCommands), cutInputs);

            InputGestureCollection pasteInputs = new InputGestureCollection();
            pasteInputs.Add(new KeyGesture(Key.V, ModifierKeys.Control, "Ctrl+V"));
            _paste = new RoutedUICommand(Res.CMN_Paste, "Paste", typeof(FSCommands), pasteInputs);

            InputGestureCollection deleteInputs = new InputGestureCollection();
            deleteInputs.Add(new KeyGesture(Key.Delete, ModifierKeys.None, "Del"));
            _delete = new RoutedUICommand(Res.CMN_Delete, "Delete", typeof(FSCommands), deleteInputs);

            InputGestureCollection renameInputs = new InputGestureCollection();
            renameInputs.Add(new KeyGesture(Key.F2, ModifierKeys.None, "F2"));
            _rename = new RoutedUICommand(Res.CMN_Rename, "Rename", typeof(FSCommands), renameInputs);

            InputGestureCollection newfolderInputs = new InputGestureCollection();
            newfolderInputs.Add(new KeyGesture(Key.F, ModifierKeys.Control, "Ctrl+F"));
            _newfolder = new RoutedUICommand(Res.SBR_NewFolder, "NewFolder", typeof(FSCommands), newfolderInputs);

            InputGestureCollection refreshInputs = new InputGestureCollection();
            refreshInputs.Add(new KeyGesture(Key.F5, ModifierKeys.None, "F5"));
            _refresh = new RoutedUICommand(Res.SBR_Refresh, "Refresh", typeof(FSCommands), refreshInputs);

            InputGestureCollection topcInputs = new InputGestureCollection();
            // ToPC is given a gesture built from Key.None with no modifiers and an empty display
            // string, so no real key combination is assigned to it.
            topcInputs.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _topc = new RoutedUICommand(Res.CMN_CopyToPC, "ToPC", typeof(FSCommands), topcInputs);

            InputGestureCollection selectallInputs = new InputGestureCollection();
            selectallInputs.Add(new KeyGesture(Key.A, ModifierKeys.Control, "Ctrl+A"));
            _selectall = new RoutedUICommand(Res.SBR_SelectAll, "SelectAll", typeof(FSCommands), selectallInputs);


            InputGestureCollection unselectallInputs = new InputGestureCollection();
            // UnSelectAll is set up the same way as ToPC, with a Key.None gesture and no display
            // text.
            unselectallInputs.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _unselectall = new RoutedUICommand(Res.SBR_UnselectAll, "UnSelectAll", typeof(FSCommands), unselectallInputs);

            InputGestureCollection propertyInputs = new InputGestureCollection();
            propertyInputs.Add(new KeyGesture(Key.P, ModifierKeys.Control, "Ctrl+P"));
            _property = new RoutedUICommand(Res.SBR_Property, "Property", typeof(FSCommands), propertyInputs);
        }

        /// <summary>
        /// Each property returns the instance created in the static constructor; the backing fields
        /// are never reassigned afterwards.
        /// </summary>
        public static RoutedUICommand Copy
        {
            get
            {
                return _copy;
            }
        }

        public static RoutedUICommand Cut
        {
            get
            {
                return _cut;
            }
        }

        public static RoutedUICommand Paste
        {
            get
            {
                return _paste;
            }
        }

        public static RoutedUICommand Delete
        {
            get
            {
                return _delete;
            }
        }

        public static RoutedUICommand Rename
        {
            get
            {
                return _rename;
            }
        }

        public static RoutedUICommand NewFolder
        {
            get
            {
                return _newfolder;
            }
        }

        public static RoutedUICommand Refresh
        {
            get
            {
                return _refresh;
            }
        }

        public static RoutedUICommand ToPC
        {
            get
            {
                return _topc;
            }
        }

        public static RoutedUICommand SelectAll
        {
            get
            {
                return _selectall;
            }
        }

        public static RoutedUICommand UnSelectAll
        {
            get
            {
                return _unselectall;
            }
        }

        public static RoutedUICommand Property
        {
            get
            {
                return _property;
            }
        }
        #endregion
    }

    /// <summary>
    /// Non-generic comparer that orders file system items by name within the same runtime type and
    /// groups folders against other items.
    /// </summary>
    public class ListNameSort : IComparer
    {
        private ListSortDirection _direction;

        public ListNameSort(ListSortDirection direction)
        {
            this._direction = direction;
        }

        /// <summary>
        /// Both arguments are hard-cast, so passing an object that is not an IFileSystemObject_
        /// throws InvalidCastException.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            if (xItem.GetType() == yItem.GetType())
            {
                if (_direction == ListSortDirection.Ascending)
                {
                    // Name.CompareTo uses culture-sensitive string comparison, and a null Name on
                    // xItem throws.
                    return xItem.Name.CompareTo(yItem.Name);
                }
                else
                {
                    // Descending swaps the operands instead of negating the result: with names "a"
                    // and "b", ascending gives a negative value and descending a positive one.
                    return yItem.Name.CompareTo(xItem.Name);
                }
            }
            else
            {
                // Reached only when the runtime types differ; for a folder x and a file y,
                // ascending returns -1, so the folder sorts first.
                if (xItem is IFolder_)
                {
                    if (_direction == ListSortDirection.Ascending)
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
                    // Here x is not a folder, so the answer mirrors the branch above and the
                    // folder-versus-file grouping stays consistent.
                    if (_direction == ListSortDirection.Ascending)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Orders files by FileSize while folders, which are compared only by name, are kept together
    /// on one side.
    /// </summary>
    public class ListSizeSort : IComparer
    {
        private ListSortDirection _direction;

        public ListSizeSort(ListSortDirection direction)
        {
            this._direction = direction;
        }

        public int Compare(object x, object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            // Uses interface checks rather than runtime type, so any two folders are compared by
            // name regardless of their concrete classes.
            if (xItem is IFolder_ && yItem is IFolder_)
            {
                if (_direction == ListSortDirection.Ascending)
                {
                    return xItem.Name.CompareTo(yItem.Name);
                }
                else
                {
                    return yItem.Name.CompareTo(xItem.Name);
                }
            }
            else if(xItem is IFolder_)
            {
                if (_direction == ListSortDirection.Ascending)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (yItem is IFolder_)
            {
                if (_direction == ListSortDirection.Ascending)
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
                if (_direction == ListSortDirection.Ascending)
                {
                    // For file sizes 100 and 250, ascending returns a negative value and the
                    // smaller file comes first; descending swaps the operands.
                    return ((IFile_)xItem).FileSize.CompareTo(((IFile_)yItem).FileSize);
                }
                else
                {
                    return ((IFile_)yItem).FileSize.CompareTo(((IFile_)xItem).FileSize);
                }
            }
        }
    }

    /// <summary>
    /// Orders items of the same runtime type by the timestamp picked with TimeType and groups
    /// folders against other items like ListNameSort.
    /// </summary>
    public class ListTimeSort : IComparer
    {
        private readonly ListSortDirection _direction;
        /// <summary>
        /// Chooses which timestamp Compare reads; it is set only in the constructor.
        /// </summary>
        private TimeType _tt;
        public enum TimeType
        {
            Creation = 0,
            LastAccess = 1,
            LastWrite = 2
        }

        public ListTimeSort(TimeType tt, ListSortDirection direction)
        {
            this._tt = tt;
            this._direction = direction;
        }

        public int Compare(object x, object y)
        {
            IFileSystemObject_ xItem = (IFileSystemObject_)x;
            IFileSystemObject_ yItem = (IFileSystemObject_)y;

            if (xItem.GetType() == yItem.GetType())
            {
                // Stays zero when _tt is not one of the three named values, so such a comparer
                // treats every same-type pair as equal.
                TimeSpan ts = TimeSpan.Zero;
                if (_direction == ListSortDirection.Ascending)
                {
                    switch (_tt)
                    {
                        case TimeType.Creation:
                            ts = xItem.TimeCreation.Subtract(yItem.TimeCreation);
                            break;
                        case TimeType.LastAccess:
                            ts = xItem.TimeLastAccess.Subtract(yItem.TimeLastAccess);
                            break;
                        case TimeType.LastWrite:
                            ts = xItem.TimeLastWrite.Subtract(yItem.TimeLastWrite);
                            break;
                    }
                }
                else
                {
                    switch (_tt)
                    {
                        case TimeType.Creation:
                            ts = yItem.TimeCreation.Subtract(xItem.TimeCreation);
                            break;
                        case TimeType.LastAccess:
                            ts = yItem.TimeLastAccess.Subtract(xItem.TimeLastAccess);
                            break;
                        case TimeType.LastWrite:
                            ts = yItem.TimeLastWrite.Subtract(xItem.TimeLastWrite);
                            break;
                    }
                }

                // The difference is truncated to whole seconds, so timestamps less than one second
                // apart compare as equal: x at 10:00:05.8 and y at 10:00:05.1 give 0.7 seconds,
                // which becomes 0.
                return (int)ts.TotalSeconds;
            }
            else
            {
                // Same folder-first rule as ListNameSort: ascending with a folder x returns -1 and
                // descending returns 1.
                if (xItem is IFolder_)
                {
                    if (_direction == ListSortDirection.Ascending)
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
                    if (_direction == ListSortDirection.Ascending)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
    }
}
