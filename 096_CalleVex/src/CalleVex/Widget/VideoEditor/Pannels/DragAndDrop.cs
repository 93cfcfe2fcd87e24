/*
 * Turns WPF ListBoxes into drag sources and drop targets through two attached boolean properties,
 * and turns each drop on a list into media-file additions, storyboard clip inserts or moves,
 * transition assignments or trimmed-clip inserts on the main window. Setting DragEnabled hooks the
 * press, move and release handlers, which share static state: the source list, the press point,
 * the item under the press and an armed flag. A press arms the drag, and a move past the system
 * drag distance calls DoDragDrop. The target list's Drop handler then picks one branch, first by
 * data format and otherwise by the names of the source and target lists. DragOver and DragLeave
 * keep the storyboard's drop highlight in step with the pointer, and the upload handlers add a
 * file to the media bin when its transfer job ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    partial class DragAndDrop
    {
        /// <summary>
        /// Shared by every hooked list: set on press, reassigned on the drag move, and cleared
        /// after DoDragDrop returns or on release. DoDragDrop blocks until the drop finishes, so
        /// this still names the source list while Drop and DragOver run, and the name-based
        /// branches test it there. A drag that did not start in one of these lists sees null.
        /// </summary>
        public static ListBox DragSource = null;

        public static double tempHeight = 100;
        #region VARIABLES and DEFINITIONS
        /// <summary>
        /// Armed by a press on a draggable item and cleared on release or once a drag has run, so
        /// one press starts at most one DoDragDrop.
        /// </summary>
        static bool _isMouseDown = false;

        /// <summary>
        /// Pointer position at press, relative to the source list; IsDragGesture measures movement
        /// from here.
        /// </summary>
        static Point _dragStartPoint;
        /// <summary>
        /// Item under the press point as found by GetObjectDataFromPoint; it is the payload handed
        /// to DoDragDrop and is null when the press missed every item.
        /// </summary>
        static object DragObject = null;

        //업로드 리스트
        public static ObservableCollection<UploadItem> _uploadItems = new ObservableCollection<UploadItem>();

        // Define a DragEnabled property
        public static readonly DependencyProperty DragEnabledProperty =
            DependencyProperty.RegisterAttached("DragEnabled", typeof(bool), typeof(DragAndDrop),
                new FrameworkPropertyMetadata(OnDragEnabledChanged));

        // Define a DropEnabled property
        public static readonly DependencyProperty DropEnabledProperty =
            DependencyProperty.RegisterAttached("DropEnabled", typeof(bool), typeof(DragAndDrop),
                new FrameworkPropertyMetadata(OnDropEnabledChanged));
        #endregion

        #region HELPERS
        /// <summary>
        /// Finds the data item under a point. It hit-tests the list, then climbs the visual tree
        /// from the hit element until ItemContainerGenerator recognises an element as an item
        /// container, and returns that container's item. For example, a hit on a text element
        /// inside a ListBoxItem fails the first lookup, moves up through the parents and succeeds
        /// at the ListBoxItem. Reaching the list itself, or hitting nothing, yields null.
        /// </summary>
        static object GetObjectDataFromPoint(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                // UnsetValue is the generator's answer for an element that is not a container, so
                // starting with it forces at least one lookup.
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    // Ends the climb at the list, so a press on empty space inside the list
                    // returns null instead of walking past it.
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
        #endregion

        // DragEnabledProperty의 getter/setter
        #region DragEnabled Property Members
        public static void OnDragEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // obj is used as a ListBox. The tunnelling Preview events reach these handlers before
            // the list items process the same mouse input.
            if ((bool)args.NewValue == true)
            {
                ListBox control = obj as ListBox;
                control.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(listbox_PreviewMouseLeftButtonDown);
                control.PreviewMouseMove += new MouseEventHandler(listbox_PreviewMouseMove);
                control.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(listbox_MouseLeftButtonUp);
            }
        }

        /// <summary>
        /// Accessor pair through which XAML sets and reads the attached DragEnabled value.
        /// </summary>
        public static void SetDragEnabled(DependencyObject element, bool value)
        {
            element.SetValue(DragEnabledProperty, value);
        }

        public static bool GetDragEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(DragEnabledProperty);
        }
        #endregion

        // DropEnabledProperty의 getter/setter
        #region DropEnabled Members
        public static void OnDropEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if ((bool)args.NewValue == true)
            {
                ListBox control = obj as ListBox;
                // Without AllowDrop set to true WPF raises no drop events on the list, so Drop,
                // DragOver and DragLeave would never fire.
                control.AllowDrop = true;
                control.Drop += new DragEventHandler(listbox_Drop);
                control.DragOver += new DragEventHandler(listbox_DragOver);
                control.DragLeave += new DragEventHandler(listbox_DragLeave);
            }
        }

        public static void SetDropEnabled(DependencyObject element, bool value)
        {
            element.SetValue(DropEnabledProperty, value);
        }

        public static bool GetDropEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(DropEnabledProperty);
        }

        /// <summary>
        /// Handles a drop on any DropEnabled list. Branches are tried in order: shell files, then
        /// the named formats from other panels, then, when none of those formats is present, the
        /// pair of source and target list names. Only the first matching branch runs. Effects is
        /// None at entry and again at exit, and no branch sets any other value, so the source
        /// always sees no effect.
        /// </summary>
        private static void listbox_Drop(object sender, DragEventArgs e)
        {
            ListBox parent = sender as ListBox;
            e.Effects = DragDropEffects.None;

            #region FileList-->SB

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The insert index comes from the item under the pointer. A transition maps to the
                // index before it, any other item maps to its own index, and -1 is kept when the
                // pointer is over no item. For items clip(0), transition(1), clip(2), a drop on
                // the transition gives 0 and a drop on the second clip gives 2.
                ClipData cd = GetObjectDataFromPoint(parent, e.GetPosition(parent)) as ClipData;
                int nInsertIndex = -1;
                if (cd != null)
                {
                    if (cd.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(cd) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(cd);
                    }
                }


                // Files dropped from the shell arrive as an array of full paths; autoConvert true
                // also accepts data that can be converted to this format.
                string[] strFileList = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                // Records the path now loaded in the preview player before any media is added, or
                // null when nothing is loaded; LocalPath turns the source Uri into a file path.
                if (MovieBase.m_MainWindow.video.Source == null)
                {
                    MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                }
                else
                {
                    MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;
                }


                // The total and the running index are kept on the main window as progress state.
                // The index is set before each check and i only grows after an add, so it equals
                // the number of files already added.
                MovieBase.m_MainWindow.m_nAddTotalFileCount = strFileList.Length;

                int i = 0;
                foreach (string fullpath in strFileList)
                {
                    MovieBase.m_MainWindow.m_nAddCurruntFileIndex = i;
                    // The loop ends at the first file the bin check rejects, and files after it
                    // are not added. StartOneThumbnail still runs after the loop, even when
                    // nothing was added.
                    if (MovieBase.m_MainWindow.CheckFileBinCount(strFileList.Length) == false)
                    {
                        break;
                    }

                    MovieBase.m_MainWindow.AddMediaFile(fullpath, nInsertIndex);
                    i++;
                }

                MovieBase.m_MainWindow.StartOneThumbnail();
            }
            #endregion
            #region VideoManager-->SB
            else if (e.Data.GetDataPresent("VideoManager"))
            {
                ClipData cd = GetObjectDataFromPoint(parent, e.GetPosition(parent)) as ClipData;
                int nInsertIndex = -1;
                if (cd != null)
                {
                    if (cd.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(cd) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(cd);
                    }
                }

                // Items from the panel that publishes the VideoManager format: the payload's Data
                // is a list of DataRow objects, and each row's FilePath column gives a path. From
                // here the steps match the file-drop branch.
                CalleVex.UI.Common.DraggedData draggedData = e.Data.GetData("VideoManager", true) as CalleVex.UI.Common.DraggedData;

                // A payload whose Data is not an IList adds nothing and leaves the player path
                // untouched.
                IList mediaList = draggedData.Data as IList;

                if (mediaList != null)
                {
                    string[] strFileList = new string[mediaList.Count];
                    for (int j = 0; j < mediaList.Count; j++)
                    {
                        DataRow dr = mediaList[j] as DataRow;
                        // The as cast turns a non-string FilePath value into a null entry.
                        strFileList[j] = dr["FilePath"] as string;
                    }

                    if (MovieBase.m_MainWindow.video.Source == null)
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                    }
                    else
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;
                    }

                    MovieBase.m_MainWindow.m_nAddTotalFileCount = strFileList.Length;

                    int i = 0;
                    foreach (string fullpath in strFileList)
                    {
                        MovieBase.m_MainWindow.m_nAddCurruntFileIndex = i;
                        if (MovieBase.m_MainWindow.CheckFileBinCount(strFileList.Length) == false)
                        {
                            break;
                        }

                        MovieBase.m_MainWindow.AddMediaFile(fullpath, nInsertIndex);
                        i++;
                    }

                    MovieBase.m_MainWindow.StartOneThumbnail();
                }
            }
            #endregion
            #region VideoPlayer-->SB
            else if (e.Data.GetDataPresent("VideoPlayer"))
            {
                ClipData cd = GetObjectDataFromPoint(parent, e.GetPosition(parent)) as ClipData;
                int nInsertIndex = -1;
                if (cd != null)
                {
                    if (cd.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(cd) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(cd);
                    }
                }

                // Same as the VideoManager branch, except that the list holds DataRowView objects,
                // which are read through the view's column indexer.
                CalleVex.UI.Common.DraggedData draggedData = e.Data.GetData("VideoPlayer", true) as CalleVex.UI.Common.DraggedData;

                IList mediaList = draggedData.Data as IList;

                if (mediaList != null)
                {
                    string[] strFileList = new string[mediaList.Count];
                    for (int j = 0; j < mediaList.Count; j++)
                    {
                        DataRowView drv = mediaList[j] as DataRowView;
                        strFileList[j] = drv["FilePath"] as string;
                    }

                    if (MovieBase.m_MainWindow.video.Source == null)
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                    }
                    else
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;
                    }

                    MovieBase.m_MainWindow.m_nAddTotalFileCount = strFileList.Length;

                    int i = 0;
                    foreach (string fullpath in strFileList)
                    {
                        MovieBase.m_MainWindow.m_nAddCurruntFileIndex = i;
                        if (MovieBase.m_MainWindow.CheckFileBinCount(strFileList.Length) == false)
                        {
                            break;
                        }

                        MovieBase.m_MainWindow.AddMediaFile(fullpath, nInsertIndex);
                        i++;
                    }

                    MovieBase.m_MainWindow.StartOneThumbnail();
                }
            }
            #endregion
            #region VideoViewArea-->SB
            else if (e.Data.GetDataPresent("VideoViewArea"))
            {
                ClipData cd = GetObjectDataFromPoint(parent, e.GetPosition(parent)) as ClipData;
                int nInsertIndex = -1;
                if (cd != null)
                {
                    if (cd.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(cd) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(cd);
                    }
                }

                CalleVex.UI.Common.DraggedData draggedData = e.Data.GetData("VideoViewArea", true) as CalleVex.UI.Common.DraggedData;

                // Here the list already holds path strings. The IList is named strFileList and the
                // copied array mediaList, the reverse of the other branches.
                IList strFileList = draggedData.Data as IList;

                if (strFileList != null)
                {
                    string[] mediaList = new string[strFileList.Count];
                    for (int j = 0; j < strFileList.Count; j++)
                    {
                        mediaList[j] = strFileList[j] as string;
                    }

                    if (MovieBase.m_MainWindow.video.Source == null)
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                    }
                    else
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;
                    }

                    MovieBase.m_MainWindow.m_nAddTotalFileCount = mediaList.Length;

                    int i = 0;
                    foreach (string fullpath in mediaList)
                    {
                        MovieBase.m_MainWindow.m_nAddCurruntFileIndex = i;
                        if (MovieBase.m_MainWindow.CheckFileBinCount(mediaList.Length) == false)
                        {
                            break;
                        }

                        MovieBase.m_MainWindow.AddMediaFile(fullpath, nInsertIndex);
                        i++;
                    }

                    MovieBase.m_MainWindow.StartOneThumbnail();
                }
            }
            #endregion
            #region PhotoManager-->SB
            else if (e.Data.GetDataPresent("PhotoManager"))
            {
                ClipData cd = GetObjectDataFromPoint(parent, e.GetPosition(parent)) as ClipData;
                int nInsertIndex = -1;
                if (cd != null)
                {
                    if (cd.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(cd) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(cd);
                    }
                }

                // Photos are read as DataRow FilePath values, like the VideoManager branch, and go
                // through the same AddMediaFile loop.
                CalleVex.UI.Common.DraggedData draggedData = e.Data.GetData("PhotoManager", true) as CalleVex.UI.Common.DraggedData;

                IList mediaList = draggedData.Data as IList;

                if (mediaList != null)
                {
                    string[] strFileList = new string[mediaList.Count];
                    for (int j = 0; j < mediaList.Count; j++)
                    {
                        DataRow dr = mediaList[j] as DataRow;
                        strFileList[j] = dr["FilePath"] as string;
                    }

                    if (MovieBase.m_MainWindow.video.Source == null)
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                    }
                    else
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;
                    }

                    MovieBase.m_MainWindow.m_nAddTotalFileCount = strFileList.Length;

                    int i = 0;
                    foreach (string fullpath in strFileList)
                    {
                        MovieBase.m_MainWindow.m_nAddCurruntFileIndex = i;
                        if (MovieBase.m_MainWindow.CheckFileBinCount(strFileList.Length) == false)
                        {
                            break;
                        }

                        MovieBase.m_MainWindow.AddMediaFile(fullpath, nInsertIndex);
                        i++;
                    }

                    MovieBase.m_MainWindow.StartOneThumbnail();
                }
            }
            #endregion
            #region DSC-->SB
            else if (e.Data.GetDataPresent("ListFormat"))
            {
                ClipData cd = GetObjectDataFromPoint(parent, e.GetPosition(parent)) as ClipData;
                int nInsertIndex = -1;
                if (cd != null)
                {
                    if (cd.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(cd) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(cd);
                    }
                }


                CalleVex.UI.Common.DraggedData draggedData = e.Data.GetData("ListFormat", true) as CalleVex.UI.Common.DraggedData;

                // The ListFormat payload holds IFileSystemObject_ entries. The first one that is
                // also a DeviceFile_ is passed with the whole list to CheckFileList, and the paths
                // it returns go through the usual add loop.
                IList itemlist = draggedData.Data as IList;

                if (itemlist != null)
                {
                    // Stays null when no entry is a DeviceFile_.
                    CalleVex.Services.FileServiceImpl.DeviceFile_ foundItems = null;

                    for (int j = 0; j < itemlist.Count; j++)
                    {
                        CalleVex.Common.Interfaces.FileService.IFileSystemObject_ cd1 = itemlist[j] as CalleVex.Common.Interfaces.FileService.IFileSystemObject_;
                        foundItems = cd1 as CalleVex.Services.FileServiceImpl.DeviceFile_;
                        if (foundItems != null)
                            break;
                    }

                    string[] strFileList = CheckFileList(itemlist, foundItems);


                    if (MovieBase.m_MainWindow.video.Source == null)
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = null;
                    }
                    else
                    {
                        MovieBase.m_MainWindow.ctrlPlayer.m_strPreMovieFilePath = MovieBase.m_MainWindow.video.Source.LocalPath;
                    }


                    MovieBase.m_MainWindow.m_nAddTotalFileCount = strFileList.Length;

                    int i = 0;
                    foreach (string fullpath in strFileList)
                    {
                        MovieBase.m_MainWindow.m_nAddCurruntFileIndex = i;
                        if (MovieBase.m_MainWindow.CheckFileBinCount(strFileList.Length) == false)
                        {
                            break;
                        }

                        MovieBase.m_MainWindow.AddMediaFile(fullpath, nInsertIndex);
                        i++;
                    }

                    MovieBase.m_MainWindow.StartOneThumbnail();
                }
            }
            #endregion
            #region MusicManager-->SB
            else if (e.Data.GetDataPresent("MusicManager"))
            {
                // Music cannot be dropped here: the user gets the invalid-format message and
                // nothing is added.
                string sError = CalleVex.Common.Resources.Res.VEW_IVALID_FORMAT;
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(MovieBase.m_MainWindow, sError);
            }
            #endregion
            #region ThumbnailFileBin-->SB
            else if (DragSource != null && DragSource.Name == "ThumbFileBin" && parent.Name == "ThumbList2")
            {
                // Reached only when no named format matched. Each selected bin item is added to
                // the storyboard at the slot under the pointer, found by GetClipByMouseX on the
                // pointer's X rather than by hit-testing.
                foreach (object obj in DragSource.SelectedItems)
                {
                    // CheckTimeLineCount receives the whole selection count on every pass; a false
                    // result stops the loop, and clips already added stay.
                    if (MovieBase.m_MainWindow.CheckTimeLineCount(DragSource.SelectedItems.Count) == false)
                    {
                        break;
                    }

                    var cd = obj as ClipData;
                    // A selected item that is not a CLIP ends the whole handler, so any selected
                    // items after it are skipped as well.
                    if (cd.Trans != (int)Common.EEffectType.CLIP)
                    {
                        return;
                    }

                    Point pos = e.GetPosition(parent);

                    // Recomputed on every pass from the same pointer X, using the same minus-one
                    // rule for transitions as the format branches.
                    ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);
                    int nInsertIndex = -1;
                    if (targetClip != null)
                    {
                        if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                        {
                            nInsertIndex = parent.Items.IndexOf(targetClip) - 1;
                        }
                        else
                        {
                            nInsertIndex = parent.Items.IndexOf(targetClip);
                        }
                    }

                    // After the add, the indexes are renumbered and the player jumps to the start
                    // time that GetClipStartTime reports for this bin item. The preview slider is
                    // then rebuilt and the drop highlight cleared.
                    MovieBase.m_MainWindow.gridStroyBoard.AddClip(cd.Path, cd.ThumbPath, cd.lStartTime, cd.lEndTime, nInsertIndex, (int)Common.EEffectType.CLIP);
                    MovieBase.m_MainWindow.gridStroyBoard.ResetIndex((int)Common.EClipMediaType.CLIP, 1);

                    Int64 newStartTime = MovieBase.m_MainWindow.gridStroyBoard.GetClipStartTime(cd);
                    MovieBase.m_MainWindow.ctrlPlayer.SetCurrentStartTime(newStartTime);
                    MovieBase.m_MainWindow.gridStroyBoard.ResetPreviewSliderChildren();
                    MovieBase.m_MainWindow.gridStroyBoard.ClearDropClip();
                }
            }
            #endregion
            #region ListFileBin-->SB

            else if (DragSource != null && DragSource.Name == "ListFileBin" && parent.Name == "ThumbList2")
            {
                // Same steps as the ThumbFileBin branch, for drags that start in ListFileBin.
                foreach (object obj in DragSource.SelectedItems)
                {
                    if (MovieBase.m_MainWindow.CheckTimeLineCount(DragSource.SelectedItems.Count) == false)
                    {
                        break;
                    }

                    var cd = obj as ClipData;
                    if (cd.Trans != (int)Common.EEffectType.CLIP)
                    {
                        return;
                    }

                    Point pos = e.GetPosition(parent);

                    ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);
                    int nInsertIndex = -1;
                    if (targetClip != null)
                    {
                        if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                        {
                            nInsertIndex = parent.Items.IndexOf(targetClip) - 1;
                        }
                        else
                        {
                            nInsertIndex = parent.Items.IndexOf(targetClip);
                        }
                    }

                    MovieBase.m_MainWindow.gridStroyBoard.AddClip(cd.Path, cd.ThumbPath, cd.lStartTime, cd.lEndTime, nInsertIndex, (int)Common.EEffectType.CLIP);
                    MovieBase.m_MainWindow.gridStroyBoard.ResetIndex((int)Common.EClipMediaType.CLIP, 1);

                    Int64 newStartTime = MovieBase.m_MainWindow.gridStroyBoard.GetClipStartTime(cd);
                    MovieBase.m_MainWindow.ctrlPlayer.SetCurrentStartTime(newStartTime);
                    MovieBase.m_MainWindow.gridStroyBoard.ResetPreviewSliderChildren();
                    MovieBase.m_MainWindow.gridStroyBoard.ClearDropClip();
                }
            }

            #endregion
            #region StroyBoard-->SB
            //Clip을 Grid에서 Swap시키는방법
            else if (DragSource != null  && DragSource.Name == "ThumbList2" && parent.Name == "ThumbList2")
            {
                // Moves a clip within the storyboard. The dragged object is read from the first
                // listed format and must be a CLIP.
                string[] formats = e.Data.GetFormats();

                object draggedData = e.Data.GetData(formats[0]);
                int count = formats.Length;
                if (count > 1)
                    e.Data.GetData(formats[1]);
                ClipData _dragData = draggedData as ClipData;
                if (_dragData.Trans != (int)Common.EEffectType.CLIP)
                    return;

                // The dragged clip and the item right after it move together as a pair. The item
                // two places after it is kept for AddStackMoveClipInfo, or null when it is a
                // BLOCK.
                int index = parent.Items.IndexOf(_dragData);
                ClipData _clipData = parent.Items.GetItemAt(index + 1) as ClipData;
                ClipData _transData = parent.Items.GetItemAt(index + 2) as ClipData;
                if (_transData.Trans == (int)Common.EEffectType.BLOCK)
                    _transData = null;

                Point pos = e.GetPosition(parent);

                ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);
                int nInsertIndex = -1;
                if (targetClip != null)
                {
                    if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        nInsertIndex = parent.Items.IndexOf(targetClip) - 1;
                    }
                    else
                    {
                        nInsertIndex = parent.Items.IndexOf(targetClip);
                    }
                }

                // With no target, the pair is inserted before the last item and the originals are
                // removed afterwards. Inserting both at one index puts _dragData ahead of
                // _clipData. Remove deletes the first match, and the originals sit earlier, so the
                // originals are the ones removed.
                if (nInsertIndex < 0)
                {
                    nInsertIndex = parent.Items.Count - 1;
                    parent.Items.Insert(nInsertIndex, _clipData);
                    parent.Items.Insert(nInsertIndex, _dragData);

                    parent.Items.Remove(_clipData);
                    parent.Items.Remove(_dragData);
                }
                else if (index > nInsertIndex)
                {
                    // Moving toward the front: removing first keeps nInsertIndex valid, because
                    // both removed items sit after it. For [A,B,C,D,E] with the pair C,D dropped
                    // at 1, the list becomes [A,B,E], then [A,D,B,E], then [A,C,D,B,E].
                    parent.Items.Remove(_clipData);
                    parent.Items.Remove(_dragData);

                    parent.Items.Insert(nInsertIndex, _clipData);
                    parent.Items.Insert(nInsertIndex, _dragData);

                    index = parent.Items.IndexOf(_dragData);
                }
                else if (index < nInsertIndex)
                {
                    // Moving toward the end: inserting first lets nInsertIndex refer to the
                    // unchanged list, and the removals then take out the earlier originals. For
                    // [A,B,C,D,E] with the pair A,B dropped at 4, the list goes through
                    // [A,B,C,D,A,B,E] to [C,D,A,B,E].
                    parent.Items.Insert(nInsertIndex, _clipData);
                    parent.Items.Insert(nInsertIndex, _dragData);

                    parent.Items.Remove(_clipData);
                    parent.Items.Remove(_dragData);
                }

                // This runs even when the drop lands on the clip's own slot and nothing moved.
                MovieBase.m_MainWindow.gridStroyBoard.ResetIndex((int)Common.EClipMediaType.CLIP, 1);

                Int64 newStartTime = MovieBase.m_MainWindow.gridStroyBoard.GetClipStartTime(_dragData);
                MovieBase.m_MainWindow.ctrlPlayer.SetCurrentStartTime(newStartTime);
                MovieBase.m_MainWindow.gridStroyBoard.ResetPreviewSliderChildren();
                MovieBase.m_MainWindow.gridStroyBoard.ClearDropClip();

                // Passes the dragged clip, the item that stood two places after its original slot
                // (or null for a BLOCK) and the CLIP media type.
                MovieBase.m_MainWindow.gridStroyBoard.AddStackMoveClipInfo(_dragData, _transData, (int)Common.EClipMediaType.CLIP);

                MovieBase.m_MainWindow.SetEditChanged(true);
                
            }
            //Transition을 Clip에 적용시키는방법
            else if (DragSource != null && DragSource.Name == "KategoriList" && parent.Name == "ThumbList2")
            {
                // Applies a dragged category item to a storyboard slot through SetTrans. The slot
                // depends on what is under the pointer. A transition is used directly unless
                // IsLast is set, which cancels the drop. A clip is replaced by the item right
                // after it, and any other item by the item right before it.
                string[] formats = e.Data.GetFormats();

                object draggedData = e.Data.GetData(formats[0]);
                int count = formats.Length;
                if (count > 1)
                    e.Data.GetData(formats[1]);

                KategoriData k_Data = draggedData as KategoriData;

                Point pos = e.GetPosition(parent);

                ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);

                int nIndex = -1;

                if (targetClip != null)
                {
                    if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                    {
                        if (targetClip.IsLast == true)
                        {
                            return;
                        }
                        nIndex = parent.Items.IndexOf(targetClip);
                    }
                    else if (targetClip.Trans == (int)Common.EEffectType.CLIP)
                    {
                        nIndex = parent.Items.IndexOf(targetClip) + 1;
                        targetClip = parent.Items.GetItemAt(nIndex) as ClipData;
                    }
                    else
                    {
                        if (parent.Items.Count > 1)
                        {
                            // With only one item there is nothing before it, so the else path asks
                            // the user to add a clip.
                            nIndex = parent.Items.IndexOf(targetClip) - 1;
                            targetClip = parent.Items.GetItemAt(nIndex) as ClipData;
                        }
                        else
                        {
                            string sError = CalleVex.Common.Resources.Res.VEW_PLEASE_ADD_CLIP;
                            CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(MovieBase.m_MainWindow, sError);
                            e.Effects = DragDropEffects.None;
                            return;
                        }
                    }
                }
                else
                {
                    // Nothing under the pointer: the same message is shown and nothing changes.
                    string sError = CalleVex.Common.Resources.Res.VEW_PLEASE_ADD_CLIP;
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(MovieBase.m_MainWindow, sError);
                    e.Effects = DragDropEffects.None;
                    return;
                }

                MovieBase.m_MainWindow.SetTrans(targetClip, k_Data);
            }
            #endregion
            #region Trimming Control-->SB
            else if (DragSource == null && parent.Name == "ThumbList2")
            {
                    // Used when no list started the drag. A trimmed clip is inserted only while
                    // the player's section canvas has bDragDrop set, and its slot uses the same
                    // minus-one rule for transitions.
                    if (MovieBase.m_MainWindow.ctrlPlayer.SectionControl.sectioncanvas.bDragDrop)
                    {
                        Point pos = e.GetPosition(parent);

                        ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);
                        int nInsertIndex = -1;
                        if (targetClip != null)
                        {
                            if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                            {
                                nInsertIndex = parent.Items.IndexOf(targetClip) - 1;
                            }
                            else
                            {
                                nInsertIndex = parent.Items.IndexOf(targetClip);
                            }
                        }

                        MovieBase.m_MainWindow.ctrlPlayer.InsertTrimmingClip(nInsertIndex);
                    }
            }
                #endregion
                // Reached by every branch that does not return early.
                e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Creates each missing folder along a backslash-separated path, one level at a time. For
        /// "C:\a\b" it checks "C:", then "C:\a", then "C:\a\b", creating any that does not exist.
        /// The walk is skipped when the full path already exists.
        /// </summary>
        private static void CheckDirectory(string fullPath)
        {
            if (!Directory.Exists(fullPath))
            {
                string[] Dir = fullPath.Split('\\');
                string strCreateDir = string.Empty;
                for (int i = 0; i < Dir.Length; i++)
                {
                    strCreateDir += Dir[i];

                    if (!Directory.Exists(strCreateDir))
                        Directory.CreateDirectory(strCreateDir);

                    strCreateDir += "\\";
                }
            }
        }

        /// <summary>
        /// Empties the pending upload list when the transfer sub-frame closes, so later job ends
        /// find no matching item.
        /// </summary>
        private static void FileXferFrame_Closed(object sender, CalleVex.UI.Controls.SubFrameCloseEventArgs e)
        {
            if (_uploadItems.Count > 0)
            {
                _uploadItems.Clear();
            }
        }

        /// <summary>
        /// A Complete job that ended with no error or by cancellation adds its file to the media
        /// bin. A job whose state is still Process when this event fires shows an upload-error
        /// warning. Other states do nothing.
        /// </summary>
        private static void FileTransfer_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            if (e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.Complete)
            {
                if (e.JobInfo.Error == CalleVex.Common.Interfaces.FileService.JobError.None ||
                   e.JobInfo.Error == CalleVex.Common.Interfaces.FileService.JobError.Canceled)
                {
                    AddUploadCompleteItem(sender as CalleVex.Common.Interfaces.FileService.IFileJob_);
                }
            }
            else
            {
                if (e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.Process)
                {
                    string msg = CalleVex.Common.Resources.Res.DBR_ERR_UPLOAD;
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(MovieBase.m_MainWindow, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning, msg, CalleVex.Common.Resources.Res.CMN_Warning, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                }
            }
        }
        /// <summary>
        /// Finds the pending upload whose FileJob is this job by reference, removes it, adds its
        /// full path to the media bin at index -1 and starts thumbnail generation. Every path out
        /// of a match leaves the loop with break, so the foreach never advances after Remove has
        /// changed the ObservableCollection, which its enumerator would reject.
        /// </summary>
        private static void AddUploadCompleteItem(CalleVex.Common.Interfaces.FileService.IFileJob_ fileJob)
        {
            foreach (UploadItem item in _uploadItems)
            {
                if (item.FileJob == fileJob)
                {
                    string[] strFileList = new string[1];
                    strFileList[0] = item.FullPath;
                    _uploadItems.Remove(item);

                    // Progress state is set for a single file, as the drop loops do for a batch.
                    MovieBase.m_MainWindow.m_nAddTotalFileCount = 1;
                    MovieBase.m_MainWindow.m_nAddCurruntFileIndex = 0;
                    // When the bin check refuses, the item has already been removed from the
                    // pending list and its file is not added.
                    if (MovieBase.m_MainWindow.CheckFileBinCount(1) == false)
                    {
                        break;
                    }

                    MovieBase.m_MainWindow.AddMediaFile(strFileList[0], -1);
                    MovieBase.m_MainWindow.StartOneThumbnail();
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the full paths of every file under a folder: the folder's own files first, then
        /// each subfolder's files, depth first through recursion. For a root folder holding x.mp4
        /// and a sub folder holding y.mp4, it yields the root path of x.mp4 and then the sub path
        /// of y.mp4.
        /// </summary>
        private static string[] GetSubFileList(string folderName)
        {
            List<string> fileList = new List<string>();

            DirectoryInfo currentDirInfo = new DirectoryInfo(folderName);

            FileInfo[] files = currentDirInfo.GetFiles();

            for (int i = 0; i < files.Length; i++)
            {
                fileList.Add(files[i].FullName);
            }

            DirectoryInfo[] directories = currentDirInfo.GetDirectories();

            for (int i = 0; i < directories.Length; i++)
            {
                fileList.AddRange(GetSubFileList(directories[i].FullName));
            }

            return fileList.ToArray();
        }


        /// <summary>
        /// While a drag is over the storyboard list, marks the clip the drop would target through
        /// SetDropClip; lists with other names get no handling here.
        /// </summary>
        private static void listbox_DragOver(object sender, DragEventArgs e)
        {
            ListBox parent = sender as ListBox;

            if (parent.Name == "ThumbList2")
            {
                if (DragSource != null)
                {
                    // For drags from the two bins or from the storyboard itself, the highlight
                    // follows the pointer and the method returns, so the section-canvas case below
                    // is not consulted.
                    if (DragSource.Name == "ThumbFileBin" || DragSource.Name == "ListFileBin" || DragSource.Name == "ThumbList2")
                    {
                        Point pos = e.GetPosition(parent);

                        ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);

                        if (targetClip == null)
                            return;

                        // A clip is highlighted itself, a transition maps to the item before it,
                        // and a BLOCK is highlighted as it is; any other kind leaves the current
                        // highlight.
                        if (targetClip.Trans == (int)Common.EEffectType.CLIP)
                        {
                            MovieBase.m_MainWindow.gridStroyBoard.SetDropClip(targetClip);
                        }
                        else if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                        {
                            int nIndex = parent.Items.IndexOf(targetClip);
                            // Index minus one is the clip the transition follows, the same slot
                            // the Drop handler's minus-one rule targets.
                            ClipData c = parent.Items[nIndex - 1] as ClipData;
                            MovieBase.m_MainWindow.gridStroyBoard.SetDropClip(c);
                        }
                        else if (targetClip.Trans == (int)Common.EEffectType.BLOCK)
                        {
                            MovieBase.m_MainWindow.gridStroyBoard.SetDropClip(targetClip);
                        }

                        return;
                    }
                }

                // Reached for drags with no source list, or from lists not named above, such as
                // KategoriList. Effects is opened to the allowed effects only for a drag with no
                // source list while the canvas has no bDragDrop set.
                if (MovieBase.m_MainWindow.ctrlPlayer.SectionControl.sectioncanvas.bDragDrop)
                {
                    Point pos = e.GetPosition(parent);

                    ClipData targetClip = MovieBase.m_MainWindow.gridStroyBoard.GetClipByMouseX(pos.X);

                    if (targetClip != null)
                    {
                        if (targetClip.Trans == (int)Common.EEffectType.CLIP)
                        {
                            MovieBase.m_MainWindow.gridStroyBoard.SetDropClip(targetClip);
                        }
                        else if (targetClip.Trans == (int)Common.EEffectType.TRANSITION)
                        {
                            int nIndex = parent.Items.IndexOf(targetClip);
                            ClipData c = parent.Items[nIndex - 1] as ClipData;
                            MovieBase.m_MainWindow.gridStroyBoard.SetDropClip(c);
                        }
                        else if (targetClip.Trans == (int)Common.EEffectType.BLOCK)
                        {
                            MovieBase.m_MainWindow.gridStroyBoard.SetDropClip(targetClip);
                        }
                    }
                }
                else if (DragSource == null)
                    e.Effects = e.AllowedEffects;
            }
        }

        /// <summary>
        /// Removes the storyboard drop highlight when the pointer leaves the storyboard list.
        /// </summary>
        private static void listbox_DragLeave(object sender, DragEventArgs e)
        {
            ListBox parent = sender as ListBox;
            if (parent.Name == "ThumbList2")
            {
                MovieBase.m_MainWindow.gridStroyBoard.ClearDropClip();
            }
        }
        #endregion


        /// <summary>
        /// Starts tracking a possible drag. It records the list, the press point and the item under
        /// the press, then arms _isMouseDown only when that item may be dragged from this list. On
        /// ThumbList2, ThumbFileBin and ListFileBin only a ClipData of type CLIP arms it; on
        /// KategoriList any KategoriData does. A press on a list with any other name leaves the
        /// flag as it was.
        /// </summary>
        private static void listbox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragSource = sender as ListBox;
            _dragStartPoint = e.GetPosition(DragSource);
            DragObject = GetObjectDataFromPoint(DragSource, e.GetPosition(DragSource));

            if (DragSource.Name == "ThumbList2")
            {
                var cd = DragObject as ClipData;
                if (cd != null && cd.Trans == (int)Common.EEffectType.CLIP)
                {
                    _isMouseDown = true;
                    return;
                }
                _isMouseDown = false;
            }
            else if (DragSource.Name == "ThumbFileBin")
            {
                var cd = DragObject as ClipData;
                if (cd != null && cd.Trans == (int)Common.EEffectType.CLIP)
                {
                    _isMouseDown = true;
                    return;
                }
                _isMouseDown = false;
            }
            else if (DragSource.Name == "ListFileBin")
            {
                var cd = DragObject as ClipData;
                if (cd != null && cd.Trans == (int)Common.EEffectType.CLIP)
                {
                    _isMouseDown = true;
                    return;
                }
                _isMouseDown = false;
            }
            else if (DragSource.Name == "KategoriList")
            {
                var cd = DragObject as KategoriData;
                if (cd != null)
                {
                    _isMouseDown = true;
                    return;
                }
                _isMouseDown = false;
            }
        }

        /// <summary>
        /// Runs DoDragDrop once an armed press has moved far enough. Movement is measured against
        /// the list recorded at press, before DragSource is reassigned to the sender. A drag starts
        /// only when the list has a selection, but the flag is cleared either way. DoDragDrop
        /// returns only after the drop or cancel, so the reset and CheckDropComplete run after the
        /// target's Drop handler.
        /// </summary>
        private static void listbox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (DragObject != null && _isMouseDown && IsDragGesture(e.GetPosition(DragSource)))
            {
                DragSource = sender as ListBox;

                if (DragSource.SelectedItems.Count > 0)
                {
                    DragDrop.DoDragDrop(DragSource, DragObject, DragDropEffects.Copy);
                }

                _isMouseDown = false;
                DragSource = null;

                MovieBase.m_MainWindow.FileBin.CheckDropComplete();
            }
        }

        /// <summary>
        /// A release before any drag gesture clears all drag state and the storyboard highlight.
        /// </summary>
        private static void listbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = false;
            DragObject = null;
            MovieBase.m_MainWindow.gridStroyBoard.ClearDropClip();
            DragSource = null;
        }
        /// <summary>
        /// True when the pointer has moved past the system minimum drag distance on either axis.
        /// For a press at (10,10) and a pointer at (13,10), dx is 3 and dy is 0, so the result is
        /// true only if 3 exceeds MinimumHorizontalDragDistance.
        /// </summary>
        private static bool IsDragGesture(Point point)
        {
            bool hGesture = Math.Abs(point.X
                                       - _dragStartPoint.X) >
                            SystemParameters.MinimumHorizontalDragDistance;

            bool vGesture = Math.Abs(point.Y
                                          - _dragStartPoint.Y) >
                             SystemParameters.MinimumVerticalDragDistance;

            return (hGesture | vGesture);
        }

    }
}
