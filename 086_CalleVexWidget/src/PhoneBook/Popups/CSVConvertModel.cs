/*
 * Prepares a CSV file for phonebook import: it loads the header row and data rows through one
 * CSVUtil instance and pairs each CSV column with a phonebook field in MappingData, which WPF
 * bindings read through property-change notifications. InitSetting or the public constructor first
 * builds the telephone type dictionary and the language list, then picks an encoding from the
 * stored user language. Choosing an encoding through SelectedEncodingType reloads the file and
 * rebuilds the mapping. The mapping table is shown, and the popup enlarged, only when some column
 * stays unmatched. The same file also holds the language item class, a converter that offers type
 * choices only for telephone columns, and an attached property that stops several selectors over
 * one list from picking the same item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;
using CalleVex.Common.Util.CSVUtil;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using System.Windows.Data;
using System.Text;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.PhoneBook.Popups
{
    public class CSVConvertModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Delimiter and path are kept so that a later change of SelectedEncodingType can reload
        /// the same file with the same delimiter.
        /// </summary>
        private DelimiterType CSVDelType { get; set; }
        private string CSVFilePath { get; set; } = "";
        /// <summary>
        /// One CSVUtil is reused for every reload; SettingInitMappingInfo overwrites its delimiter,
        /// encoding and path before each read.
        /// </summary>
        private CSVUtil m_csvUtil = new CSVUtil();
        private bool _isTypeEnableCheck;
        private AppLanguage _selectedEncodingType;
        public List<string> SuperPhoneBookHeaderList { get; set; }
        /// <summary>
        /// Data rows of the file as split by CSVUtil; the whole list is replaced on each reload.
        /// </summary>
        public List<string[]> CSVItemList = new List<string[]>();
        /// <summary>
        /// Keys are telephone type indices and values are their display labels; filled by
        /// InitTelTypeDic and used as the ItemTypeIndex values set in MatchingTelType.
        /// </summary>
        public Dictionary<int, string> TelTypeDic { get; set; }
        public List<AppLanguage> LanguageList { get; set; }
        /// <summary>
        /// One entry per CSV column, or the entries CSVUtil supplies for modem sources; on reload
        /// it is cleared and refilled in place.
        /// </summary>
        public List<MappingInfo> MappingData { get; set; } 

        public bool IsTypeEnableCheck
        {
            get
            {
                return _isTypeEnableCheck;
            }
            // Each assignment flips the stored flag without reading the assigned value, and
            // MatchingTelType runs with the new state before the flag is stored.
            set
            {
                if (_isTypeEnableCheck == false)
                {
                    MatchingTelType(true);
                    _isTypeEnableCheck = true;
                }
                else
                {
                    MatchingTelType(false);
                    _isTypeEnableCheck = false;
                }
                OnPropertyChanged("IsTypeEnableCheck");
            }
        }
        public AppLanguage SelectedEncodingType
        {
            get
            {
                return _selectedEncodingType;
            }
            set
            {
                // A null selection is ignored, with no notification and no reload.
                if (value == null) return;
                Encoding encodingType = Encoding.Default;
                try
                {
                    // The int overload of CultureInfo takes an LCID, so LanguageCode must be a
                    // valid culture identifier; for example 1042 gives ANSI code page 949 and 1033
                    // gives 1252.
                    CultureInfo culture = new CultureInfo(value.LanguageCode, false);
                    encodingType = Encoding.GetEncoding(culture.TextInfo.ANSICodePage);
                    _selectedEncodingType = value;
                }
                catch (Exception)
                {
                    // When the culture or code page fails, the field keeps the previous selection,
                    // but the file is still reloaded, as UTF-8.
                    encodingType = Encoding.GetEncoding("utf-8");
                }
                OnPropertyChanged("SelectedEncodingType");
                // Reloads the file with the chosen encoding and rebuilds MappingData.
                SettingInitMappingInfo(CSVDelType, encodingType, CSVFilePath);
            }
        }

        internal OnIsMappingTableVisibleChangedDelegate _onIsMappingTableVisibleChanged;
        private bool _isMappingTableVisible;
        public bool IsMappingTableVisible
        {
            get { return _isMappingTableVisible; }
            set
            {
                _isMappingTableVisible = value;
                // Showing the table enlarges the popup to 480; hiding it returns the popup to the
                // compact 160.
                if(_isMappingTableVisible)
                    PopUpHeight = 480;
                else
                    PopUpHeight = 160;
                OnPropertyChanged("IsMappingTableVisible");
            }
        }

        /// <summary>
        /// Starts at the compact height, which matches a hidden table.
        /// </summary>
        private double _popupHeight = 160;
        public double PopUpHeight
        {
            get
            {
                return _popupHeight;
            }
            set
            {
                _popupHeight = value;
                OnPropertyChanged("PopUpHeight");
            }
        }


        /// <summary>
        /// Leaves everything unset; InitSetting must run before the lists and the mapping are used.
        /// </summary>
        internal CSVConvertModel()
        {

        }
        /// <summary>
        /// Loads with DelimiterType.DEFAULT first. If any step throws, it retries once with a comma
        /// delimiter and the system default encoding, and an exception from that retry reaches the
        /// caller. Returns whether the mapping table must be shown, meaning some column stayed
        /// unmatched.
        /// </summary>
        public bool InitSetting(string csvFilePath)
        {
            InitTelTypeDic();
            this.CSVFilePath = csvFilePath;
            this.CSVDelType = DelimiterType.DEFAULT;
            InitAppLanguageList();
            try
            {
                // SetCountryCode loads the file only when the stored language matches a list
                // entry. Otherwise the file is loaded here with the system default encoding.
                SetCountryCode();
                if (MappingData == null)
                    SettingInitMappingInfo(CSVDelType, Encoding.Default, this.CSVFilePath);
            }
            catch(Exception e)
            {
                CSVDelType = DelimiterType.DEL_COMMA;
                SettingInitMappingInfo(CSVDelType, Encoding.Default, this.CSVFilePath);
            }
            return IsMappingTableVisible ;
        }


        /// <summary>
        /// Unlike InitSetting, this uses the caller's delimiter and encoding and has no fallback.
        /// When the stored language matches, the file is read twice: first with the language
        /// encoding inside SetCountryCode, then again on the next line with csvEncodingType, whose
        /// result is the one kept.
        /// </summary>
        public CSVConvertModel(DelimiterType csvDelimiterType, Encoding csvEncodingType, string csvFilePath)
        {
            InitTelTypeDic();
            this.CSVFilePath = csvFilePath;
            this.CSVDelType = csvDelimiterType;
            InitAppLanguageList();
            SetCountryCode();//기본 언어 코드 셋팅
            //CSV File Path 셋팅
            SettingInitMappingInfo(csvDelimiterType, csvEncodingType, csvFilePath);
        }

        /// <summary>
        /// The CSVUtil settings are assigned first so that the header and item reads below use this
        /// delimiter, encoding and path.
        /// </summary>
        private void SettingInitMappingInfo(DelimiterType csvDelimiterType, Encoding csvEncodingType, string csvFilePath)
        {
            m_csvUtil.DelimiterType = csvDelimiterType;
            m_csvUtil.Encoding = csvEncodingType;
            m_csvUtil.SourceFilePath = csvFilePath;

            // These phonebook field names are the targets that CSV headers are matched against.
            SuperPhoneBookHeaderList = m_csvUtil.InitPhoneBookHeader();

            List<string> csvHeader = m_csvUtil.GetCSVHeader();
            CSVItemList = m_csvUtil.GetCSVItems();

            // Clearing rather than replacing keeps the same list instance, so the default view
            // fetched below is the one already tied to it.
            if (MappingData == null)
                MappingData = new List<MappingInfo>();
            else MappingData.Clear();

            int index = 0;
            int _matchCounter = 0;
            bool _visible = false;

            switch (m_csvUtil.SourceType)
            {
                // Modem sources arrive with a ready mapping from CSVUtil, which is copied as is;
                // they count as fully mapped, so the table stays hidden.
                case SourceType.CCSM_MODEM1:
                case SourceType.CCSM_MODEM2:
                    {
                        foreach (var mappingInfo in m_csvUtil.m_MappingInfo)
                        {
                            MappingData.Add(mappingInfo);
                        }
                        _visible = true;

                        break;
                    }
                default:
                    {
                        // The matcher gets a copy, so any change it makes to the header list does
                        // not reach SuperPhoneBookHeaderList; indexList starts as the positions 0
                        // to n-1 of those headers.
                        List<string> headerList = new List<string>(SuperPhoneBookHeaderList);
                        List<int> indexList = new List<int>();
                        for (int i = 0; i < headerList.Count; i++)
                            indexList.Add(i);

                        foreach (var item in csvHeader)
                        {
                            MappingInfo mappingInfo = null;

                            mappingInfo = m_csvUtil.GetMatchedPhonebookFieldCSV(item, index, headerList, indexList);
                            // An unmatched column still gets an entry: an empty field name, its
                            // header text, field index -1 and its column position.
                            if (mappingInfo == null)
                                MappingData.Add(new MappingInfo("", item, -1, index));
                            else
                            {
                                MappingData.Add(mappingInfo);
                                _matchCounter++;
                            }
                            index++;
                        }
                        break;
                    }
            }

            OnPropertyChanged("MappingData");

            // List<T> raises no collection-change events, so the bound view is refreshed
            // explicitly to pick up the refilled entries.
            System.Windows.Data.CollectionViewSource.GetDefaultView(MappingData).Refresh();

            // Example: 5 headers with 4 matched leave _visible false, so the table shows at height
            // 480. If all 5 match, or the file has no header columns (0 equals 0), the table is
            // hidden.
            if (_visible == false)
            {
                if (_matchCounter == csvHeader.Count)
                {
                    _visible = true;
                }
            }

            // _visible here means every column is mapped, so table visibility is its inverse.
            IsMappingTableVisible = _visible ? false : true;
        }

        /// <summary>
        /// Expects MappingData to be built. It tests the header text for resource labels in order,
        /// and the first hit wins, so a header containing both the mobile and the office label gets
        /// 1. The values are TelTypeDic keys: 1 mobile, 17 pager, 37 office (also used for the
        /// company title label), 4 main, 10 fax and 13 the Etc label.
        /// </summary>
        private void MatchingTelType(bool isChecked)
        {
            if (isChecked)
            {
                foreach (var item in MappingData)
                {
                    if (item.CSVHeaderItem.Contains(Res.PHB_PEP_Mobile))
                        item.ItemTypeIndex = 1;
                    else if (item.CSVHeaderItem.Contains(Res.PHB_PEP_Pager))
                        item.ItemTypeIndex = 17;
                    else if (item.CSVHeaderItem.Contains(Res.PHB_PEP_Office))
                        item.ItemTypeIndex = 37;
                    else if (item.CSVHeaderItem.Contains(Res.PHB_CompanyTitle))
                        item.ItemTypeIndex = 37;
                    else if (item.CSVHeaderItem.Contains(Res.PHB_HOME))
                        item.ItemTypeIndex = 4;
                    else if (item.CSVHeaderItem.Contains(Res.PHB_PEP_Fax))
                        item.ItemTypeIndex = 10;
                    else if (item.CSVHeaderItem.Contains(Res.PHB_PEP_Etc))
                        item.ItemTypeIndex = 13;
                    else item.ItemTypeIndex = -1;
                }
            }
            else
            {
                // Unchecking sets every column's type back to -1, whatever set it.
                foreach (var item in MappingData)
                    item.ItemTypeIndex = -1;
            }
        }


        /// <summary>
        /// Reads the Language string from a per-user registry key; a missing key or value yields an
        /// empty string, which matches no list name. The comparison is exact and case-sensitive,
        /// and the first match is assigned through SelectedEncodingType, which reloads the file.
        /// </summary>
        private void SetCountryCode()//언어 코드 셋팅
        {
            string languageName = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies", "Language", "") ?? "";
            for(int i = 0; i< LanguageList.Count;i++)
            {
                if(languageName.Equals(LanguageList[i].Name))
                {
                    SelectedEncodingType = LanguageList[i];
                    break;
                }
            }
        }

        /// <summary>
        /// Each entry holds an LCID, a culture name and a display label. SetCountryCode compares
        /// Name with the registry value, and SelectedEncodingType turns LanguageCode into a code
        /// page. The list is rebuilt from scratch on each call.
        /// </summary>
        private void InitAppLanguageList()
        {
            LanguageList = new List<AppLanguage>();
            LanguageList.Add(new AppLanguage(1042, "ko-KR", Res.SET_GENERAL_Country1));//Korean(Korea)
            LanguageList.Add(new AppLanguage(1033, "en-US", Res.SET_GENERAL_Country2));//English(United States)

            LanguageList.Add(new AppLanguage(2057, "en-GB", Res.SET_GENERAL_Country37));//English(United Kingdom)
            LanguageList.Add(new AppLanguage(2052, "zh-CN", Res.SET_GENERAL_Country3));//Chinese(People's Republic of China);
            LanguageList.Add(new AppLanguage(1028, "zh-TW", Res.SET_GENERAL_Country4));//Chinese(Taiwan)
            LanguageList.Add(new AppLanguage(1043, "nl-NL", Res.SET_GENERAL_Country5));//Dutch(Netherlands)
            LanguageList.Add(new AppLanguage(1036, "fr-FR", Res.SET_GENERAL_Country23));//French(France)
            LanguageList.Add(new AppLanguage(1046, "pt-BR", Res.SET_GENERAL_Country8));//Portuguese(Brazil)
            LanguageList.Add(new AppLanguage(2070, "pt-PT", Res.SET_GENERAL_Country9));//Portuguese(Portugal)
            LanguageList.Add(new AppLanguage(1049, "ru-RU", Res.SET_GENERAL_Country10));//Russian(Russia)
            LanguageList.Add(new AppLanguage(1055, "tr-TR", Res.SET_GENERAL_Country11));//Turkish(Turkey)
            LanguageList.Add(new AppLanguage(1058, "uk-UA", Res.SET_GENERAL_Country12));//Ukrainian(Ukraine)
            LanguageList.Add(new AppLanguage(3082, "es-ES", Res.SET_GENERAL_Country13));//Spanish(Spain)
            LanguageList.Add(new AppLanguage(1054, "th-TH", Res.SET_GENERAL_Country14));//Thai(Thailand)
            LanguageList.Add(new AppLanguage(1031, "de-DE", Res.SET_GENERAL_Country15));//German(Germany)
            LanguageList.Add(new AppLanguage(1026, "bg-BG", Res.SET_GENERAL_Country17));//Bulgarian(Bulgaria)
            LanguageList.Add(new AppLanguage(3076, "zh-HK", Res.SET_GENERAL_Country18));//Chinese(Hong Kong)
            LanguageList.Add(new AppLanguage(1029, "cs-CZ", Res.SET_GENERAL_Country19));//Czech(Czech Republic)
            LanguageList.Add(new AppLanguage(1030, "da-DK", Res.SET_GENERAL_Country20));//Danish(Denmark)
            LanguageList.Add(new AppLanguage(1032, "el-GR", Res.SET_GENERAL_Country21));//Greek(Greece)
            LanguageList.Add(new AppLanguage(1035, "fi-FI", Res.SET_GENERAL_Country22));//Finnish(Finland)
            LanguageList.Add(new AppLanguage(3084, "fr-CA", Res.SET_GENERAL_Country24));//French(Canada)
            LanguageList.Add(new AppLanguage(1037, "he-IL", Res.SET_GENERAL_Country25));//Hebrew(Israel)
            LanguageList.Add(new AppLanguage(1081, "hi-IN", Res.SET_GENERAL_Country26));//Hindi(India)
            LanguageList.Add(new AppLanguage(1050, "hr-HR", Res.SET_GENERAL_Country27));//Croatian(Croatia)
            LanguageList.Add(new AppLanguage(1038, "hu-HU", Res.SET_GENERAL_Country28));//Hungarian(Hungary)
            LanguageList.Add(new AppLanguage(1057, "id-ID", Res.SET_GENERAL_Country29));//Indonesian(Indonesia)
            LanguageList.Add(new AppLanguage(1041, "ja-JP", Res.SET_GENERAL_Country30));//Japanese(Japan)
            LanguageList.Add(new AppLanguage(1045, "pl-PL", Res.SET_GENERAL_Country32));//Polish(Poland)
            LanguageList.Add(new AppLanguage(1048, "ro-RO", Res.SET_GENERAL_Country33));//Romanian(Romania)
            LanguageList.Add(new AppLanguage(1051, "sk-SK", Res.SET_GENERAL_Country34));//Slovak(Slovakia)
            LanguageList.Add(new AppLanguage(1066, "vi-VN", Res.SET_GENERAL_Country36));//Vietnamese(Vietnam)
            LanguageList.Add(new AppLanguage(1086, "ms-MY", Res.SET_GENERAL_Region_MY));//Malay(Malaysia)
            LanguageList.Add(new AppLanguage(1040, "it-IT", Res.SET_GENERAL_Country7));//Italian(Italy)
            LanguageList.Add(new AppLanguage(1053, "sv-SE", Res.SET_GENERAL_Country35));//Swedish(Sweden)
            LanguageList.Add(new AppLanguage(1025, "ar-AE", Res.SET_GENERAL_Country16));//Arabic(U.A.E.)
        }
        
        /// <summary>
        /// Clears first, so repeated calls do not hit duplicate-key exceptions from Dictionary.Add,
        /// and every key must stay unique. Several keys share a label: 4 and 6 both show the home
        /// label, 8, 37, 39 and 40 the office label, and 17 and 41 the pager label. No key 38 is
        /// added.
        /// </summary>
        private void InitTelTypeDic()//핸드폰 타입 Dictionary
        {
            if (TelTypeDic == null)
                TelTypeDic = new Dictionary<int, string>();

            TelTypeDic.Clear();

            string privateType = "";
            string businessType = "";
            string generalType = "";
            string OfficeType = "";
            string HomeType = "";
            string MainType;

            privateType = $"({Res.PHB_PEP_Private})";
            businessType = $"({Res.PHB_BUSINESS})";
            // generalType is empty, so the general variants such as 10, 14 and 31 carry the bare
            // label.
            generalType = string.Format("");
            HomeType = $"{Res.PHB_HOME}";//Home(일반)
            OfficeType = $"{Res.PHB_PEP_Office}";// Office(일반)
            MainType = Res.PHB_HOME;//메인

            TelTypeDic.Add(1, Res.PHB_PEP_Mobile);// "Mobile"
            // privateType and businessType wrap their labels in parentheses, so key 2 reads as the
            // mobile label followed by the private label in parentheses.
            TelTypeDic.Add(2, Res.PHB_PEP_Mobile + privateType);
            TelTypeDic.Add(3, Res.PHB_PEP_Mobile + businessType);
            TelTypeDic.Add(4, MainType);//Main(auto define)
            TelTypeDic.Add(5, Res.PHB_HOME + "(2)");
            TelTypeDic.Add(6, HomeType);//HOME
            TelTypeDic.Add(7, Res.PHB_HOME + "(" + Res.PHB_PEP_Private + ")(2)");
            TelTypeDic.Add(8, OfficeType);    //OfficeType
            TelTypeDic.Add(9, Res.PHB_PEP_Office + "2");//Office(2)
            TelTypeDic.Add(10, Res.PHB_PEP_Fax + generalType);
            TelTypeDic.Add(11, Res.PHB_PEP_Fax + privateType);
            TelTypeDic.Add(12, Res.PHB_PEP_Fax + businessType);
            TelTypeDic.Add(13, Res.PHB_PEP_Etc);
            TelTypeDic.Add(14, Res.PHB_PEP_CamTel + generalType);
            TelTypeDic.Add(15, Res.PHB_PEP_CamTel + privateType);
            TelTypeDic.Add(16, Res.PHB_PEP_CamTel + businessType);
            TelTypeDic.Add(17, Res.PHB_PEP_Pager);
            TelTypeDic.Add(18, Res.PHB_PEP_PushToTalk);
            TelTypeDic.Add(19, Res.PHB_PEP_DTMF);
            TelTypeDic.Add(20, Res.PHB_PEP_BBS);
            TelTypeDic.Add(21, Res.PHB_PEP_Modem);
            TelTypeDic.Add(22, Res.PHB_PEP_CarPhone);
            TelTypeDic.Add(23, Res.PHB_PEP_ISDN);
            TelTypeDic.Add(24, Res.PHB_PEP_PCS);
            TelTypeDic.Add(25, Res.PHB_PEP_VoiceMessage);
            TelTypeDic.Add(37, Res.PHB_PEP_Office);
            TelTypeDic.Add(27, "Callback");
            TelTypeDic.Add(28, "TTY/TDD");
            TelTypeDic.Add(29, "Telex");
            TelTypeDic.Add(30, Res.PHB_PEP_RadioTel);
            TelTypeDic.Add(31, Res.PHB_PEP_InternetPhone + generalType);
            TelTypeDic.Add(32, Res.PHB_PEP_InternetPhone + privateType);
            TelTypeDic.Add(33, Res.PHB_PEP_InternetPhone + businessType);
            TelTypeDic.Add(34, Res.PHB_PEP_InternetPhone);
            TelTypeDic.Add(35, Res.PHB_PEP_InternetPhone + "(" + Res.PHB_PEP_Private + ")");
            TelTypeDic.Add(36, Res.PHB_PEP_InternetPhone + "(" + Res.PHB_BUSINESS + ")");
            TelTypeDic.Add(26, Res.PHB_PEP_AssistantTelephone);
            TelTypeDic.Add(39, Res.PHB_PEP_Office);//Company Main(auto define)
            TelTypeDic.Add(40, Res.PHB_PEP_Office);
            TelTypeDic.Add(41, Res.PHB_PEP_Pager);
            TelTypeDic.Add(42, "MMS");
            TelTypeDic.Add(43, Res.SCH_MainWnd_custom);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is null while nothing is subscribed, and then nothing is raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// ToString returns DisplayName, so a control that shows the object directly displays the
    /// localized label.
    /// </summary>
    public class AppLanguage
    {
        public AppLanguage(int code, string name, string displayname)
        {
            Name = name;
            LanguageCode = code;
            DisplayName = displayname;
        }
        public string Name { get; set; }
        public int LanguageCode { get; set; }
        public string DisplayName{ get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// Passes the type list through only for telephone columns, whose header contains both the
    /// detail phone label and the telephone label in parentheses. Any other header, or a null or
    /// empty one, gets null, so those columns offer no type choices. Conversion back is not
    /// supported.
    /// </summary>
    public class TypeComboBoxConveter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //values[0] Data
            //values[1] Type DicString 
            
            string strHeader = values[0] as string;
            if (string.IsNullOrEmpty(strHeader)) return null;

            if (strHeader.Contains(Res.PHB_DetailPhoneName) && strHeader.Contains("("+Res.PHB_CSV_Telephone+")"))
                return values[1];

            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Attached property that gives each Selector bound to the same collection its own filtered
    /// view, which hides items picked in the other selectors. State is static and keyed by the
    /// collection object, so all selectors sharing one collection share one selected list and one
    /// set of views.
    /// </summary>
    public class FilteredItemsSourcePropertyUtil
    {
        /// <summary>
        /// Registered with a change callback that does all the wiring when the property is set.
        /// </summary>
        public static readonly DependencyProperty FilteredItemsSourceProperty = DependencyProperty.RegisterAttached("FilteredItemsSource", typeof(System.Collections.IEnumerable), typeof(FilteredItemsSourcePropertyUtil), new UIPropertyMetadata(null, new PropertyChangedCallback(OnFilteredItemsSourceChanged)));

        public static System.Collections.IEnumerable GetFilteredItemsSource(System.Windows.Controls.Primitives.Selector obj)
        {
            return (System.Collections.IEnumerable)obj.GetValue(FilteredItemsSourceProperty);
        }
        public static void SetFilteredItemsSource(System.Windows.Controls.Primitives.Selector obj, System.Collections.IEnumerable value)
        {
            obj.SetValue(FilteredItemsSourceProperty, value);
        }
        /// <summary>
        /// Items picked so far for each source collection, across all selectors bound to it.
        /// </summary>
        public static Dictionary<System.Collections.IEnumerable, List<object>> SelectedItems { get; set; } = new Dictionary<System.Collections.IEnumerable, List<object>>();

        /// <summary>
        /// Every view created for a source collection, kept so that all of them can be refreshed
        /// together.
        /// </summary>
        public static Dictionary<System.Collections.IEnumerable, List<CollectionViewSource>> Sources { get; set; } = new Dictionary<System.Collections.IEnumerable, List<CollectionViewSource>>();

        /// <summary>
        /// 프로퍼티가 바인딩될때 실행되는 메소드이다.
        /// </summary>
        /// <param name="Sender">Dependency Object to which the Filtered Items property is bound.</param>
        /// <param name="e">binding infromation.</param>
        public static void OnFilteredItemsSourceChanged(DependencyObject Sender, DependencyPropertyChangedEventArgs e)
        {
            //Validates that the bound target is the correct type
            if (!(Sender is System.Windows.Controls.Primitives.Selector)) return;

            //Cast the target and source of the binding to their runtime types
            System.Windows.Controls.Primitives.Selector Target = Sender as System.Windows.Controls.Primitives.Selector;

            //Ensure that the binding is valid
            if (e.NewValue != null)
            {
                System.Collections.IEnumerable NewValue = e.NewValue as System.Collections.IEnumerable;

                //Start ensuring that all of the relevant objects are initialied
                if (!Sources.ContainsKey(NewValue))
                {
                    Sources[NewValue] = new List<CollectionViewSource>();
                }

                if (!SelectedItems.ContainsKey(NewValue))
                {
                    SelectedItems[NewValue] = new List<object>();
                }

                /* Initializes the source with the binding context of the source, which causes our filtered source to follow the correct 
                   selected index.  It then configures the filter to select only those items which are in the current view, plus those 
                   which are not selected by any other source.  Once this is done, it adds the newly constructed source to a list of 
                   sources which coresponds to the relevant source */

                CollectionViewSource Source = new CollectionViewSource()
                {
                    Source = NewValue
                };
                // The view starts with no current item, and while CurrentItem is null the filter
                // lets every item through.
                Source.View.MoveCurrentTo(null);

                Source.View.Filter = delegate (object O)
                {
                    // Example: three selectors over A, B and C that hold A, B and C each see only
                    // their own item. If the third has nothing picked, its current item is null
                    // and it sees all three.
                    return (Source.View.CurrentItem == null
                        || Source.View.CurrentItem == O
                        || !SelectedItems[NewValue].Contains(O));
                };
                Sources[NewValue].Add(Source);

                //Binds the source of each filtered source to the filtered source 
                Target.IsSynchronizedWithCurrentItem = true;
                // Synchronizing makes the selection move the view's current item, which the filter
                // depends on.
                Target.SelectionChanged += new SelectionChangedEventHandler(Target_SelectionChanged);
                Target.SetBinding(System.Windows.Controls.Primitives.Selector.ItemsSourceProperty, new Binding() { Source = Source });

            }
        }

        /// <summary>
        /// 리스트의 선택이 바뀌면 호출되는 메소드이다.
        /// </summary>
        /// <param name="sender">리스트를 포함한 컨트롤</param>
        /// <param name="e">선택된 항목 정보</param>
        private static void Target_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Update the selected items list
            var currentList = FilteredItemsSourcePropertyUtil.GetFilteredItemsSource(sender as System.Windows.Controls.Primitives.Selector);
            // Only the first removed item and the first added item are handled, which fits single
            // selection; the Contains checks keep each item in the list at most once.
            if (e.RemovedItems.Count > 0 && SelectedItems[currentList].Contains(e.RemovedItems[0]))
                SelectedItems[currentList].Remove(e.RemovedItems[0]);
            if (e.AddedItems.Count > 0 && !SelectedItems[currentList].Contains(e.AddedItems[0]))
                SelectedItems[currentList].Add(e.AddedItems[0]);

            // Refresh the view
            foreach (var Source in Sources[currentList])
            {
                // Refresh reruns the filter in every view, so an item just picked disappears from
                // the other selectors and a released one reappears.
                Source.View.Refresh();
            }
        }
    }
}
