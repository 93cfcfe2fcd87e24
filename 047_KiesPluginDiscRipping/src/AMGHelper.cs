/*
 * Looks up album information for an audio CD through the Lasso engine. The constructor creates the
 * engine, builds a device id from the culture and the first IP-enabled network adapter, and then
 * sets the access key, server and user. Callers read a disc's table of contents with GetDiscTOC or
 * RequestDiscToc, wrap it in an AMGParam and pass that to RequestAlbumInfoAsync. Both async
 * requests run on background STA threads. They report only through RequestDiscTocCompleted and
 * RequestAlbumInfoCompleted, which are raised on those worker threads.
 */
using System;
using System.Collections.Generic;
using AMG.Lasso;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using Kies.Locale.Resources;

namespace Kies.Plugin.DiscRipping
{
    public class AMGHelper
    {
        private const string _serviceAccessKey = "YOUR_SERVICE_ACCESS_KEY";
        private const string _serverUri =  "http://dmr.allmusic.com";

        /// <summary>
        /// The prefix of the URI for the Image of the Answers
        /// </summary>
        private const string _imageUriPrefix = "http://image.allmusic.com/02/";

        /// <summary>
        /// The response count of AMG Response Values 
        /// </summary>
        private const int MAX_RESPONSE_COUNT = 100;
        /// <summary>
        /// Raised with the same AMGParam whose Response was filled, or with null when the argument
        /// was null or the lookup threw; after a timeout it carries a null Response.
        /// </summary>
        public event System.Action<AMGParam> RequestAlbumInfoCompleted;
        public event System.Action<CdToc> RequestDiscTocCompleted;

        private Engine _lassoEngine = null;

        /// <summary>
        /// Current Inserted CDTOC 
        /// </summary>
        private CdToc _currentCDToc = null;

        private bool IsAMG = false;

        /// <summary>
        /// InitializeAMG must run before Authenticate, because the credentials are set on the
        /// engine it creates.
        /// </summary>
        public AMGHelper()
        {
            Console.WriteLine("Initialize AMGHelper");
            if (!IsAMG)
                InitializeAMG();
            // Skipped when a COM error while creating the engine left _lassoEngine null.
            if (_lassoEngine != null)
                Authenticate();
        }

        private void Authenticate()
        {
            _lassoEngine.ServiceAccessKey = _serviceAccessKey;
            _lassoEngine.ServerUri = new Uri(_serverUri);
            _lassoEngine.Timeout = 10000; // 10 seconds 
            _lassoEngine.UserId = "YOUR_USER_ID";
        }

        private void InitializeAMG()
        {
            try
            {
                _lassoEngine = new Engine();

                // WMI query over the network adapters that have IP enabled; only the first
                // result's MAC address is used.
                System.Management.ManagementObjectSearcher query = new System.Management.ManagementObjectSearcher("SELECT MACAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='TRUE'");
                System.Management.ManagementObjectCollection queryCollection = query.Get();
                String strMACAdrs = "";
                foreach (System.Management.ManagementObject mo in queryCollection)
                {
                    strMACAdrs = mo["MACAddress"].ToString();
                    break;
                }

                // The device id is the current culture's LCID in four hex digits followed by the
                // MAC address without colons, e.g. LCID 1033 and 00:1A:2B:3C:4D:5E give
                // 0409001A2B3C4D5E.
                _lassoEngine.DeviceId = System.Globalization.CultureInfo.CurrentCulture.LCID.ToString("X4");
                // With fewer than six colon-separated parts the indexing below throws, and the
                // general catch writes a fallback device id instead.
                string[] parts = strMACAdrs.Split(new char[] { ':' });
                for (int index = 0; index < 6; index++)
                {
                    _lassoEngine.DeviceId += parts[index];
                }
                IsAMG = true;
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                Console.WriteLine(ce);
                IsAMG = false;
            }
            catch (Exception exp)
            {
                _lassoEngine.DeviceId = Res.Culture.LCID.ToString("X4");
                _lassoEngine.DeviceId += "UNKNOWN_ADDR";
                Trace.WriteLine(exp);
                IsAMG = false;
            }
        }


        private void UninitializeAMG()
        {
        }

        /// <summary>
        /// Thread body for RequestDiscToc: any exception from reading the disc or from the handlers
        /// goes to the console, and no completion is raised.
        /// </summary>
        private void RequestDiscTocThread(object driveLetter)
        {
            try
            {
                RequestDiscTocCompleted(GetDiscTOC(driveLetter.ToString()));
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString());
            }
        }

        /// <summary>
        /// Thread body for RequestAlbumInfoAsync; a non-null argument that is not an AMGParam
        /// raises nothing at all.
        /// </summary>
        private void RequestAlbumInfoThread(object param)
        {
            if (param != null)
            {
                AMGParam amgParam = param as AMGParam;
                if (amgParam != null)
                {
                    try
                    {
                        amgParam.Response = GetAlbumResponses(amgParam);
                        RequestAlbumInfoCompleted(amgParam);
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine(exp.Message + "\r\n" + exp.StackTrace);
                        RequestAlbumInfoCompleted(null);
                    }
                }
            }
            else
            {
                RequestAlbumInfoCompleted(null);
            }

        }

        /// <summary>
        /// Builds a request from the param's table of contents with the resource culture as
        /// language and returns at most MAX_RESPONSE_COUNT matches; a timeout is logged and yields
        /// null, while other exceptions reach the caller's catch.
        /// </summary>
        private IList<AlbumResponse> GetAlbumResponses(AMGParam param)
        {
            try
            {
                AlbumRequest request = new AlbumRequest();
                request.CdToc = param.CDToc;
                request.Language = Res.Culture;
                return _lassoEngine.Lookup(request, MAX_RESPONSE_COUNT);
            }
            catch (TimeoutException te)
            {
                Console.WriteLine(te.Message + "\r\n" + te.StackTrace);

            }
            return null;
        }

        /// <summary>
        /// Reads the table of contents of the disc in the given drive on every call and keeps it
        /// as the current one.
        /// </summary>
        public CdToc GetDiscTOC(string drive)
        {
            CdToc toc = CdToc.Generate(drive);
            _currentCDToc = toc;
            return toc;
        }

        /// <summary>
        /// Returns at once; the table of contents arrives through RequestDiscTocCompleted from a
        /// background thread, which does not keep the process alive.
        /// </summary>
        public void RequestDiscToc(string drive)
        {
            Thread tocThread = new Thread(new ParameterizedThreadStart(RequestDiscTocThread));
            tocThread.IsBackground = true;
            tocThread.SetApartmentState(ApartmentState.STA);
            tocThread.Start(drive);
        }

        /// <summary>
        /// Returns at once; handlers of RequestAlbumInfoCompleted run on the new STA worker thread,
        /// not on the caller's thread.
        /// </summary>
        public void RequestAlbumInfoAsync(AMGParam param)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(RequestAlbumInfoThread));
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(param);


        }


    }
}
