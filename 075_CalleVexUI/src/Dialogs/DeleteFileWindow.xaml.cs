/*
 * Deletes a list of media files on a background thread while showing the current file name and a
 * progress bar, and holds its host frame open until the work ends. On load it sets the progress
 * range and starts one thread that runs DeleteFile and then closes SubFrameInstance on the UI
 * dispatcher. The deletion itself goes through caller-supplied delegates: the ID delegate wins
 * when set, otherwise the path delegate is used. The isExit and isCompleted flags are shared
 * between that thread and the PreviewClose handler, which stops the loop and refuses the close
 * while deletion runs.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// DeleteFileWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeleteFileWindow : UserControl
    {
        /// <summary>
        /// Must be assigned before the control loads, since the worker thread closes this frame
        /// when it finishes.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }
        readonly EMediaType _contentsType;
        private readonly string[] _fileArray;
        /// <summary>
        /// DeleteFile passes true and false for the two flags and ignores the returned value.
        /// </summary>
        public delegate Boolean DeleteMediaFile(string filePath, Boolean isDeleteAllPlaylist, Boolean isDeleteActually);
        public delegate Boolean DeleteMediaFileByNID(long nID);
        public DeleteMediaFile DeleteMediaFileMethod
        {
            get { return _delMediaFile; }
            set { _delMediaFile = value; }
        }
        public DeleteMediaFileByNID DeleteMediaFileByNIDMethod
        {
            // Setting this switches DeleteFile to ID-based deletion, where position i of the ID
            // array pairs with position i of the file list.
            set { _delMediaFileByNID = value; }
        }
        private readonly long[] _nIDArray;
        private DeleteMediaFile _delMediaFile;
        private DeleteMediaFileByNID _delMediaFileByNID;
        /// <summary>
        /// isExit is raised by PreviewClose and checked before each file; isCompleted is set once
        /// the loop ends and lets a later close go through.
        /// </summary>
        private bool isExit;
        private bool isCompleted;

        private Thread _deleteFileThread;
        private object DeleteFile()
        {
            // The loop count comes from the file list even for ID deletion.
            for (int i = 0; i < _fileArray.Length && !isExit; i++)
            {
                // This runs on the worker thread, so controls are updated only through their
                // dispatcher, and Invoke waits until the update is applied.
                ui_lblFileName.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                                                                            delegate
                                                                            {
                                                                                ui_lblFileName.Text = Path.GetFileName(_fileArray[i]);
                                                                                ui_prgDeleteFile.Value += 1;
                                                                            }));

                if (_delMediaFileByNID != null)
                {
                    if (_nIDArray.Length > 0)
                        _delMediaFileByNID(_nIDArray[i]);
                }
                else
                {
                    // With neither delegate set the loop stops at once, yet isCompleted is still
                    // set below so the frame can close.
                    if (_delMediaFile == null)
                        break;
                    if (_fileArray.Length > 0)
                        _delMediaFile(_fileArray[i], true, false);                    
                }

                // Each file advances the bar twice, once when its name appears and once after
                // deletion; with 3 files the Maximum is 6 and the bar starts at 1.
                ui_prgDeleteFile.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => ui_prgDeleteFile.Value += 1));
            }

            isCompleted = true;
            
            return true;
        }

        public void DeleteThread()
        {
            DeleteFile();

            // ContextIdle priority runs the close after pending normal-priority UI work such as
            // the last progress updates.
            SubFrameInstance.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                                                                     {
                                                                         ui_prgDeleteFile.Value += 1;
                                                                         SubFrameInstance.Close();
                                                                     }));
        }

        /// <summary>
        /// Set by each constructor; the first Loaded consumes the signal, so a later Loaded waits
        /// 100 ms, times out and returns without starting another thread.
        /// </summary>
        private AutoResetEvent _autoRE = new AutoResetEvent(false);
        /// <summary>
        /// 단일 파일 선택 삭제에 사용
        /// </summary>
        /// <param name="fileList">삭제할 파일 리스트</param>
        public DeleteFileWindow(string[] fileList, bool isManaged, EMediaType contentsType)
        {
            InitializeComponent();
            _fileArray = fileList;
            _contentsType = contentsType;
            _autoRE.Set();
        }

        /// <summary>
        /// 컨텐츠를 일괄 선택 삭제에 사용
        /// </summary>
        /// <param name="fileList">삭제할 파일 리스트</param>
        /// <param name="contentsType">컨텐츠의 타입(Music, Video, Photo)</param>
        public DeleteFileWindow(string[] fileList, long[] nIDList, bool isManaged, EMediaType contentsType)
        {
            InitializeComponent();
            _fileArray = fileList;
            _nIDArray = nIDList;
            _contentsType = contentsType;
            _autoRE.Set();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_autoRE.WaitOne(100, false)) return;

            // A second guard: once the thread exists it is never started again.
            if (_deleteFileThread != null) return;

            ui_prgDeleteFile.Minimum = 0;
            ui_prgDeleteFile.Value = 1;
            // Two steps per file match the two increments per iteration in DeleteFile.
            ui_prgDeleteFile.Maximum = _fileArray.Length * 2;

            var deleteThread = new ThreadStart(DeleteThread);
            _deleteFileThread = new Thread(deleteThread);
            _deleteFileThread.Start();

            // Closes are intercepted on the frame held in MainSubFrameProperty; if that value is
            // null, nothing blocks closing during deletion.
            var parentFrame = (SubFrame) GetValue(Common.DependencyProperties.MainSubFrameProperty);
            if (parentFrame != null)
            {
                parentFrame.PreviewClose += PreviewClose;
            }
        }

        private void PreviewClose(object obj, FeedbackEventArgs args)
        {
            isExit = true;
            // Once finished the event handle is closed and the close proceeds; while deletion runs
            // the close is refused and the loop exits after its current file.
            if (isCompleted) _autoRE.Close();
            else args.ContinueEvent = false;
        }
    }
}
