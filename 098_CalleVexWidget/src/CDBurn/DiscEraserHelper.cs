/*
 * Runs a StarBurnX disc erase on a background thread and turns the eraser's progress, failure and
 * completion into this helper's three events. A cancelled erase is also reported through the main
 * window's message popup. DiscErase sets the drive and the progress handler, then starts DoErase,
 * which hands the eraser to the main window before erasing.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using RocketDivision.StarBurnX;
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CalleVex.Widget.CDBurn
{
    internal class DiscEraserHelper
    {
        public CDBurnMainWindow _MainWindow { get; set; }

        private RocketDivision.StarBurnX.DiscEraser m_discEraser;

        public event OnProgressEventHandler OnProgressEvent;
        public event EraseDoneEventHandler EraseEoneEvent;
        public event ErrorEventHandler ErrorEvent;

        public DiscEraserHelper()
        {
            this.m_discEraser = new RocketDivision.StarBurnX.DiscEraserClass();

        }



        #region "メソッド"

        /// <summary>
        /// Erases the disc in the drive on a background thread; the events report the outcome.
        /// </summary>
        public void DiscErase(Drive drive)
        {
            m_discEraser.Drive = drive;
            m_discEraser.OnProgress += OnProgress;
            // A background thread keeps the erase from blocking the UI and does not keep the
            // process alive on exit.
            System.Threading.Thread thread = new System.Threading.Thread(DoErase);
            thread.IsBackground = true;
            thread.Start();
        }

        private void DoErase()
        {
            try
            {
                // The main window is given the eraser before Erase starts, so it holds the running
                // eraser for the whole erase.
                _MainWindow.Eraser = m_discEraser;
                ((IDiscEraser)m_discEraser).Erase(false);

                if( _MainWindow.IsBurningCancel == true )
                {
                    // DoErase runs off the UI thread, so the popup goes through the window's
                    // Dispatcher; Invoke waits until the popup call returns.
                    _MainWindow.Dispatcher.Invoke(() => MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Warning, Res.CDB_MSG_DISK_BURN_CALCEL));
                    
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("Message:{0},StacTrace:{1}", e.Message, e.StackTrace));

                ErrorEvent(new ErrorEventArgs(e));
            }
            finally
            {
                // The finally block checks the eraser's own error code, so completion is raised
                // only when StarBurnX reports no error; like ErrorEvent, it is raised on the
                // worker thread.
                if (((IDiscEraser)m_discEraser).LastErrorCode == STARBURN_RESULT_CODES.kResultNoErrors)
                {
                    EraseEoneEvent();
                }
            }



        }

        public void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(_MainWindow.MainSubFrame, msgType, msg, Res.CDB_MainTitle, MessageBoxOption.Ok);
        }

       /// <summary>
       /// Passes the eraser's percent and remaining-time values unchanged to subscribers.
       /// </summary>
       private void OnProgress(int Percent, int TimeRemaining)
        {
            OnProgressEvent(Percent, TimeRemaining);
        }
        #endregion

    }
}
