/*
 * Manages the storyboard strip of a video editor. ThumbList2 holds ClipData items in a fixed
 * pattern: each clip (Trans 0) is followed by its own transition (Trans 1), and one empty
 * terminator item (Trans 2) closes the list. Most methods walk that list to derive clip numbers,
 * timeline offsets and pixel positions. Edits are recorded on an undo stack (m_prevStack) and a
 * redo stack (m_afterStack); an integer origin code on each call decides which stack gets the
 * record and whether redo history is cleared. PopPrev and PopAfter replay records through the same
 * add, remove and AddStack methods, so each replay files its own inverse. MakeProject and
 * MakeClipProject serialize the list, output settings and background music into an INI project
 * file, and the preview methods step through the list while the MovieBase in MainWindow plays each
 * item.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using System.Windows.Media.Animation;//아이템 검색
using CalleVex.Media;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Panel_Storyboard.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PanStoryboard : Grid
    {
        public bool m_bInVolumeTrack;
        /// <summary>
        /// Main window that owns the player, file bin, settings and running totals. Every UI side
        /// effect in this panel goes through it, so it must be assigned before any clip is added or
        /// selected.
        /// </summary>
        MovieBase m_Main;
        public MovieBase MainWindow
        {
            get { return m_Main; }
            set { m_Main = value; }
        }

        /// <summary>
        /// Undo history. A fresh edit pushes its inverse here and PopPrev pops from it. Both stacks
        /// get a back-reference to this panel in the constructor.
        /// </summary>
        PrevStack m_prevStack = new PrevStack();
        /// <summary>
        /// Redo history. It is filled when an undo is replayed and emptied whenever a fresh edit
        /// with origin code 0 is recorded, because redo records no longer match a list that was
        /// changed by hand.
        /// </summary>
        AfterStack m_afterStack = new AfterStack();
        /// <summary>
        /// Clip counter. AddClip increments it, but ResetIndex then overwrites it with the last
        /// number it assigned, so after ResetIndex(0, 1) it equals the number of clips in the list.
        /// </summary>
        public int m_nCurrentClipCount;
        /// <summary>
        /// Set to true only by the path-based AddClip overload; the overload used by undo and redo
        /// leaves it unchanged.
        /// </summary>
        public bool bClipAdded = false;
        private ScrollViewer scViewerStoryboard;

        /// <summary>
        /// Currently selected clip, or the empty terminator when that was clicked. Transitions are
        /// never stored here. MakeClipProject and the preview methods read it.
        /// </summary>
        public ClipData m_CurrentSelectedClip;
        /// <summary>
        /// Currently selected transition. SetCurrentClip and SelecteNextListItem clear the Selected
        /// flag on the previous one before replacing it.
        /// </summary>
        public ClipData m_CurrentSelectedTrans;
        /// <summary>
        /// Cursor used during preview playback. SelecteNextListItem resumes from the item after it,
        /// and the select methods move it forward.
        /// </summary>
        public ClipData m_PreviewSelectedClip;
        /// <summary>
        /// Item that currently shows the drop highlight. SetDropClip and ClearDropClip keep at most
        /// one item highlighted.
        /// </summary>
        public ClipData m_OnDropClip;

        /// <summary>
        /// Path of the background music file. An empty string means no music, and SetMusicTrack,
        /// MakeProject, RemoveMusic and the music context menu all test for it.
        /// </summary>
        public string m_strMusicPath = "";
        /// <summary>
        /// Music length used to place the loop markers and written into the export scope. A value
        /// of 0 makes SetMusicMarker return at once.
        /// </summary>
        public long m_lMusicLength = 0;
        string m_strMusicTitle = "";

        /// <summary>
        /// Volume levels written into the export. MakeProject replaces any value below -3 with -99.
        /// </summary>
        public int m_nAllVideoVolume = 0;
        public int m_nBGMVolume = 0;

        /// <summary>
        /// Position of the last right click, relative to ThumbList2. The context menu handlers
        /// resolve their item from this stored point, because by the time a menu item is clicked
        /// the mouse is over the menu and not over the item.
        /// </summary>
        Point m_PointRightButtonClick;
        /// <summary>
        /// ScrollViewer inside ThumbList2's template, found in On_UIReady. It stays null until
        /// then, and GetClipByMouseX needs it. The preview methods skip scrolling while it is null.
        /// </summary>
        ScrollViewer ThumbListScrollView;

        public bool m_bShowVideoOnPreview = false;

        /// <summary>
        /// BGM volume saved before a volume change or a mute, so that mnMuteMusic_Click can restore
        /// it when the mute is unchecked.
        /// </summary>
        public int m_nPrevBGMVolume = 0;

        /// <summary>
        /// Storyboard and animation reused by the marquee effect for text that overflows its block.
        /// MouseEnter rebuilds the storyboard's children on every entry.
        /// </summary>
        Storyboard _contentStoryBoard = new Storyboard();
        readonly DoubleAnimation _titleAnimation = new DoubleAnimation();


        /// <summary>
        /// Gives both history stacks a back-reference to this panel, so they can read it when
        /// building records.
        /// </summary>
        public PanStoryboard()
        {
            InitializeComponent();
            this.m_prevStack.Main = this;
            this.m_afterStack.Main = this;
        }

        /// <summary>
        /// Builds a clip item from a file path, plus a default transition, and inserts both. It
        /// then records the add for undo and refreshes numbering, totals, selection and preview. A
        /// negative nDestIndex appends before the terminator; otherwise the pair is inserted at
        /// that index. nFromUndo 0 is a fresh edit (undo record, redo cleared), 2 is a redo replay
        /// (undo record, redo kept), and any other value files the record on the redo stack.
        /// </summary>
        public void AddClip(string strFilePath, string strThumbPath, long lStartTime, long lEndTime, int nDestIndex, int nFromUndo)
        {
            // After the increment the count is at least 1 whenever it started at zero or more, so
            // in practice the save button is enabled here.
            m_nCurrentClipCount++;
            if (m_nCurrentClipCount > 0)
                MainWindow.ui_btnSave.IsEnabled = true;
            else
                MainWindow.ui_btnSave.IsEnabled = false;

            // Takes the text after the last dot. A path with no dot yields the whole path, because
            // LastIndexOf returns -1 and Substring(0) copies everything.
            string strExtension = strFilePath.Substring(strFilePath.LastIndexOf('.') + 1);
            bool bMovieClip = false;
            // Format code 1 marks a movie. Anything else is treated as a still picture: its passed
            // trim times are discarded and replaced by 0 and the picture-duration setting times
            // 1000, so a setting of 5 gives lEndTime 5000.
            int nFormat = MainWindow.CheckValidFormat(strExtension);
            if (nFormat == 1)
                bMovieClip = true;
            else
            {
                lStartTime = 0;
                lEndTime = MainWindow.m_Setting.lPictureDuration * 1000;
            }

            ClipData newClip = new ClipData();
            newClip.Path = strFilePath;
            newClip.ThumbPath = strThumbPath;
            newClip.lStartTime = lStartTime;
            newClip.lEndTime = lEndTime;
            newClip.Movie = bMovieClip;
            newClip.bTimeLineClip = true;

            // The thumbnail is optional. When the file is missing, the clip keeps no ImageSource.
            FileInfo thumbInfo = new FileInfo(strThumbPath);
            if (thumbInfo.Exists)
            {
                // The GDI+ Bitmap is converted through an HBITMAP into a WPF BitmapSource. The
                // stream is closed and the Bitmap disposed after the conversion. DeleteObject then
                // releases the HBITMAP that GetHbitmap allocated, which the garbage collector
                // never frees.
                FileStream fs = new FileStream(strThumbPath, FileMode.Open, FileAccess.Read);
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(fs);
                IntPtr ip = bmp.GetHbitmap();
                BitmapSource bmpSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                fs.Close();
                bmp.Dispose();
                newClip.ImageSource = bmpSource;
                
                PlayerControl.DeleteObject(ip);
            }
            // Two-digit label: a count of 7 becomes 07, and 12 stays 12. ResetIndex further down
            // renumbers every clip anyway, so this value is only provisional.
            if (m_nCurrentClipCount < 10)
                newClip.Number = string.Format("0{0}", m_nCurrentClipCount);
            else
                newClip.Number = string.Format("{0}", m_nCurrentClipCount);

            string strPlayTime = m_Main.GetTimeString(newClip.lEndTime - newClip.lStartTime, false);

            newClip.PlayTime = strPlayTime;

            // Every clip gets its own transition item, marked with Trans 1. It starts with the
            // built-in no-effect picture from the Trans resources.
            ClipData newTrans = new ClipData();
            newTrans.Trans = 1;
            newTrans.bTimeLineClip = true;

            System.Resources.ResourceManager rmTrans = Trans.ResourceManager;
            System.Drawing.Bitmap bmpTrans = rmTrans.GetObject("No_effect") as System.Drawing.Bitmap;
            IntPtr ipTrans = bmpTrans.GetHbitmap();
            newTrans.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ipTrans, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            bmpTrans.Dispose();
            PlayerControl.DeleteObject(ipTrans);

            // Append path. The terminator, which is always the last item, is removed first; then
            // the clip and transition are added and a fresh terminator is appended, so the
            // terminator stays last.
            if (nDestIndex < 0)
            {
                DeleteEmptyClip();
                ThumbList2.Items.Add(newClip);
                ThumbList2.Items.Add(newTrans);
                AddEmptyClip();
            }
            else
            {
                // The transition is inserted first and the clip at the same index, which pushes
                // the transition one place right. The final order is clip, then transition.
                ThumbList2.Items.Insert(nDestIndex, newTrans);
                ThumbList2.Items.Insert(nDestIndex, newClip);
            }

            //스택 추가
            switch (nFromUndo)
            {
                // Fresh edit: record on the undo stack and drop all redo history, since those redo
                // records described a list that no longer exists.
                case 0:
                    this.m_prevStack.AddAddedClipInfoToStack(newClip);
                    // after stack remove
                    m_afterStack.RemoveAll();
                    break;
                // Redo replay: record the add on the undo stack but keep the remaining redo
                // entries.
                case 2:
                    this.m_prevStack.AddAddedClipInfoToStack(newClip);
                    break;
                // Undo replay (code 1 or any other value): the record goes onto the redo stack.
                default:
                    this.m_afterStack.AddAddedClipInfoToStack(newClip);
                    break;
            }

            CheckStackBtnState();
            // These calls keep the main window's timeline slider and total time in step with the
            // list; AddTotalTime adds the new clip's duration.
            MainWindow.AddSliderBackGround(false);
            MainWindow.AddTotalTime(newClip.lEndTime - newClip.lStartTime);
            // Renumbers every clip from 1 and re-marks the trailing transition.
            ResetIndex(0, 1);//콤보 인덱스는 1부터 시작
            MainWindow.FileBin.ClearSelectedClip();
            newClip.Selected = true;
            m_CurrentSelectedClip = newClip;

            // The player's start position is the sum of the durations of the clips before the new
            // one.
            long lCurrTime = GetClipStartTime(newClip);
            MainWindow.ctrlPlayer.SetCurrentStartTime(lCurrTime);
            MainWindow.ctrlPlayer.ShowMarker(false);

            MainWindow.FileBin.SetActual(false);
            SetActual(true);
            ResetPreviewSliderChildren();
            if (ui_btnStartPreview.IsEnabled == false)
                ui_btnStartPreview.IsEnabled = true;

            // A count above 2 means the list holds at least one clip, its transition and the
            // terminator.
            if (CheckFirstAddClip())
            {
                MainWindow.ui_btnSave.IsEnabled = true;
            }
            bClipAdded = true;
            MainWindow.SetEditChanged(true);
        }

        /// <summary>
        /// Re-adds an existing ClipData object and keeps its trim times, thumbnail, number and mute
        /// state; PopPrev and PopAfter use it to reinsert a removed clip. A new default transition
        /// item is created next to it. bFromUndo true files the add record on the redo stack; false
        /// files it on the undo stack without clearing redo.
        /// </summary>
        public void AddClip(ClipData item, int nDestIndex, bool bFromUndo)
        {
            m_nCurrentClipCount++;
            string strFilePath = item.Path;
            string strExtension = strFilePath.Substring(strFilePath.LastIndexOf('.') + 1);

            ClipData newTrans = new ClipData();
            newTrans.Trans = 1;

            System.Resources.ResourceManager rmTrans = Trans.ResourceManager;
            System.Drawing.Bitmap bmpTrans = rmTrans.GetObject("No_effect") as System.Drawing.Bitmap;
            IntPtr ipTrans = bmpTrans.GetHbitmap();
            newTrans.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ipTrans, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            bmpTrans.Dispose();
            PlayerControl.DeleteObject(ipTrans);

            // Placement follows the same rules as the path overload: a negative index appends
            // before the terminator, otherwise the clip and then its transition go in at that
            // index.
            if (nDestIndex < 0)
            {
                DeleteEmptyClip();
                ThumbList2.Items.Add(item);
                ThumbList2.Items.Add(newTrans);
                AddEmptyClip();
            }
            else
            {
                ThumbList2.Items.Insert(nDestIndex, newTrans);
                ThumbList2.Items.Insert(nDestIndex, item);
            }

            //스택 추가
            if (!bFromUndo)
                this.m_prevStack.AddAddedClipInfoToStack(item);
            else
                this.m_afterStack.AddAddedClipInfoToStack(item);

            CheckStackBtnState();

            MainWindow.AddSliderBackGround(false);
            MainWindow.AddTotalTime(item.lEndTime - item.lStartTime);
            ResetIndex(0, 1);//콤보 인덱스는 1부터 시작
            MainWindow.FileBin.ClearSelectedClip();
            item.Selected = true;
            m_CurrentSelectedClip = item;

            // Unlike the path overload, this one refreshes the preview image and closes any open
            // transition preview.
            MainWindow.ChangePreviewImage(item.Movie, item.Path, item.ImageSource);

            long lCurrTime = GetClipStartTime(item);

            MainWindow.ctrlPlayer.SetCurrentStartTime(lCurrTime);
            MainWindow.TransitionPreview.CloseTransitionPreview();


            ResetPreviewSliderChildren();
            if (ui_btnStartPreview.IsEnabled == false)
                ui_btnStartPreview.IsEnabled = true;

            if (CheckFirstAddClip())
            {
                MainWindow.ui_btnSave.IsEnabled = true;
            }
            MainWindow.SetEditChanged(true);
        }

        //첫번째로 넣을경우 비디오 이벤트 활성화, 버튼 활성화 
        public bool CheckFirstAddClip()
        {
            // A count above 2 means at least one clip plus its transition plus the terminator.
            // With only the terminator the count is 1.
            if (ThumbList2.Items.Count > 2)
                return true;

            return false;
        }

        //마지막 클립 체크
        private bool CheckLastRemoveClip()
        {
            // Fewer than two items means only the terminator, or nothing, remains, so no clip is
            // left.
            if (ThumbList2.Items.Count < 2)
                return true;

            return false;
        }

        //엠티 클립 삭제
        private void DeleteEmptyClip()
        {
            // Removes whatever item is last without checking its type, so callers rely on the
            // terminator being last. An empty list is left unchanged.
            int nClipCount = ThumbList2.Items.Count;
            if (nClipCount > 0)
            {
                ClipData dataEmpty = (ClipData)ThumbList2.Items[nClipCount - 1];
                ThumbList2.Items.Remove(dataEmpty);
            }
        }

        //엠티 클립도 넣어줘야 넣어진다
        private void AddEmptyClip()
        {
            // Trans 2 marks the terminator that closes the list. It must be present because the
            // append path in AddClip removes the last item before adding.
            ClipData newEmptyTrans = new ClipData();
            newEmptyTrans.Trans = 2;
            newEmptyTrans.bTimeLineClip = true;
            ThumbList2.Items.Add(newEmptyTrans);
        }
        /// <summary>
        /// Sets IsLast on the transition directly before the terminator and clears it on every
        /// other transition. For A, tA, B, tB, E only tB ends up marked. SetCurrentClip and
        /// Grid_MouseLeftButtonDown do not open the transition panel for the marked one. With no
        /// transitions, the flag is set on a throwaway object.
        /// </summary>
        public void SetEmptyTransitionClip()
        {
            ClipData prevData = new ClipData();
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data.Trans == 1)
                {
                    data.IsLast = false;
                    prevData = data;
                }
                else if (data.Trans == 2)
                    prevData.IsLast = true;
            }
        }
        /// <summary>
        /// Pushes each clip's duration to the main window's slider segments by clip ordinal,
        /// skipping transitions and the terminator. Clips of 4000 and 6000 ms set segment 0 to 4000
        /// and segment 1 to 6000.
        /// </summary>
        public void ResetPreviewSliderChildren()
        {
            int nIndex = 0;
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data.Trans == 0)
                {
                    MainWindow.SetRectWidth(nIndex, data.lEndTime - data.lStartTime);
                    nIndex++;
                }
            }
        }
        /// <summary>
        /// Retimes the selected clip and adjusts the total by the difference: trimming 2000–7000 to
        /// 2000–6000 adds -1000. Does nothing when no clip is selected, and pushes no history
        /// record itself.
        /// </summary>
        public void ChangeTimeSelectedClip(long lStartTime, long lEndTime)
        {
            if (m_CurrentSelectedClip != null)
            {
                long lPrevTime = m_CurrentSelectedClip.lEndTime - m_CurrentSelectedClip.lStartTime;
                m_CurrentSelectedClip.lStartTime = lStartTime;
                m_CurrentSelectedClip.lEndTime = lEndTime;

                string strPlayTime = m_Main.GetTimeString(m_CurrentSelectedClip.lEndTime - m_CurrentSelectedClip.lStartTime, false);
                m_CurrentSelectedClip.PlayTime = strPlayTime;

                MainWindow.AddTotalTime(m_CurrentSelectedClip.lEndTime - m_CurrentSelectedClip.lStartTime - lPrevTime);

                ResetPreviewSliderChildren();
            }
        }
        /// <summary>
        /// Depth-first search of the visual tree for a ScrollViewer, storing it in
        /// scViewerStoryboard for the scroll buttons. A level stops scanning its own children as
        /// soon as one of them is a ScrollViewer.
        /// </summary>
        public void EnumVisual(Visual myVisual)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                // Do processing of the child visual object.
                if (childVisual is System.Windows.Controls.ScrollViewer)
                {
                    scViewerStoryboard = (ScrollViewer)childVisual;
                    return;
                }

                // Enumerate children of the child visual object.
                EnumVisual(childVisual);
            }
        }
        /// <summary>
        /// Looks the scroll viewer up lazily on the first click, then scrolls seven line steps left
        /// per click.
        /// </summary>
        public void OnBtnStoryboardScrollLeft(object sender, RoutedEventArgs e)
        {
            if (scViewerStoryboard == null)
                EnumVisual(this.ThumbList2);

            scViewerStoryboard.LineLeft();
            scViewerStoryboard.LineLeft();
            scViewerStoryboard.LineLeft();
            scViewerStoryboard.LineLeft();
            scViewerStoryboard.LineLeft();
            scViewerStoryboard.LineLeft();
            scViewerStoryboard.LineLeft();
        }
        /// <summary>
        /// Mirror of the left handler: the same lazy lookup, then seven LineRight steps per click.
        /// </summary>
        public void OnBtnStoryboardScrollRight(object sender, RoutedEventArgs e)
        {
            if (scViewerStoryboard == null)
                EnumVisual(this.ThumbList2);

            scViewerStoryboard.LineRight();
            scViewerStoryboard.LineRight();
            scViewerStoryboard.LineRight();
            scViewerStoryboard.LineRight();
            scViewerStoryboard.LineRight();
            scViewerStoryboard.LineRight();
            scViewerStoryboard.LineRight();
        }

        /// <summary>
        /// When several items are added to the selection at once, only the last one becomes the
        /// current item. Pure deselection events, with no added items, are ignored.
        /// </summary>
        private void ThumbList2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nCount = e.AddedItems.Count;
            if (nCount == 0)
                return;

            ClipData data = e.AddedItems[nCount - 1] as ClipData;
            SetCurrentClip(data);
        }

        /// <summary>
        /// Makes an item current according to its kind. A clip updates the preview and places the
        /// player at the clip's timeline start. A transition stops playback, clears the preview and
        /// opens the transition panel unless it is the trailing IsLast one. The terminator is
        /// stored as the current clip and moves the player to the end of the timeline. Every branch
        /// then clears the file-bin selection and marks the storyboard as the active panel.
        /// </summary>
        public void SetCurrentClip(ClipData data)
        {
            MainWindow.ctrlPlayer.ShowMarker(false);

            if (data.Trans == 0)
            {
                MainWindow.FileBin.ClearSelectedClip();
                data.Selected = true;
                m_CurrentSelectedClip = data;

                MainWindow.ChangePreviewImage(data.Movie, data.Path, data.ImageSource);

                // The start is the sum of the earlier clips' durations; after clips of 4000 and
                // 6000 ms, the third clip starts at 10000.
                long lCurrTime = GetClipStartTime(data);

                MainWindow.ctrlPlayer.SetTotalTime(MainWindow.m_lTotalTime);
                MainWindow.ctrlPlayer.SetCurrentStartTime(lCurrTime);

                MainWindow.TransitionPreview.CloseTransitionPreview();
            }
            else if (data.Trans == 1)
            {
                if (m_CurrentSelectedTrans != null)
                    m_CurrentSelectedTrans.Selected = false;

                data.Selected = true;
                m_CurrentSelectedTrans = data;

                MainWindow.StopPlay(0);
                
                MainWindow.SetClearPreview();

                if (!data.IsLast)
                {

                    // Preselects the transition's stored class and ID in the transition panel,
                    // then shows that panel in place of the file bin.
                    MainWindow.Trans.SetSelectTrans(data.nTransClass, data.nTransID);
                    MainWindow.CloseFileBin();
                    MainWindow.ShowTransition();
                    
                }
            }
            else if (data.Trans == 2)
            {
                MainWindow.FileBin.ClearSelectedClip();
                data.Selected = true;
                m_CurrentSelectedClip = data;

                MainWindow.ChangePreviewImage(data.Movie, data.Path, data.ImageSource);

                // The terminator has no duration, so its position is the total timeline length.
                MainWindow.ctrlPlayer.SetCurrentStartTime(MainWindow.m_lTotalTime);

                MainWindow.TransitionPreview.CloseTransitionPreview();
            }

            // Clears both file-bin views so that the file bin and the storyboard never both show a
            // selection.
            MainWindow.FileBin.ThumbFileBin.SelectedIndex = -1;
            MainWindow.FileBin.ListFileBin.SelectedIndex = -1;
            MainWindow.FileBin.SetActual(false);
            SetActual(true);
        }

        /// <summary>
        /// Resolves the item from the current mouse position within ThumbList2, so the button must
        /// sit inside the item under the pointer. RemoveClip ignores a null result.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Point PointRightButton = System.Windows.Input.Mouse.GetPosition(ThumbList2);
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, PointRightButton);
            RemoveClip(data, 0);
        }

        /// <summary>
        /// Deletes a clip together with the transition that follows it, renumbers the rest, updates
        /// totals, selects a neighbour and records the deletion. The clip that followed is kept in
        /// the history record so that undo can reinsert in front of it. nFromUdndo 0 records a
        /// fresh edit and clears redo, 2 records on the undo stack after a redo, and 1 records on
        /// the redo stack after an undo; other values record nothing. A null item does nothing.
        /// </summary>
        public void RemoveClip(ClipData selecteditem, int nFromUdndo = 0)
        {
            if (selecteditem != null)
            {
                // The video is closed and the player controls are reset first, so the preview does
                // not keep playing a file that is leaving the list.
                MainWindow.video.Close();

                MainWindow.ctrlPlayer.SetPlayButtonVisible(0);
                MainWindow.ctrlPlayer.ui_btnOverlay.IsEnabled = false; 

                MainWindow.Endindicator();



                // Finds the item's position by a linear search on reference equality.
                int nIndex = 0;
                int nFind = -1;
                foreach (ClipData data in ThumbList2.Items)
                {
                    nFind++;
                    if (data == selecteditem)
                    {
                        nIndex = nFind;
                        break;
                    }
                }

                // The removed clip's number becomes the first number reassigned, so the clip that
                // moves into its slot inherits it. Removing 02 of three clips relabels the old 03
                // as 02.
                int nPos = Convert.ToInt32(selecteditem.Number);
                // The transition at nIndex + 1 is removed first. Removing nIndex first would shift
                // the transition down to nIndex, and the second call would then remove the wrong
                // item.
                ThumbList2.Items.RemoveAt(nIndex + 1);
                ThumbList2.Items.RemoveAt(nIndex);
                ResetIndex(nIndex, nPos);

                MainWindow.AddSliderBackGround(true);
                MainWindow.AddTotalTime(-(selecteditem.lEndTime - selecteditem.lStartTime));
                ResetPreviewSliderChildren();

                ClipData currClip = null;
                ClipData nextClip = null;

                // How the neighbour is chosen, for A, tA, B, tB, C, tC, E. Removing B (index 2)
                // leaves 5 items; 4 > 2, so C, now at index 2, is selected and kept as nextClip.
                // Removing C leaves A, tA, B, tB, E; 4 > 4 fails and 5 > 2, so B at index 5 - 3 =
                // 2 is selected and nextClip stays null. Removing the only clip leaves just E and
                // clears the selection.
                int nItemCount = ThumbList2.Items.Count;
                if (nItemCount - 1 > nIndex)
                {
                    //중간 삭제시 다음 클립 자동 선택
                    currClip = (ClipData)ThumbList2.Items[nIndex];
                    nextClip = currClip;
                    SetCurrentClip(currClip);
                }
                else if (nItemCount > 2)
                {
                    //마지막 삭제 시 앞 클립 자동 선택
                    currClip = (ClipData)ThumbList2.Items[nItemCount - 3];
                    SetCurrentClip(currClip);
                }
                else // 클립 다 지워졌을 때
                {
                    m_CurrentSelectedClip = null;

                    MainWindow.SetClearPreview();
                    MainWindow.imgPreview.Source = null;
                }


                //stack에 저장
                switch(nFromUdndo)
                {
                    case 0:
                        m_prevStack.AddDeletedClipInfoToStack(selecteditem, nextClip);
                        m_afterStack.RemoveAll();
                        break;
                    case 2:
                        m_prevStack.AddDeletedClipInfoToStack(selecteditem, nextClip);
                        break;
                    case 1:
                        m_afterStack.AddDeletedClipInfoToStack(selecteditem, nextClip);
                        break;
                }
                CheckStackBtnState();


                // Only the terminator is left, so saving and preview are disabled.
                if (CheckLastRemoveClip())
                {
                    MainWindow.imgPreview.Source = null;
                    MainWindow.ui_btnSave.IsEnabled = false;
                    this.ui_btnStartPreview.IsEnabled = false;
                }
                MainWindow.SetEditChanged(true);
            }
        }

        // 스토리보드 index 재설정
        public void ResetIndex(int nPosition, int nNewIndex)
        {
            // Numbers the clips from nPosition onward, starting at nNewIndex and zero-padding
            // values below 10; transitions and the terminator are skipped. The clip count becomes
            // the last number assigned, so ResetIndex(0, 1) on three clips labels them 01, 02, 03
            // and sets the count to 3. A later start position gives the right count only when
            // nNewIndex continues the earlier numbers, which RemoveClip ensures by passing the
            // removed clip's number.
            int nNewNumber = nNewIndex;
            for (int i = nPosition; i < ThumbList2.Items.Count; i++)
            {
                ClipData data = (ClipData)ThumbList2.Items.GetItemAt(i);
                if (data == null)
                    continue;

                if (data.Trans == 0)
                {
                    if (nNewNumber < 10)
                        data.Number = string.Format("0{0}", nNewNumber);
                    else
                        data.Number = string.Format("{0}", nNewNumber);

                    nNewNumber++;
                }
            }
            m_nCurrentClipCount = nNewNumber - 1;
            // Every renumbering also re-marks the trailing transition, because the edit may have
            // changed which transition comes last.
            SetEmptyTransitionClip();  // label 컬러 지정
        }

        /// <summary>
        /// Maps a point to the list item under it. It hit-tests, then climbs the visual parents
        /// until the item container generator recognises a container. Returns null when nothing is
        /// hit or the climb reaches the ListBox itself, for example after a click in empty space
        /// between items.
        /// </summary>
        public object GetObjectDataFromPoint(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    if (element == source)
                    {
                        return null;
                    }
                }
                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// 클립 Time 가져오기
        /// </summary>
        public long GetClipStartTime(ClipData pClipData)
        {
            // Sums the durations of the clips before pClipData; transitions add nothing. After
            // clips of 4000 and 6000 ms, the next item gives 10000. Returns -1 when the item is
            // not in the list.
            long lTime = 0;
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data == pClipData)
                {
                    return lTime;
                }

                if (data.Trans == 0)
                {
                    lTime = lTime + data.lEndTime - data.lStartTime;
                }
            }

            return -1;
        }

        /// <summary>
        /// Same sum as GetClipStartTime: the offset of pClipData counting only clip durations, or
        /// -1 if the item is absent.
        /// </summary>
        private long GetClipSetTime(ClipData pClipData)
        {
            long lTime = 0;
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data == pClipData)
                {
                    return lTime;
                }

                if (data.Trans == 0)
                {
                    lTime = lTime + data.lEndTime - data.lStartTime;
                }
            }

            return -1;
        }

        /// <summary>
        /// 클립의 셋팅Time 계산하기(트랜지션)
        /// </summary>
        private long GetClipSetTimeTrans(ClipData pTransData)
        {
            // Timeline offset with overlaps. Clip durations are added, and each earlier transition
            // with an ID above 0 subtracts its transition time, because the neighbouring clips
            // overlap for that long. When the item itself is an active transition, its own time is
            // subtracted too, which gives the start of the overlap. With clip A of 5000 ms
            // followed by a transition of ID 3 and 1000 ms, the transition yields 4000 and so does
            // the clip after it. Returns -1 if the item is absent.
            long lTime = 0;
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data == pTransData)
                {
                    // 전환효과가 선택되었고 전환효과 파라메터가 초기화되지 않았다면
                    if (data.Trans == 1 && pTransData.nTransID > 0)
                        return lTime - Convert.ToInt32(pTransData.nTransTime);
                    return lTime;
                }

                if (data.Trans == 0)
                {
                    lTime = lTime + data.lEndTime - data.lStartTime;
                }
                else if (data.Trans == 1 && data.nTransID > 0)
                {
                    lTime -= Convert.ToInt32(data.nTransTime);
                }
            }

            return -1;
        }

        /// <summary>
        /// Length of the exported timeline: clip durations minus each active transition's time,
        /// stopping at the terminator. Clips of 5000 and 3000 ms with one 1000 ms transition
        /// between them give 7000. Returns -1 when no terminator is found.
        /// </summary>
        private long GetTotalTimeTrans()
        {
            long lTime = 0;
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data.Trans == 2)
                    return lTime;

                if (data.Trans == 0)
                {
                    lTime = lTime + data.lEndTime - data.lStartTime;
                }
                else if (data.Trans == 1 && data.nTransID > 0)
                {
                    lTime -= Convert.ToInt32(data.nTransTime);
                }
            }

            return -1;
        }

        /// <summary>
        /// Writes the whole storyboard as an INI project to a fixed file in the user's documents
        /// folder and returns that path. The head section holds the output target and encoding
        /// settings. The resource section holds one numbered file entry per clip plus one for the
        /// music, video_track holds one entry per clip, and filter_track holds the music entry.
        /// Clips are numbered from 0 in list order, and the music takes the next number.
        /// </summary>
        public string MakeProject(string strDestPath)
        {
            //임시 project를 만든다.
            string strTempINIPath = string.Format("{0}\\VideoEditor.prj", MainWindow.GetMyDocumentPath());

            // The existing file is deleted so each export starts from an empty file, and entries
            // left from an earlier, longer project cannot remain in it.
            FileInfo fiTemp = new FileInfo(strTempINIPath);
            if (fiTemp.Exists)
                File.Delete(strTempINIPath);
            
            IniHelper iniFile = new IniHelper(strTempINIPath);

            iniFile.IniWriteValue("head", "target_name", strDestPath);
            string strExt = MainWindow.m_Setting.strOutFormat;
            // Format mapping: wmv is written as WMV:-1, svi as AVI, and any other setting
            // unchanged. The comparisons ignore case, but the fallback writes the setting in its
            // original case.
            if (strExt.ToLower() == "wmv")
                iniFile.IniWriteValue("head", "target_format", "WMV:-1");
            else if (strExt.ToLower() == "svi")
                iniFile.IniWriteValue("head", "target_format", "AVI");
            else
                iniFile.IniWriteValue("head", "target_format", strExt);
            if (MainWindow.m_Setting.strOutFormat == "mp4")
            {
                iniFile.IniWriteValue("head", "target_width", MainWindow.m_Setting.nOutWidth.ToString());
                iniFile.IniWriteValue("head", "target_height", MainWindow.m_Setting.nOutHeight.ToString());
            }
            else
            {
                iniFile.IniWriteValue("head", "target_width", MainWindow.m_Setting.nOutWidth.ToString());
                iniFile.IniWriteValue("head", "target_height", MainWindow.m_Setting.nOutHeight.ToString());
            }

            // The bitrate preset is multiplied by 1000 before writing, so 2000 becomes 2000000.
            // The audio keys are fixed constants.
            iniFile.IniWriteValue("head", "video_bitrate", (MainWindow.m_Setting.lPreset * 1000).ToString());
            iniFile.IniWriteValue("head", "video_frames", MainWindow.m_Setting.lFPS.ToString());
            iniFile.IniWriteValue("head", "video_on", "1");
            iniFile.IniWriteValue("head", "audio_on", "1");
            iniFile.IniWriteValue("head", "audio_sample", "22050");
            iniFile.IniWriteValue("head", "audio_bitrate", "56000");
            iniFile.IniWriteValue("head", "audio_channels", "2");

            // mirror flip
            if (!MainWindow.m_Setting.bFlipVertical)
                iniFile.IniWriteValue("head", "target_reverse", "0");
            else
                iniFile.IniWriteValue("head", "target_reverse", "1");

            // The scope runs from 0 to the overlapped total, so active transitions make the output
            // shorter than m_lTotalTime.
            string strScope = string.Format("{0},{1}", 0, GetTotalTimeTrans());
            iniFile.IniWriteValue("head", "target_scope", strScope);

            // AVI and svi outputs both point at the same pair of config files in the folder
            // returned by GetSelfMVFolderPath.
            if (strExt.ToLower() == "avi")
            {
                string strVcfgPath = string.Format("{0}\\ICFGTemp.cfg", MainWindow.GetSelfMVFolderPath());
                string strAcfgPath = string.Format("{0}\\ACFGTemp.cfg", MainWindow.GetSelfMVFolderPath());

                iniFile.IniWriteValue("head", "avi_vcfg", strVcfgPath);
                iniFile.IniWriteValue("head", "avi_acfg", strAcfgPath);
            }
            else if (strExt.ToLower() == "svi")
            {
                string strVcfgPath = string.Format("{0}\\ICFGTemp.cfg", MainWindow.GetSelfMVFolderPath());
                string strAcfgPath = string.Format("{0}\\ACFGTemp.cfg", MainWindow.GetSelfMVFolderPath());

                iniFile.IniWriteValue("head", "avi_vcfg", strVcfgPath);
                iniFile.IniWriteValue("head", "avi_acfg", strAcfgPath);
            }

            // Entries are first collected into lists, so each section's count key can be written
            // ahead of the entries it counts.
            ArrayList aMovieInfo = new ArrayList();
            ArrayList aClipInfo = new ArrayList();
            ArrayList aDummyClip = new ArrayList();
            ArrayList aMusicClip = new ArrayList();
            ClipData prevTrans = null;
            int nClipNo = 0;
            int nTrackNo = 0;
            // Volumes below -3 are written as -99: a setting of -5 exports -99, while -2 exports
            // -2.
            int nAllVolume;
            if (m_nAllVideoVolume < -3)
                nAllVolume = -99;
            else
                nAllVolume = m_nAllVideoVolume;
            int nMusicVol;
            if (m_nBGMVolume < -3)
                nMusicVol = -99;
            else
                nMusicVol = m_nBGMVolume;
            // A single pass over the list. Clips produce resource and track entries, a transition
            // is remembered in prevTrans for the clip that follows it, and the terminator is
            // ignored.
            foreach (ClipData item in ThumbList2.Items)
            {
                if (item.Trans == 0)
                {
                    string strMovPath = item.Path;
                    string strStartTime = item.lStartTime.ToString();
                    string strEndTime = item.lEndTime.ToString();
                    long lSetTime = item.lEndTime - item.lStartTime;
                    string strSetTime = lSetTime.ToString();

                    // Splits off the folder. A drive-root folder such as C: gets its backslash
                    // back, so C:\a.mp4 splits into C:\ and a.mp4. The path must contain a
                    // backslash, or Substring throws ArgumentOutOfRangeException.
                    string strInitPath = strMovPath.Substring(0, strMovPath.LastIndexOf('\\'));
                    if (strInitPath.Substring(strInitPath.Length - 1) == ":")
                        strInitPath += "\\";

                    string strFile = strMovPath.Substring(strMovPath.LastIndexOf('\\') + 1);
                    string strBufferNumber = "";

                    IniData path = new IniData();
                    path.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_Path";
                    strBufferNumber = "";
                    path.strValue = strInitPath;
                    aMovieInfo.Add(path);

                    IniData name = new IniData();
                    strBufferNumber = "";
                    name.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_name";
                    strBufferNumber = "";
                    name.strValue = strFile;
                    aMovieInfo.Add(name);

                    // Only movies get a scope entry: source start, duration, volume (-99 when the
                    // clip is muted) and a trailing 1. Pictures get only the size entry, with a
                    // different fixed value.
                    if (item.Movie == true)
                    {
                        IniData scope = new IniData();
                        strBufferNumber = "";
                        scope.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_scope";
                        strBufferNumber = "";
                        if (item.Mute)
                            scope.strValue = strStartTime + "," + strSetTime + ",-99" + ",1";
                        else
                            scope.strValue = strStartTime + "," + strSetTime + "," + nAllVolume + ",1";
                        aMovieInfo.Add(scope);

                        IniData msize = new IniData();
                        strBufferNumber = "";
                        msize.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_msize";
                        strBufferNumber = "";
                        msize.strValue = "-12,0,0,0,0,0,0";
                        aMovieInfo.Add(msize);
                    }
                    else
                    {
                        IniData msize = new IniData();
                        strBufferNumber = "";
                        msize.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_msize";
                        strBufferNumber = "";
                        msize.strValue = "-12,1,0,1,0,0,0";
                        aMovieInfo.Add(msize);
                    }

                    //슬라이드, 자르기 속성 추가 
                    IniData stretch = new IniData();
                    strBufferNumber = "";
                    stretch.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_stretch";
                    strBufferNumber = "";
                    // The aspect setting maps to the stretch value: 0 gives 1, 1 gives 3, 2 gives
                    // 2, and anything else gives 1.
                    int nRatio = (int)m_Main.m_Setting.nRatio;
                    switch (nRatio)
                    {
                        case 0: stretch.strValue = "1"; break;
                        case 1: stretch.strValue = "3"; break;
                        case 2: stretch.strValue = "2"; break;
                        default: stretch.strValue = "1"; break;
                    }
                    aMovieInfo.Add(stretch);

                    IniData track = new IniData();
                    strBufferNumber = "";
                    track.strKey = strBufferNumber + "track" + nClipNo.ToString();
                    strBufferNumber = "";

                    // Track fields, in order: timeline offset, transition time (-1 without an
                    // active transition), the duration twice, the transition's SMV ID (-1 without
                    // one), the clip number and a fixed label. A clip that follows an active
                    // transition takes its offset from the start of that transition's overlap.
                    if (prevTrans != null && prevTrans.nTransID > 0)
                    {
                        track.strValue = GetClipSetTimeTrans(prevTrans) + ","
                                        + prevTrans.nTransTime.ToString() + ","
                                        + strSetTime + ","
                                        + strSetTime + ","
                                        + prevTrans.nTransSMVID.ToString() + ","
                                        + nClipNo.ToString() + ","
                                        + "효과없음";
                        
                    }
                    else
                    {
                        track.strValue = GetClipSetTimeTrans(item) + ","
                                        + "-1" + ","
                                        + strSetTime + ","
                                        + strSetTime + ","
                                        + "-1" + ","
                                        + nClipNo.ToString() + ","
                                        + "효과없음";
                    }
                    aClipInfo.Add(track);

                    // nClipNo numbers both the resource and the track keys, so clip n's track
                    // refers to resource n.
                    nClipNo++;

                }
                else if (item.Trans == 1)
                {
                    // prevTrans is not reset after a clip. Given the clip-then-transition pattern,
                    // it holds the transition directly before the current clip, and it is null
                    // only for the first clip.
                    prevTrans = item;
                }
            }
            //배경음
            {
                // When music is set, it becomes the resource after the last clip. Its scope
                // carries the music length and the music volume. Its filter track runs from 0 to
                // m_lTotalTime, the total without transition overlap, and refers back to that
                // resource number.
                if (m_strMusicPath != "")
                {
                    string strMusicFilePath = m_strMusicPath;
                    string strMusicStartPoint = "0";
                    string strMusicLength = MainWindow.m_lTotalTime.ToString();
                    string strMusicEndPoint = strMusicLength;

                    string strInitPath = strMusicFilePath.Substring(0, strMusicFilePath.LastIndexOf('\\'));
                    if (strInitPath.Substring(strInitPath.Length - 1) == ":")
                        strInitPath += "\\";

                    string strFile = strMusicFilePath.Substring(strMusicFilePath.LastIndexOf('\\') + 1);
                    string strBufferNumber = "";

                    IniData path = new IniData();
                    path.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_Path";
                    strBufferNumber = "";
                    path.strValue = strInitPath;
                    aMovieInfo.Add(path);

                    IniData name = new IniData();
                    strBufferNumber = "";
                    name.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_name";
                    strBufferNumber = "";
                    name.strValue = strFile;
                    aMovieInfo.Add(name);

                    IniData scope = new IniData();
                    strBufferNumber = "";
                    scope.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_scope";
                    strBufferNumber = "";
                    scope.strValue = strMusicStartPoint + "," + m_lMusicLength.ToString() + "," + nMusicVol + ",10000, 10000";
                    aMovieInfo.Add(scope);


                    IniData track = new IniData();
                    strBufferNumber = "";
                    track.strKey = strBufferNumber + "track" + nTrackNo.ToString();
                    strBufferNumber = "";
                    track.strValue = strBufferNumber + "0" + "," + strMusicEndPoint + "," + "0" + "," + nClipNo.ToString();
                    aMusicClip.Add(track);

                    nClipNo++;
                }
                // files counts the clips plus the music. With neither, the key is not written at
                // all.
                if (nClipNo > 0)
                    iniFile.IniWriteValue("resource", "files", nClipNo.ToString());


                //MovieClip 저장
                foreach (IniData item in aMovieInfo)
                {
                    iniFile.IniWriteValue("resource", item.strKey, item.strValue);
                }

                // track_size equals the number of clips. The filter_track size is 1 with music and
                // is omitted without it.
                if (aClipInfo.Count > 0)
                    iniFile.IniWriteValue("video_track", "track_size", aClipInfo.Count.ToString());
                foreach (IniData item in aClipInfo)
                {
                    iniFile.IniWriteValue("video_track", item.strKey, item.strValue);
                }

                if (aMusicClip.Count > 0)
                    iniFile.IniWriteValue("filter_track", "track_size", aMusicClip.Count.ToString());
                foreach (IniData item in aMusicClip)
                {
                    iniFile.IniWriteValue("filter_track", item.strKey, item.strValue);
                }
            }

            return strTempINIPath;
        }

        /// <summary>
        /// Writes a single-clip project for the selected clip between lStartTime and lEndTime, to
        /// the same fixed path as MakeProject, and returns the path. m_CurrentSelectedClip must be
        /// set. When it is the terminator, only the head section is written. Unlike MakeProject,
        /// this adds the music_stretch keys, writes volume 0 whatever the mute state, and places
        /// the clip at offset 0 with no transition.
        /// </summary>
        public string MakeClipProject(string strDestPath, long lStartTime, long lEndTime)
        {
            //임시 project를 만든다.
            string strTempINIPath = string.Format("{0}\\VideoEditor.prj", MainWindow.GetMyDocumentPath());

            FileInfo fiTemp = new FileInfo(strTempINIPath);
            if (fiTemp.Exists)
                File.Delete(strTempINIPath);

            IniHelper iniFile = new IniHelper(strTempINIPath);

            iniFile.IniWriteValue("head", "target_name", strDestPath);
            string strExt = MainWindow.m_Setting.strOutFormat;
            if (strExt.ToLower() == "wmv")
                iniFile.IniWriteValue("head", "target_format", "WMV:-1");
            else if (strExt.ToLower() == "svi")
                iniFile.IniWriteValue("head", "target_format", "AVI");
            else
                iniFile.IniWriteValue("head", "target_format", strExt);

            if (MainWindow.m_Setting.strOutFormat == "mp4")
            {
                iniFile.IniWriteValue("head", "target_width", MainWindow.m_Setting.nOutWidth.ToString());
                iniFile.IniWriteValue("head", "target_height", MainWindow.m_Setting.nOutHeight.ToString());
            }
            else
            {
                iniFile.IniWriteValue("head", "target_width", MainWindow.m_Setting.nOutWidth.ToString());
                iniFile.IniWriteValue("head", "target_height", MainWindow.m_Setting.nOutHeight.ToString());
            }
            iniFile.IniWriteValue("head", "video_bitrate", (MainWindow.m_Setting.lPreset * 1000).ToString());
            iniFile.IniWriteValue("head", "video_frames", MainWindow.m_Setting.lFPS.ToString());
            iniFile.IniWriteValue("head", "video_on", "1");
            iniFile.IniWriteValue("head", "audio_on", "1");
            iniFile.IniWriteValue("head", "audio_sample", "22050");
            iniFile.IniWriteValue("head", "audio_bitrate", "56000");
            iniFile.IniWriteValue("head", "audio_channels", "2");
            iniFile.IniWriteValue("head", "music_stretch", "1");
            iniFile.IniWriteValue("head", "music_stretch_fast", "1");

            // mirror flip
            if(!MainWindow.m_Setting.bFlipVertical)
                iniFile.IniWriteValue("head", "target_reverse", "0");
            else
                iniFile.IniWriteValue("head", "target_reverse", "1");

            // The output length is the requested range: 3000 to 8000 gives the scope 0,5000.
            long lClipTime = lEndTime - lStartTime;
            string strScope = string.Format("{0},{1}", 0, lClipTime);
            iniFile.IniWriteValue("head", "target_scope", strScope);

            if (strExt.ToLower() == "avi")
            {
                string strVcfgPath = string.Format("{0}\\ICFGTemp.cfg", MainWindow.GetSelfMVFolderPath());
                string strAcfgPath = string.Format("{0}\\ACFGTemp.cfg", MainWindow.GetSelfMVFolderPath());

                iniFile.IniWriteValue("head", "avi_vcfg", strVcfgPath);
                iniFile.IniWriteValue("head", "avi_acfg", strAcfgPath);
            }
            else if (strExt.ToLower() == "svi")
            {
                string strVcfgPath = string.Format("{0}\\ICFGTemp.cfg", MainWindow.GetSelfMVFolderPath());
                string strAcfgPath = string.Format("{0}\\ACFGTemp.cfg", MainWindow.GetSelfMVFolderPath());

                iniFile.IniWriteValue("head", "avi_vcfg", strVcfgPath);
                iniFile.IniWriteValue("head", "avi_acfg", strAcfgPath);
            }
            ArrayList aMovieInfo = new ArrayList();
            ArrayList aClipInfo = new ArrayList();
            ClipData clip = this.m_CurrentSelectedClip;
            //무조건 한영상만 나오는것임
            int nClipNo = 0;
            // The source start written into the scope is the requested lStartTime, not the clip's
            // stored trim start.
            if (clip.Trans == 0)
            {
                string strMovPath = clip.Path;
                string strStartTime = lStartTime.ToString();
                string strEndTime = lEndTime.ToString();
                string strSetTime = lClipTime.ToString();

                string strInitPath = strMovPath.Substring(0, strMovPath.LastIndexOf('\\'));
                if (strInitPath.Substring(strInitPath.Length - 1) == ":")
                    strInitPath += "\\";

                string strFile = strMovPath.Substring(strMovPath.LastIndexOf('\\') + 1);
                string strBufferNumber = "";

                IniData path = new IniData();
                path.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_Path";
                strBufferNumber = "";
                path.strValue = strInitPath;
                aMovieInfo.Add(path);

                IniData name = new IniData();
                strBufferNumber = "";
                name.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_name";
                strBufferNumber = "";
                name.strValue = strFile;
                aMovieInfo.Add(name);

                if (clip.Movie == true)
                {
                    IniData scope = new IniData();
                    strBufferNumber = "";
                    scope.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_scope";
                    strBufferNumber = "";
                    scope.strValue = strStartTime + "," + strSetTime + ",0" + ",1";
                    aMovieInfo.Add(scope);

                    IniData msize = new IniData();
                    strBufferNumber = "";
                    msize.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_msize";
                    strBufferNumber = "";
                    msize.strValue = "-12,0,0,0,0,0,0";
                    aMovieInfo.Add(msize);
                }
                else
                {
                    IniData msize = new IniData();
                    strBufferNumber = "";
                    msize.strKey = strBufferNumber + "file" + nClipNo.ToString() + "_msize";
                    strBufferNumber = "";
                    msize.strValue = "-12,1,0,1,0,0,0";
                    aMovieInfo.Add(msize);
                }

                IniData track = new IniData();
                strBufferNumber = "";
                track.strKey = strBufferNumber + "track" + nClipNo.ToString();
                strBufferNumber = "";
                track.strValue = "0" + ","
                                + "-1" + ","
                                + strSetTime + ","
                                + strSetTime + ","
                                + "-1" + ","
                                + nClipNo.ToString() + ","
                                + "효과없음";
                aClipInfo.Add(track);

                nClipNo++;

            }
            if (nClipNo > 0)
                iniFile.IniWriteValue("resource", "files", nClipNo.ToString());


            
            foreach (IniData item in aMovieInfo)
            {
                iniFile.IniWriteValue("resource", item.strKey, item.strValue);
            }

            if (aClipInfo.Count > 0)
                iniFile.IniWriteValue("video_track", "track_size", aClipInfo.Count.ToString());
            foreach (IniData item in aClipInfo)
            {
                iniFile.IniWriteValue("video_track", item.strKey, item.strValue);
            }

            return strTempINIPath;
        }

        /// <summary>
        /// Keeps the music track and its grid as wide as the panel.
        /// </summary>
        private void pnStoryboard_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.bgMusic.Width = e.NewSize.Width;
            this.gridBGMusic.Width = this.bgMusic.Width;
        }

        /// <summary>
        /// Only left double clicks within the music track's content extent open the file dialog.
        /// Clicks below the extent are ignored.
        /// </summary>
        private void bgMusic_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            double dHeight = bgMusic.ExtentHeight;
            Point point = e.GetPosition(bgMusic);
            if (point.Y <= dHeight)
            {
                OpenMusic();
            }
        }

        /// <summary>
        /// Asks for one audio file. If the main window classifies it as format 2, the previous
        /// music is recorded for undo, the file's folder is remembered, the file is loaded paused
        /// into the main audio element and the track label is updated. Any other format shows an
        /// invalid-format message.
        /// </summary>
        public void OpenMusic()
        {
            CalleVex.UI.Dialogs.OpenFileWindow ofd = new CalleVex.UI.Dialogs.OpenFileWindow();
            ofd.ThumbnailViewMode = true;
            ofd.MultiSelect = false;

            string strMediaFilter = string.Empty;

            FileFormat.Instance.SetFileDialogDefExt(ref strMediaFilter, EMediaType.MEDIA_TYPE_AUDIO, EMediaType.MEDIA_TYPE_ALL_EX);
            String sFilter = CalleVex.Common.Resources.Res.CMN_Music + " " + CalleVex.Common.Resources.Res.CTM_File
                + "(*.wav;*.mp3;*.wma;*.3ga)|" + "*.wav;*.mp3;*.wma;*.3ga";
            ofd.Filter = sFilter;

            // The dialog starts in the last used folder, or in the user's documents folder when
            // that folder no longer exists.
            if (Directory.Exists(MainWindow.m_strOpenedFolderPath))
                CalleVex.UI.Common.FileWindow.InitialDirectory = MainWindow.m_strOpenedFolderPath;
            else
                CalleVex.UI.Common.FileWindow.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            UI.Controls.MessageBoxFrame msg = new UI.Controls.MessageBoxFrame(ofd, CalleVex.Common.Resources.Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, msg, true);
            if (msg.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                string strExt = ofd.FileName.Substring(ofd.FileName.LastIndexOf('.') + 1);
                int nValidFormat = MainWindow.CheckValidFormat(strExt);
                if (nValidFormat == 2)
                {
                    //스택저장
                    AddStackChangedMusicInfo(m_lMusicLength, m_strMusicPath, 0);
                    //경로갱신
                    string strFolderPath = ofd.FileName.Substring(0, ofd.FileName.LastIndexOf('\\'));
                    MainWindow.m_strOpenedFolderPath = strFolderPath;

                    //파일 Open
                    this.m_strMusicPath = ofd.FileName;
                    
                    int nFileNamePosition = m_strMusicPath.LastIndexOf('\\') + 1;
                    string strFileName = m_strMusicPath.Substring(nFileNamePosition);
                    // The audio is loaded and paused, so it is ready for preview without starting
                    // to play.
                    Uri uriVideo = new Uri(m_strMusicPath);             
                    MainWindow.audio.SoundSource = uriVideo;
                    MainWindow.audio.Pause();
                    
                    SetMusicTrack(strFileName);
                    ui_btnDeleteBGM.IsEnabled = true;
                    MainWindow.SetEditChanged(true);
                }
                else
                {
                    string strDeny = CalleVex.Common.Resources.Res.VEW_IVALID_FORMAT;
                    WidgetEventAgent.MessageBoxPopup(this, strDeny);
                }
            }
        }
        /// <summary>
        /// Records the current music for undo, stops and clears the audio element, then resets the
        /// path and length. The edit flag is raised only if music was set, but the undo record is
        /// pushed either way.
        /// </summary>
        public void RemoveMusic()
        {
            AddStackChangedMusicInfo(m_lMusicLength, m_strMusicPath, 0);
            MainWindow.audio.Stop();
            MainWindow.audio.Source = null;
            if (m_strMusicPath != "")
                MainWindow.SetEditChanged(true);
            m_strMusicPath = "";
            m_lMusicLength = 0;
            SetMusicTrack("");
        }
        /// <summary>
        /// Sizes the music track to match the storyboard's item widths: 104 px per clip or
        /// terminator and 39 px per transition. One clip gives 104 + 39 + 104 = 247 px, and the
        /// marker canvas is 143 px narrower, 104 px, clamped at 0. With music set, an empty name
        /// keeps the previous title.
        /// </summary>
        public void SetMusicTrack(string strFileName)
        {
            double dWidth = 0;
            foreach (ClipData data in ThumbList2.Items)
            {
                if (data.Trans != 1 )
                {
                    dWidth = dWidth + 100 + 4;
                }
                else
                {
                    dWidth = dWidth + 3 + 33 + 3;
                }
            }

            double dMarkerWidth = dWidth - 143;

            if (dMarkerWidth < 0)
                dMarkerWidth = 0;

            canvasMusicMarker.Width = dMarkerWidth;
            SetMusicMarker(dMarkerWidth);

            gridBGMusic.Width = dWidth;

            // Markers and the title show only when music is set. Without music the track shows the
            // set-BGM prompt and no tooltip.
            if (m_strMusicPath != "")
            {
                canvasMusicMarker.Visibility = Visibility.Visible;
                if (strFileName != "")
                {
                    m_strMusicTitle = strFileName;
                    txtMusicFileName.Text = strFileName;
                    txtMusicFileName.ToolTip = strFileName;
                }
            }
            else
            {
                canvasMusicMarker.Visibility = Visibility.Hidden;
				txtMusicFileName.Text = CalleVex.Common.Resources.Res.VEW_SET_BGM;
                txtMusicFileName.ToolTip = null;
            }
        }

        /// <summary>
        /// 배경음악 타이틀에 총 시간을 표시한다.
        /// </summary>
        public void ChangeMusicTitle(long lTime)
        {
            // Appends the time, in minutes format, to the stored title. Does nothing until a music
            // title has been set at least once.
            if (m_strMusicTitle != "")
            {
                string strTime = MainWindow.GetTimeStringForMinute(lTime);
                txtMusicFileName.Text = m_strMusicTitle + "(" + strTime + ")";
                txtMusicFileName.ToolTip = m_strMusicTitle + "(" + strTime + ")";
            }
        }

        /// <summary>
        /// Draws a red arrow at each multiple of the music length along the marker width. With a
        /// total of 25000 ms, music of 10000 ms and a width of 500 px: 25000 / 10000 = 2, so 3
        /// arrows spaced 500 * 10000 / 25000 = 200 px apart, at 0, 200 and 400, each shifted left
        /// by half its 8 px width to centre it. No arrows are drawn when the music is at least as
        /// long as the timeline. A zero music length returns before the canvas is cleared.
        /// </summary>
        public void SetMusicMarker(double dNewWidth)
        {
            if (m_lMusicLength == 0)
                return;

            canvasMusicMarker.Children.Clear();

            if (MainWindow.m_lTotalTime <= m_lMusicLength)
                return;

            long lNewLength = MainWindow.m_lTotalTime / m_lMusicLength;
            double dMargin = (dNewWidth * Convert.ToDouble(m_lMusicLength)) / Convert.ToDouble(MainWindow.m_lTotalTime);


            for (int i = 0; i < lNewLength + 1; i++)
            {
                // The shared geometry resource is cloned for each arrow, so every Path gets its
                // own copy.
                Geometry objDownArrow = this.FindResource("DownArrowGeometry") as Geometry;
                System.Windows.Shapes.Path arrow = new System.Windows.Shapes.Path();
                arrow.Data = objDownArrow.Clone();
                Brush brush = new SolidColorBrush(Colors.Red);
                arrow.Fill = brush;
                arrow.Width = 8;
                arrow.Height = 10;
                canvasMusicMarker.Children.Add(arrow);

                Canvas.SetLeft(arrow, i*dMargin - arrow.Width / 2);
            }
        }
        private void btnVideoVolume_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Remembers the BGM volume before the volume control changes it.
        /// </summary>
        private void btnAudioVolume_Click(object sender, RoutedEventArgs e)
        {
            m_nPrevBGMVolume = m_nBGMVolume;
        }

        public void SetVolume(bool bMusic, int nVolume)
        {
            if (bMusic)
            {
                m_nBGMVolume = nVolume;
                MainWindow.audio.Volume = MainWindow.ctrlPlayer.GetElementVolume(m_nBGMVolume);
                MainWindow.video.Volume = MainWindow.ctrlPlayer.GetElementVolume(m_nBGMVolume);

                m_nAllVideoVolume = nVolume;
            }
            else
            {
                m_nAllVideoVolume = nVolume;
            }
        }

        /// <summary>
        /// Stores the click point for the menu handlers and opens the sender's context menu. For a
        /// Canvas or the ListBox the menu opens directly. For an item's Grid, the item under the
        /// point is first selected by index, which raises SelectionChanged and makes it the current
        /// item.
        /// </summary>
        private void ThumbList2_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_PointRightButtonClick = System.Windows.Input.Mouse.GetPosition(ThumbList2);
            if (sender is Canvas)
            {
                Canvas canvas = (Canvas)sender;
                if (canvas.ContextMenu != null)
                {
                    canvas.ContextMenu.Visibility = Visibility.Visible;
                    canvas.ContextMenu.IsOpen = true;
                }
            }
            else if(sender is ListBox)
            {
                ListBox listbox = (ListBox)sender;
                if (listbox.ContextMenu != null)
                {
                    listbox.ContextMenu.Visibility = Visibility.Visible;
                    listbox.ContextMenu.IsOpen = true;
                }
            }
            else
            {
                // The index counts every item, including transitions, so it matches ThumbList2's
                // SelectedIndex.
                ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, m_PointRightButtonClick);
                int nIndex = 0;
                foreach (ClipData item in ThumbList2.Items)
                {
                    if (data == item)
                    {
                        ThumbList2.SelectedIndex = nIndex;
                        break;
                    }
                    nIndex++;
                }

                Grid grid = (Grid)sender;
                if (grid.ContextMenu != null)
                {
                    grid.ContextMenu.Visibility = Visibility.Visible;
                    grid.ContextMenu.IsOpen = true;
                }
            }

        }

        /// <summary>
        /// Right clicks below the content extent close the music menu. Within it, the remove item
        /// is enabled only while music is set.
        /// </summary>
        private void bgMusic_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            double dHeight = bgMusic.ExtentHeight;
            Point point = e.GetPosition(bgMusic);
            if (point.Y > dHeight)
            {
                if (bgMusic.ContextMenu != null)
                {
                    bgMusic.ContextMenu.Visibility = Visibility.Hidden;
                    bgMusic.ContextMenu.IsOpen = false;
                }
                return;
            }

            if (bgMusic.ContextMenu != null)
            {
                if (m_strMusicPath == "")
                    mnRemoveMusic.IsEnabled = false;
                else
                    mnRemoveMusic.IsEnabled = true;

                bgMusic.ContextMenu.Visibility = Visibility.Visible;
                bgMusic.ContextMenu.IsOpen = true;
            }
        }

        private void mnAddMusic_Click(object sender, RoutedEventArgs e)
        {
            OpenMusic();
        }

        private void mnRemoveMusic_Click(object sender, RoutedEventArgs e)
        {
            RemoveMusic();
        }

        /// <summary>
        /// Keeps the storyboard strip scrolled to the same horizontal offset as the music track.
        /// </summary>
        private void bgMusic_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (ThumbListScrollView != null)
                ThumbListScrollView.ScrollToHorizontalOffset(e.HorizontalOffset);
        }

        /// <summary>
        /// Makes sure the terminator exists once the control is ready. It then looks for the
        /// ScrollViewer among the children of ThumbList2's first Border child and stores it in
        /// ThumbListScrollView.
        /// </summary>
        private void On_UIReady(object sender, RoutedEventArgs e)
        {
            if (ThumbList2.Items.Count == 0)
            {
                AddEmptyClip();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(ThumbList2); i++)
            {
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(ThumbList2, i);

                if (childVisual is Border)
                {
                    for (int ii = 0; ii < VisualTreeHelper.GetChildrenCount(childVisual); ii++)
                    {
                        Visual scrollView = (Visual)VisualTreeHelper.GetChild(childVisual, ii);

                        if (scrollView is System.Windows.Controls.ScrollViewer)
                        {
                            ThumbListScrollView = (ScrollViewer)scrollView;

                            break;
                        }
                    }
                    break;
                }
            }
            ToolTip tt = new ToolTip();
            tt.Content = CalleVex.Common.Resources.Res.VEW_VOLUME;
        }
        /// <summary>
        /// Finds the item at a horizontal position in the strip. It adds the scroll offset, then
        /// walks item widths from a 5 px start: 104 px per clip or terminator and 49 px per
        /// transition. With no scroll, x = 120 passes the first clip (right edge 109) and returns
        /// the transition (right edge 158). Returns null beyond the last item. ThumbListScrollView
        /// must already have been found.
        /// </summary>
        public ClipData GetClipByMouseX(double dCurrentX)
        {
            double dPrevScrollX = ThumbListScrollView.HorizontalOffset;

            //1px 사이즈를 고려한다.
            double dWidth = dPrevScrollX + dCurrentX;

            double dTotalWidth = 5;
            foreach (ClipData item in ThumbList2.Items)
            {
                if (item.Trans != 1)
                    dTotalWidth += (100 + 4);
                else
                    dTotalWidth = dTotalWidth + 5 + 3 + 33 + 3 + 5;
                
                if (dTotalWidth >= dWidth)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when trans is any transition item in the list, whatever its position.
        /// Returns false for clips, the terminator and items not in the list.
        /// </summary>
        public bool IsLastTransitonClip(ClipData trans)
        {
            foreach (ClipData item in ThumbList2.Items)
            {
                if (item.Trans == 1)
                {
                    if (item == trans)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Opens a multi-select dialog for video and image files and appends each chosen file
        /// through the main window, which builds the thumbnails afterwards. A device path hands the
        /// whole selection to the device import and stops the loop. Reaching the file-bin limit
        /// also stops further adds.
        /// </summary>
        private void btnAddClip_Click(object sender, RoutedEventArgs e)
        {
            CalleVex.UI.Dialogs.OpenFileWindow ofd = new CalleVex.UI.Dialogs.OpenFileWindow();
            ofd.ThumbnailViewMode = true;
            ofd.MultiSelect = true;       //다중으로 열수 있게 한다.

            string strMovie = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref strMovie, EMediaType.MEDIA_TYPE_VIDEO, EMediaType.MEDIA_TYPE_ALL_MOVIE);
            // Keeps only the pattern part between the first and second pipe of the default filter,
            // then appends one extra extension: Video|*.mp4;*.avi|... becomes *.mp4;*.avi;*.rm.
            // The default filter must contain at least two pipes.
            string strMovie2 = strMovie.Substring(strMovie.IndexOf('|') + 1);
            strMovie = (strMovie2).Substring(0, strMovie2.IndexOf('|')) + ";*.rm";

            string strImage = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref strImage, EMediaType.MEDIA_TYPE_ALL_IMAGE, EMediaType.MEDIA_TYPE_ALL_EX);
            string strImage2 = strImage.Substring(strImage.IndexOf('|') + 1);
            strImage = (strImage2).Substring(0, strImage2.IndexOf('|')) + ";*.bmp";

            // Three filter entries: all media, video only, and images only.
            string strFilter = CalleVex.Common.Resources.Res.CTM_Media + " "
	            + CalleVex.Common.Resources.Res.CTM_File + "(" + strMovie
	            + ";" + strImage + ")|" + strMovie + ";" + strImage + "|"
                + CalleVex.Common.Resources.Res.CMN_Video + " "
	            + CalleVex.Common.Resources.Res.CTM_File + "(" + strMovie + ")|"
	            + strMovie + "|" + CalleVex.Common.Resources.Res.CTM_ImageFile
	            + "(" + strImage + ")|" + strImage;
            ofd.Filter = strFilter;

            if (Directory.Exists(MainWindow.m_strOpenedFolderPath))
                CalleVex.UI.Common.FileWindow.InitialDirectory = MainWindow.m_strOpenedFolderPath;
            else
                CalleVex.UI.Common.FileWindow.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            UI.Controls.MessageBoxFrame msg = new UI.Controls.MessageBoxFrame(ofd, CalleVex.Common.Resources.Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, msg, true);
            if (msg.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                // Stores the path of the currently loaded video in the player before files are
                // added; null when no video is loaded.
                if (MovieBase.m_MainWindow.video.Source == null)
                    MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                else
                    MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;

                // The total file count and the current index let the main window track how far the
                // batch has progressed.
                MainWindow.m_nAddTotalFileCount = ofd.FileNames.Length;
                int nIndex = 0;
                foreach (string item in ofd.FileNames)
                {
                    if (MainWindow.CheckDevicePath(item))
                    {
                        MainWindow.OpenFileFromDeviceFunction(ofd.FileNames, null);	//파일을 가져온다.
                        break;
                    }

                    MainWindow.m_nAddCurruntFileIndex = nIndex;

                    // The limit check receives the size of the whole batch, not the current index.
                    if (MainWindow.CheckFileBinCount(ofd.FileNames.Length))//스토리보드한계 체크
                    {
                        // -1 appends the file before the terminator.
                        MainWindow.AddMediaFile(item, -1);
                        nIndex++;
                    }
                    else
                        break;

                    //경로갱신
                    string strFolderPath = item.Substring(0, item.LastIndexOf('\\'));
                    // The folder of the last added file becomes the starting folder of the next
                    // dialog.
                    MainWindow.m_strOpenedFolderPath = strFolderPath;
                }
                MainWindow.StartOneThumbnail();//섬네일만드는곳 시작
            }
        }

        /// <summary>
        /// The volume-on icon shows while a clip is audible, so pressing it mutes the clip under
        /// the pointer. The mute button does the reverse.
        /// </summary>
        private void btnVolumeOn_Click(object sender, RoutedEventArgs e)
        {
            Point PointLeftButton = System.Windows.Input.Mouse.GetPosition(ThumbList2);
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, PointLeftButton);
            if (data != null)
            {
                SetClipMute(data, true);
            }
        }

        private void btnMute_Click(object sender, RoutedEventArgs e)
        {
            Point PointLeftButton = System.Windows.Input.Mouse.GetPosition(ThumbList2);
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, PointLeftButton);
            if (data != null)
            {
                SetClipMute(data, false);
            }
        }

        /// <summary>
        /// Sets Mute, which MakeProject exports as volume -99, and swaps the two icons so that
        /// exactly one of them is visible.
        /// </summary>
        public void SetClipMute(ClipData selecteditem, bool bMute)
        {
            if (bMute)
            {
                selecteditem.Mute = true;
                selecteditem.VolOn = Visibility.Hidden;
                selecteditem.VolOff = Visibility.Visible;
            }
            else
            {
                selecteditem.Mute = false;
                selecteditem.VolOn = Visibility.Visible;
                selecteditem.VolOff = Visibility.Hidden;
            }
        }

        /// <summary>
        /// These menu handlers swap the icons and set the Mute flag that MakeProject reads.
        /// </summary>
        private void mnMute_Checked(object sender, RoutedEventArgs e)
        {
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, m_PointRightButtonClick);
            if (data != null)
            {
                data.Mute = true;
                data.VolOn = Visibility.Hidden;
                data.VolOff = Visibility.Visible;
            }
        }

        private void mnMute_Unchecked(object sender, RoutedEventArgs e)
        {
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, m_PointRightButtonClick);
            if (data != null)
            {
                data.Mute = false;
                data.VolOn = Visibility.Visible;
                data.VolOff = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Starts the preview from the first item. If that item is a clip, it becomes current and
        /// the preview cursor. When preview playback is requested, a movie plays at the overall
        /// video volume (0 when muted), and a picture starts the image timer. An empty storyboard,
        /// whose first item is the terminator, does nothing.
        /// </summary>
        public void SelecteFirstListItem()
        {
            if (ThumbList2.Items.Count > 0)
            {
                ClipData data = (ClipData)ThumbList2.Items[0];
                if (data.Trans == 0)
                {
                    SetCurrentClip(data);
                    m_PreviewSelectedClip = data;

                    if (MainWindow.m_bRequestPreviewPlay)
                    {
                        //영상
                        if (m_CurrentSelectedClip.Movie)
                        {
                            //이프리뷰를 플레이해준다. 볼륨을 해제한건지 아닌지에 따라 이프리뷰 볼륨을 지정해준다.
                            if (!m_CurrentSelectedClip.Mute)
                            {
                                MainWindow.video.Volume = MainWindow.ctrlPlayer.GetElementVolume(m_nAllVideoVolume);
                            }
                            else
                                MainWindow.video.Volume = 0;
                            MainWindow.video.Play();
                            MainWindow.pnPreviewTime.Visibility = Visibility.Visible;
                            MainWindow.imgPreview.Visibility = Visibility.Hidden;
                            MainWindow.video.Visibility = Visibility.Visible;
                        }
                        //이미지
                        else
                        {

                            //이미지일때는 이미지 타이머를 시작한다.
                            MainWindow.StartImageTimer();
                            MainWindow.pnPreviewTime.Visibility = Visibility.Visible;
                            MainWindow.imgPreview.Visibility = Visibility.Visible;
                            MainWindow.video.Visibility = Visibility.Hidden;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Advances the preview to the item after m_PreviewSelectedClip. A clip whose file is
        /// missing is removed and the preview stops. An existing clip is selected, played and
        /// scrolled into view. A transition becomes current; with an ID above 199 it shows its
        /// preview and returns, while lower IDs fall through so that the following clip is handled
        /// in the same call. The terminator stops the preview.
        /// </summary>
        public void SelecteNextListItem()
        {
            // The start gap is reset because the next item plays from its own beginning.
            MainWindow.m_lPreviewStartGap = 0;

            bool bCheck = false;
            for (int i = 0; i < ThumbList2.Items.Count; i++)
            {
                ClipData data = (ClipData)ThumbList2.Items[i];
                if (bCheck)
                {
                    if (data.Trans == 0)
                    {
                        FileInfo file = new FileInfo(data.Path);
                        if (!file.Exists)
                        {
                            string strMsg = string.Format(CalleVex.Common.Resources.Res.VOM_File_Not_Exist,
                                                data.Name);
                            WidgetEventAgent.MessageBoxPopup(this, strMsg);
							RemoveClip(data, 0);
                            MainWindow.StopPreview(); 
                            return;
                        }
                        SetCurrentClip(data);
                        m_PreviewSelectedClip = data;

                        // Without a playback request, the clip is only selected.
                        if (!MainWindow.m_bRequestPreviewPlay)
                            return;

                        //영상
                        if (m_CurrentSelectedClip.Movie)
                        {
                            
                            //이프리뷰를 플레이해준다. 볼륨을 해제한건지 아닌지에 따라 이프리뷰 볼륨을 지정해준다.
                            if (!m_CurrentSelectedClip.Mute)
                            {
                                MainWindow.video.Volume = MainWindow.ctrlPlayer.GetElementVolume(m_nAllVideoVolume);
                            }
                            else
                                MainWindow.video.Volume = 0;
                            MainWindow.video.Play();

                            m_bShowVideoOnPreview = true;
                        }
                        //이미지
                        else
                        {
                            //이미지일때는 이미지 타이머를 시작한다.
                            MainWindow.StartImageTimer();
                            MainWindow.pnPreviewTime.Visibility = Visibility.Visible;
                            MainWindow.imgPreview.Visibility = Visibility.Visible;
                            MainWindow.video.Visibility = Visibility.Hidden;
                        }

                        // The scroll offset uses 105 px per clip and 44 px per transition from a 5
                        // px start. The third clip in A, tA, B, tB, C lands at 5 + 105 + 44 + 105
                        // + 44 = 303.
                        if (ThumbListScrollView == null)
                            return;

                        double dTotalWidth = 5;
                        foreach (ClipData item in ThumbList2.Items)
                        {
                            if (item == m_CurrentSelectedClip)
                                break;

                            if (item.Trans != 1)
                            {
                                dTotalWidth += (105);
                            }
                            else
                                dTotalWidth = dTotalWidth + 5 + 34 + 5;
                        }

                        ThumbListScrollView.ScrollToHorizontalOffset(dTotalWidth);

                        return;
                    }
                    else if (data.Trans == 1)
                    {
                        if (m_CurrentSelectedTrans != null)
                            m_CurrentSelectedTrans.Selected = false;

                        data.Selected = true;
                        m_CurrentSelectedTrans = data;
                        m_PreviewSelectedClip = data;

                        if (data.nTransID > 199)
                        {
                            MainWindow.pnPreviewTime.Visibility = Visibility.Visible;
                            MainWindow.imgPreview.Visibility = Visibility.Hidden;
                            MainWindow.video.Visibility = Visibility.Hidden;
                            ShowTransitionPreview();
                            return;
                        }
                    }
                    else if (data.Trans == 2)
                    {
                        SetCurrentClip(data);
                        m_PreviewSelectedClip = data;
                        MainWindow.StopPreview();
                    }
                }

                // bCheck is set after the body, so the cursor item itself is skipped and handling
                // starts with the item after it. A low-ID transition that was handled also becomes
                // the cursor, so the loop goes on to its clip.
                if (data == m_PreviewSelectedClip)
                    bCheck = true;
            }
        }

        /// <summary>
        /// Selects the clip whose span contains lTime. With clips of 4000 and 6000 ms, lTime 5000
        /// matches the second clip (4000 &lt;= 5000 &lt; 10000). During requested playback, the
        /// clip is checked, started and scrolled to as in SelecteNextListItem; otherwise it is only
        /// selected. Returns false only when the matched clip's file was missing and the clip was
        /// removed. A time past the end selects nothing and returns true.
        /// </summary>
        public bool SelecteFirstListItemByTime(long lTime)
        {
            bool bExist = true;
            long lTimeCheck = 0;    //현재 했던 시간체크
            for (int i = 0; i < ThumbList2.Items.Count; i++)
            {
                ClipData data = (ClipData)ThumbList2.Items[i];
                if (data.Trans == 0)//클립아이템 체크
                {
                    long lCurrTime = data.lEndTime - data.lStartTime;//현재클립의 시간
                    if (lTimeCheck <= lTime && lTime < lTimeCheck + lCurrTime)
                    {
                        if (MainWindow.m_bRequestPreviewPlay)
                        {
                            FileInfo file = new FileInfo(data.Path);
                            if (!file.Exists)
                            {
                                string strMsg = string.Format(CalleVex.Common.Resources.Res.VOM_File_Not_Exist,
                                                    data.Name);
                                WidgetEventAgent.MessageBoxPopup(this, strMsg);
                                RemoveClip(data, 0);
                                MainWindow.StopPreview();
                                bExist = false;
                                break;
                            }

                            SetCurrentClip(data);
                            m_PreviewSelectedClip = data;

                            //영상
                            if (m_CurrentSelectedClip.Movie)
                            {
                                //이프리뷰를 플레이해준다. 볼륨을 해제한건지 아닌지에 따라 이프리뷰 볼륨을 지정해준다.
                                if (!m_CurrentSelectedClip.Mute)
                                {
                                    MainWindow.video.Volume = MainWindow.ctrlPlayer.GetElementVolume(m_nAllVideoVolume);
                                }
                                else
                                    MainWindow.video.Volume = 0;
                                MainWindow.video.Play();
                                MainWindow.pnPreviewTime.Visibility = Visibility.Visible;
                                MainWindow.imgPreview.Visibility = Visibility.Hidden;
                                MainWindow.video.Visibility = Visibility.Visible;
                            }
                            //이미지
                            else
                            {
                                //이미지일때는 이미지 타이머를 시작한다.
                                MainWindow.StartImageTimer();
                                MainWindow.pnPreviewTime.Visibility = Visibility.Visible;
                                MainWindow.imgPreview.Visibility = Visibility.Visible;
                                MainWindow.video.Visibility = Visibility.Hidden;
                            }

                            if (ThumbListScrollView == null)
                                break;

                            double dTotalWidth = 5;
                            foreach (ClipData item in ThumbList2.Items)
                            {
                                if (item == m_CurrentSelectedClip)
                                    break;

                                if (item.Trans != 1)
                                {
                                    dTotalWidth += (105);
                                }
                                else
                                    dTotalWidth = dTotalWidth + 5 + 34 + 5;
                            }

                            ThumbListScrollView.ScrollToHorizontalOffset(dTotalWidth);
                            break;
                        }
                        else
                        {
                            SetCurrentClip(data);
                            m_PreviewSelectedClip = data;
                            break;
                        }

                    }
                    lTimeCheck = lTimeCheck + lCurrTime;
                }
            }
            return bExist;
        }

        /// <summary>
        /// Deletes the item under the stored right-click point as a fresh edit.
        /// </summary>
        private void mnRemoveClip_Click(object sender, RoutedEventArgs e)
        {
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, m_PointRightButtonClick);
            RemoveClip(data, 0);

        }

        /// <summary>
        /// Makes the right-clicked item current and opens the transition panel.
        /// </summary>
        private void mnAddTrans_Click(object sender, RoutedEventArgs e)
        {
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, m_PointRightButtonClick);
            SetCurrentClip(data);
            MainWindow.ShowTransition();
        }

        /// <summary>
        /// Resets the right-clicked transition to no effect. The old ID, time and picture go onto
        /// the undo stack first, which clears redo. Then the no-effect picture, ID -1 and a 1000 ms
        /// time are set. With ID -1, the export and GetClipSetTimeTrans treat the transition as
        /// inactive, since they test for IDs above 0.
        /// </summary>
        private void mnRemoveTrans_Click(object sender, RoutedEventArgs e)
        {
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, m_PointRightButtonClick);

            AddStackChangedTranInfo(data, data.nTransID, data.nTransTime, data.ImageSource, 0);

            System.Resources.ResourceManager rmTrans = Trans.ResourceManager;
            System.Drawing.Bitmap bmpTrans = rmTrans.GetObject("No_effect") as System.Drawing.Bitmap;
            IntPtr ipTrans = bmpTrans.GetHbitmap();
            data.ImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ipTrans, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            bmpTrans.Dispose();
            PlayerControl.DeleteObject(ipTrans);
            data.nTransID = -1;
            data.nTransTime = 1000;
        }

        /// <summary>
        /// Same dialog and batch loop as btnAddClip_Click, except that each file is passed the
        /// running batch index as its destination instead of -1.
        /// </summary>
        private void mnOpenCom_Click(object sender, RoutedEventArgs e)
        {
            CalleVex.UI.Dialogs.OpenFileWindow ofd = new CalleVex.UI.Dialogs.OpenFileWindow();
            ofd.ThumbnailViewMode = true;
            ofd.MultiSelect = true;       //다중으로 열수 있게 한다.

            string strMovie = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref strMovie, EMediaType.MEDIA_TYPE_VIDEO, EMediaType.MEDIA_TYPE_ALL_MOVIE);	
            string strMovie2 = strMovie.Substring(strMovie.IndexOf('|') + 1);
            strMovie = (strMovie2).Substring(0, strMovie2.IndexOf('|')) + ";*.rm";

            string strImage = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref strImage, EMediaType.MEDIA_TYPE_ALL_IMAGE, EMediaType.MEDIA_TYPE_ALL_EX);
            string strImage2 = strImage.Substring(strImage.IndexOf('|') + 1);
            strImage = (strImage2).Substring(0, strImage2.IndexOf('|')) + ";*.bmp";

            string strFilter = CalleVex.Common.Resources.Res.CTM_Media + " "
	                + CalleVex.Common.Resources.Res.CTM_File + "(" + strMovie
	                + ";" + strImage + ")|" + strMovie + ";" + strImage + "|"
                    + CalleVex.Common.Resources.Res.CMN_Video + " "
	                + CalleVex.Common.Resources.Res.CTM_File + "(" + strMovie + ")|"
	                + strMovie + "|" + CalleVex.Common.Resources.Res.CTM_ImageFile
	                + "(" + strImage + ")|" + strImage;
            ofd.Filter = strFilter;

            if (Directory.Exists(MainWindow.m_strOpenedFolderPath))
                CalleVex.UI.Common.FileWindow.InitialDirectory = MainWindow.m_strOpenedFolderPath;
            else
                CalleVex.UI.Common.FileWindow.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            UI.Controls.MessageBoxFrame msg = new UI.Controls.MessageBoxFrame(ofd, CalleVex.Common.Resources.Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, msg, true);
            if (msg.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                if (MovieBase.m_MainWindow.video.Source == null)
                    MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                else
                    MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;

                MainWindow.m_nAddTotalFileCount = ofd.FileNames.Length;
                int nIndex = 0;
                foreach (string item in ofd.FileNames)
                {
                    if (MainWindow.CheckDevicePath(item))
                    {
                        MainWindow.OpenFileFromDeviceFunction(ofd.FileNames, null);	//파일을 가져온다.
                        break;
                    }

                    MainWindow.m_nAddCurruntFileIndex = nIndex;

                    if (MainWindow.CheckFileBinCount(ofd.FileNames.Length))//스토리보드한계 체크
                    {
                        MainWindow.AddMediaFile(item, MainWindow.m_nAddCurruntFileIndex);
                        nIndex++;
                    }
                    else 
                        break;

                    //경로갱신
                    string strFolderPath = item.Substring(0, item.LastIndexOf('\\'));
                    MainWindow.m_strOpenedFolderPath = strFolderPath;
                }
                MainWindow.StartOneThumbnail();//섬네일만드는곳 시작
            }
        }

        private void mnOpenDevice_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Checking stores the current music volume and lowers it to the muted level. Unchecking
        /// restores it.
        /// </summary>
        private void mnMuteMusic_Click(object sender, RoutedEventArgs e)
        {
            // Checking the menu stores the current volume and sets -99. Since MakeProject maps
            // anything below -3 to -99, the music exports as silent.
            if (mnMuteMusic.IsChecked)
            {
                m_nPrevBGMVolume = m_nBGMVolume;
                m_nBGMVolume = -99;
            }
            else
            {
                m_nBGMVolume = m_nPrevBGMVolume;
            }
        }

        /// <summary>
        /// Starts the transition timer and previews m_CurrentSelectedTrans between the thumbnails
        /// of the item before it and the item after it. The preview opens only when the item after
        /// is a clip, not the terminator. The transition time is divided by 1000 before it is
        /// passed. A selected transition with items on both sides is required.
        /// </summary>
        public void ShowTransitionPreview()
        {
            ClipData data = m_CurrentSelectedTrans;
            if (data.Trans == 1)
            {
                MainWindow.StartTransitionTimer();
                int nIndex = ThumbList2.Items.IndexOf(data);
                ClipData prevData = ThumbList2.Items[nIndex - 1] as ClipData;
                ClipData nextData = ThumbList2.Items[nIndex + 1] as ClipData;
                int nTransTime = Convert.ToInt32(data.nTransTime / 1000);
                if (nextData.Trans == 0)
                {
                    MainWindow.TransitionPreview.ShowTransitionPreview(prevData.ThumbPath, nextData.ThumbPath, data.nTransID, true, nTransTime);
                }
            }
        }

        public void CheckStackBtnState()
        {
        }
        /// <summary>
        /// Undo and redo each pop one record from their own stack and apply it.
        /// </summary>
        public void StartUndo()
        {
            PopPrev();
        }
        public void StartRedo()
        {
            PopAfter();
        }
        /// <summary>
        /// Applies the newest undo record. Each case performs the stored action and, through the
        /// method it calls or an AddStack call with code 1, files the opposite record on the redo
        /// stack, so undo and redo can alternate. The record's ID names what to do now: a
        /// clip-deleting record removes the clip, and a clip-adding record reinserts it.
        /// </summary>
        public void PopPrev()
        {
            int nHistoryID = -1;
            int nCount = 0;
            object obData = null;

            obData = m_prevStack.PopItem(ref nHistoryID, ref nCount);

            State eHistoryID = (State)nHistoryID;
            switch (eHistoryID)
            {
                case State.HISTORYID_DELETING_CLIP:
                    {
                        ClipData item = (ClipData)obData;
                        // Code 1 puts the matching re-add record on the redo stack without
                        // clearing it.
                        RemoveClip(item, 1);
                    }
                    break;
                case State.HISTORYID_ADDING_CLIP:
                    {
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_DELETEDCLIP_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_DELETEDCLIP_INFO)obData;
                        
                        ClipData clip = (ClipData)item.lpClip;
                        ClipData nextClip = (ClipData)item.lpNextClip;

                        // Without a next clip, the clip was last and is appended. Otherwise it
                        // goes back in front of the clip that followed it.
                        if (nextClip == null)
                        {
                            AddClip(clip, -1, true);
                        }
                        else
                        {
                            int nIndex = ThumbList2.Items.IndexOf(nextClip);
                            AddClip(clip, nIndex, true);
                        }

                    }
                    break;
                case State.HISTORYID_MOVING_CLIP:
                    {
                        // Moves the clip and its transition back in front of lpNextClip, or to the
                        // end when that is null. It then records the reverse move, using the clip
                        // that currently follows.
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_MOVEDCLIP_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_MOVEDCLIP_INFO)obData;

                        ClipData clip = (ClipData)item.lpClip;
                        ClipData nextClip = (ClipData)item.lpNextClip;
                        int sourceIndex = ThumbList2.Items.IndexOf(clip);
                        // The clip's transition sits right after it and the next clip two places
                        // after. If the terminator is there, the clip is last and is stored as
                        // null.
                        ClipData originalTrans = (ClipData)ThumbList2.Items.GetItemAt(sourceIndex + 1);
                        ClipData originalClip = (ClipData)ThumbList2.Items.GetItemAt(sourceIndex + 2);
                        if (originalClip.Trans == 2)
                            originalClip = null;

                        int nTargetIndex = -1;
                        // Append case: copies are inserted before the terminator, then the
                        // originals, which come earlier in the list, are removed by Remove, which
                        // takes the first occurrence.
                        if (nextClip == null)
                        {
                            nTargetIndex = ThumbList2.Items.Count - 1;
                            ThumbList2.Items.Insert(nTargetIndex, originalTrans);
                            ThumbList2.Items.Insert(nTargetIndex, clip);
                            ThumbList2.Items.Remove(originalTrans);
                            ThumbList2.Items.Remove(clip);
                        }
                        else
                        {
                            nTargetIndex = ThumbList2.Items.IndexOf(nextClip);
                            // Moving left: remove first, since the target index lies before the
                            // source and the removal does not change it.
                            if (sourceIndex > nTargetIndex)
                            {
                                ThumbList2.Items.Remove(originalTrans);
                                ThumbList2.Items.Remove(clip);
                                ThumbList2.Items.Insert(nTargetIndex, originalTrans);
                                ThumbList2.Items.Insert(nTargetIndex, clip);
                                sourceIndex = ThumbList2.Items.IndexOf(clip);
                            }
                            else if (sourceIndex < nTargetIndex)
                            {
                                // Moving right: insert at the target first, then remove the
                                // earlier originals, which shifts the pair two places left to sit
                                // just before nextClip. Moving A before C in A, tA, B, tB, C, tC,
                                // E (target 4) gives B, tB, A, tA, C, tC, E.
                                ThumbList2.Items.Insert(nTargetIndex, originalTrans);
                                ThumbList2.Items.Insert(nTargetIndex, clip);
                                ThumbList2.Items.Remove(originalTrans);
                                ThumbList2.Items.Remove(clip);
                            }
                        }

                        ResetIndex(0, 1);//콤보 인덱스는 1부터 시작

                        AddStackMoveClipInfo(clip, originalClip, 1);
                    }
                    break;
                case State.HISTORYID_CUTED_CLIP:
                    {
                        // Swaps the clip's trim times and thumbnail with the record. The current
                        // values go to the redo stack, the stored values are applied, and the
                        // total time is adjusted by the change in duration.
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDCLIP_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDCLIP_INFO)obData;
                        //결과를 현재스택에 쌓아준다.
                        ClipData clip = (ClipData)item.lpClip;
                        //변경전정보 현재상태 객체에 저장
                        BitmapSource bmpPreThumbnail = clip.ImageSource;
                        long lStartTime = clip.lStartTime;
                        long lEndTime = clip.lEndTime;
                        long lPrevTime = clip.lEndTime - clip.lStartTime;

                        //현재상태를 클립객체에 적용
                        clip.lStartTime = item.lStartTime;
                        clip.lEndTime = item.lEndTime;
                        clip.ImageSource = (BitmapSource)item.pThumbnail;
                        string strPlayTime = MainWindow.GetTimeString(clip.lEndTime - clip.lStartTime, false);
                        clip.PlayTime = strPlayTime;

                        MainWindow.AddTotalTime(clip.lEndTime - clip.lStartTime - lPrevTime);
                        ResetPreviewSliderChildren();

                        AddStackCutedClipInfo(clip, lStartTime, lEndTime, bmpPreThumbnail, 1);

                        if (clip == m_CurrentSelectedClip)
                        {
                            MainWindow.StopPlay(0);
                            MainWindow.video.MediaPosition = 0;
                            MainWindow.ChangePreviewImage(clip.Movie, clip.Path, clip.ImageSource);

                            // Here the player position adds the clip's trim start to its timeline
                            // offset.
                            long lCurrTime = GetClipStartTime(clip) + clip.lStartTime;
                            MainWindow.ctrlPlayer.SetCurrentStartTime(lCurrTime);

                            MainWindow.TransitionPreview.CloseTransitionPreview();
                        }
                    }
                    break;
                case State.HISTORYID_CHANGING_EFFECT:
                    {
                        // Swaps the transition ID, time and picture with the record, filing the
                        // current values on the redo stack first.
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDTRANS_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDTRANS_INFO)obData;

                        //결과를 현재스택에 쌓아준다.
                        ClipData clip = (ClipData)item.lpClip;

                        //변경전정보 현재상태 객체에 저장
                        AddStackChangedTranInfo(clip, clip.nTransID, clip.nTransTime, clip.ImageSource, 1);

                        //현재상태를 클립객체에 적용
                        clip.ImageSource = (BitmapSource)item.obPreThumbnail;
                        clip.nTransID = item.nID;
                        clip.nTransTime = item.nTime;
                    }
                    break;
                case State.HISTORYID_CHANGING_MUSIC:
                    {
                        // Swaps the background music with the record. An empty stored path removes
                        // the music; otherwise the file is reloaded into the audio element and the
                        // track label is rebuilt.
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDMUSIC_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDMUSIC_INFO)obData;

                        //결과를 현재스택에 쌓아준다.
                        AddStackChangedMusicInfo(m_lMusicLength, m_strMusicPath, 1);
                        
                        m_strMusicPath = item.strMusicPath;
                        if (m_strMusicPath == "")
                        {
                            MainWindow.audio.Source = null;
                            m_lMusicLength = item.lMusicLength;
                            SetMusicTrack("");
                        }
                        else
                        {
                            int nFileNamePosition = m_strMusicPath.LastIndexOf('\\') + 1;
                            string strFileName = m_strMusicPath.Substring(nFileNamePosition);
                            Uri uriVideo = new Uri(m_strMusicPath);
                            MainWindow.audio.Source = uriVideo;
                            m_lMusicLength = item.lMusicLength;
                            SetMusicTrack(strFileName);
                            
                        }
                    }
                    break;
                default: break;
            }
        }
        /// <summary>
        /// Redo counterpart of PopPrev with the same cases. Replays pass code 2 or false, so the
        /// inverse record lands on the undo stack and the remaining redo history is kept.
        /// </summary>
        public void PopAfter()
        {

            int nHistory = -1;
            int nCount = 0;
            object data = null;

            data = m_afterStack.PopItem(ref nHistory,ref nCount);

            State eHistoryID = (State)nHistory;
            switch (eHistoryID)
            {
                case State.HISTORYID_DELETING_CLIP:
                    {
                        ClipData item = (ClipData)data;
                        // Code 2 records the removal on the undo stack and leaves the redo stack
                        // as it is.
                        RemoveClip(item, 2);
                    }
                    break;
                case State.HISTORYID_ADDING_CLIP:
                    {
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_DELETEDCLIP_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_DELETEDCLIP_INFO)data;

                        ClipData clip = (ClipData)item.lpClip;
                        ClipData nextClip = (ClipData)item.lpNextClip;

                        if (nextClip == null)
                        {
                            // false files the re-add on the undo stack.
                            AddClip(clip, -1, false);
                        }
                        else
                        {
                            int nIndex = ThumbList2.Items.IndexOf(nextClip);
                            AddClip(clip, nIndex, false);
                        }

                    }
                    break;
                case State.HISTORYID_MOVING_CLIP:
                    {
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_MOVEDCLIP_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_MOVEDCLIP_INFO)data;

                        ClipData clip = (ClipData)item.lpClip;
                        ClipData nextClip = (ClipData)item.lpNextClip;
                        int sourceIndex = ThumbList2.Items.IndexOf(clip);
                        ClipData originalTrans = (ClipData)ThumbList2.Items.GetItemAt(sourceIndex + 1);
                        ClipData originalClip = (ClipData)ThumbList2.Items.GetItemAt(sourceIndex + 2);
                        if (originalClip.Trans == 2)
                            originalClip = null;

                        int nTargetIndex = -1;
                        if (nextClip == null)
                        {
                            nTargetIndex = ThumbList2.Items.Count - 1;
                            ThumbList2.Items.Insert(nTargetIndex, originalTrans);
                            ThumbList2.Items.Insert(nTargetIndex, clip);
                            ThumbList2.Items.Remove(originalTrans);
                            ThumbList2.Items.Remove(clip);
                        }
                        else
                        {
                            nTargetIndex = ThumbList2.Items.IndexOf(nextClip);
                            if (sourceIndex > nTargetIndex)
                            {
                                ThumbList2.Items.Remove(originalTrans);
                                ThumbList2.Items.Remove(clip);
                                ThumbList2.Items.Insert(nTargetIndex, originalTrans);
                                ThumbList2.Items.Insert(nTargetIndex, clip);
                                sourceIndex = ThumbList2.Items.IndexOf(clip);
                            }
                            else if (sourceIndex < nTargetIndex)
                            {
                                ThumbList2.Items.Insert(nTargetIndex, originalTrans);
                                ThumbList2.Items.Insert(nTargetIndex, clip);
                                ThumbList2.Items.Remove(originalTrans);
                                ThumbList2.Items.Remove(clip);
                            }
                        }

                        ResetIndex(0, 1);//콤보 인덱스는 1부터 시작

                        AddStackMoveClipInfo(clip, originalClip, 2);
                    }
                    break;
                case State.HISTORYID_CUTED_CLIP:
                    {
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDCLIP_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDCLIP_INFO)data;
                        //결과를 현재스택에 쌓아준다.
                        ClipData clip = (ClipData)item.lpClip;
                        //변경전정보 현재상태 객체에 저장
                        BitmapSource bmpPreThumbnail = clip.ImageSource;
                        long lStartTime = clip.lStartTime;
                        long lEndTime = clip.lEndTime;
                        long lPrevTime = clip.lEndTime - clip.lStartTime;

                        //현재상태를 클립객체에 적용
                        clip.lStartTime = item.lStartTime;
                        clip.lEndTime = item.lEndTime;
                        clip.ImageSource = (BitmapSource)item.pThumbnail;
                        string strPlayTime = MainWindow.GetTimeString(clip.lEndTime - clip.lStartTime, false);
                        clip.PlayTime = strPlayTime;

                        MainWindow.AddTotalTime(clip.lEndTime - clip.lStartTime - lPrevTime);
                        ResetPreviewSliderChildren();
                        AddStackCutedClipInfo(clip, lStartTime, lEndTime, bmpPreThumbnail, 2);

                        if (clip == m_CurrentSelectedClip)
                        {
                            MainWindow.StopPlay(0);
                            MainWindow.video.MediaPosition = 0;
                            MainWindow.ChangePreviewImage(clip.Movie, clip.Path, clip.ImageSource);

                            long lCurrTime = GetClipStartTime(clip) + clip.lStartTime;
                            MainWindow.ctrlPlayer.SetCurrentStartTime(lCurrTime);

                            MainWindow.TransitionPreview.CloseTransitionPreview();
                        }
                    }
                    break;
                case State.HISTORYID_CHANGING_EFFECT:
                    {
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDTRANS_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDTRANS_INFO)data;

                        //결과를 현재스택에 쌓아준다.
                        ClipData clip = (ClipData)item.lpClip;

                        //변경전정보 현재상태 객체에 저장
                        AddStackChangedTranInfo(clip, clip.nTransID, clip.nTransTime, clip.ImageSource, 2);

                        //현재상태를 클립객체에 적용
                        clip.ImageSource = (BitmapSource)item.obPreThumbnail;
                        clip.nTransID = item.nID;
                        clip.nTransTime = item.nTime;
                    }
                    break;
                case State.HISTORYID_CHANGING_MUSIC:
                    {
                        CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDMUSIC_INFO item = (CalleVex.Widget.VideoEditor.Pannels._HISTORY_ITEM_CHANGEDMUSIC_INFO)data;

                        //결과를 현재스택에 쌓아준다.
                        AddStackChangedMusicInfo(m_lMusicLength, m_strMusicPath, 2);

                        m_strMusicPath = item.strMusicPath;
                        if (m_strMusicPath == "")
                        {
                            MainWindow.audio.Source = null;
                            m_lMusicLength = item.lMusicLength;
                            SetMusicTrack("");
                        }
                        else
                        {
                            int nFileNamePosition = m_strMusicPath.LastIndexOf('\\') + 1;
                            string strFileName = m_strMusicPath.Substring(nFileNamePosition);
                            Uri uriVideo = new Uri(m_strMusicPath);
                            MainWindow.audio.Source = uriVideo;
                            m_lMusicLength = item.lMusicLength;
                            SetMusicTrack(strFileName);
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Records a clip move together with the clip that followed it. Code 0 is a fresh edit:
        /// undo stack, redo cleared. Code 1 goes to the redo stack. Any other value goes to the
        /// undo stack and keeps redo.
        /// </summary>
        public void AddStackMoveClipInfo(ClipData item, ClipData originNextClip, int nFromUndo)
        {
            switch (nFromUndo)
            {

                case 0:
                    this.m_prevStack.AddMovedClipInfoToStack(item, originNextClip);
                    // after stack remove
                    m_afterStack.RemoveAll();
                    break;

                case 1:
                    this.m_afterStack.AddMovedClipInfoToStack(item, originNextClip);
                    break;

                default:
                    this.m_prevStack.AddMovedClipInfoToStack(item, originNextClip);
                    break;
            }

            CheckStackBtnState();
        }

        /// <summary>
        /// Records a trim with the previous start, end and thumbnail, using the same origin codes
        /// as the other AddStack methods.
        /// </summary>
        public void AddStackCutedClipInfo(ClipData clip, long lStartTime, long lEndTime, Object obPreThumbnail, int nFromUndo = 0)
        {
            switch (nFromUndo)
            {

                case 0:
                    this.m_prevStack.AddChangedClipInfoToStack(clip, lStartTime, lEndTime, obPreThumbnail);
                    // after stack remove
                    m_afterStack.RemoveAll();
                    break;

                case 1:
                    this.m_afterStack.AddChangedClipInfoToStack(clip, lStartTime, lEndTime, obPreThumbnail);
                    break;

                default:
                    this.m_prevStack.AddChangedClipInfoToStack(clip, lStartTime, lEndTime, obPreThumbnail);
                    break;
            }

            CheckStackBtnState();
        }

        /// <summary>
        /// Records a transition change with the previous ID, time and picture, using the same
        /// origin codes.
        /// </summary>
        public void AddStackChangedTranInfo(ClipData clip, int nID, int nTime, Object obPreThumbnail, int nFromUndo = 0)
        {

            switch (nFromUndo)
            {

                case 0:
                    this.m_prevStack.AddChangedTransInfoToStack(clip, nID, nTime, obPreThumbnail);
                    // after stack remove
                    m_afterStack.RemoveAll();
                    break;

                case 1:
                    this.m_afterStack.AddChangedTransInfoToStack(clip, nID, nTime, obPreThumbnail);
                    break;

                default:
                    this.m_prevStack.AddChangedTransInfoToStack(clip, nID, nTime, obPreThumbnail);
                    break;
            }

            CheckStackBtnState();
        }

        /// <summary>
        /// Records the previous music length and path, using the same origin codes; OpenMusic and
        /// RemoveMusic pass 0.
        /// </summary>
        public void AddStackChangedMusicInfo(long lMusicTime, string strMusicPath, int nFromUndo)
        {
            switch (nFromUndo)
            {

                case 0:
                    this.m_prevStack.AddChangedMusicInfoToStack(lMusicTime, strMusicPath);
                    // after stack remove
                    m_afterStack.RemoveAll();
                    break;

                case 1:
                    this.m_afterStack.AddChangedMusicInfoToStack(lMusicTime, strMusicPath);
                    break;

                default:
                    this.m_prevStack.AddChangedMusicInfoToStack(lMusicTime, strMusicPath);
                    break;
            }

            CheckStackBtnState();
        }

        /// <summary>
        /// A left click on a transition opens the transition panel, unless it is the trailing
        /// IsLast transition. The click point must be over an item.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point PointLeftButton = System.Windows.Input.Mouse.GetPosition(ThumbList2);
            ClipData data = (ClipData)GetObjectDataFromPoint(ThumbList2, PointLeftButton);
            if (data.Trans == 1)
            {
                if (data.IsLast)
                    return;
                else
                {
                    if (m_CurrentSelectedClip == data)
                    {
                        MainWindow.ShowTransition();
                    }
                    else
                        MainWindow.ShowTransition();
                }
            }

        }
        /// <summary>
        /// Scans from the end toward the start and overwrites the match each time, so it returns
        /// the lowest-index clip with that path, or null if there is none.
        /// </summary>
        public ClipData GetFinalAddedClipByPath(string strPath)
        {
            ClipData newClip = null;
            for (int i = ThumbList2.Items.Count - 1; i > -1; i--)
            {
                ClipData data = ThumbList2.Items[i] as ClipData;
                if (data.Trans == 0)
                {
                    if (data.Path == strPath)
                    {
                        newClip = data;
                    }
                }
            }
            return newClip;
        }
        /// <summary>
        /// The preview buttons forward to the main window's handlers.
        /// </summary>
        private void bnStartPreview_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.bnStartPreview_Click(sender, e);
        }

        private void bnStopPreview_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.bnStopPreview_Click(sender, e);
        }

        /// <summary>
        /// Measures the width of the text laid out on a single line with the block's font settings;
        /// the marquee uses it to tell whether the text overflows.
        /// </summary>
        private double GetTextBlockLenght(TextBlock tbl)
        {
            Double fontSize = tbl.FontSize;
            System.Windows.Media.FontFamily fontFamily = tbl.FontFamily;
            System.Windows.FontStyle fontStyle = tbl.FontStyle;
            System.Windows.FontWeight fontWeight = tbl.FontWeight;
            System.Windows.FontStretch fontStretch = tbl.FontStretch;
            System.Windows.Media.Typeface tf = new System.Windows.Media.Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
            String strContent = tbl.Text;
            System.Windows.Media.FormattedText ftx = new System.Windows.Media.FormattedText(strContent,
                System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, tf, fontSize, System.Windows.Media.Brushes.Gray);
            return ftx.Width;
        }

        /// <summary>
        /// Scrolls overflowing text back and forth. Trimming is turned off, a translate TextEffect
        /// is attached, and its X is animated from 0 to the overflow as a negative offset, at 30 ms
        /// per pixel, auto-reversing forever. Text 250 px wide in a 200 px block moves to -50 over
        /// 1500 ms. Text that fits is only untrimmed. The storyboard begins on the parent Grid as
        /// controllable, so MouseLeave can stop it.
        /// </summary>
        private void ui_tbkContent_MouseEnter(object sender, MouseEventArgs e)
        {
            // Cleared first so that repeated entries do not add the same animation again.
            _contentStoryBoard.Children.Clear();

            System.Windows.Controls.TextBlock tbl = sender as System.Windows.Controls.TextBlock;

            System.Windows.Controls.Grid parent = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(tbl, typeof(System.Windows.Controls.Grid)) as System.Windows.Controls.Grid;

            if (tbl == null)
                return;
            tbl.TextTrimming = System.Windows.TextTrimming.None;

            _contentStoryBoard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
            _contentStoryBoard.AutoReverse = true;

            tbl.TextEffects = new System.Windows.Media.TextEffectCollection();
            System.Windows.Media.TextEffect te = new System.Windows.Media.TextEffect();
            te.PositionCount = int.MaxValue;
            te.Transform = new System.Windows.Media.TranslateTransform();
            tbl.TextEffects.Add(te);

            // Targets the block by name, so the TextBlock must have a Name that resolves in the
            // parent Grid's namescope.
            System.Windows.Media.Animation.Storyboard.SetTargetName(_titleAnimation, tbl.Name);
            System.Windows.PropertyPath myPropertyPath = new System.Windows.PropertyPath("TextEffects[0].Transform.X");
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(_titleAnimation, myPropertyPath);

            if (GetTextBlockLenght(tbl) > tbl.ActualWidth)
            {
                _titleAnimation.To = tbl.ActualWidth - GetTextBlockLenght(tbl);
                _titleAnimation.Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds((GetTextBlockLenght(tbl) - tbl.ActualWidth) * 30));
                _titleAnimation.From = 0;

                _contentStoryBoard.Children.Add(_titleAnimation);

                _contentStoryBoard.Begin(parent, true);
            }
        }

        /// <summary>
        /// Restores the ellipsis and stops the storyboard on the parent Grid where it was started.
        /// </summary>
        private void ui_tbkContent_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock tbl = sender as TextBlock;

            if (tbl == null)
                return;
            tbl.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;

            System.Windows.Controls.Grid parent = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(tbl, typeof(System.Windows.Controls.Grid)) as System.Windows.Controls.Grid;


            if (parent == null)
                return;

            _contentStoryBoard.Stop(parent);

        }
        /// <summary>
        /// Stops a running preview before the file dialog opens.
        /// </summary>
        private void bnOpenBGM_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.m_bRequestPreviewPlay)
                MainWindow.StopPreview();

            OpenMusic();
        }

        /// <summary>
        /// The delete button stays disabled until OpenMusic loads music again.
        /// </summary>
        private void bnDeleteBGM_Click(object sender, RoutedEventArgs e)
        {
            RemoveMusic();
            ui_btnDeleteBGM.IsEnabled = false;
        }

        /// <summary>
        /// Moves the drop highlight to clip and hides it on the previous one, so at most one item
        /// shows it.
        /// </summary>
        public void SetDropClip(ClipData clip)
        {
            if (m_OnDropClip != null)
                m_OnDropClip.OnDrop = Visibility.Hidden;

            clip.OnDrop = Visibility.Visible;
            m_OnDropClip = clip;
        }

        public void ClearDropClip()
        {
            if (m_OnDropClip != null)
                m_OnDropClip.OnDrop = Visibility.Hidden;

            m_OnDropClip = null;
        }

        /// <summary>
        /// Marks the storyboard as the active panel with a dark background and disables the jog
        /// dial; the inactive state uses a gray background and enables it. SetCurrentClip and the
        /// path-based AddClip call it with true after deactivating the file bin.
        /// </summary>
        public void SetActual(bool bShow)
        {
            if (bShow)
            {
                Brush colorBorderStoryboard = new SolidColorBrush(Color.FromRgb(50, 50, 50));
                borderTimeLine.Background = colorBorderStoryboard;
                MainWindow.ctrlPlayer.jogDial.IsEnabled = false;
            }
            else 
            {
                Brush colorBorderStoryboard = new SolidColorBrush(Colors.Gray);
                borderTimeLine.Background = colorBorderStoryboard;
                MainWindow.ctrlPlayer.jogDial.IsEnabled = true;
            }
        }

        /// <summary>
        /// Key-value pair that MakeProject and MakeClipProject buffer before writing it into a
        /// section.
        /// </summary>
        public class IniData
        {
            public string strKey;
            public string strValue;
        }
    }
}
