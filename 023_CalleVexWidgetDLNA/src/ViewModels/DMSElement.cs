/*
 * Holds one media server entry: display name, tooltip, UDN, icon URI, the media found on it and a
 * loading state. StartAddDMSThread browses the server's container "0" on a background thread under
 * ThisLock, marks each result as a root and adds it to MEDIA through the UI dispatcher, setting
 * IsExistItems. State moves from Init to LoadingStart when the browse begins and to Loaded when it
 * ends without an early return. Only StrToolTip and IsExistItems raise PropertyChanged.
 */
namespace CalleVex.Widget.DLNA.ViewModels
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using CalleVex.UI.Common;

    #region DMSElement
    [Serializable]
    public class DMSElement : INotifyPropertyChanged
    {
        /// <summary>
        /// Init before any browse, LoadingStart once the thread body begins, Loaded after a browse
        /// that reached its end.
        /// </summary>
        public enum DMSState
        {
            DMSState_Init = 0,
            DMSState_LoadingStart,
            DMSState_Loaded
        };

        #region CCTOR + PCTOR

        public DMSElement()
        {

        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property

        /// <summary>
        /// Raises the event only if a handler is attached.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private string name;
        public string NAME { get => name; set => name = value; }
        private string strToolTip;
        public string StrToolTip
        {
            get { return strToolTip; }
            set { strToolTip = value; Notify("StrToolTip"); }
        }
        private string udn;
        public string UDN { get => udn; set => udn = value; }

        private MediaList media = new MediaList();
        public MediaList MEDIA { get => media; set => media = value; }

        /// <summary>
        /// The browse holds this lock for its whole run, so two browses of the same element cannot
        /// overlap; it is exposed so other code can take the same lock.
        /// </summary>
        private object thisLock = new object();
        public object ThisLock { get => thisLock; }

        private DMSState state = DMSState.DMSState_Init;
        public DMSState State { get => state; set => state = value; }

        private string deviceIconUri;
        public string DeviceIconUri { get => deviceIconUri; set => deviceIconUri = value; }

        private bool isExistItems = false;
        public bool IsExistItems
        {
            get { return isExistItems; }
            set { isExistItems = value; Notify("IsExistItems"); }
        }

        private Thread AddDMSThread = null;

        #endregion
        #region AddDMSThreadProc()
        public void StartAddDMSThread()
        {
            // At most one browse thread per element is started: a call made while one is alive
            // only logs and returns.
            if (AddDMSThread != null && AddDMSThread.IsAlive)
            {
                Global.DebugLog("AddDMSThreadProc 실행 중");
                return;
            }

            try
            {
                ThreadStart threadStart = new ThreadStart(AddDMSThreadProc);

                AddDMSThread = new Thread(threadStart);
                AddDMSThread.IsBackground = true;
                AddDMSThread.Start();
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }

            return;
        }

        public void KillAddDMSThread()
        {
            if (AddDMSThread != null && AddDMSThread.IsAlive)
                AddDMSThread.Abort();
        }

        public void AddDMSThreadProc()
        {
            // Set before waiting for the lock, so a browse that is still waiting already reports
            // LoadingStart.
            State = DMSState.DMSState_LoadingStart;

            try
            {
                lock (ThisLock)
                {
                    // 루트 폴더에 대한 브라우징으로 썸네일까지 받아옴
                    ArrayList media = null;
                    dapi_err_code error = DmcManager.Instance.DAPI_BROWSE(UDN, "0", ref media);

                    // On any browse error both branches only log, and the return skips the Loaded
                    // assignment below, so State stays LoadingStart; a null result does the same.
                    if (error != dapi_err_code.DERR_NO_ERROR)
                    {
                        if (error == dapi_err_code.DERR_NO_RESPONSE)
                        {
                            Global.DebugLog("ERR:" + error);
                        }
                        else
                        {
                            Global.DebugLog("ERR:" + error);
                        }
                        return;
                    }
                    if (media == null) return;

                    // Each item is flagged as a root before it is handed over, and because Invoke
                    // is synchronous, MEDIA changes only on the dispatcher thread, one item at a
                    // time.
                    foreach (MediaElement m in media)
                    {
                        m.IsRoot = true;

                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate()
                        {
                            this.IsExistItems = true;
                            MEDIA.Add(m);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
                KillAddDMSThread();
            }

            // Reached after a finished browse and also after a caught exception, so Loaded is set
            // in both cases.
            State = DMSState.DMSState_Loaded;
            KillAddDMSThread();
        }
        #endregion
    }
    #endregion
}
