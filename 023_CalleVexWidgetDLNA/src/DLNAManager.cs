/*
 * Keeps one shared DLNAManager that tracks network availability and, when addresses change, resets
 * the DMS and DMR search notices on the UI thread. It also provides static helpers that start,
 * stop or restart a Windows service. The constructor hooks the static NetworkAddressChanged event.
 * Its callback updates IsNetworkAvailable, which raises PropertyChanged, and then dispatches the
 * list checks to the WPF dispatcher. ServiceManagement picks a route from the EnableLUA registry
 * value and the caller's admin status. With UAC on and no admin rights it runs a quoted net start
 * or net stop command through AdminCmdAgent; otherwise it drives ServiceController directly with a
 * 3000 ms wait.
 */
using System;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.ServiceProcess;
using System.Windows;
using Microsoft.Win32;
using CmdAgentLib;
using System.Security.Principal;

namespace CalleVex.Widget.DLNA
{
    using CalleVex.UAC;
    using CalleVex.Widget.DLNA.View;

    internal class DLNAManager : INotifyPropertyChanged
    {
        #region AllShare서버 신호 또는 파일로 제어
        public static bool AllShraeWidgetWorking = false;
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged on whichever thread calls it. The address-change callback sets
        /// IsNetworkAvailable before switching to the dispatcher, so here it fires on the thread
        /// that NetworkChange uses.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        private static DLNAManager instance = null;
        public static DLNAManager Instance
        {
            get
            {
                // Creation happens under a lock so two first callers can't both construct an
                // instance, which would subscribe to NetworkAddressChanged twice.
                lock (typeof(DLNAManager))
                {
                    if (instance == null)
                    {
                        instance = new DLNAManager();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Seeded once when the instance is built; after that it changes only through the setter,
        /// which the address-change callback drives.
        /// </summary>
        private bool isNetworkAvailable = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        public bool IsNetworkAvailable
        {
            get 
            {
                return isNetworkAvailable;
            }
            set
            {
                isNetworkAvailable = value;
                // Raised on every set, even when the value is unchanged, so bindings re-read after
                // each address change.
                Notify("IsNetworkAvailable");
            }
        }

        /// <summary>
        /// DLNAManager 생성자.
        /// </summary>
        DLNAManager()
        {
            // NetworkChange is static, so this subscription keeps the instance reachable, and the
            // callback fires on every address change for the rest of the process.
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(AddressChangedCallback);
        }

        // DLNA 네트워크 변경확인.
        private void AddressChangedCallback(object sender, EventArgs e)
        {
            try
            {
                // Assigned before the dispatcher call, so the closure below reads the fresh value.
                IsNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();

                // UI 스레드 App.Current.Dispatcher를 이용해 읽어오는 기능.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    // Only the network-up case touches the lists; when the network drops, nothing
                    // in this callback changes the notices.
                    if (IsNetworkAvailable == true)
                    {
                        try
                        {
                            DLNAMainWindow DLNA_View = DLNAWidget.GetMainView();
                            
                            // A visible not-searched notice takes precedence, so the search notice
                            // and list box are left alone while it shows.
                            if (DLNA_View.DMS_LIST_VIEW.Notice_NotSearchNot.Visibility != System.Windows.Visibility.Visible)
                            {
                                // Locking DMS_LIST makes the count check and the notice update one
                                // step with respect to other code that locks the same list.
                                lock (CalleVex.Widget.DLNA.ViewModels.DMSListViewModel.Instance.DMS_LIST) 
                                {
                                    if (CalleVex.Widget.DLNA.ViewModels.DMSListViewModel.Instance.DMS_LIST.Count == 0)
                                    {
                                        // With no servers found yet, the timer is stopped before
                                        // its Interval is reset and started again, so the
                                        // 10-second wait restarts from zero on each address
                                        // change. For example, two changes 4 s apart give a tick
                                        // 10 s after the second one.
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Stop();
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Visible;
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Interval = TimeSpan.FromSeconds(10.0);
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Start();
                                    }
                                    else
                                    {
                                        // Servers are already listed, so the search timer stops
                                        // and the search notice gives way to the list box.
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Stop();
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Hidden;
                                        DLNA_View.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Hidden;
                                        DLNA_View.DMS_LIST_VIEW.LB_DMS.Visibility = Visibility.Visible;
                                    }
                                }
                            }
                            // Same rule as for the DMS list, applied to renderers with their own
                            // notice, timer and list box.
                            if (DLNA_View.DMR_LIST_VIEW.Notice_NotSearchNotDMR.Visibility != System.Windows.Visibility.Visible)
                            {
                                lock (CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST)
                                {
                                    if (CalleVex.Widget.DLNA.ViewModels.DMRListViewModel.Instance.DMR_LIST.Count == 0)
                                    {
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Stop();
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = Visibility.Visible;
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Interval = TimeSpan.FromSeconds(10.0);
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Start();
                                    }
                                    else
                                    {
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Stop();
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = Visibility.Hidden;
                                        DLNA_View.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = Visibility.Hidden;
                                        DLNA_View.DMR_LIST_VIEW.LB_DMR_LIST.Visibility = Visibility.Visible;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the view lookup or its controls are logged and
                            // swallowed; if the DMS part throws, the DMR part is skipped for this
                            // change.
                            Global.DebugLog(ex.ToString());
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                // Catches failures outside the delegate's own try, such as Application.Current
                // being null or the Invoke call itself failing.
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 입력한 서비스를 시작 또는 정지 시킴.
        /// </summary>
        /// <param name="serviceName">서비스 명</param>
        /// <param name="svcStatus">시작 / 정지 여부</param>
        /// <returns>작업 성공 여부</returns>
        #region CAS적용에 따른 수정작업 - 서비스 실행 권한 문제
        private const string REG_KEY_ENABLELUA = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\policies\System";
        private const string REG_VALUE_ENABLELUA = "EnableLUA";
        /// <summary>
        /// These characters could end the quoted argument, or chain or redirect commands, in the
        /// net command line. Names containing any of them are refused before anything runs.
        /// </summary>
        private static readonly char[] UNSAFE_SERVICE_NAME_CHARS = { '"', '&', '|', '<', '>', '^', '%', '\r', '\n' };

        /// <summary>
        /// Returns true only when the requested start or stop is judged done. Any status other than
        /// SVC_STS_START or SVC_STS_STOP, a refused name, a non-zero exit code or an exception
        /// gives false.
        /// </summary>
        public static bool ServiceManagement(string serviceName, ServiceStatus svcStatus)
        {
            try
            {
                // A missing EnableLUA value yields the default 0, which counts as UAC off and
                // takes the direct ServiceController route.
                int UAC_Status = (int)Registry.GetValue(REG_KEY_ENABLELUA, REG_VALUE_ENABLELUA, 0);
                //UAC가 켜저 있을 경우.
                if (UAC_Status == 1 && !UACManager.IsAdministrator())
                {
                    RunExitInfo ri;
                    AdminCmdAgent aca = new AdminCmdAgent();

                    if (serviceName != null && serviceName.IndexOfAny(UNSAFE_SERVICE_NAME_CHARS) >= 0)
                    {
                        return false;
                    }

                    if (svcStatus == ServiceStatus.SVC_STS_START)
                    {
                        // The name is wrapped in double quotes so that a name with spaces stays
                        // one argument, e.g. net start "Media Server".
                        ri = aca.Run("net start \"" + serviceName + "\"");
                    }
                    else if (svcStatus == ServiceStatus.SVC_STS_STOP)
                    {
                        ri = aca.Run("net stop \"" + serviceName + "\"");
                    }
                    else
                    {
                        return false;
                    }

                    // A null RunExitInfo counts as success; only a non-zero exit code fails the
                    // call.
                    if (ri != null && ri.ExitCode != 0)
                    {
                        Global.DebugLog("DLNAWidget" + " net stop WiseLinkPro ExitCode : " + ri.ExitCode.ToString());
                        return false;
                    }
                }
                //UAC가 꺼져 있거나 DLNA 위젯이 관리자라면.
                else
                {
                    // One 3000 ms budget is applied to each wait for a status change.
                    int timeoutMilliSec = 3000;

                    if (svcStatus == ServiceStatus.SVC_STS_START)
                    {
                        // A failed start or a service not stopped afterwards makes this branch
                        // return false.
                        if (!startService(serviceName, timeoutMilliSec))
                        {
                            return false;
                        }
                    }
                    else if (svcStatus == ServiceStatus.SVC_STS_STOP)
                    {
                        // stopService logs and swallows its own errors, so the result is decided
                        // by reading the status again afterwards. A name that can't be queried
                        // reads as Stopped and so counts as success.
                        stopService(serviceName, timeoutMilliSec);
                        if (getServiceStatus(serviceName) != ServiceControllerStatus.Stopped)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
                return false;
            }
        }
        #endregion

        #region 서비스 시작 및 정지
        /// <summary>
        /// Any failure, including a name with no installed service, maps to Stopped, so callers
        /// can't tell a missing service from a stopped one.
        /// </summary>
        public static ServiceControllerStatus getServiceStatus(string serviceName)
        {
            try
            {
                ServiceController sc = new ServiceController(serviceName);

                if (sc != null)
                    return sc.Status;
                else
                    return ServiceControllerStatus.Stopped;
            }
            catch (Exception)
            {
                return ServiceControllerStatus.Stopped;
            }
        }

        public static bool startService(string serviceName, int timeoutMilliseconds)
        {
            bool bRet = true;
            
            try
            {
                ServiceController service = new ServiceController(serviceName);

                if (service == null)
                    return false;

                // An already running service is reported as success without a Start call.
                // Otherwise a timeout in WaitForStatus throws, is logged and turns the result to
                // false.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                bRet = false;
            }

            return bRet;
        }

        public static void stopService(string serviceName, int timeoutMilliseconds)
        {
            try
            {
                ServiceController service = new ServiceController(serviceName);

                if (service != null)
                {
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                    // Stop is called whatever the current status; if it throws, the wait is
                    // skipped and only the message is logged.
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
            }
        }

        public static void restartService(string serviceName, int timeoutMilliseconds)
        {
            try
            {
                ServiceController service = new ServiceController(serviceName);

                if (service != null)
                {
                    // TickCount is sampled before stopping so the time spent stopping can be
                    // charged against the same budget.
                    int millisec1 = Environment.TickCount;
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                    // count the rest of the timeout
                    int millisec2 = Environment.TickCount;
                    // The start wait gets what is left of one shared budget: with 3000 ms and a
                    // stop that took 1200 ms, Start waits at most 1800 ms.
                    timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
            }
        }
        #endregion
    }
}
