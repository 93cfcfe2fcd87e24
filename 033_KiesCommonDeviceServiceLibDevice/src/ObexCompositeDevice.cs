/*
 * Runs the privacy-lock steps for a composite device. Before unlocking, it downloads the profile,
 * sets encryption flags from the profile or a runtime-SDP marker, rejects limited mode and, where
 * needed, phone-mode failure, then marks the lock result as connected. The password check and the
 * certificate-key check each start a request through IPrivacyLock, whose callback sets a result
 * field. They then poll that field up to 30 times, 500 ms apart, on the application dispatcher.
 * The certificate key is fetched either directly from the parent or by polling the CERTKEY
 * property. A successful check also sets the base _confirmPrivacyLock.
 */
using System;
using System.Linq;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Windows;
using System.Windows.Threading;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using DeviceDataServiceLib;
using DeviceManagerLib;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    internal class ObexCompositeDevice: CompositeDevice
    {
        /// <summary>
        /// Set to RESPONSE_PROCESSING at the start of CheckCertifiedKey and moved on only by
        /// CheckCertifiedKeyResultHandler.
        /// </summary>
        private LockResponseInfo _CheckCertKeyResult;
        /// <summary>
        /// CheckPassword polls this field. Any value other than RESPONSE_PROCESSING ends the wait.
        /// </summary>
        private LockResponseInfo _CheckPasswordResult = LockResponseInfo.RESPONSE_DEFAULT;
        /// <summary>
        /// The last certificate key fetched. It is cleared to "" at the start of each request, so
        /// an old key is never returned.
        /// </summary>
        private string _CertKey;

        public ObexCompositeDevice(int deviceID) :
            base(deviceID)
        {

        }

        protected override void PreUnlockProcess()
        {
            DownloadDeviceProfile();

            string encryptConnection = GetPropertyValueFromProfile("Device", 81/* EncryptConnection */);
            string connInfo = GetPCLinkConnection().GetDeviceDBProperty("DEVCONINFO");

            // Profiles are loaded here only when DEVCONINFO lacks "SDP(RUNTIME)".
            if (connInfo.IndexOf("SDP(RUNTIME)") == -1)
            {
                LoadProfiles();
            }

            // The flag is set when the profile value is exactly "TRUE" (case-sensitive) or when
            // the connection reports runtime SDP. The stored value is lowercase "true".
            if ((string.IsNullOrEmpty(encryptConnection) == false
                && encryptConnection.CompareTo("TRUE") == 0)
                || (connInfo.IndexOf("SDP(RUNTIME)") != -1))
            {
                GetPCLinkConnection().SetDeviceDBProperty("EncryptConnection", "true");
            }

            string encryptAllData = GetPropertyValueFromProfile("Device", 82/* EncryptAllData */);
            if ((string.IsNullOrEmpty(encryptAllData) == false
                && encryptAllData.CompareTo("TRUE") == 0)
                || (connInfo.IndexOf("SDP(RUNTIME)") != -1))
            {
                GetPCLinkConnection().SetDeviceDBProperty("EncryptAllData", "true");
            }

            // Without a modem connection, only the encryption flags are applied and the lock steps
            // below are skipped.
            IDeviceConnection ownProtocolConn = GetModemConnection();
            if (ownProtocolConn == null)
            {
                return;
            }

            // The LIMIT(TRUE) test is case-insensitive because of ToUpperInvariant, and a match
            // throws ERR_EM_MODE.
            if (string.IsNullOrEmpty(connInfo) == false
                && connInfo.ToUpperInvariant().Contains("LIMIT(TRUE)"))
            {
                throw new DeviceException(DeviceManagementErrorCode.ERR_EM_MODE);
            }

            if (IsFileManagementOnly == false)
            {
                // The && chain short-circuits, so SetPhoneMode is attempted only for a non-empty
                // ProgID containing "OBEX" but not "ATOBEX". The exception needs that call to fail
                // on a device that is not ForeignClassic.
                if (string.IsNullOrEmpty(DCAProgID) == false
                    && DCAProgID.Contains("ATOBEX") == false
                    && DCAProgID.Contains("OBEX")
                    && SetPhoneMode(TargetMode.PHONE) == false
                    && IsForeignClassic == false)
                {
                    throw new DeviceException(DeviceManagementErrorCode.ERR_NO_INUMBER_OR_NOT_CHARGE);
                }

                // The connected code is stored as its integer text. CheckPasswordResultHandler
                // later compares against this property in the same form.
                GetModemConnection().SetDeviceDBProperty("connectLock_result",
                    ((int)LockResponseInfo.RESPONSE_CONNECTED).ToString());
            }
        }

        protected override void AfterUnlockedProcess()
        {
            // BeginInvoke queues the work at ContextIdle and returns at once, so IsNeedEnableDrive
            // is read only later, when the dispatcher runs the queued work.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
            {
                if (IsNeedEnableDrive)
                {
                    IPrivacyLock lock_ = GetPrivacyLock();
                    if (lock_ != null)
                    {
                        lock_.EnableDrive();
                    }
                }
            }));
        }

        protected override LockResponseInfo CheckPassword(string key)
        {
            // The field is set before ConfirmPrivacyLock, so the loop below waits until the
            // handler replaces the processing value.
            _CheckPasswordResult = LockResponseInfo.RESPONSE_PROCESSING;

            ActionResultHandler handler = new ActionResultHandler(CheckPasswordResultHandler);

            IPrivacyLock lock_ = GetPrivacyLock();
            // Without a privacy lock, the method returns RESPONSE_PROCESSING at once.
            if (lock_ == null)
                return _CheckPasswordResult;

            lock_.ConfirmPrivacyLock(key, handler);

            // Up to 30 waits of 500 ms each, about 15 s. If the handler never reports, the method
            // returns RESPONSE_PROCESSING.
            for (int i = 0; i < 30; i++)
            {
                if (_CheckPasswordResult != LockResponseInfo.RESPONSE_PROCESSING)
                    break;

                // Each sleep runs synchronously on the application dispatcher thread through
                // Invoke.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                    System.Threading.Thread.Sleep(500);
                }));

            }
            return _CheckPasswordResult;
        }

        private void CheckPasswordResultHandler(bool isEnd)
        {
            string connectLockResult =
            GetDBProperty("connectLock_result");
            // A stored wrong-password code wins over isEnd. Otherwise isEnd means connected, and a
            // false isEnd gives RESPONSE_DEFAULT, which also ends the polling loop.
            if (connectLockResult == ((int)LockResponseInfo.RESPONSE_WRONG_PASSWORD).ToString())
            {
                _CheckPasswordResult = LockResponseInfo.RESPONSE_WRONG_PASSWORD;
            }
            else if (isEnd)
            {
                _CheckPasswordResult = LockResponseInfo.RESPONSE_CONNECTED;
                _confirmPrivacyLock = LockResponseInfo.RESPONSE_CONNECTED;
            }
            else
            {
                _CheckPasswordResult = LockResponseInfo.RESPONSE_DEFAULT;
            }
        }

        protected override string RequestCertifiedKey()
        {
            IDeviceConnection modemConn = GetModemConnection();
            if ( modemConn == null)
            {
                return string.Empty;
            }

            // The property and the field are cleared first, so polling can only see a key written
            // after this request.
            modemConn.SetDeviceDBProperty("CERTKEY", "");
            _CertKey = "";

            // Backup and installation locks get the key synchronously from the parent. If _parent
            // is null, the result stays "".
            if (ConnectionLock == LockInfo.REQUEST_LOCK_BACKUP
                || ConnectionLock == LockInfo.REQUEST_LOCK_INSTALLATION)
            {
                if (this._parent != null)
                {
                    _CertKey = this._parent.RequestCertKey((uint)modemConn.DeviceConnectionID);
                }
            }
            else
            {
                // The handler does nothing; the key arrives through the CERTKEY property that the
                // loop polls.
                ActionResultHandler handler = new ActionResultHandler(RequestCertifiedKeyResultHandler);

                IPrivacyLock lock_ = GetPrivacyLock();
                if (lock_ != null)
                {
                    lock_.GetCertKey(handler);
                }

                // Up to 1500 polls of 10 ms each, about 15 s. Polling runs even when no privacy
                // lock was found, and the result is "" on timeout.
                for (int i = 0; i < 15 * 100; i++)
                {
                    _CertKey = modemConn.GetDeviceDBProperty("CERTKEY");
                    if (_CertKey != "")
                    {
                        break;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                    {
                        System.Threading.Thread.Sleep(10);
                    }));
                }
            }

            return _CertKey;
        }

        private void RequestCertifiedKeyResultHandler(bool isEnd)
        {
        }

        protected override bool CheckCertifiedKey(string key)
        {
            // Same pattern as CheckPassword. With no privacy lock, the field stays at processing,
            // the loop runs all 30 rounds, and the method returns false.
            _CheckCertKeyResult = LockResponseInfo.RESPONSE_PROCESSING;

            ActionResultHandler handler = new ActionResultHandler(CheckCertifiedKeyResultHandler);

            IPrivacyLock lock_ = GetPrivacyLock();
            if (lock_ != null)
                lock_.ConfirmCertKey(key, handler);

            for (int i = 0; i < 30; i++)
            {
                if (_CheckCertKeyResult != LockResponseInfo.RESPONSE_PROCESSING)
                    break;

                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                    System.Threading.Thread.Sleep(500);
                }));
            }

            // Only RESPONSE_CONNECTED counts as success; processing and default both give false.
            return _CheckCertKeyResult == LockResponseInfo.RESPONSE_CONNECTED;
        }

        private void CheckCertifiedKeyResultHandler(bool isEnd)
        {
            // No wrong-key case exists here; a false isEnd just gives RESPONSE_DEFAULT, which
            // CheckCertifiedKey reports as false.
            if (isEnd)
            {
                _CheckCertKeyResult = LockResponseInfo.RESPONSE_CONNECTED;
                _confirmPrivacyLock = LockResponseInfo.RESPONSE_CONNECTED;
            }
            else
            {
                _CheckCertKeyResult = LockResponseInfo.RESPONSE_DEFAULT;
            }
        }
    }
}
