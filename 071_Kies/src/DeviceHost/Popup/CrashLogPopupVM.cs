/*
 * Copies a connected device's crash logs to the PC through a plugin assembly loaded at runtime,
 * then sends them to a server, while exposing progress, status text and a button label to a popup.
 * The constructor starts the copy, which subscribes to the plugin's progress and finished events.
 * When progress reaches 100 the state switches to server transfer and the send runs synchronously
 * inside that progress handler. Message accumulates every status line, and ButtonContent changes
 * from cancel to confirm only after the server stage is reached at full progress.
 */
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using System;
using System.Linq;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.Common.Util;
using System.Reflection;
using System.Windows;
using Kies.Plugin.CrashBroker;

namespace DeviceHost.Popup
{
    public class CrashLogPopupVM : ViewModelBase
    {
        /// <summary>
        /// Starts empty so the first Message assignment replaces it instead of appending after a
        /// leading newline.
        /// </summary>
        string _Message = string.Empty;
        

        double _Value = 0;
        public double Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                // ButtonContent depends on Value, so it is re-announced only on an exact 100; a
                // value such as 99.999 leaves the label unchanged.
                if (_Value == 100)
                {
                    OnPropertyChanged("ButtonContent");
                }
                OnPropertyChanged("Value");
            }
        }

        bool _hasCompletedTask = false;
        public bool HasCompletedTask
        {
            get 
            { 
                return _hasCompletedTask; 
            }
            set
            {
                _hasCompletedTask = value;
                OnPropertyChanged("HasCompletedTask");
            }
        }

        public string StateMessage
        {
            get
            {
				// NONE and any unlisted state give empty text; reading the NO_LOG_TO_TRANSFER case
				// also raises a ButtonContent change.
				switch(CurrentJobState)
				{
					case CurrentState.NONE:
						return string.Empty;
					case CurrentState.COPYING_TO_PC:
						return "Crash Log를 PC로 복사 중입니다";
					case CurrentState.TRANSFERING_TO_SERVER:
						return "Crash Log를 서버로 전송 중입니다";
					case CurrentState.NO_LOG_TO_TRANSFER:
                        OnPropertyChanged("ButtonContent");
						return "전송될 로그가 없습니다.";
					default:
						return string.Empty;
				}
            }

        }

        CurrentState _currentJobState = CurrentState.NONE;
        public CurrentState CurrentJobState
        {
            get
            {
                return _currentJobState;

            }
            set
            {
                _currentJobState = value;
                OnPropertyChanged("CurrentJobState");
                // StateMessage is derived from this state, so it is re-announced whenever the
                // state is set.
                OnPropertyChanged("StateMessage");
            }
        }

        public string Message
        {
            get
            {
                return _Message;
            }

            set
            {
                // Each assignment adds a line rather than overwriting: setting "A" then "B" yields
                // "A\nB".
                if (string.IsNullOrEmpty(_Message))
                {
                    _Message = value;
                }
                else
                {
                    _Message = _Message + "\n" + value;
                }
                OnPropertyChanged("Message");
            }
        }

        public string ButtonContent
        {
            get
            {
                // Both conditions are needed, so reaching 100 during the PC copy alone still shows
                // Cancel.
                if (CurrentJobState == CurrentState.TRANSFERING_TO_SERVER && Value == 100) 
                {
                    return Res.MNU_Confirm;
                }
                else
                {
                    return Res.MNU_Cancel ;
                }
                
            }
        }

        RelayCommand _CancelUplaodCommand;
        public ICommand CancelUplaodCommand
        {
            get
            {
                // Created once on first access and cached; it can always execute.
                if (_CancelUplaodCommand == null)
                {
                    _CancelUplaodCommand = new RelayCommand(param => this.CancelUplaodCommand_Execute(param),
                    canexecute => 
                    {
                        return true;
                    });
                }

                return _CancelUplaodCommand;
            }
        }

        private void CancelUplaodCommand_Execute(object sender)
        {
            // The command parameter is expected to be the popup window; any other parameter,
            // including null, makes this a no-op.
            CrashLogPopup popup = sender as CrashLogPopup;
            if (popup != null)
            {
                popup.DialogResult = false;
                popup.Close();
            }
        }

        IDeviceHelper _deviceHelper = null;

        public CrashLogPopupVM(IDeviceHelper deviceHelper)
        {
            this._deviceHelper = deviceHelper;          
            // The copy starts during construction, so the helper must be stored before this call.
            CopyToPC();    
        }

        ~CrashLogPopupVM()
        {
            Dispose();
        }


        void CopyToPC()
        {
            string szClassName = string.Empty;
            string szDllPath = string.Empty;
            Assembly ass = null;

            ICrashBrokerForTarget ICrashBroker = null;

            string szWorkingDir;
            // Falls back to the current directory when the registry has no value; the trailing
            // backslash makes "C:\App" become
            // "C:\App\Plugins\CrashBrokerForTarget_SLP\CrashBrokerForTarget_SLP.dll".
            szWorkingDir = RegistryManager.GetValue("", "WorkingFolder", System.Environment.CurrentDirectory);

            if (!szWorkingDir.EndsWith(@"\"))
            {
                szWorkingDir = szWorkingDir + @"\";
            }

            if (_deviceHelper != null)
            {
                // Both comparisons ignore case; any other device returns here with no message and
                // the state left at NONE.
                if (!string.IsNullOrEmpty(_deviceHelper.Device.DCAProgID) &&
                _deviceHelper.Device.DCAProgID.ToLowerInvariant().Contains("DeviceDataParagonObex".ToLowerInvariant()) &&
                _deviceHelper.Device.Platform.ToLower() == "slp")
                {
                    szDllPath = @"\CrashBrokerForTarget_SLP\CrashBrokerForTarget_SLP.dll";
                    szClassName = "Kies.Plugin.CrashBroker.CrashBrokerForTarget_SLP";
                }
                else
                {
                    return;
                }

                string szPath = szWorkingDir + @"Plugins" + szDllPath;
                // Any load, creation or cast failure is swallowed, leaving only the start message
                // and an unchanged state.
                try
                {
                    Message = "Crash Log를 PC로 복사 시작";                   
                    ass = Assembly.LoadFile(szPath);
                    // The device helper is passed as the only constructor argument; a null result
                    // returns after the start message with the state still NONE.
                    ICrashBroker = (ICrashBrokerForTarget)ass.CreateInstance(szClassName, false, BindingFlags.CreateInstance,
                        null, new object[] { _deviceHelper }, null, null);

                    if (ICrashBroker == null)
                        return;

                    // The state changes before the handlers are attached, so it already reads
                    // COPYING_TO_PC when the first progress event arrives.
                    CurrentJobState = CurrentState.COPYING_TO_PC;
                    ICrashBroker.OnTransferPC_Finished += new CrashDataHandler(CrashBroker_OnTransferPC_Finished);
                    ICrashBroker.OnTransferPC_ProgressChanged += new CrashDataHandlerMore(CrashBroker_OnTransferPC_ProgressChanged);   
                }
                catch
                {
                }
            }
      
        }

        void SendToServer()
        {
            // Exceptions are swallowed; completion is reported only when the send returns.
            try
            {
                CrashBrokerForServer crashForServer = new CrashBrokerForServer();
                crashForServer.SendLogToServer();
                Message = "Crash Log를 서버로 전송 완료";
                // Completion is flagged only on success; a failure adds the failure line and
                // leaves HasCompletedTask false.
                HasCompletedTask = true;
            }
            catch
            {
                Message = "Crash Log를 서버로 전송 실패";
            }
        }

        void CrashBroker_OnTransferPC_Finished(object sender)
        {
            // The finished event marks the task complete with a no-crash line, independent of the
            // progress path.
            Message = "Crash 없음";
            HasCompletedTask = true;
        }

        string curTransferFilePath;
        void CrashBroker_OnTransferPC_ProgressChanged(object sender, string filePath, double percentage)
        {
            // Repeated progress events for the same file add no further Message lines; only a
            // change of file adds one.
            if (curTransferFilePath != filePath)
            {
                Message = filePath;
            }
            curTransferFilePath = filePath;

            Value = percentage;

            // The state check makes the server send run once even if further events report 100,
            // and the two assignments add two separate lines.
            if (Value == 100 && CurrentJobState != CurrentState.TRANSFERING_TO_SERVER)
            {
                Message = "Crash Log를 PC로 복사 완료";
                Message = "Crash Log를 서버로 전송 시작";
                CurrentJobState = CurrentState.TRANSFERING_TO_SERVER;
                SendToServer();
            }
        }

    }
}
