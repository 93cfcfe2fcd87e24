/*
 * Lets the user pair each phonebook field with a column of a CSV file, showing one row per field
 * in ui_lsvMap. The host sets CsvFilePath, CsvDelimiter and CsvEncoding before the control is
 * loaded; the Loaded handler copies them into the shared m_csvUtil and queues LoadThread on the
 * dispatcher, which reads the headers and builds convertModel. While the user picks columns,
 * SetComboItem disables other rows that chose the same column and re-enables them when the
 * conflict goes away. OK turns the enabled rows into MappingData and closes the hosting SubFrame
 * with an OK result; Cancel closes it with Cancel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using System.Diagnostics;
using System.Collections.ObjectModel;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Common;
using CalleVex.Common.Util.CSVUtil;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using CalleVex.UI.Events;
using System.Text;
using System.Windows.Threading;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls.CSVPopup {
    public partial class CSVMapping : UserControl {
        #region Properties

        /// <summary>
        /// One reader serves both the load path and the OK path: the Loaded handler configures it,
        /// LoadThread reads headers and rows through it, and PrepareOK asks it again for the
        /// MappingInfo of each phonebook field.
        /// </summary>
        private CSVUtil m_csvUtil = new CSVUtil();

        /// <summary>
        /// Field names come from InitPhoneBookHeader, and LoadThread builds at most one ConvertItem
        /// row per entry.
        /// </summary>
        private List<string> m_PhoneBookHeaderList = new List<string>();
        /// <summary>
        /// Raw CSV header strings; m_csvHeaders holds one CSVHeader per entry of this list, in the
        /// same order.
        /// </summary>
        private List<string> m_CVSHeaderList = new List<string>();
        private List<CSVHeader> m_csvHeaders = new List<CSVHeader>();

        /// <summary>
        /// Data rows are filled by GetCSVItems only after the header check in LoadThread passes.
        /// </summary>
        private List<string[]> m_CSVItemList = new List<string[]>();

        private PhoneBookGroupItems m_PhonebookGroupItems = new PhoneBookGroupItems();
        private GroupMacthItem m_GroupMatchItem = new GroupMacthItem();
        #region .. Properties ..

        /// <summary>
        /// Stays null until PrepareOK finds a row with both a MappingInfo and a chosen column, so a
        /// caller reading it after OK must allow for null.
        /// </summary>
        public List<MappingInfo> MappingData { get; set; }

        public List<string[]> CSVItemList {
            get {
                return m_CSVItemList;
            }
            set {
                m_CSVItemList = value;
            }
        }

        /// <summary>
        /// Defaults come from Initialize; these three values are copied into m_csvUtil only in the
        /// Loaded handler, so they must be set before the control is loaded.
        /// </summary>
        public DelimiterType CsvDelimiter { get; set; }

        public System.Text.Encoding CsvEncoding { get; set; }

        /// <summary>
        /// An empty path makes the Loaded handler return without loading anything, which leaves the
        /// list empty.
        /// </summary>
        public string CsvFilePath { get; set; }

        #endregion





        private ConvertItem _selectedItem;
        /// <summary>
        /// Null until LoadThread builds it; SetComboItem, IsExist and PrepareOK iterate its
        /// ConvertItems, and if it is still null the exception is caught and logged by SetComboItem
        /// or PrepareOK.
        /// </summary>
        private ConvertModel convertModel;

        #endregion
        #region Constructor
        /// <summary>
        /// Phonebook CSV Mapping Constructor
        /// </summary>
        public CSVMapping() {
            InitializeComponent();

            Initialize();
            Loaded += new RoutedEventHandler(CSVMapping_Loaded);
        }

        private void Initialize() {
            CsvDelimiter = DelimiterType.Comma;
            CsvFilePath = string.Empty;
            CsvEncoding = Encoding.Default;
        }

        #endregion

        #region LoadFileHeader
        /// <summary>
        /// Load Header list from CSV
        /// </summary>
        /// <returns></returns>
        private List<String> LoadCSVFileHeader() {
            // Pushes the current settings into m_csvUtil and reads the header; on failure the
            // error is logged and the previous contents of m_CVSHeaderList, empty at first, are
            // returned.
            try {
                m_csvUtil.DelimiterType = CsvDelimiter;
                m_csvUtil.Encoding = CsvEncoding;
                m_csvUtil.SourceFilePath = CsvFilePath;
                m_CVSHeaderList = m_csvUtil.GetCSVHeader();
            } catch(Exception ex) {
                WriteError(ex);
            }
            return m_CVSHeaderList;
        }
        #endregion

        #region SetComboBox
        /// <summary>
        /// Select ComboBox Item and Setting Combobox dataContext 
        /// </summary>
        /// <param name="sender">Combobox Control</param>
        /// <param name="item">ConvertItem in problist</param>
        /// <param name="listIndex">Convertitem list Index</param>
        /// <param name="comboIndex">combobox text index </param>
        private void SetComboItem(object sender, ConvertItem item, int listIndex, int comboIndex) {
            // Walks every row. The changed row is re-enabled if IsExist reports -1. Another row
            // excepted from this listIndex is restored once its column differs from comboIndex.
            // Any other row already on comboIndex is disabled and tagged with listIndex. Example:
            // B is on column 2 and the user sets A to 2, so B becomes IsExcepted with A's
            // listIndex. When A later moves to 3, B's ExceptedIndex matches and its column 2
            // differs from 3, so B is enabled again.
            try {
                foreach(ConvertItem cvItem in convertModel.ConvertItems) {
                    if(cvItem.Equals(item)) {
                        if(IsExist(item, listIndex, comboIndex) == -1) {
                            cvItem.IsEnabled = true;
                            cvItem.IsExcepted = false;
                            cvItem.ExceptedIndex = -1;
                        }
                    } else if(cvItem.IsExcepted) {
                        if(cvItem.ExceptedIndex == listIndex && cvItem.SelectIndex != comboIndex) {
                            cvItem.IsEnabled = true;
                            cvItem.IsExcepted = false;
                            cvItem.ExceptedIndex = -1;
                        }
                    } else if(cvItem.SelectIndex == comboIndex) {
                        cvItem.IsExcepted = true;
                        cvItem.IsEnabled = false;
                        cvItem.ExceptedIndex = listIndex;
                    }


                }

                item.SelectIndex = comboIndex;

            } catch(Exception ex) {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Counts from -1 and returns the counter at the first other row whose SelectIndex equals
        /// comboIndex, or Count - 1 when none does. Example: with rows A, B, C, item B and
        /// comboIndex 2, the result is -1 if A is on 2, 1 if only C is on 2, and 2 if no other row
        /// is on 2.
        /// </summary>
        private int IsExist(ConvertItem item, int listIndex, int comboIndex) {
            int index = -1;
            foreach(ConvertItem cvItem in convertModel.ConvertItems) {
                if(!cvItem.Equals(item) && cvItem.SelectIndex == comboIndex) {
                    return index;
                }
                index++;
            }

            return index;
        }
        #endregion

        #region Write Error
        private void WriteLog(string msg) {
            Trace.WriteLine(string.Format("{0} : [{1}]-{2}", System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss")
                                  , "CVS", msg));
        }

        /// <summary>
        /// Message and stack trace go into one Trace entry, split by a CRLF.
        /// </summary>
        private void WriteError(Exception e) {
            WriteLog(string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                "Exception", e.Message, e.StackTrace));
        }
        #endregion

        #region Mapping

        /// <summary>
        /// Builds MappingData from each row that is not excepted, whose field has a MappingInfo and
        /// whose SelectIndex is above -1, and copies the row's header text and column index into
        /// it. Entries are appended to whatever MappingData already holds. Every path returns true,
        /// including the one where an exception is caught, so OnOK closes unless an override
        /// returns false.
        /// </summary>
        protected virtual bool PrepareOK() {
            try {
                foreach(ConvertItem item in convertModel.ConvertItems) {
                    if(!item.IsExcepted) {
                        MappingInfo mappingInfo = new MappingInfo();
                        mappingInfo = m_csvUtil.GetMappingInfo(item.PhoneBookItem);
                        if(mappingInfo != null && item.SelectIndex > -1) {
                            mappingInfo.CSVHeaderItem = item.CSVHeaderItem;
                            mappingInfo.CSVHeaderIndex = item.SelectIndex;
                            if(MappingData == null) {
                                MappingData = new List<MappingInfo>();
                            }
                            MappingData.Add(mappingInfo);
                        }
                    }

                }



            } catch(System.Exception ex) {
                WriteError(ex);
            }

            return true;
        }

        protected virtual void OnOK() {
            if(!PrepareOK())
                return;


            CloseMappingWindow(true);
        }

        protected virtual void OnCancel() {
            CloseMappingWindow(false);
        }

        private void CloseMappingWindow(bool value) {
            // The host must have set MainSubFrameProperty on this control, or nothing closes. The
            // result is set only when the frame is a MessageBoxFrame, and it is set before Close
            // is called.
            SubFrame mainSubFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if(mainSubFrame != null) {
                MessageBoxFrame messageBoxFrame = mainSubFrame as MessageBoxFrame;
                if(messageBoxFrame != null) {
                    if(value) {
                        messageBoxFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                    } else {
                        messageBoxFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                    }
                }

                mainSubFrame.Close();
            }
        }
        #endregion

        # region LoadThread
        private delegate void LoadHandler();
        /// <summary>
        /// Runs on the UI thread through Dispatcher.BeginInvoke from the Loaded handler, so it may
        /// touch controls directly.
        /// </summary>
        private void LoadThread() {
            m_PhoneBookHeaderList = m_csvUtil.InitPhoneBookHeader();
            // If the header cannot be read, or it has fewer than 5 columns, the CSV_WRONG_HEADER
            // message is shown and the window closes with Cancel; convertModel stays null.
            try {
                m_CVSHeaderList = m_csvUtil.GetCSVHeader();
            } catch(Exception ex) {
                WriteError(ex);
                WidgetEventAgent.MessageBoxPopup(this, Res.CSV_WRONG_HEADER, Res.CSV_MAP_TITLE, MessageBoxOption.OK);
                CloseMappingWindow(false);
                return;
            }
            if(m_CVSHeaderList.Count < 5) {
                WidgetEventAgent.MessageBoxPopup(this, Res.CSV_WRONG_HEADER, Res.CSV_MAP_TITLE, MessageBoxOption.OK);
                CloseMappingWindow(false);
                return;
            }
            CSVItemList = m_csvUtil.GetCSVItems();
            // MappingHeader runs before the loop below asks GetMappingInfo for each field's column
            // index.
            m_csvUtil.MappingHeader();
            foreach(string header in m_CVSHeaderList) {
                m_csvHeaders.Add(new CSVHeader(header));
            }

            convertModel = new ConvertModel(m_csvHeaders);
            convertModel.ConvertItems = new ObservableCollection<ConvertItem>();
            try {
                // j walks the CSV headers and advances only when a phonebook field has a
                // MappingInfo with a column index above -1; the loop stops once j passes the last
                // header. Example: fields F0, F1, F2 and headers H0, H1, with F0 and F2 mapped,
                // give rows (F0, H0, its index), (F1, H1, -1) and (F2, H1, its index). Any
                // exception ends the loop silently, and the rows built so far are still shown.
                int j = 0;
                for(int i = 0; i < m_PhoneBookHeaderList.Count; i++) {
                    if(m_csvHeaders.Count - 1 < j) {
                        break;
                    }
                    string phoneBookHeader = m_PhoneBookHeaderList[i];
                    string csvHeader = m_CVSHeaderList[j];


                    MappingInfo mapping = m_csvUtil.GetMappingInfo(phoneBookHeader);
                    int phonebookIndex = -1;
                    if(mapping != null && mapping.CSVHeaderIndex > -1) {
                        phonebookIndex = mapping.CSVHeaderIndex;
                        j++;
                    }
                    convertModel.ConvertItems.Add(new ConvertItem(phoneBookHeader, csvHeader, phonebookIndex));
                }
            } catch(Exception) {
            }


            DataContext = convertModel;
            ui_lsvMap.ItemsSource = convertModel.ConvertItems;

        }

        private void CSVMapping_Loaded(object sender, RoutedEventArgs e) {
            try {
                // Without a path no load is queued, so convertModel stays null and the combo
                // handlers have no rows to work on.
                if(string.IsNullOrEmpty(CsvFilePath)) {
                    return;
                }
                m_csvUtil.DelimiterType = CsvDelimiter;
                m_csvUtil.Encoding = CsvEncoding;
                m_csvUtil.SourceFilePath = CsvFilePath;

                // ContextIdle queues the load behind layout, rendering and input work, so the
                // control appears before the file is read.
                LoadHandler onLoaded = new LoadHandler(LoadThread);
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, onLoaded);
            } catch(Exception ex) {
                WriteError(ex);
            }
        }
        #endregion

        #region Event Handler
        private void ui_btnOk_Click(Object sender, RoutedEventArgs e) {
            OnOK();
        }

        private void ui_btnCancel_Click(Object sender, RoutedEventArgs e) {
            OnCancel();
        }

        private void ui_lsvMap_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            ConvertItem convertItem = ui_lsvMap.SelectedItem as ConvertItem;
            if(convertItem == null) {
                return;
            }

            _selectedItem = convertItem;

            // Marked handled so the event stops routing further up the tree.
            e.Handled = true;
        }

        private void ui_lsvMap_MouseWheel(object sender, MouseWheelEventArgs e) {
            WriteLog("ui_List_MouseWheel");
            // Wheel events over the list are marked handled so they stop routing to ancestors.
            e.Handled = true;
        }

        private void ui_cbCVSItem_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                ComboBox comboBox = sender as ComboBox;
                // Changes made while the drop-down is closed are marked handled and ignored; only
                // a pick from the open list goes on to SetComboItem.
                if(!comboBox.IsDropDownOpen) {
                    e.Handled = true;
                    return;
                }

                // The row comes from the list view's selection, which the DropDownOpened handler
                // has set to this combo's row.
                ConvertItem convertItem = ui_lsvMap.SelectedItem as ConvertItem;
                if(convertItem == null) {
                    return;
                }
                // index starts at -1 and rises after each comparison, so the first row is passed
                // as -1 and the second as 0; the row's own SelectIndex is passed as the new
                // column.
                int index = -1;
                foreach(ConvertItem item in convertModel.ConvertItems) {
                    if(convertItem == item) {
                        SetComboItem(sender, item, index, convertItem.SelectIndex);
                        return;
                    }
                    index++;

                }
            } catch {
            }

            e.Handled = true;
        }

        private void ui_cbCVSItem_MouseWheel(object sender, MouseWheelEventArgs e) {
            WriteLog("ui_List_MouseWheel");
            try {
                ComboBox comboBox = sender as ComboBox;
                // A closed combo logs its current selection and marks the wheel event handled; a
                // sender that is not a ComboBox throws, and the exception is caught.
                if(!comboBox.IsDropDownOpen) {
                    WriteLog(string.Format("ui_cbCVSItem_MouseWheel->Item:{0},Index:{1:d}", comboBox.SelectedItem, comboBox.SelectedIndex));
                    e.Handled = true;
                }
            } catch {
            }
        }

        private void ui_cbCVSItem_DropDownOpened(object sender, EventArgs e) {
            try {
                // Selects the ListViewItem that holds the opened combo, so ui_lsvMap.SelectedItem
                // is this row when the combo's SelectionChanged fires.
                ListViewItem listViewItem = VisualTreeSearch.FindByParentType(sender as DependencyObject,
                                            typeof(ListViewItem)) as ListViewItem;
                if(listViewItem == null) {
                    return;
                }

                listViewItem.IsSelected = true;
            } catch {
            }
        }
        #endregion
    }
}
