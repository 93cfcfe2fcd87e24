/*
 * Wraps a device's metadata data service. On first use, each request method gets an
 * ISystemMetadata service from the device helper, then calls it on the UI dispatcher and passes
 * _handler as the reply callback. Replies arrive in GetResponseDataCallback, which turns the raw
 * bytes into text, undoes quoted-printable encoding and raises OnMetafileCreater with the action
 * type and the decoded string. CreateMetaFile also stores its arguments, and the timer's
 * three-second tick reuses them to send CreateReadyMetaFile again. A failure in the reply path
 * releases the service and stops the timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.Common.DeviceService
{
    class MetafileCreater :ViewModelBase, IMetaFileCreater
    {
        /// <summary>
        /// Raised for each decoded reply; with no subscriber the raise throws, and the callback
        /// falls into its cleanup path.
        /// </summary>
        public event MetafileCreateHandler OnMetafileCreater;
        private ISystemMetadata _systemMetadata;
        /// <summary>
        /// Reply callback passed with every service request. It is set only when the constructor
        /// gets connection info that has a parent; otherwise the service receives a null callback.
        /// </summary>
        private MetaFileCreateHandler _handler;
        private IDeviceConnectionInfo _deviceConnectionInfo;

        /// <summary>
        /// Arguments of the last CreateMetaFile call, replayed by CreateReadypolling; the other
        /// IDeviceHost overloads also overwrite m_deviceHost.
        /// </summary>
        IDeviceHost m_deviceHost;
        string m_Category;
        string m_FileType;
        string m_ItemID;
        int m_count;

        /// <summary>
        /// Created by Init with a three-second interval; each tick sends the ready request again.
        /// </summary>
        DispatcherTimer _CreateReadyTimer;
        public MetafileCreater(IDeviceConnectionInfo deviceInfo)
        {
            // Init must run first because it clears _deviceConnectionInfo and _handler; assigning
            // them afterwards keeps the values given here.
            Init();
            this._deviceConnectionInfo = deviceInfo;

            if (this._deviceConnectionInfo != null && this._deviceConnectionInfo.Parent != null && this._deviceConnectionInfo != null)
            {
                this._handler = GetResponseDataCallback;
            }
        }

        /// <summary>
        /// Clears the service, connection info and callback, and builds a new timer each time.
        /// After RemoveMetadaFileCreater calls it, later requests go out with no callback, because
        /// only the constructor sets _handler.
        /// </summary>
        public void Init()
        {
            this._systemMetadata = null;
            this._deviceConnectionInfo = null;
            this._handler = null;

            _CreateReadyTimer = new DispatcherTimer();
            _CreateReadyTimer.Tick += new EventHandler(CreateReadypolling);
            _CreateReadyTimer.Interval = TimeSpan.FromSeconds(3);
        }

        /// <summary>
        /// Lets the service clean up before the fields are cleared; the next request looks the
        /// service up again.
        /// </summary>
        public void RemoveMetadaFileCreater()
        {
            if (_systemMetadata != null)
                _systemMetadata.DeInit();
            Init();
        }


        /// <summary>
        /// Needs a service obtained by an earlier request; if _systemMetadata is still null, this
        /// call throws.
        /// </summary>
        public bool GetdataEngineStatus()
        {
            if (_systemMetadata.GetdataEngineStatus())
                return true;
            else
                return false;
        }

        #region Public Methods
        /// <summary>
        /// Unlike RemoveMetadaFileCreater, keeps the service reference, callback and timer.
        /// </summary>
        public void DeInit()
        {
            if (_systemMetadata != null)
                _systemMetadata.DeInit();
        }

        
        /// <summary>
        /// Decodes ASCII hex digits in pairs into bytes, high digit first: "3D" gives 0x3 &lt;&lt;
        /// 4 | 0xD = 0x3D. The input must be non-null with an even length of at least 2; three
        /// bytes, for example, throw. Digits may be upper or lower case, and any other character
        /// counts as 0.
        /// </summary>
        public static byte[] FromHex(byte[] hexData)
        {
            if (hexData == null)
                throw new ArgumentNullException("hexData");
            if (hexData.Length < 2 || (double)hexData.Length / 2 != Math.Floor((double)hexData.Length / 2)) { throw new Exception("Illegal hex data, hex data must be in two bytes pairs, for example: 0F,FF,A3,... ."); }

            MemoryStream decoded = new MemoryStream(hexData.Length / 2);

            for (int i = 0; i < hexData.Length; i += 2)
            {
                byte[] bt = new byte[2];
                for (int j = 0; j < 2; j++)
                {
                    if (hexData[i + j] == '0')
                    {
                        bt[j] = 0x00;
                    }
                    else if (hexData[i + j] == '1')
                    {
                        bt[j] = 0x01;
                    }
                    else if (hexData[i + j] == '2')
                    {
                        bt[j] = 0x02;
                    }
                    else if (hexData[i + j] == '3')
                    {
                        bt[j] = 0x03;
                    }
                    else if (hexData[i + j] == '4')
                    {
                        bt[j] = 0x04;
                    }
                    else if (hexData[i + j] == '5')
                    {
                        bt[j] = 0x05;
                    }
                    else if (hexData[i + j] == '6')
                    {
                        bt[j] = 0x06;
                    }
                    else if (hexData[i + j] == '7')
                    {
                        bt[j] = 0x07;
                    }
                    else if (hexData[i + j] == '8')
                    {
                        bt[j] = 0x08;
                    }
                    else if (hexData[i + j] == '9')
                    {
                        bt[j] = 0x09;
                    }
                    else if (hexData[i + j] == 'A' || hexData[i + j] == 'a')
                    {
                        bt[j] = 0x0A;
                    }
                    else if (hexData[i + j] == 'B' || hexData[i + j] == 'b')
                    {
                        bt[j] = 0x0B;
                    }
                    else if (hexData[i + j] == 'C' || hexData[i + j] == 'c')
                    {
                        bt[j] = 0x0C;
                    }
                    else if (hexData[i + j] == 'D' || hexData[i + j] == 'd')
                    {
                        bt[j] = 0x0D;
                    }
                    else if (hexData[i + j] == 'E' || hexData[i + j] == 'e')
                        bt[j] = 0x0E;
                    else if (hexData[i + j] == 'F' || hexData[i + j] == 'f')
                        bt[j] = 0x0F;
                }

                decoded.WriteByte((byte)((bt[0] << 4) | bt[1]));
            }

            return decoded.ToArray();
        }

        /// <summary>
        /// Decodes quoted-printable bytes. "=" plus two hex digits becomes one byte, "=" followed
        /// by CR LF (a soft line break) is dropped entirely, and all other bytes are copied.
        /// Example: "a=3Db=\r\nc" decodes to "a=bc". If fewer than two bytes follow a final "=",
        /// those bytes are copied without the "=".
        /// </summary>
        public static byte[] QuotedPrintableDecode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            MemoryStream mem = new MemoryStream();
            MemoryStream encodedMem = new MemoryStream(data);

            int encByte = encodedMem.ReadByte();
            while (encByte > -1)
            {
                if (encByte == '=')
                {
                    byte[] hexEncoded = new byte[2];
                    int r = encodedMem.Read(hexEncoded, 0, 2);

                    if (r == 2)
                    {
                        if (hexEncoded[0] != '\r' || hexEncoded[1] != '\n')
                        {
                            try
                            {
                                // FromHex returns one byte for a two-digit pair, and only that
                                // byte is written.
                                mem.Write(FromHex(hexEncoded), 0, 1);
                            }
                            catch
                            {
                                mem.WriteByte((byte)'=');
                                mem.Write(hexEncoded, 0, 2);
                            }
                        }
                    }
                    else
                    {
                        mem.Write(hexEncoded, 0, r);
                    }
                }
                else
                {
                    mem.WriteByte((byte)encByte);
                }

                encByte = encodedMem.ReadByte();
            }

            return mem.ToArray();
        }

        /// <summary>
        /// Copies the reply body and reads it with the system default ANSI encoding. It strips NUL
        /// characters, re-encodes the text as UTF-8, decodes the quoted-printable bytes and reads
        /// the result as UTF-8, then raises OnMetafileCreater with the action type. An empty body
        /// leaves convertibleData null, so GetString throws; that and a null body both end in the
        /// catch.
        /// </summary>
        private void GetResponseDataCallback(long response, byte[] body, uint actionType)
        {
            try
            {
                byte[] convertibleData = null;

                int _size = body.Length;

                if (_size > 0)
                    convertibleData = new byte[_size];

                int j;
                for (j = 0; j < _size; ++j)
                {
                    convertibleData[j] = (byte)body[j];
                }
                string readingdata = System.Text.Encoding.Default.GetString(convertibleData);
                // Removes embedded NUL characters so they don't reach the decoded text.
                readingdata = readingdata.Replace("\0", "");
                readingdata.Split('/');

                System.Text.UTF8Encoding encod = new System.Text.UTF8Encoding();
                byte[] response1 = encod.GetBytes(readingdata);
                byte[] value = QuotedPrintableDecode(response1);
                string _value = System.Text.Encoding.UTF8.GetString(value);

                OnMetafileCreater((int)actionType, _value);

            }
            catch
            {
                // Any failure releases the service and stops the polling timer; the next request
                // looks the service up again.
                _systemMetadata.DeInit();
                this._systemMetadata = null;
                this._CreateReadyTimer.Stop();
            }
        }

        /// <summary>
        /// Stores the arguments for CreateReadypolling and gets the service if needed. It then
        /// sends the request synchronously on the UI thread through Application.Current's
        /// dispatcher, so Application.Current must exist. The service call is skipped when no
        /// service could be obtained.
        /// </summary>
        public void CreateMetaFile(IDeviceHost deviceHost, string category, string filetype, int count, string id)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            m_Category = category;
            m_FileType = filetype;
            m_count = count;
            m_ItemID = id;

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.CreateMetaFile(_handler, category, filetype, count, id);
            }));
        }
        /// <summary>
        /// Same pattern as CreateMetaFile, but the stored arguments stay unchanged; deviceHost is
        /// used only when no service is cached yet.
        /// </summary>
        public void CreateReadyMetaFile(IDeviceHost deviceHost, string category, string filetype, int count, string id)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.CreateReadyMetaFile(_handler, category, filetype, count, id);
            }));
        }
  
        /// <summary>
        /// This and the finish, status, delete and import methods below follow the same pattern and
        /// differ only in the service method called.
        /// </summary>
        public void CreateCancelMetaFile(IDeviceHost deviceHost, string category, string filetype, int count, string id)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.CreateCancelMetaFile(_handler, category, filetype, count, id);
            }));
        }

        public void CreateFinishMetaFile(IDeviceHost deviceHost, string category, string filetype, int count, string id)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.CreateFinishMetaFile(_handler, category, filetype, count, id);
            }));
        }


        public void StatusReadyMetaFile(IDeviceHost deviceHost, string category)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.StatusReadyMetaFile(_handler, category);
            }));
        }

        /// <summary>
        /// Overload that takes the helper directly; it leaves m_deviceHost unchanged.
        /// </summary>
        public void StatusReadyMetaFile(IDeviceHelper deviceHelper, string category)
        {
            if (_systemMetadata == null)
                _systemMetadata = deviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.StatusReadyMetaFile(_handler, category);
            }));
        }

        public void DeleteMetaFile(IDeviceHost deviceHost, string category, string filetype, int count, string id)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.DeleteMetaFile(_handler, category, filetype, count, id);
            }));
        }

        public void ImportMetaFile(IDeviceHost deviceHost, string category, string filetype, int count, string filenames)
        {
            m_deviceHost = deviceHost;

            if (_systemMetadata == null)
                _systemMetadata = deviceHost.DeviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.ImportMetaFile(_handler, category, filetype, count, filenames);
            }));
        }

        /// <summary>
        /// Helper-based import overload; m_deviceHost stays unchanged here too.
        /// </summary>
        public void ImportMetaFile(IDeviceHelper deviceHelper, string category, string filetype, int count, string filenames)
        {
            if (_systemMetadata == null)
                _systemMetadata = deviceHelper.GetDataService<ISystemMetadata>();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this._systemMetadata != null)
                    _systemMetadata.ImportMetaFile(_handler, category, filetype, count, filenames);
            }));
        }


        #endregion
        /// <summary>
        /// Timer tick handler that replays the last CreateMetaFile arguments as a ready request.
        /// m_deviceHost must be set unless a service is already cached.
        /// </summary>
        public void CreateReadypolling(object sender, EventArgs e)
        {
            CreateReadyMetaFile(m_deviceHost,  m_Category, m_FileType, m_count, m_ItemID);
        }
       
    }
}
