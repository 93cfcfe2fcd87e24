/*
 * Shows a progress dialog that adds a list of files to a playlist or an album on a worker thread.
 * Before the control loads, the caller sets SubFrameInstance and one of the two add delegates.
 * UserControl_Loaded then starts AddThread, which calls the delegate for each file, updates the
 * labels and progress bar through the dispatcher, and closes the SubFrame on the UI thread. The
 * isExit and isCompleted flags are shared between the UI handlers and the worker: one stops the
 * loop early, the other refuses closing while work is running.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;



namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// AddFileWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AddFileWindow : UserControl
    {

        #region Class

        #endregion

        #region Field
        private readonly int _albumID;
        private readonly EMediaType _contentsType;
        private readonly String[] _fileArray;
        private readonly bool _isManaged;
        private AddMediaFile _addMediaFile;
        private AddMediaFileToAlbum _addMediaFileToAlbum;

        // file add progress 체크용 변수
        private bool isExit;
        /// <summary>
        /// Set only by the worker after its loop finishes; while it is false, PreviewClose cancels
        /// any attempt to close the frame.
        /// </summary>
        private bool isCompleted;
        private Thread _AddFileThread;

        /// <summary>
        /// Each constructor signals this event once. The first Loaded call consumes the signal;
        /// later calls wait 100 ms, find it reset, and return without starting another thread.
        /// </summary>
        private AutoResetEvent _autoRE = new AutoResetEvent(false);//false : 전이벤트가 없으면 블록, true : 통과

        #endregion

        #region Property

        #endregion

        #region Constructor

        /// <summary>
        /// 재생목록에 파일 추가하는 UI
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="isManaged"></param>
        /// <param name="contentsType"></param>
        public AddFileWindow(String[] fileList, bool isManaged, EMediaType contentsType)
        {
            InitializeComponent();
            _fileArray = fileList;
            _contentsType = contentsType;
            _isManaged = isManaged;
            // This overload leaves _albumID at its default of 0.
            _autoRE.Set();

        }

        /// <summary>
        /// 앨범에 파일 추가하는 UI
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="isManaged"></param>
        /// <param name="contentsType"></param>
        /// <param name="albumID"></param>
        public AddFileWindow(String[] fileList, bool isManaged, EMediaType contentsType, int albumID)
        {
            InitializeComponent();
            _fileArray = fileList;
            _contentsType = contentsType;
            _isManaged = isManaged;
            _albumID = albumID;
            _autoRE.Set();
        }

        public AddFileWindow(String[] fileList, bool isManaged, EMediaType contentsType, int albumID, bool bShowStatus)
        {
            InitializeComponent();
            _fileArray = fileList;
            _contentsType = contentsType;
            _isManaged = isManaged;
            _albumID = albumID;

            if (bShowStatus)
            {
                // Without this the status label stays hidden, and DisplayFileStatus writes to it
                // only when it is visible.
                ui_lblFileStatus.Visibility = Visibility.Visible;
            }

            _autoRE.Set();
        }


        #endregion

        #region Event
        /// <summary>
        /// Callbacks that perform the add for a single file path; AddFile calls whichever one is
        /// set.
        /// </summary>
        public delegate bool AddMediaFile(string filePath, bool isManaged, EMediaType contentsType);
        public delegate bool AddMediaFileToAlbum(string filePath, bool isManaged, EMediaType contentsType, Int32 albumID);


        #endregion

        #region Method

        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        public AddMediaFile AddMediaFileMethod
        {
            set
            {
                _addMediaFile = value;
            }
        }

        public AddMediaFileToAlbum AddMediaFileToAlbumMethod
        {
            set
            {
                _addMediaFileToAlbum = value;
            }
        }

        /// <summary>
        /// Called from the worker thread; Visibility is read on the UI thread through the
        /// dispatcher.
        /// </summary>
        private void DisplayFileStatus(int current, int max)
        {
            string fmt = "{0}/{1} files";
            ui_lblFileStatus.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Text is written only when the bShowStatus constructor made the label visible;
                // for example, current 3 and max 10 give "3/10 files".
                if (Visibility.Visible == ui_lblFileStatus.Visibility)
                {
                    ui_lblFileStatus.Text = string.Format(fmt, current, max);
                }
            }));
        }
 
        private Object AddFile()
        {

            if ((null != _addMediaFile) || (null != _addMediaFileToAlbum))
            {
                // isExit is checked before each file, so Cancel or a close request stops the loop
                // only after the file currently being added is done.
                for (int i = 0; i < _fileArray.Length && false == isExit; i++)
                {
                    // Invoke blocks until the UI thread runs the lambda, so the captured loop
                    // variable i still holds this iteration's index.
                    ui_lblFileName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        ui_lblFileName.Text = Path.GetFileName(_fileArray[i]);
                        ui_prgAddFile.Value += 1;
                    }));
                    DisplayFileStatus(i + 1, _fileArray.Length);
                    // If both delegates are set, the playlist delegate is used and the album
                    // delegate is never called.
                    if (null != _addMediaFile)
                    {

                        if (true == _addMediaFile(_fileArray[i], _isManaged, _contentsType))
                        {

                        }
                    }
                    else if (null != _addMediaFileToAlbum)
                    {
                        _addMediaFileToAlbum(_fileArray[i], _isManaged, _contentsType, _albumID);

                    }
                    else
                    {
                        break;
                    }

                    // Each file moves the bar two steps, one before and one after its add call,
                    // which matches a Maximum of twice the file count.
                    ui_prgAddFile.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            ui_prgAddFile.Value += 1;
                        }));
                }
                isCompleted = true;
            }
            return true;
        }
        #region Threads

        /// <summary>
        /// Thread entry point; SubFrameInstance must be set before the control loads, or the final
        /// dispatcher call fails with a null reference.
        /// </summary>
        public void AddThread()
        {
            AddFile();
            // ContextIdle is below Normal priority, so progress updates already queued by the
            // worker run before the frame is closed.
            SubFrameInstance.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                ui_prgAddFile.Value += 1;
                SubFrameInstance.Close();
            }));
        }
        #endregion
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once; only the call that consumes the constructor's signal
            // goes on.
            if (false == _autoRE.WaitOne(100, false))
            {
                return;// 다른 스레드에서 들어온 경우는 블록.
            }
            if (null != _AddFileThread)
            {
                return; // 이미 쓰레드가 생성되어 있는 경우 쓰레드 실행x
            }

            // binding
            ui_prgAddFile.Minimum = 0;
            ui_prgAddFile.Value = 1;
            // For example, 5 files give a Maximum of 10, two steps per file.
            ui_prgAddFile.Maximum = _fileArray.Length * 2;
            isCompleted = false;
            ThreadStart threadStart = new ThreadStart(AddThread);
            _AddFileThread = new Thread(threadStart);
            _AddFileThread.Start();

           SubFrame mainSubFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);

           if (null != mainSubFrame)
            {
                mainSubFrame.PreviewClose += PreviewClose;
            }


        }

        private void PreviewClose(object obj, FeedbackEventArgs args)
        {
            // Any close request first tells the worker to stop at the next file.
            isExit = true;

            if (!isCompleted)
            {
                args.ContinueEvent = false;
                return;
            }

            // The wait handle is released only after work has completed and the close goes ahead.
            _autoRE.Close();

        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            isExit = true;
        }
   
    }
}
