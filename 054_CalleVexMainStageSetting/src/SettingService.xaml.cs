/*
 * A WPF settings page that lists web sharing services as rows, lets the user choose which services
 * to use, saves those choices through RegistryManager and shows whether each service is logged in.
 * The constructor builds default rows for the current region, with login state read from the
 * static SiteStatus bits. The Loaded handler binds the list and adds the accepted image and movie
 * formats to each row. Checkbox handlers set IsModified, which enables the parent window's apply
 * button. WriteToRegistry and ReadFromRegistry copy row state to and from the registry, and
 * ResetUI runs them in sequence. The page also holds Rijndael string helpers, a visual-tree name
 * search, and attached properties that make a PasswordBox password bindable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Data;
using System.Linq;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

using System.Collections.Generic;
using System.Collections;

using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Collections.ObjectModel;


namespace CalleVex.MainStage.Setting
{	
    public partial class SettingService : Page
    {

        /// <summary>
        /// Login state for each service, shared by the whole process, with one bit per WebApiType
        /// value. Index 0 to 10 is valid; any other index throws ArgumentOutOfRangeException.
        /// </summary>
        public static BitArray SiteStatus = new BitArray(11);

        /// <summary>
        /// These numeric values are the bit indexes into SiteStatus. The code below uses literal
        /// numbers, so a literal such as 7 refers to RenRen.
        /// </summary>
        public enum WebApiType
        {    
            Daum = 0,
            Flickr = 1,
            Picasa = 2,
            YouTube = 3,
            Facebook = 4,
            Myspace = 5,
            NaverBlog = 6,
            RenRen = 7,
            Kaixin = 8,
            Photobucket = 9,
            NotSupport = 10,
        };


        /// <summary>
        /// The ASCII bytes of this string become the Rijndael key. Their count must be a key size
        /// the algorithm accepts, or the assignment of rm.Key throws.
        /// </summary>
        private const string _rgbKey = "PLACEHOLDER_KEY_0123456789ABCDEF";
        /// <summary>
        /// The ASCII bytes of this string become the IV. Their count must equal the 16-byte block
        /// size of RijndaelManaged, or the assignment of rm.IV throws.
        /// </summary>
        private const string _rgbIV = "PLACEHOLDER_IV__";

        public bool _isModified = false;
        /// <summary>
        /// Setting this to true looks up the ancestor SettingMainWindow in the visual tree and
        /// enables its apply button. Setting it to false only clears the flag and leaves the button
        /// as it is. If the page is not hosted in that window, only the flag changes.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value == true)
                {
                    SettingMainWindow SettingMainWindow = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (SettingMainWindow != null)
                        SettingMainWindow.ui_btnApply.IsEnabled = true;
                }
                _isModified = value;
            }
        }

        private static SettingService _instance;
        /// <summary>
        /// Creates a page on first access if none exists. The constructor also stores itself here,
        /// so this always returns the most recently constructed page.
        /// </summary>
        public static SettingService Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SettingService();
                return _instance;
            }

            set
            {
                _instance = value;
            }
        }
        /// <summary>
        /// Đăng nhập
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Status"></param>
        public static void Login(int type, bool Status)
        {
            // Only flips the shared bit. Rows that are already built are not refreshed; the string
            // overload of Login does that.
            SettingService.SiteStatus[type] = Status;
        }
        /// <summary>
        /// Kiểm tra đăng nhập
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool GetLoginStatus(int type)
        {
            return SettingService.SiteStatus[type];
        }

        /// <summary>
        /// Updates the IsConnect flag of every row whose Service name equals Sitetype. IsConnect
        /// raises a change notification, so the list redraws. Does nothing before any page exists,
        /// and does nothing when no row matches.
        /// </summary>
        public static void Login(string Sitetype, bool Islogin)
        {
            if (_instance != null)
            {
                // The loop is bounded by the list's item count but indexes data. This relies on
                // the list being bound to data, which the Loaded handler sets up.
                for (int i = 0; i < _instance.ui_lsvService.Items.Count; i++)
                {
                    if (_instance.data[i].Service == Sitetype)
                        _instance.data[i].IsConnect = Islogin;
                }
            }
        }
        /// <summary>
        /// Rows shown in ui_lsvService. The position of a row in data is treated as the position of
        /// the matching list item.
        /// </summary>
        public ObservableCollection<ListData> data = new ObservableCollection<ListData>();
        public ObservableCollection<ListData> dataTempForPageMove = new ObservableCollection<ListData>();


        /// <summary>
        /// Builds the default rows before any registry read. Each row starts in use, with message
        /// input off and IsConnect taken from SiteStatus. For example, region "CN" yields RenRen
        /// (bit 7) and Kaixin (bit 8). Region "KR" yields Daum and NaverBlog followed by YouTube,
        /// Myspace, Facebook and Flickr. Any other region yields the last four only.
        /// </summary>
        public SettingService()
        {
            InitializeComponent();

            data.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(data_CollectionChanged);

            if (Common.Util.RegistryManager.Region == "CN")
            {
                data.Add(new ListData(true, "RenRen", false, SettingService.GetLoginStatus(7)));
                data.Add(new ListData(true, "Kaixin", false, SettingService.GetLoginStatus(8)));
            }
            else
            {
                if (Common.Util.RegistryManager.Region == "KR")
                {
                    data.Add(new ListData(true, "Daum", false, SettingService.GetLoginStatus(0)));
                    data.Add(new ListData(true, "NaverBlog", false, SettingService.GetLoginStatus(6)));
                }
                data.Add(new ListData(true, "YouTube", false, SettingService.GetLoginStatus(3)));
                data.Add(new ListData(true, "Myspace", false, SettingService.GetLoginStatus(5)));
                data.Add(new ListData(true, "Facebook", false, SettingService.GetLoginStatus(4)));
                data.Add(new ListData(true, "Flickr", false, SettingService.GetLoginStatus(1)));
            }

            // Makes the page itself the binding source for its XAML.
            this.DataContext = this;

            Loaded += new RoutedEventHandler(SettingService_Loaded);

            // Stores this page as the shared instance, replacing any earlier one, so the static
            // Login overload reaches this page's rows.
            _instance = this;
        }
        bool _isLoaded = false;
        /// <summary>
        /// Runs its body only once per page, because the _isLoaded guard stops later Loaded events
        /// from repeating it. It binds the list, then refreshes IsConnect from SiteStatus for each
        /// row. It also sets the media kind and the comma-separated file extensions each service
        /// accepts. A service with no branch here keeps the empty strings set by the ListData
        /// constructor.
        /// </summary>
        void SettingService_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isLoaded == false)
            {
                _isLoaded = true;
                // This binding must happen before the loop below, because the loop's bound,
                // Items.Count, only reflects data after ItemsSource is set.
                ui_lsvService.ItemsSource = data;
                for (int i = 0; i < _instance.ui_lsvService.Items.Count; i++)
                {
                    if (_instance.data[i].Service == "RenRen")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[7];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "bmp,gif,jpeg,jpg,png";
                    }
                    else if (_instance.data[i].Service == "Daum")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[0];
                        _instance.data[i].MovieType = "MOVIE";
                        _instance.data[i].MovFormat = "svi,asf,avi,dv,flv,k3g,mov,mpeg,mpg,mp4,skm,wmv,3gp";
                    }
                    else if (_instance.data[i].Service == "Facebook")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[4];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "gif,jpg,png,psd,tiff,jp2,iff,xbm,tif";
                    }
                    else if (_instance.data[i].Service == "Flickr")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[1];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "bmp,gif,jpeg,jpg,png,wbmp";
                    }
                    else if (_instance.data[i].Service == "Picasa")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[2];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "bmp,gif,jpeg,png";
                    }
                    else if (_instance.data[i].Service == "Photobucket")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[9];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "jpg,jpeg,gif,png,bmp";
                        // Photobucket is the only service given both a picture list and a movie
                        // list.
                        _instance.data[i].MovieType = "MOVIE";
                        _instance.data[i].MovFormat = "3g2,3gp,3gp2,2gpp,3p,asf,avi,divx,dv,dvx,flv,moov,mov,mp4,mpeg4,mpg4,mpe,mpeg,mpg,qt,wmv,xvid";
                    }
                    else if (_instance.data[i].Service == "Kaixin")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[8];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "gif,jpeg,jpg,png";
                    }
                    else if (_instance.data[i].Service == "Myspace")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[5];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "jpg,gif,bmp,tiff,png,tif";
                    }
                    else if (_instance.data[i].Service == "NaverBlog")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[6];
                        _instance.data[i].ImageType = "PICTURE";
                        _instance.data[i].ImgFormat = "gif,jpeg,jpg,png";
                    }
                    else if (_instance.data[i].Service == "YouTube")
                    {
                        _instance.data[i].IsConnect = SettingService.SiteStatus[3];
                        _instance.data[i].MovieType = "MOVIE";
                        _instance.data[i].MovFormat = "svi,asf,avi,divx,mov,mpeg,mpg,mp4,skm,wmv,3gp";
                    }
                }
            }
        }

        void data_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Marks the page as modified, then counts the rows that are in use. As soon as the running
        /// count passes 3, the checkbox that raised the event is unchecked. For example, if rows 0
        /// to 3 are all in use, the count reaches 4 at i = 3 and the box is cleared. The sender
        /// must be a CheckBox, or the cast throws.
        /// </summary>
        private void ui_chbColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            
            int iCount = 0;
            for (int i = 0; i < ui_lsvService.Items.Count; i++)
            {
                if (data[i].IsServiceUse)
                    iCount++;
                if (iCount > 3)
                    ((CheckBox)sender).IsChecked = false;
            }
        }

        private void ui_chbColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_chbSiteUse_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        
        public void RegistryManager_RegistryChanged()
        {
        }

        /// <summary>
        /// Marks the page as modified and sets every row to in use. It then saves the rows, raises
        /// the registry-changed notification and rebuilds the rows from the registry. The rebuild
        /// matters because IsServiceUse raises no change notification, so the list would not show
        /// the new values otherwise.
        /// </summary>
        public void ResetUI()
        {
            IsModified = true;
            for (int i = 0; i < ui_lsvService.Items.Count; i++)
            {
                data[i].IsServiceUse = true;
            }
            WriteToRegistry();
            Common.Util.RegistryManager.CallRegistryChanged();
            ReadFromRegistry();            
        }

        /// <summary>
        /// Clears data and rebuilds it from the registry. Each row gets its shown flag and
        /// message-input flag from RegistryManager, and its connection state from SiteStatus.
        /// Region "CN" returns after its two rows. Region "KR" adds Daum and NaverBlog ahead of the
        /// four shared services, and other regions get only those four. Because the rows are new
        /// objects, formats set earlier by the Loaded handler are not carried over.
        /// </summary>
        public void ReadFromRegistry()
        {
            data.Clear();

            if (Common.Util.RegistryManager.Region == "CN")
            {
                data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.RenRen), "RenRen", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.RenRen), SettingService.GetLoginStatus(7)));
                data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.Kaixin), "Kaixin", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Kaixin), SettingService.GetLoginStatus(8)));
                return;
            }        
            else if (Common.Util.RegistryManager.Region == "KR")
            {
                data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.Daum), "Daum", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Daum), SettingService.GetLoginStatus(0)));
                data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.NaverBlog), "NaverBlog", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.NaverBlog), SettingService.GetLoginStatus(6)));
            }
            data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.Youtube), "YouTube", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Youtube), SettingService.GetLoginStatus(3)));
            data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.Facebook), "Facebook", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Facebook), SettingService.GetLoginStatus(4)));
            data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.Myspace), "Myspace", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Myspace), SettingService.GetLoginStatus(5)));
            data.Add(new ListData(Common.Util.RegistryManager.IsToWebShow(Common.Util.RegistryManager.SettingToWebType.Flickr), "Flickr", Common.Util.RegistryManager.IsToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Flickr), SettingService.GetLoginStatus(1)));
        }
        
        /// <summary>
        /// Writes each row's in-use flag and message-input flag under the matching
        /// SettingToWebType, chosen by the row's Service name. Names without a branch are skipped.
        /// </summary>
        public void WriteToRegistry()
        {
            for (int i = 0; i < ui_lsvService.Items.Count; i++)
            {
                // A service that is turned off is also shown as disconnected. Setting IsConnect
                // raises a notification, so the list updates before the registry write.
                if (!data[i].IsServiceUse)
                    data[i].IsConnect = false;

                if (data[i].Service == "Daum")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Daum, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Daum, data[i].IsInputMessage);
                }
                else if (data[i].Service == "NaverBlog")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.NaverBlog, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.NaverBlog, data[i].IsInputMessage);
                }
                else if (data[i].Service == "RenRen")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.RenRen, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.RenRen, data[i].IsInputMessage);
                }
                else if (data[i].Service == "Kaixin")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Kaixin, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Kaixin, data[i].IsInputMessage);
                }
                else if (data[i].Service == "YouTube")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Youtube, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Youtube, data[i].IsInputMessage);
                }
                else if (data[i].Service == "Facebook")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Facebook, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Facebook, data[i].IsInputMessage);
                }
                else if (data[i].Service == "Myspace")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Myspace, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Myspace, data[i].IsInputMessage);
                }
                else if (data[i].Service == "Flickr")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Flickr, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Flickr, data[i].IsInputMessage);
                }
                else if (data[i].Service == "Picasa")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Picasa, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Picasa, data[i].IsInputMessage);
                }
                else if (data[i].Service == "Photobucket")
                {
                    Common.Util.RegistryManager.SetToWebShow(Common.Util.RegistryManager.SettingToWebType.Photobucket, data[i].IsServiceUse);
                    Common.Util.RegistryManager.SetToWebInputUse(Common.Util.RegistryManager.SettingToWebType.Photobucket, data[i].IsInputMessage);
                }
            }
        }

        /// <summary>
        /// Encrypts the text with Rijndael using the fixed key and IV, and returns the result as
        /// Base64. An empty string is returned unchanged rather than encrypted.
        /// </summary>
        private string EncryptString(string inputText)
        {
            if (inputText == string.Empty)
                return inputText;

            MemoryStream ms = null;
            CryptoStream encStream = null;
            StreamWriter sw = null;
            RijndaelManaged rm = null;

            try
            {
                rm = new RijndaelManaged();
                rm.Key = Encoding.ASCII.GetBytes(_rgbKey);
                rm.IV = Encoding.ASCII.GetBytes(_rgbIV);
                ICryptoTransform encryptor = rm.CreateEncryptor(rm.Key, rm.IV);

                ms = new MemoryStream();
                encStream = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                // StreamWriter writes UTF-8 by default. DecryptString's StreamReader decodes the
                // same way, so round trips keep non-ASCII text.
                sw = new StreamWriter(encStream);
                sw.Write(inputText);
            }
            finally
            {
                // The writer, crypto stream and memory stream are closed in that order. Closing
                // the writer flushes it and finishes the crypto stream, which writes the final
                // padded block. Reading ms before that point would lose the last block.
                if (sw != null)
                    sw.Close();
                if (encStream != null)
                    encStream.Close();
                if (ms != null)
                    ms.Close();
                if (rm != null)
                    rm.Clear();
            }

            // MemoryStream.ToArray still returns the buffer after the stream is closed, so reading
            // it after the finally block returns the complete ciphertext.
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// Reverses EncryptString: it decodes the Base64 input, decrypts it with the same key and
        /// IV, and reads the result as text. An empty string is returned unchanged. Input that is
        /// not valid Base64 throws FormatException. Ciphertext that does not decrypt cleanly throws
        /// from ReadToEnd, and the finally block still releases the streams.
        /// </summary>
        private string DecryptString(string inputText)
        {
            if (inputText == string.Empty)
                return inputText;

            MemoryStream ms = null;
            CryptoStream decStream = null;
            StreamReader sr = null;
            RijndaelManaged rm = null;
            string outputText = null;

            try
            {
                rm = new RijndaelManaged();
                rm.Key = Encoding.ASCII.GetBytes(_rgbKey);
                rm.IV = Encoding.ASCII.GetBytes(_rgbIV);
                ICryptoTransform decryptor = rm.CreateDecryptor(rm.Key, rm.IV);

                ms = new MemoryStream(Convert.FromBase64String(inputText));
                decStream = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
                sr = new StreamReader(decStream);
                outputText = sr.ReadToEnd();
            }
            finally
            {
                if (sr != null)
                    sr.Close();
                if (decStream != null)
                    decStream.Close();
                if (ms != null)
                    ms.Close();
                if (rm != null)
                    rm.Clear();
            }

            return outputText;
        }

        /// <summary>
        /// Searches depth-first from root, using an explicit stack instead of recursion, and
        /// returns the first element whose Name matches, or null. Children are pushed in index
        /// order and popped in reverse, so later siblings are checked first. Only FrameworkElement
        /// children are descended into, so anything below another kind of visual is never reached.
        /// The root itself is checked first.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            Stack<FrameworkElement> stack = new Stack<FrameworkElement>();
            stack.Push(root);

            while (stack.Count > 0)
            {
                FrameworkElement current = stack.Pop();
                if (current.Name == name)
                {
                    return current;
                }

                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; ++i)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (child is FrameworkElement)
                    {
                        stack.Push((FrameworkElement)child);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Attached Password value, kept in sync with a PasswordBox's Password.
        /// PasswordBox.Password is not a dependency property, so it cannot be bound directly. The
        /// default is an empty string, and each change runs OnPasswordPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(SettingService), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// Setting Attach to true on a PasswordBox subscribes it to PasswordChanged, so typing
        /// flows into the attached Password. Setting it back to false unsubscribes it.
        /// </summary>
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(SettingService), new PropertyMetadata(false, Attach));
        /// <summary>
        /// A per-box guard that is true only while PasswordChanged is copying the box's text into
        /// the attached property. It stops OnPasswordPropertyChanged from writing the same text
        /// back into the box.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(SettingService));

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        /// <summary>
        /// Pushes a new attached Password value into the box. The handler is removed around the
        /// assignment so that setting box.Password does not raise PasswordChanged and start a loop.
        /// The write is skipped when the change came from the box itself, as signalled by
        /// IsUpdating. The handler is subscribed again afterwards. The sender is assumed to be a
        /// PasswordBox.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            passwordBox.PasswordChanged -= PasswordChanged;
            if (!(bool)GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
                
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        /// <summary>
        /// Ignores elements that are not a PasswordBox. For a PasswordBox, it forces the font size
        /// to 9 on every change of Attach, then moves the PasswordChanged subscription according to
        /// the old and new values. Unsubscribing on the old value keeps the handler from being
        /// added twice.
        /// </summary>
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }
            passwordBox.FontSize = 9;

            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        /// <summary>
        /// Copies the text the user typed into the attached Password, with IsUpdating set for the
        /// duration of the copy. The property-changed callback sees the flag and does not write
        /// back into the box, which would reset its text and caret. The flag is cleared afterwards
        /// so that later changes from bindings reach the box again.
        /// </summary>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }

    /// <summary>
    /// One service row in the settings list. Only IsConnect and the four format properties raise
    /// PropertyChanged. IsServiceUse, Service and IsInputMessage change silently, so the UI shows
    /// new values of these only when the row is rebuilt or rebound.
    /// </summary>
    public class  ListData : INotifyPropertyChanged
    {
        private bool _isServiceUse;
        private string _serviceName;
        private bool _isInputMsg;
        private bool _isConnect;
        
        private string _ImageType;
        private string _MovieType;
        private string _ImgFormat;
        private string _MovFormat;

        public bool IsServiceUse
        {
            get { return _isServiceUse; }
            set { _isServiceUse = value; }
        }

        public string Service
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }

        public bool IsInputMessage
        {
            get { return _isInputMsg; }
            set { _isInputMsg = value; }
        }

        public bool IsConnect
        {
            get { return _isConnect; }
            set { _isConnect = value; Notify("IsConnect"); }
        }

        public string ImageType
        {
            get { return _ImageType; }
            set { _ImageType = value; Notify("ImageType"); }
        }

        public string MovieType
        {
            get { return _MovieType; }
            set { _MovieType = value; Notify("MovieType"); }
        }
        public string ImgFormat
        {
            get { return _ImgFormat; }
            set { _ImgFormat = value; Notify("ImgFormat"); }
        }
        public string MovFormat
        {
            get { return _MovFormat; }
            set { _MovFormat = value; Notify("MovFormat"); }
        }

        /// <summary>
        /// The four media strings start as empty strings rather than null. Services that the Loaded
        /// handler does not fill in therefore bind to empty text.
        /// </summary>
        public ListData(bool bIsUse, string strName, bool bIsInputMsg, bool bIsConnect)
        {
            _isServiceUse = bIsUse;
            _serviceName = strName;
            _isInputMsg = bIsInputMsg;
            _isConnect = bIsConnect;
            _ImageType = "";
            _MovieType = "";
            _ImgFormat = "";
            _MovFormat = "";
        }

        #region INotfyPropertyChanged interface 		
        /// <summary>
        /// Holds the combined PropertyChanged subscribers. It is null when no one is subscribed.
        /// </summary>
        private PropertyChangedEventHandler d;

        /// <summary>
        /// Explicit add and remove accessors that combine delegates into d. The Synchronized
        /// attribute locks the instance during each add or remove.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { d = (PropertyChangedEventHandler)Delegate.Combine(d, value); }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { d = (PropertyChangedEventHandler)Delegate.Remove(d, value); }
        }

        /// <summary>
        /// Raises PropertyChanged for the given property name. With no subscribers it does nothing.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.d != null)
            {
                this.d(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
