/*
 * Handles the disc-burning window's lifecycle, its file-list commands and its reactions to drive
 * and disc events. Loaded guards against a second start, runs the initializers in a fixed order,
 * restores or clears the saved data and audio lists, wires drag-and-drop and then lays out the
 * capacity gauges. Unloaded undoes this and saves column headers and settings. The routed command
 * handlers and key shortcuts work on the list's selection and the current folder item, with the
 * data or audio burn mode deciding which actions are offered. Both the gauge layout and the
 * command rules depend on the shared burn mode, medium type and total byte size.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using CalleVex.Common;

using CalleVex.UI.Dialogs;
using System.Windows.Ink;
using Xceed.Wpf.DataGrid;
using System.Reflection;
using CDBurnData;
using CalleVex.UI.Common;
using System.ComponentModel;
using System.Threading;
using CalleVex.Common.Resources;
using System.Xml.Serialization;
using CalleVex.Media;
using CalleVex.UI.Events;


using Microsoft.Win32;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;


namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// CDBurnMainWofindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CDBurnMainWindow : INotifyPropertyChanged
    {
        #region CDBurn_Main_Window
        /// <summary>
        /// 파일 리스트 ContextMenu 생성
        /// </summary>
        /// <param name="isItem"></param>
        /// <param name="isSelected"></param>
        /// <returns></returns>
        private ContextMenu GetContextMenu(bool isItem, bool isSelected)
        {
            // Clears the window's command bindings first, so each call starts with none before the
            // new menu's items are built.
            ReleaseContextMenu();

            ContextMenu contextMenu = new ContextMenu();
            
            // Data CD mode offers Rename and Open Original; audio CD mode offers neither and adds
            // Attribute instead. Execute, Select All and Delete appear in both modes.
            if (_burnMode == BurnMode.DATACD)
            {
                contextMenu.Items.Add(GetMenuItem(FSCommands.Execute));
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(GetMenuItem(FSCommands.Rename));
                contextMenu.Items.Add(GetMenuItem(FSCommands.SelectAll));
                contextMenu.Items.Add(GetMenuItem(FSCommands.DeleteItems));
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(GetMenuItem(FSCommands.OpenOriginal));
            }
            else
            {
                contextMenu.Items.Add(GetMenuItem(FSCommands.Execute));
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(GetMenuItem(FSCommands.SelectAll));
                contextMenu.Items.Add(GetMenuItem(FSCommands.DeleteItems));
                contextMenu.Items.Add(GetMenuItem(FSCommands.Attribute));
            }

            return contextMenu;
        }

        /// <summary>
        /// 파일 리스트 ContextMenu 삭제
        /// </summary>
        private void ReleaseContextMenu()
        {
            // This removes every command binding registered on the window itself, not only the
            // ones tied to the previous menu.
            CommandBindings.Clear();
        }

        void CDBurnMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A second Loaded while the flag is set only logs and returns. That return comes
            // before the try block, so none of the initialization and none of the finally block
            // runs. Unloaded resets the flag to false.
            if (CDBurnStart == true)
            {
                WriteLog("----------------------------Run CDBurn----------------------------");
                return;
            }
            else
            {
                CDBurnStart = true;

            }
                
            // Bindings resolve against the window's own properties, which it reports through
            // INotifyPropertyChanged.
            this.DataContext = this;
            
            // The flag is only ever cleared here. For an administrator it keeps whatever value it
            // had before.
            if (!IsAdministrator())
            {
                _isAdmin = false;
            }
                
            try
            {
                WriteLog("aaaaaaaaaaaaaaaaaaaa");
                WriteLog("----------------------Widget Start-----------------------------");
                // Settings are loaded before the burner, event, engine and UI initializers run, so
                // those later steps see the stored settings.
                InitFixedValue();
                Settings.LoadSetting();
                InitializeBurningWraper();
                InitEvent();
                InitStarBurnX();
                InitUI();
                InitToolTip();
                InitSubFrame();
                // The window is disabled before the selection thread starts. As a background
                // thread, it will not keep the process alive on exit.
                IsEnabled = false;
                Thread th = new Thread(new ThreadStart(SelectThread));
                th.IsBackground = true;
                th.Start();
                //MountedDisc모드를 iDLE로 세팅한다.
                m_operationMode = OperationMode.IDLE;

                // The save-list setting decides whether the data and audio lists are restored from
                // their saved files or have those files removed.
                if (Settings.SaveList == true)
                {
                    LoadList(SAVEPATHFRODATA, BurnMode.DATACD);
                    LoadList(SAVEPATHFROAUDIO, BurnMode.AUDIOCD);
                }
                else
                {
                    RemoveSavedList(SAVEPATHFRODATA, BurnMode.DATACD);
                    RemoveSavedList(SAVEPATHFROAUDIO, BurnMode.AUDIOCD);
                }

                // The collection is captured after any saved lists are loaded. The as cast yields
                // null if ItemsSource is not an ObservableCollection<FileItem>.
                _srcTemp = (ui_listviewFileList.ItemsSource as ObservableCollection<FileItem>);

                //리스트 랜더링 될때 컨트롤 활성화
                if (_mediumType == MediumType.NO_MEDIUM)
                    this.ui_listviewFileList.IsEnabled = true;

                // The mode tabs and the list's drop target are enabled only after loading has got
                // this far.
                ui_TabAudioCD.IsEnabled = true;
                ui_TabDataCD.IsEnabled = true;
                ui_grdList.AllowDrop = true;
                //Add Button을 포함한 ListView에 Drag-n-Drop 이벤트를 추가한다.
                ui_grdList.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor
                {
                    SupportedFormats = "MyComputer,MusicManager,PhotoManager,VideoManager,MusicPlayer,ImageViewer,VideoPlayer,ListFormat,VideoViewArea"
                });

                // The file grid and the notice panel accept the same format list and send drops to
                // the same OnDrop handler.
                ui_grdList.Drop += new DragEventHandler(OnDrop);

                this.ui_grdNotice.AllowDrop = true;

                this.ui_grdNotice.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor
                {
                    SupportedFormats = "MyComputer,MusicManager,PhotoManager,VideoManager,MusicPlayer,ImageViewer,VideoPlayer,ListFormat,VideoViewArea"
                });

                this.ui_grdNotice.Drop += new DragEventHandler(OnDrop);

                // The initial menu is built with both flags false, following the current burn
                // mode.
                this.ui_listviewFileList.ContextMenu = GetContextMenu(false, false);
            }
            catch (Exception ex)
            {
                // Any failure during initialization is only logged. The finally block below still
                // runs its layout and temp-folder steps.
                WriteError(ex);
            }
                finally
                {
                    // With list saving off, the temp folder under CommonApplicationData is
                    // rebuilt. If it exists as a directory it is deleted with all its contents and
                    // then created again empty. If it is missing it is simply created.
                    if (Settings.SaveList == false)
                    {
                        //Data Files on CDBurn Widget will be delete forcibly instead using Files on desktop. Temporarylly
                        string subPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Quavilor\\Kies\\CDBurnTemp";
                        if (File.Exists(subPath))
                            DeleteSubFile(subPath);
                        if (Directory.Exists(subPath))
                            DeleteSubDirectory(subPath);

                        if (!Directory.Exists(subPath))
                            Directory.CreateDirectory(subPath);
                    }

                    // Marks loading as finished, whether or not initialization succeeded.
                    this._afterLoaded = true;
                    ((CDBurnMainWindow)sender).Focus();

                    // The size handler ignores its arguments, so calling it with nulls gives the
                    // first layout straight away. Unloaded removes this subscription.
                    this.SizeChanged += CDBurnMainWindow_SizeChange;
                    CDBurnMainWindow_SizeChange(null, null);
                    this.ui_cdBurnProgressBar.SizeChanged += CdBurnProgressBar_SizeChange;
                    //DataCD로 Panel 변경
                    ChangePanel(BurnMode.DATACD, true, false);
                    // The panel is switched to data CD before the directory list is built for the
                    // current folder item.
                    InitCD_DirectoryList(_CurrentItem);

                    // The burn button is enabled last, after the layout and panel are set up.
                    ui_btnBurn.IsEnabled = true;
                }
        }

        /// <summary>
        /// Reads the saved data list through the LoadList overload that returns a FileItem. It
        /// re-adds each entry by its source path as an unknown media type with -1 as the last
        /// argument.
        /// </summary>
        private void LoadDataThead()
        {
            foreach (FileItem fileItem in LoadList(SAVEPATHFRODATA).FileList)
            {
                AddItemDispatch(fileItem.FullSourcePath, true, EMediaType.UNKNOWN_FILE, -1);
            }
        }

        /// <summary>
        /// Sizes the three shaded markers for CD, DVD and dual-layer DVD against the main gauge and
        /// the extension gauge. The widths are chosen by burn mode, by detected medium type and by
        /// the total size in megabytes.
        /// </summary>
        void CdBurnProgressBar_SizeChange(object sender, EventArgs e)
        {
            double cdBurnProgressBar_Width, cdBurnProgressBar_Ex_Width, checkSize;

            // RenderSize gives the laid-out widths, which differ from the Width values that
            // CDBurnMainWindow_SizeChange assigns until layout has run.
            cdBurnProgressBar_Width = this.ui_cdBurnProgressBar.RenderSize.Width;
            cdBurnProgressBar_Ex_Width = this.ui_cdBurnProgressBar_Ex.RenderSize.Width;
            // checkSize is the total size in megabytes, and the thresholds below are compared
            // against it. For example, a total of 838,860,800 gives 800, which is not under 800 and
            // lands in the middle branch.
            checkSize = _totalBYTESize / (1024 * 1024);

            //음원CD는 무조건 74min 만 표시
            if (BurnMode.AUDIOCD == _burnMode)
            {
                // In audio mode the CD marker fills the main gauge and the DVD marker fills the
                // extension gauge. The dual-layer marker keeps whatever width it already had.
                ui_RecCD.Width = cdBurnProgressBar_Width;

                ui_RecDVD.Width = cdBurnProgressBar_Ex_Width;
            }
            //데이터CD일때
            else
            {
                //DVD 실행시 
                switch (_mediumType)
                {
                    //NO Medium시
                    case MediumType.NO_MEDIUM:
                        {
                            // With no medium and under 800 MB, the CD and DVD markers fill their
                            // gauges and the dual-layer marker is hidden with width 0.
                            if (checkSize < 800)
                            {
                                ui_RecCD.Width = cdBurnProgressBar_Width;
                                ui_RecDVD.Width = cdBurnProgressBar_Ex_Width;
                                ui_RecDVD_DL.Width = 0;
                            }
                            else if (checkSize < 4700)
                            {
                                // From 800 up to 4700 MB the main gauge is split 700:4000. For
                                // example, a 400-wide gauge gives a CD marker of about 59.6 and a
                                // DVD marker of about 340.4. The dual-layer marker takes the
                                // extension gauge's assigned Width, not its rendered width.
                                ui_RecCD.Width = cdBurnProgressBar_Width * 700 / 4700;
                                ui_RecDVD.Width = cdBurnProgressBar_Width - ui_RecCD.Width;
                                ui_RecDVD_DL.Width = this.ui_cdBurnProgressBar_Ex.Width;
                            }
                            else 
                            {
                                // At 4700 MB or more the widths scale by the gauge Maximum, which
                                // is a double, so the divisions are not truncated. With a Maximum
                                // of 8500 and a width of 400, this gives about 32.9, 188.2 and
                                // 178.8, which add up to 400.
                                ui_RecCD.Width = cdBurnProgressBar_Width * (700 / ui_cdBurnProgressBar.Maximum);
                                ui_RecDVD.Width = cdBurnProgressBar_Width * (4000 / ui_cdBurnProgressBar.Maximum);
                                ui_RecDVD_DL.Width = cdBurnProgressBar_Width * 3800 / ui_cdBurnProgressBar.Maximum;
                            }
                            break;
                        }
                    //CD PC Media 일때
                    case MediumType.CD_ROM:
                    case MediumType.CD_R:
                    case MediumType.CD_RW:
                        {
                            // For CD media, anything under 4700 MB shows the plain CD and DVD
                            // fills with no dual-layer part.
                            if (checkSize < 4700)
                            {
                                ui_RecCD.Width = cdBurnProgressBar_Width;
                                ui_RecDVD.Width = cdBurnProgressBar_Ex_Width;
                                ui_RecDVD_DL.Width = 0;
                            }
                            else if (checkSize >= 4700)
                            {
                                //일단 CD를 칠한 이후, PC No media의 비율만큼 칠함(실제 최대 Max 값이 17000으로 조정되었지만,
                                //진행바 width는 그대로 Max값을 전용CD의 진행바와 맞도록 하기 위함
                                ui_RecCD.Width = cdBurnProgressBar_Width;
                                // With an extension width of 100, this gives a DVD marker of about
                                // 27.6 and a dual-layer marker of 50.
                                ui_RecDVD.Width = cdBurnProgressBar_Ex_Width * 4700 / 17000;
                                ui_RecDVD_DL.Width = cdBurnProgressBar_Ex_Width * 8500 / 17000;
                            }
                            break;
                        }
                    //DVD PC Media 일때
                    case MediumType.DVD_ROM:
                    case MediumType.DVD_R:
                    case MediumType.DVD_RW:
                        {
                            // DVD media use the same 700:4700 split of the main gauge as the
                            // middle no-medium band. The dual-layer marker gets half of the
                            // extension gauge's assigned Width.
                            ui_RecCD.Width = cdBurnProgressBar_Width * 700 / 4700;
                            ui_RecDVD.Width = cdBurnProgressBar_Width - ui_RecCD.Width;
                            ui_RecDVD_DL.Width = this.ui_cdBurnProgressBar_Ex.Width * 8500 / 17000;
                            break;
                        }
                    case MediumType.DVD_PLUS_R:
                    case MediumType.DVD_PLUS_RW:
                        {
                            // For DVD+R and DVD+RW the main gauge is split 700:4000:4000 out of
                            // 8700. The dual-layer marker takes the remainder, so the three always
                            // add up to the gauge width. A width of 870 gives 70, 400 and 400.
                            ui_RecCD.Width = cdBurnProgressBar_Width * 700 / 8700;
                            ui_RecDVD.Width = cdBurnProgressBar_Width * 4000 / 8700;
                            ui_RecDVD_DL.Width = cdBurnProgressBar_Width - ui_RecCD.Width - ui_RecDVD.Width;
                            break;
                        }
                    // Any other medium type leaves all three marker widths unchanged.
                    default:
                        {
                            break;
                        }
                }
            }
        }
        
        void CDBurnMainWindow_SizeChange(object sender, EventArgs e)
        {
            // The main and extension gauges share the space left after the burn button and a
            // 14-pixel column. The share is 80/20, so a 600-wide widget with a 100-wide button
            // gives 486, split into 388.8 and 97.2.
            double seperate_Width = 0;

            Size mainWindowSize = this.ui_widget.RenderSize;
            seperate_Width = mainWindowSize.Width - this.ui_btnCDBurn.RenderSize.Width - 14;// 14 ==HARDCODING, GRID ColumnDef  

            // When the widget is no wider than the button plus 14, both gauges keep their previous
            // widths.
            if (seperate_Width > 0)
            {
                this.ui_cdBurnProgressBar.Width = seperate_Width * 0.8;
                this.ui_cdBurnProgressBar_Ex.Width = seperate_Width * 0.2;
            }
            // The button column is always resized to the button's rendered width plus the same 14
            // pixels, whatever the outcome above.
            this.ui_grdBurnButton.Width =  new GridLength(this.ui_btnCDBurn.RenderSize.Width + 14);
        }

        /// <summary>
        /// Unload 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CDBurnMainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            //CD Burn이 2개 띄워지는 것을 방지하기 위한 변수
            CDBurnStart = false;

            //리스트와 위젯 충돌 리슨너 해제
            DeInitListNWidgetEvent();
            //데이터 CD굽기 kit 이벤트 disconnect 및 자원 해제
            DeInitDataBunner();
            //음원 CD굽기 kit 이벤트 disconnect 및 자원 해제
            DeInitAudioBunner();
            //CDBurn 엔진 해제
            UninitializeStarBurnX();
            //구독시킨 Event Handler 들 해제
            UnInitEvent();
            // The subframe and the burning wrapper are torn down after the engine and event
            // handlers have been released.
            UnInitSubFrame();

            UninitializeBurningWraper();

            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so the same handlers added in Loaded are detached.
            ui_grdList.Drop -= new DragEventHandler(OnDrop);
            ui_grdNotice.Drop -= new DragEventHandler(OnDrop);

            // Clears the drive marked as the current burning drive so that no drive stays reserved
            // after the window goes away.
            CDDeviceManager.CurrentBurnningDrive = string.Empty;

            string hidden = "";
            string show = "";
            // GetVisibleHeader fills the visible and hidden column strings through its ref
            // parameters.
            GetVisibleHeader(ref show, ref hidden);

            ListViewHeaderSetUp listViewHeaderSetUp = new ListViewHeaderSetUp();
            listViewHeaderSetUp.ShowColumn = show;
            listViewHeaderSetUp.HideColumn = hidden;

            // Only the header layout of the mode active at unload is saved; the other mode's
            // stored header size is left as it was.
            if (_burnMode == BurnMode.DATACD)
                Settings.DataHeaderSize = HeaderSize(listViewHeaderSetUp);
            else
                Settings.AudioHeaderSize = HeaderSize(listViewHeaderSetUp);

            // Settings are saved after the header size is stored, so the new header layout is
            // written too.
            Settings.SaveSetting();
            this.SizeChanged -= CDBurnMainWindow_SizeChange;
            WriteLog("----------------------Widget End-----------------------------");
        }

        /// <summary>
        /// Deletes only the files directly inside the folder. Subfolders and the folder itself
        /// stay. Directory.GetFiles throws if the path is not an existing directory.
        /// </summary>
        private void DeleteSubFile(String path)
        {
            string[] filename = Directory.GetFiles(path);
            foreach (string file in filename)
            {
                File.Delete(file);
            }
        }
        /// <summary>
        /// Recursively empties and removes a folder. It deletes the folder's files first, then
        /// handles each subfolder the same way, and finally deletes the folder itself with a
        /// non-recursive delete, which needs it to be empty by then.
        /// </summary>
        private void DeleteSubDirectory(String path)
        {
            string[] filename = Directory.GetFiles(path);
            foreach (string file in filename)
            {
                File.Delete(file);
            }

            // 서브 디렉토리 내에 있는 디렉토리 경로를 직접 구해줌. 
            string[] dir = Directory.GetDirectories(path);

            foreach (string di in dir)
            {
                DeleteSubFile(di);
                // The recursive call already deletes di at its end, so the Exists check below
                // normally finds nothing left to remove.
                DeleteSubDirectory(di);

                // 디렉토리 삭제
                if (Directory.Exists(di))
                    Directory.Delete(di);
            }

            Directory.Delete(path);
        }
        /// <summary>
        /// MousePrePopup 처리. 하나의 TipGuide 가 Open 될 때, 먼저 열려있던 TipGuide 를 Close 한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void CDBurnMainWindow_MousePrePopup(object sender, EventArgs args)
        {
            // When a TipGuide is about to open, every other guide in the list is closed by
            // reference comparison. If the sender is not a TipGuide, nothing is closed.
            TipGuide objThatOpened = sender as TipGuide;

            if (objThatOpened != null)
            {
                foreach (TipGuide tipGuide in _cdBurnMainWindowTipGuideList)
                {
                    if (objThatOpened != tipGuide)
                    {
                        tipGuide.Close();
                    }
                }
            }
        }

        /// <summary>
        /// OnePathButton 누를 시 리스트 뷰 업데이트.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnePathButton_Click(object sender, RoutedEventArgs e)
        {
            // Moves the list up one level. If there is no current item, or the parent is null at
            // the top level, the view stays as it is.
            if (_CurrentItem != null)
            {
                FileItem Return = _CurrentItem.GetParent(); //CurrentItem 에 OpenPath. Cast 해서 리스트 업데이트 (ex. X:\bbb --> X:\)

                if (Return != null)
                {
                    // The list source is switched to the parent's children before CurrentItem is
                    // updated.
                    this.ui_listviewFileList.ItemsSource = Return.FileList;
                    CurrentItem = Return;
                }
            }
        }

        /// <summary>
        /// SubFrame Closed 핸들러.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private void subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // The size totals and gauge values are recalculated at ApplicationIdle priority, so
            // they run after the dispatcher has finished higher-priority work from the close.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (System.Action)(() =>
            {
                CalcTotalTotalSize();
                SetGageValues();
            }));
        }

        /// <summary>
        /// SubFrame Closed 핸들러.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopupProgressWindow_Closed(object sender, SubFrameCloseEventArgs e)
        {
            // Re-enables the file list and drops the reference to the progress window once that
            // window closes.
            this.ui_listviewFileList.IsEnabled = true;
            burningProgress = null;
        }

        /// <summary>
        /// PreviewKeyDown 핸들러. 간단한 단축키 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The selected item's container and its editable name block are looked up before any
            // key is checked. ContainerFromItem returns null for an item with no generated
            // container.
            FileItem listFile = ui_listviewFileList.SelectedItem as CDBurnData.FileItem;
            ListViewItem lvItem;
            lvItem = ui_listviewFileList.ItemContainerGenerator.ContainerFromItem(listFile) as ListViewItem;
            
            EditableTextBlock editBlock = lvItem.GetDescendantByName("ui_EditableTxtBlock") as EditableTextBlock;
                        
            // Keys are read with Keyboard.IsKeyDown rather than from e.Key, and e.Handled is never
            // set, so every key keeps routing after this handler. F1 does nothing, F2 starts
            // renaming, Delete asks for confirmation unless a name is being edited, and F9 shows
            // the version info.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                return;
            }
            else if (Keyboard.IsKeyDown(Key.F2))
            {
                if (lvItem != null)
                {
                    ContentPresenter presenter = this.FindVisualChild<ContentPresenter>(lvItem);
                    DataTemplate dataTemplate = this.TryFindResource("ui_tplFileName") as DataTemplate;
                    
                    if (editBlock != null)
                        editBlock.IsInEditMode = true;
                    
                }
            }
            else if (Keyboard.IsKeyDown(Key.Delete) && !editBlock.IsInEditMode)
            {
                string str = Res.CDB_MSG_DELETEITEM_CONFIRM;
                MessageBoxResult result = MessageBoxPopupSayYes(MessageType.Confirm, str);
                if (result == MessageBoxResult.Yes)
                {
                    // Each delete path in this file clears _loadDeserialize before RemoveFiles
                    // runs.
                    _loadDeserialize = false;
                    RemoveFiles();
                }
            }
            else if (Keyboard.IsKeyDown(Key.F9))
            {
                cmnuVersionInfo_Click(sender, null);
            }
        }
        
        /// <summary>
        /// Caption ContextMenuPopup 핸들러. CaptionBox 우측 Menu 버튼 눌렀을때 보여지는 ContextMenu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnPopupCaptionContextMenu(object sender, RoutedEventArgs args)
        {
            // A new caption menu with Help and Version Info is built each time it opens.
            // InputGestureText only shows the key text; the F9 key itself is handled in
            // OnPreviewKeyDown.
            ContextMenu currentContextMenu = new System.Windows.Controls.ContextMenu();
            currentContextMenu.Width = 210;

            MenuItem currentMenuItem = new MenuItem();
            currentMenuItem.Header = Res.CMN_Help;

            currentMenuItem.InputGestureText = Res.MMW_CTM_F1;
            currentMenuItem.Click += new System.Windows.RoutedEventHandler(cmnuHelp_Click);

            MenuItem cmnuVersionInfoItem = new MenuItem();
            cmnuVersionInfoItem.Header = Res.CMN_VersionInfo;

            cmnuVersionInfoItem.InputGestureText = Res.MMW_CTM_F9;
            cmnuVersionInfoItem.Click += new System.Windows.RoutedEventHandler(cmnuVersionInfo_Click);

            currentContextMenu.Items.Add(currentMenuItem);
            currentContextMenu.Items.Add(cmnuVersionInfoItem);
            PopupCaptionContextMenuArgs arg = args as PopupCaptionContextMenuArgs;            
            currentContextMenu.PlacementTarget = sender as UIElement;
            currentContextMenu.IsOpen = true;
            // Marking the event handled stops the caption box from processing the menu request any
            // further.
            args.Handled = true;
        }
        
        /// <summary>
        /// ContextMenu Help Click 핸들러.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmnuHelp_Click(object sender, RoutedEventArgs e)
        {
            // Help asks the parent to show the easy guide. The widget is identified by the simple
            // name of its assembly.
            PopupEasyGuideArgs cdBurnHelpArgs = new PopupEasyGuideArgs();
            cdBurnHelpArgs.WidgetNamespace = Assembly.GetAssembly(GetType()).GetName().Name;
            cdBurnHelpArgs.EventName = WidgetEventName.PopupEasyGuide;
            cdBurnHelpArgs.Destination = WidgetEventDestination.Parent;
            
            WidgetEventAgent.CallEvent(this, cdBurnHelpArgs);
        }

        /// <summary>
        /// ContextMenu Version Info 핸들러.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmnuVersionInfo_Click(object sender, RoutedEventArgs e)
        {
            // The popup shows the assembly version next to the version from RegistryManager. Focus
            // then returns to the file list.
            Version currentAssemblyVersion = Assembly.GetAssembly(GetType()).GetName().Version;
            WidgetEventAgent.VersionInfoPopup(this, "pack://application:,,,/CalleVex.Widget.CDBurn;component/Images/widget_icon_DiscBurning.png", RegistryManager.CurrentVersion, Res.CDB_APP_NAME, currentAssemblyVersion.ToString());
            ui_listviewFileList.Focus();
        }
        #endregion

        #region CDBurn_Main_Window_PopupWindow

        /// <summary>
        /// 서브프레임 Close 시 실행되는 핸들러.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private void _mainSubFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            try
            {
                // While burning or verifying, the close is vetoed. Otherwise settings are saved,
                // the lists are saved or their files removed by the save-list setting, the close
                // is allowed and the burning drive is released.
                if (_burnStatus == BurnStatus.BURNING || _burnStatus == BurnStatus.VERIFY)
                {
                    args.ContinueEvent = false; //버닝 중에는 Close를 수행하지 않는다.   
                }
                else
                {
                    //종료 이전 설정한 값을 저장한다.
                    Settings.SaveSetting();

                    if (Settings.SaveList == true)
                    {
                        //화이트 리스트를 저장한다.
                        SaveList(SAVEPATHFRODATA, BurnMode.DATACD);

                        SaveList(SAVEPATHFROAUDIO, BurnMode.AUDIOCD);
                    }
                    else
                    {
                        RemoveSavedList(SAVEPATHFRODATA, BurnMode.DATACD);
                        RemoveSavedList(SAVEPATHFROAUDIO, BurnMode.AUDIOCD);
                    }

                    args.ContinueEvent = true;
                    CDDeviceManager.CurrentBurnningDrive = string.Empty;
                }

            }
            catch (Exception ex)
            {
                // If an exception occurs before ContinueEvent is set, only the error is logged and
                // this handler sets no value for the close.
                WriteError(ex);
            }
        }

        /// <summary>
        /// 위젯이벤트 발생
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="destination"></param>
        private void RaiseWidgetEvent(WidgetEventName eventName, WidgetEventDestination destination, string[] _fileList)
        {
            // Packs the event name, destination and file paths into one FileWidgetEventArgs and
            // sends it through WidgetEventAgent.
            FileWidgetEventArgs args = new FileWidgetEventArgs();
            args.EventName = eventName;
            args.Destination = destination;
            args.FilePaths = _fileList;
            WidgetEventAgent.CallEvent(this, args);
        }

        #endregion

        #region Command_Event_Handler
        /// <summary>
        /// 메뉴 선택 실행 핸들러.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FSCommands_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Execute ignores the move-up entry and opens a folder in the My Computer view. For
            // files, a multi-selection in data mode also opens the My Computer view at the focused
            // item. Otherwise every selected path is sent to the player chosen by the focused
            // item's type.
            if (e.Command == FSCommands.Execute)
            {
                int? intSelected = ui_listviewFileList.SelectedItems.Count;
                FileItem item = ui_listviewFileList.SelectedItem as FileItem;
                int iSelected = ui_listviewFileList.SelectedItems.Count;
                ListViewItem lvItem = ui_listviewFileList.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;

                if (item.IsMoveUp)
                    return;
                else if (item.IsDirectory)
                {
                    if (CheckItemExist() == false)
                        return;

                    PopupMyComputer(item.FullSourcePath);
                }
                else
                {
                    if (CheckItemExist() == false)
                        return;

                    
                    // For example, two files selected in data mode go to the My Computer view,
                    // while two files in audio mode are both sent to the player.
                    if ((intSelected>1)&& (_burnMode == BurnMode.DATACD))
                    {
                        PopupMyComputer(item.FullSourcePath);
                    }
                    else
                    {
                        // Only the focused item's type is checked, so a mixed selection is sent
                        // whole to the one destination that type picks.
                        FileType ft = GetFileType(item.FullSourcePath);
                        string[] Selectfilelist = new string[iSelected];

                        // The array has one slot for each selected item, filled in selection order
                        // with each item's source path.
                        for (int i = 0; i < iSelected; i++)
                        {
                            Selectfilelist[i] = (ui_listviewFileList.SelectedItems[i] as FileItem).FullSourcePath;
                        }

                        switch (ft)
                        {
                            case FileType.MT_AUDIO:
                                RaiseWidgetEvent(WidgetEventName.PopupMusicPlayer, WidgetEventDestination.MusicPlayer, Selectfilelist);
                                break;
                            case FileType.MT_IMAGE:
                                RaiseWidgetEvent(WidgetEventName.PopupImageViewer, WidgetEventDestination.ImageViewer, Selectfilelist);
                                break;
                            case FileType.MT_VIDEO:
                                RaiseWidgetEvent(WidgetEventName.PopupVideoPlayer, WidgetEventDestination.VideoPlayer, Selectfilelist);
                                break;
                            default:
                                try
                                {
                                    // Unknown types are opened through the shell's file
                                    // association. A Win32Exception, raised for example when no
                                    // application is associated, shows a warning instead.
                                    System.Diagnostics.Process.Start(item.FullSourcePath);
                                }
                                catch (System.ComponentModel.Win32Exception)
                                {
                                    MessageBoxPopupSayOk(MessageType.Warning, Res.CDB_NOT_EXECUTE);
                                }
                                break;
                        }
                    }
                }
            }
            else if (e.Command == FSCommands.Rename)
            {
                FileItem selectedItem = ui_listviewFileList.SelectedItem as FileItem;

                int itemCount = ui_listviewFileList.Items.Count;

                if (CheckItemExist() == false)
                    return;

                // The editable name block is found inside the generated row. With no container,
                // rename does nothing.
                ListViewItem lvItem = ui_listviewFileList.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListViewItem;

                if (lvItem != null)
                {
                    ContentPresenter presenter = this.FindVisualChild<ContentPresenter>(lvItem);
                    DataTemplate dataTemplate = this.TryFindResource("ui_tplFileName") as DataTemplate;
                    EditableTextBlock editBlock = lvItem.GetDescendantByName("ui_EditableTxtBlock") as EditableTextBlock;
                    
                    if (editBlock != null)
                        editBlock.IsInEditMode = true;
                }
            }
            else if (e.Command == FSCommands.AddItems)
            {
                AddFileDialog();
            }
            else if (e.Command == FSCommands.UnSelect)
            {
                // With more than one selected item, each selected item is cleared. Otherwise the
                // collection view's CurrentItem is cleared, which may differ from the selected
                // item.
                if (ui_listviewFileList.SelectedItems.Count > 1)
                {
                    foreach (FileItem item in ui_listviewFileList.SelectedItems)
                    {
                        if (item.IsSelected == true)
                            item.IsSelected = false;
                    }

                }
                else
                {
                    FileItem item = ui_listviewFileList.Items.CurrentItem as FileItem;
                    if (item != null)
                    {
                        item.IsSelected = false;
                    }
                }
            }
            else if (e.Command == FSCommands.Select)
            {

                // Mirrors UnSelect: it marks each selected item, or only the view's CurrentItem
                // when at most one is selected.
                if (ui_listviewFileList.SelectedItems.Count > 1)
                {
                    foreach (FileItem item in ui_listviewFileList.SelectedItems)
                    {
                        if (item.IsSelected == false)
                            item.IsSelected = true;
                    }
                }
                else
                {
                    FileItem item = ui_listviewFileList.Items.CurrentItem as FileItem;
                    if (item != null)
                    {
                        item.IsSelected = true;
                    }
                }
            }
            else if (e.Command == FSCommands.DeleteItems)
            {

                // The directories flag stays true only when no folder is selected, and the files
                // flag only when no file is selected. All files gives the file label, all folders
                // gives the folder label, and a mix gives the member label. For example, two files
                // and one folder give the mixed label with a count of 3.
                int intSelected = 0;
                string fileKind = "";
                bool files = true;
                bool directories = true;

                foreach (FileItem item in ui_listviewFileList.SelectedItems)
                {
                    if (item.IsDirectory)
                        directories = false;
                    else
                        files = false;

                    intSelected++;
                }

                if (directories)
                    fileKind = Res.CTM_File;
                else if (files)
                    fileKind = Res.CTM_Folder;
                else
                    fileKind = Res.MYD_MemberTitle;

                // The confirmation text is formatted with the number of selected items and the
                // chosen label.
                MessageBoxResult result = MessageBoxPopupSayYes(MessageType.Confirm, String.Format(Res.CDB_FILEDELETE_QS, intSelected, fileKind));
                if (result == MessageBoxResult.Yes)
                {
                    _loadDeserialize = false;
                    RemoveFiles();
                }
            }
            else if (e.Command == FSCommands.SelectAll)
            {
                // Selects every row and then sets the checked state on the current folder item,
                // passing true to SetChecked.
                ui_listviewFileList.SelectAll();
                SetChecked(_CurrentItem, true);
            }
            else if (e.Command == FSCommands.OpenOriginal)
            {
                FileItem selectedItem = ui_listviewFileList.SelectedItem as FileItem;

                int itemCount = ui_listviewFileList.Items.Count;

                if (CheckItemExist() == false)
                    return;

                // A folder opens at its own path, and a file opens at its containing directory, so
                // the user sees the original on disk.
                if (selectedItem.IsDirectory)
                    PopupMyComputer(selectedItem.FullSourcePath);
                else
                    PopupMyComputer(selectedItem.CurrentDir);
            }
            else if (e.Command == FSCommands.Attribute)
            {
                if (CheckItemExist() == false)
                    return;

                // The attribute view gets a back reference to this window and to the frame that
                // hosts it. Then the frame is popped up as a subframe.
                AttributeView attributeView = new AttributeView();
                attributeView.MainWindow = this;

                MessageBoxFrame msgboxPopupV3 = new MessageBoxFrame(attributeView, Res.CMN_Properties);
                attributeView.SubFrameInstance = msgboxPopupV3;

                WidgetEventAgent.PopupSubFrame(this, msgboxPopupV3, true);
            }
            else
            {            
                // The standard Delete command uses the same confirmation and removal as the Delete
                // key.
                if (e.Command == ApplicationCommands.Delete)
                {
                    string str = Res.CDB_MSG_DELETEITEM_CONFIRM;
                    MessageBoxResult result = MessageBoxPopupSayYes(MessageType.Confirm, str);
                    if (result == MessageBoxResult.Yes)
                    {
                        _loadDeserialize = false;
                        RemoveFiles();
                    }
                }
            }                
        }

        /// <summary>
        /// 메뉴 선택 가능 여부 핸들러.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FSCommands_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The item is read only when exactly one row is selected, so an empty selection never
            // reaches the IsMoveUp check.
            int iSelected = ui_listviewFileList.SelectedItems.Count;
            FileItem item = ui_listviewFileList.SelectedItem as FileItem;

            //모든 상황에서 위로 가기는 가능하도록 하기 위해서...
            if ((iSelected == 1) && (item.IsMoveUp))
                return;

            // Execute is enabled for a single non-folder item, or for any selection in audio mode.
            // For example, two files in data mode leave it disabled.
            if (e.Command == FSCommands.Execute)
            {
                e.CanExecute = false;

                //하나 선택시 디렉토리가 아니거나 AudioMode일때 하나라도 선택되어 있으면 EXC 가능
                if (((iSelected == 1) && (item.IsDirectory == false)) || ((BurnMode.AUDIOCD == _burnMode) && (iSelected >0)))
                    e.CanExecute = true;
            }
            else if (e.Command == FSCommands.Rename)
            {
                // Rename needs exactly one selected item.
                e.CanExecute = false;

                if (iSelected == 1)
                    e.CanExecute = true;
            }
            else if (e.Command == FSCommands.DeleteItems)
            {
                // Delete needs at least one selected item.
                e.CanExecute = true;

                if (iSelected == 0)
                    e.CanExecute = false;
            }
            else if (e.Command == FSCommands.SelectAll)
            {
                // Select All is disabled once every row is selected, and so also for an empty
                // list, where 0 equals 0.
                e.CanExecute = true;

                if (iSelected == ui_listviewFileList.Items.Count)
                    e.CanExecute = false;
            }
            else if (e.Command == FSCommands.OpenOriginal)
            {
                // Open Original needs exactly one selected item.
                e.CanExecute = ui_listviewFileList.SelectedItems.Count == 1;
            }

            // The standard Delete command checks the view's CurrentItem, not the selection, and is
            // enabled only when that item is not the move-up entry.
            if (e.Command == ApplicationCommands.Delete)
            {
                if (ui_listviewFileList.SelectedItems != null && ui_listviewFileList.SelectedItems.Count > 0)
                {
                    FileItem firstSelectedItem = ui_listviewFileList.Items.CurrentItem as FileItem;

                    if (!firstSelectedItem.IsMoveUp)
                    {
                        e.CanExecute = true;
                    }
                }
            }
            // Attribute is always enabled. Any command not matched above keeps the CanExecute
            // value the args came with.
            if (e.Command == FSCommands.Attribute)
            {
                e.CanExecute = true;
            }

        }
        #endregion

        #region MountedDisc

        /// <summary>
        /// Disc 혹은 PC미디어가 Eject되었을 경우, 진행되는 Event Handler.
        /// </summary>
        /// <param name="drive"></param>
        void CDBURN_CDRemovedEvent(string drive)
        {
            // EjectedDisc runs first on the calling thread. If the drive is still known, it is
            // released when it matches the current burning drive.
            WriteLog(String.Format("Ejected Disc:{0}", drive));//Sprint2 : Error Popup
            EjectedDisc(drive);

            if (IsExistDrive(drive) == false)
                return;
            //현재 활성화 된 Drive를 검사해서, 매칭되는 DRIVE가 있는경우 설정된 암 버닝 가능한 드라이브 이름을 풀어준다.
            if (CDDeviceManager.CurrentBurnningDrive.Equals(drive))
            {
                CDDeviceManager.CurrentBurnningDrive = string.Empty;//초기화
            }

        }

        /// <summary>
        /// Disc 혹은 PC미디어가 삽입되었을 경우, 진행되는 Event Handler.
        /// </summary>
        /// <param name="drive"></param>
        void CDBURN_CDDetectedEvent(string drive)
        {
            // The insertion handling is queued to the dispatcher at ApplicationIdle, so it runs on
            // the UI thread. The result of IsExistDrive is not used.
            WriteLog(String.Format("Inserted Disc:{0}", drive));//Sprint2 : Error Popup

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (System.Action)(() =>
            {
                InsertedDisc(drive);
                IsExistDrive(drive);  //Inserted 이후 검사하여 일치하는 Drive 있을 경우, ReverseCheck Clear 가능한지 여부를 판단함      
            }));
                    

        }

        #endregion
        #region PARALLEL ENGINE
        /// <summary>
        /// 디바이스 Connect 이벤트를 장치로 부터 받았을 때 진행함.
        /// </summary>
        /// <param name="drive"></param>
        void CDBURN_CDDeviceConnectedEvent(string drive)
        {
            // Eventdrive keeps the drive name without colons, so "E:" becomes "E", while
            // RefreshDevice is given the name unchanged.
            WriteLog(String.Format("Detected Drive:{0}", drive));//Sprint2 : Error Popup
            Eventdrive = drive.Replace(":", "");
            RefreshDevice(DeviceOperation.Connected, drive);
        }
        #endregion

    }
}
