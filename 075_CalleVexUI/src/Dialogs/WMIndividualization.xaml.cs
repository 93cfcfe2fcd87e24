/*
 * Runs a MelodyDecoder individualization for one file on a worker thread while a progress bar
 * mirrors the decoder's CurrentProgress. UserControl_Loaded starts InitializeThread once. The
 * worker polls progress until it reaches 100, then, on the UI thread, copies the decoder's
 * IsIndividualized into Individualized and closes SubFrameInstance, which must be set before
 * loading.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Media.Play;
using System.Windows.Threading;

using CalleVex.UI.Controls;
using CalleVex.Common.Resources;



namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// WMIndividualization.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WMIndividualization : UserControl
    {

        #region Class

        #endregion

        #region Field

        private string targetFilePath;
        private MelodyDecoder melodyDecoder;
        private bool isIndividualized;  // individualize progress 체크 변수
        /// <summary>
        /// The constructor signals this event so the first Loaded call passes the 100 ms wait; the
        /// event then resets itself, so later Loaded calls return without starting a second thread.
        /// </summary>
        private AutoResetEvent autoRE = new AutoResetEvent(false);//false : 전이벤트가 없으면 블록, true : 통과
        private Thread individualizeThread;

        #endregion

        #region Property

        #endregion

        #region Constructor

        public WMIndividualization(String filePath)
        {

            InitializeComponent();

            isIndividualized = false;
            targetFilePath = filePath;
            autoRE.Set();
            



        }

        #endregion

        #region Event

        #endregion

        #region Method

        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Individualize 작업이 성공적으로 완료 되었는지 체크하는 프로퍼티
        /// true인 경우 작업 완료, false인 경우 정상적으로 작업이 완료되지 않음
        /// </summary>
        public bool Individualized
        {
            get
            {
                return this.isIndividualized;
            }
        }

        private void Initialize()
        {
            // A new decoder is created for each run, so CurrentProgress and IsIndividualized
            // describe only this file.
            melodyDecoder = new MelodyDecoder();
            
            melodyDecoder.Indvidualize(targetFilePath);
        }



        #region Thread

        public void InitializeThread()
        {
            Initialize();

            // Polls without waiting. Each pass pushes the current value to the bar synchronously
            // through the dispatcher, and the loop ends when the value is exactly 100 or goes
            // above 100.
            while (melodyDecoder.CurrentProgress <= 100)
            {
                ui_prgIndividualize.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                        ui_prgIndividualize.Value = melodyDecoder.CurrentProgress;
                }));


                if (melodyDecoder.CurrentProgress == 100)
                {
                    break;
                }


            }


            SubFrameInstance.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(delegate
            {
                // Read on the UI thread just before closing, so Individualized stays false until
                // the worker has finished.
                isIndividualized = melodyDecoder.IsIndividualized;
                SubFrameInstance.Close();
            }));
        }

        #endregion
        #endregion


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (false == autoRE.WaitOne(100, false))
            {
                return;// 다른 스레드에서 들어온 경우는 블록.
            }

            if (null != individualizeThread)
            {
                return; // 이미 쓰레드가 생성되어 있는 경우 쓰레드 실행x
            }

            // binding
            ui_lblTitle.Text = Res.CMN_DRM_Updating;
            ui_prgIndividualize.Minimum = 0;
            ui_prgIndividualize.Maximum = 100;

            ThreadStart threadStart = new ThreadStart(InitializeThread);
            Thread t = new Thread(threadStart);

            t.Start();

        }
    }
}
