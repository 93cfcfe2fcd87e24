/*
 * Shows an exception report in a text box, appends the same text to a log file under the user's
 * roaming application data folder, and records which of three buttons the user pressed. The
 * constructor writes the log and sets the default choice. Each button handler sets UserSelection
 * and then closes ExceptionSubFrame, so the frame must be assigned before any button can be
 * clicked. The send button first posts system details and the exception text as a URL-encoded
 * form, and the response is discarded.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.IO;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for ExceptionPopup.xaml
    /// </summary>
    public partial class ExceptionPopup : UserControl
    {
        private static AutoResetEvent Event1 = new AutoResetEvent(false);

        /// <summary>
        /// Keeps the raw exception text for the report; the text box shows it with a timestamp line
        /// in front.
        /// </summary>
        string strDetailException;

        private SubFrame _exceptionSubFrame;
        /// <summary>
        /// Frame that hosts this popup; every button handler calls Close on it, so the owner must
        /// set it after construction.
        /// </summary>
        public SubFrame ExceptionSubFrame
        {
            get { return _exceptionSubFrame; }
            set { _exceptionSubFrame = value; }
        }

        /*********************************************************
         * UserSelection
         * 1: Send Report
         * 2: Continue
         * 3: Stop App
         * *******************************************************/
        private int _userSelection;
        /// <summary>
        /// Holds a Constants.ExceptionHandle value cast to int. It starts as Continue, so a frame
        /// closed without any button press leaves Continue.
        /// </summary>
        public int UserSelection
        {
            get { return _userSelection; }
            set { _userSelection = value; }
        }


        public ExceptionPopup(string strOutput, string strShort)
        {
            InitializeComponent();
            textBox.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\n" + strOutput;
            strDetailException = strOutput;

            // Builds two nested folders one level at a time. CreateDirectory returns without error
            // when a folder already exists, so later popups reuse it.
            string finalpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor";
            System.IO.Directory.CreateDirectory(finalpath);
            finalpath += "\\Kies";
            System.IO.Directory.CreateDirectory(finalpath);

            // Appends instead of overwriting, so every exception shown adds an entry to the same
            // UTF-16 log.
            System.IO.File.AppendAllText(finalpath + "\\Log_Exception.log", "\r\n" + System.DateTime.Now.ToString() + " :\r " + strOutput + "\r\n", Encoding.Unicode);

            UserSelection = (int)Constants.ExceptionHandle.Continue;
        }

        private void btn_Send_Click(object sender, RoutedEventArgs e)
        {
            // The selection is set before the report is sent. The post runs synchronously on the
            // UI thread before the frame closes.
            _userSelection = (int)Constants.ExceptionHandle.ReportException;
            ReportException();
            ExceptionSubFrame.Close();

        }

        private void btn_Go_Click(object sender, RoutedEventArgs e)
        {
            _userSelection = (int)Constants.ExceptionHandle.Continue;
            ExceptionSubFrame.Close();
        }

        private void btn_Stop_Click(object sender, RoutedEventArgs e)
        {
            _userSelection = (int)Constants.ExceptionHandle.ExitApp;
            ExceptionSubFrame.Close();
        }

        /// <summary>
        /// Returns the last IPv4 address among the host's entries: "InterNetwork" is the IPv4 name
        /// of AddressFamily. Returns an empty string when there is none.
        /// </summary>
        private string LocalIPAddress()
        {
            System.Net.IPHostEntry host;
            string localIP = "";
            host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (System.Net.IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    localIP = ip.ToString();
                }
            }
            return localIP;
        }

        private void ReportException()
        {
            string localip = LocalIPAddress();
            string os = Environment.OSVersion.VersionString;
            string locale = System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName;
            string sw = RegistryManager.CurrentVersion;
            string comment = "...";
            string uri = "http://reports.example/ms_exception.jsp";
            // Each of the six values is URL-encoded on its own, so '&' or '=' inside the exception
            // text cannot split fields.
            string param = string.Format("IP={0}&OS_Version={1}&OS_Locale={2}&SW_Version={3}&Error={4}&Comments={5}", System.Net.WebUtility.UrlEncode(localip), System.Net.WebUtility.UrlEncode(os), System.Net.WebUtility.UrlEncode(locale), System.Net.WebUtility.UrlEncode(sw), System.Net.WebUtility.UrlEncode(strDetailException), System.Net.WebUtility.UrlEncode(comment));

            HttpPost(uri, param);
        }


        /// <summary>
        /// Sends the form body, then reads the reply as a trimmed string. A WebException while
        /// writing is ignored and the response is still requested. A WebException while reading
        /// gives null.
        /// </summary>
        private string HttpPost(string uri, string parameters)
        {

            System.Net.WebRequest req = System.Net.WebRequest.Create(uri);
            req.ContentType = "application/x-www-form-urlencoded";
            req.Method = "POST";
            // URL-encoded text holds only ASCII characters, so ASCII encoding loses nothing.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(parameters);
            Stream os = null;
            try
            {
                req.ContentLength = bytes.Length;
                os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
            }
            catch (System.Net.WebException)
            {
            }
            finally
            {
                // Closing the request stream ends the body before GetResponse is called.
                if (os != null)
                {
                    os.Close();
                }
            }

            try
            {
                System.Net.WebResponse resp = req.GetResponse();
                if (resp == null) return null;
                System.IO.StreamReader sr = new System.IO.StreamReader(resp.GetResponseStream());
                return sr.ReadToEnd().Trim();
            }
            catch (System.Net.WebException)
            {
            }

            return null;
        }


    }
}
