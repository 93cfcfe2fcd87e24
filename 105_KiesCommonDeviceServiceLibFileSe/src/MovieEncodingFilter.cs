/*
 * Drives a movie conversion whose progress and errors arrive as window messages on the main
 * window. Do reads five inputs (source path, target file name, target name, device physical info,
 * connection info) and hooks WndProc onto the main window. It then picks the job and task provider
 * to report to, builds the output path in a per-model, per-volume temp folder, and calls
 * ConvertMovie, which sets the provider title and abort handler and logs a usage action. WndProc
 * turns this connection's progress messages into filter progress. On completion it adds the
 * outputs and either ends a ConvertJob or hands the file to TransferFile. Completion, error and
 * abort each remove the hook again.
 */
using System;
using System.Text;
using Kies.Common.Metadata;
using System.IO;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Util;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using System.Threading;
using Kies.Interface.MainUI;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class MovieEncodingFilter : FileFilter
    {
        /// <summary>
        /// Window message numbers that WndProc matches; lParam carries the connection ID the
        /// message belongs to.
        /// </summary>
        public const int WM_MCL_PROGRESS = 1232;
        private const int WM_MCL_ERROR_VALUE = 1233;
        private string _targetPath;
        private string _sourcePath;
        private IntPtr mainWndPtr;
        private DevicePhysicalInfo _currentEncodingInfo;
        private IDeviceConnectionInfo _connectionInfo;
        private HwndSource _hWndSource;
        private IPluginHost _pluginHost;
        /// <summary>
        /// Job that receives progress, end and cancel calls: the file job's sub job when one
        /// exists, otherwise the file job itself.
        /// </summary>
        private DeviceJob _currentJob;
        private ITaskProvider _Provider;

        /// <summary>
        /// set the maximum to display 20
        /// </summary>
        private string AbbreviateDeviceName(string deviceName)
        {
            // Names over 20 bytes are cut to the first 17 bytes plus "...". A byte of 128 or more
            // is copied with the next byte as one character, which can stretch the cut to 18
            // bytes. For example, 25 ASCII bytes give 17 characters and "...", 20 in all.
            int iLen = Encoding.Default.GetByteCount(deviceName);
            string ret = deviceName;
            if (iLen > 20)
            {
                string temp = string.Empty;
                byte[] refName = Encoding.Default.GetBytes(deviceName);
                for (int i = 0; i < 17; i++)
                {
                    if (refName[i] < 128)
                        temp += (char)refName[i];
                    else
                    {
                        temp += Encoding.Default.GetString(new byte[] { refName[i], refName[i + 1] });
                        i++;
                    }
                    if (i == 80 || i == 81)
                        break;
                }
                ret = temp + "...";
            }
            return ret;
        }

        public MovieEncodingFilter(IPluginHost pluginHost)
            : base()
        {
            _pluginHost = pluginHost;
        }

        public override void Do()
        {

            // The fifth param is the connection. When it is null, the job is cancelled without
            // hooking the window.
            _connectionInfo = (IDeviceConnectionInfo)_inParams[4].param;

            if (_connectionInfo != null)
            {
                // The hook is added before the source is checked, so the early exit below must
                // remove it again.
                IntPtr hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                _hWndSource = HwndSource.FromHwnd(hWnd);
                _hWndSource.AddHook(WndProc);
                mainWndPtr = hWnd;

                // With a sub job, the sub job (cast to ConvertJob) and its provider get the
                // events, and that provider is registered. Otherwise the file job reports through
                // the provider stored under "provider" in its TemporaryDic.
                if (_FileJob.SubJob != null)
                {
                    _currentJob = (ConvertJob)_FileJob.SubJob;
                    _Provider = _FileJob.SubJob.ConvertProvider;
                    _FileJob.SubJob.RegistConvertProvider();
                }
                else
                {
                    _currentJob = _FileJob;
                    _Provider = _FileJob.TemporaryDic["provider"] as ITaskProvider;
                }
                
                _sourcePath = (string)_inParams[0].param;
                try
                {
                    // Opening and closing only tests that the source is readable; a failure
                    // unhooks and cancels the job.
                    FileStream fs = File.OpenRead(_sourcePath);
                    fs.Close();
                }
                catch (Exception)
                {
                    _hWndSource.RemoveHook(WndProc);
                    _currentJob.Cancel();
                    return;
                }
                string targetFile = (string)_inParams[1].param;
                string targetName = (string)_inParams[2].param;

                if (string.IsNullOrEmpty(targetFile))
                    targetFile = Path.GetFileName(_sourcePath);

                // Output folder per device model and volume; if it cannot be created, a folder
                // under the application data path is used instead.
                string specificHardPath = Path.GetTempPath() + "\\Convert" + "\\" + this._connectionInfo.Parent.ModelName + "\\" + this._connectionInfo.VolumeInfo.ToString();
                try
                {
                    if (!Directory.Exists(specificHardPath))
                        Directory.CreateDirectory(specificHardPath);
                }
                catch (Exception)
                {
                    specificHardPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
                }

                if(string.IsNullOrEmpty(targetName))
                    targetName = Path.GetFileNameWithoutExtension(targetFile);
                // Only the file name of targetFile is kept, so the output always lands in
                // specificHardPath; the 256-byte check can then shorten the whole path.
                _targetPath = specificHardPath + "\\" + Path.GetFileName(targetFile);

                int pathLen = Encoding.Default.GetByteCount(_targetPath);
                if (pathLen > 256)
                {
                    _targetPath = GetValidPathForEncrypt(_targetPath, 256);
                }
                
                _currentEncodingInfo = (DevicePhysicalInfo)_inParams[3].param;

                OBRARENLogger.OutputDebugString(string.Format("[mira+] {0} -> {1}", Path.GetFileName(_sourcePath), Path.GetFileName(_targetPath)));
                ConvertMovie();   
            }
            else
                _FileJob.Cancel();
        }
        
        protected override void InParamCheck()
        {
            base.InParamCheck();
             
            if (_inParams.Count != 5)
                throw new ArgumentException("parameter count is invalid");

            if (_inParams[0].paramType != ParamType.eImageFile)
                throw new ArgumentException("parameter type is invalid");
        }


        private void ConvertMovie()
        {
            try
            {
                OBRARENLogger.Log("[mira] ConvertMovie(+)");

                // provider_Aborted is detached again by itself and by each terminal branch of
                // WndProc, so an abort after completion or error no longer runs it.
                if (_Provider != null)
                {
                    _Provider.Aborted += provider_Aborted;
                    _Provider.Title = string.Format(Kies.Locale.Resources.Res.MSG_DuringConversion, Path.GetFileName(_sourcePath));
                }

                string devName = string.Empty;
                // With net sync support and a non-empty header model name, that name is logged as
                // the device; otherwise the model name is used.
                if ((this._connectionInfo.Parent != null) && (this._connectionInfo.Parent.IsSupportNetsync) && (!string.IsNullOrEmpty(((Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)this._connectionInfo.Parent).DevInfo.headerModelName)))
                {
                    devName = ((Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)this._connectionInfo.Parent).DevInfo.headerModelName;
                }
                else
                {
                    devName = this._connectionInfo.Parent.ModelName;
                }

                // send crm log
                if (_pluginHost != null && _pluginHost.CRMManager != null)
                {
                    _pluginHost.CRMManager.AddAction(CRM_Category.Video, TransferAction.Conv, devName, true);
                }

                OBRARENLogger.Log("[mira] ConvertMovie(-)");
            }
            catch (Exception ex)
            {
                OBRARENLogger.OutputDebugString("[mira] ConvertMovie Error : " + ex.Message);

                if (_currentJob != null)
                {
                    _currentJob.Cancel();
                }
            }
        }

        /// <summary>
        /// On abort, the handler and the window hook are both removed. A ConvertJob not yet
        /// cancelled gets the cancelled title and a simulated end with UserCanceled, then is
        /// cancelled. Any other job is only unhooked.
        /// </summary>
        private void provider_Aborted(ITaskProvider obj)
        {
            _Provider.Aborted -= provider_Aborted;
            _hWndSource.RemoveHook(WndProc);

            if (_currentJob is ConvertJob)
            {
                ConvertJob convJob = _currentJob as ConvertJob;
                if (!convJob.IsCanceled)
                {
                    _Provider.Title = Kies.Locale.Resources.Res.MSG_IsVideoEncodingCanceled;
                    _currentJob.SimulateJobEndEvent(new JobInfo(DeviceJobState.Finished, DeviceJobError.UserCanceled, "Convert Canceled", "convert canceled", 0, ""));
                    _currentJob.Cancel();
                }
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // Messages for other connection IDs fall through untouched, so only this filter's
            // device is acted on.
            if (msg == WM_MCL_PROGRESS)
            {
                int connectionID = lParam.ToInt32();
                if (connectionID == _connectionInfo.DeviceConnectionID)
                {
                    // 10000 is tested first because it would otherwise fall in the non-negative
                    // progress branch below.
                    if (wParam.ToInt32() == 10000)
                    {
                        if (_Provider != null)
                        {
                            _Provider.Aborted -= provider_Aborted;
                        }

                        Thread.Sleep(1000);
                        _currentJob.SimulateFilterProgressEvent(new JobInfo(DeviceJobState.Started, DeviceJobError.Processing, "Convert Complete", "", 0, ""), 100);

                        FilterParam param;
                        param.paramType = ParamType.eMovieFile;
                        param.param = _targetPath;

                        // Two outputs are added: the converted path, then a boolean true, both
                        // tagged eMovieFile.
                        OutParams.Add(param);

                        OutParams.Add(new FilterParam(ParamType.eMovieFile, true));
                        if (IsLastFilter)
                        {
                            long length = 0;
                            int iTryCnt = 0;

                            // Polls until the converted file opens, one second apart, and gives up
                            // after 21 failures; length then stays 0 and the code continues.
                            while (true)
                            {
                                try
                                {
                                    FileStream fs = File.OpenRead(_targetPath);
                                    length = fs.Length;
                                    fs.Close();
                                }
                                catch (Exception ex)
                                {
                                    Thread.Sleep(1000);
                                    OBRARENLogger.OutputDebugString(string.Format("Converting File Exeption{0} : {1}", iTryCnt.ToString(), ex.ToString()));
                                    iTryCnt++;
                                    if (iTryCnt > 20)
                                    {
                                        break;
                                    }
                                    continue;
                                }
                                break;
                            }
							OBRARENLogger.OutputDebugString(string.Format("Converting File Size : {0}", length.ToString()));

								// A ConvertJob records the converted path and is ended here. Any
								// other job gets a transfer title with the abbreviated device
								// name, records the path as a FileJob_, and goes to TransferFile.
								if (_currentJob != null)
								{
									if (_currentJob is ConvertJob)
									{
										if (_Provider != null)
										{
											_Provider.Title = Kies.Locale.Resources.Res.MSG_IsVideoEncodingEnded;
										}

										((ConvertJob)_currentJob).ConvertedPath = _targetPath;
										_currentJob.End();
									}
									else
									{
                                        if (TransferFile != null)
                                        {
                                            if (_Provider != null)
                                            {
                                                _Provider.Title = string.Format(Kies.Locale.Resources.Res.MSG_TransferFileToDevice2, AbbreviateDeviceName(this._connectionInfo.Parent.DisplayName));
                                            }

                                            ((FileJob_)_currentJob).ConvertedPath = _targetPath;
                                            TransferFile(_FileJob, _targetPath);
                                        }
									}
								}

                        }

                            // Unhooking is queued on the dispatcher rather than done while WndProc
                            // is still running.
                            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                            {                                
                                _hWndSource.RemoveHook(WndProc);
                            }));
                    }
                    else if (wParam.ToInt32() >= 0 && wParam.ToInt32() <= 100 || wParam.ToInt32() > 100)
                    {
                        // Any other non-negative wParam is a percentage, clamped so that, for
                        // example, 150 reports 100.
                        double progressValue = (double)wParam.ToInt32();
                        if (progressValue > 100)
                        {
                            progressValue = 100;
                        }
                        Trace.WriteLine(string.Format("Current Converting Progress : {0} %", progressValue));
                        _currentJob.SimulateFilterProgressEvent(new JobInfo(DeviceJobState.FileFilter, DeviceJobError.Processing, "Converting...", "", 0, ""), (int)(progressValue));
                    }
                    else
                    {
                        if (_Provider != null)
                        {
                            _Provider.Aborted -= provider_Aborted;
                        }

                        Thread.Sleep(1000);
                        _currentJob.Cancel();
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            _hWndSource.RemoveHook(WndProc);
                            MessageBox.Show(string.Format(Kies.Locale.Resources.Res.MSG_Codec_NotFound, Path.GetFileName(_FileJob.SourcePath)));
                        }));
                    }
                }
            }
            else if(msg == WM_MCL_ERROR_VALUE)
            {
                // An error message for this connection cancels the job and unhooks, with no
                // message box.
                int connectionID = lParam.ToInt32();
                if (connectionID == _connectionInfo.DeviceConnectionID)
                {
                    OBRARENLogger.Log("[mira] WndProc Convert Occur Error!!!!");
                    if (_Provider != null)
                    {
                        _Provider.Aborted -= provider_Aborted;
                    }

                    Thread.Sleep(1000);
                    _currentJob.Cancel();
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        _hWndSource.RemoveHook(WndProc);
                    }));
                }
            }

            // Zero is returned and handled is never set, so normal window processing still sees
            // every message.
            return IntPtr.Zero;
        }
    }
}
