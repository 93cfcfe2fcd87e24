/*
 * A preview control that builds a FlowDocument through MakeTableManager according to TableType and
 * prints a copy of it. Callers set the public properties before the control loads, because the
 * Loaded handler reads them once. It sets the page size, shows or hides the option panels, adds a
 * title, and fills the table for the chosen type. For PhoneBook, the table is built by the
 * simple/all radio-button handlers. Printing saves the shown document as XAML, loads that into a
 * new document, and lays it out for the media size and imageable area that the print dialog
 * returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using System.Xml.Serialization;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    public partial class PrintPreviewWindow : UserControl
    {
        MakeTableManager _tableManager;
        /// <summary>
        /// Page size in device-independent units, applied to the document when the control loads.
        /// </summary>
        double _pageWidth = 694.0;
        double _pageHeight = 1022.0;

        public PrintPreviewWindow()
        {
            this.InitializeComponent();

            // Starts as an empty list, so ItemsSource is null only if a caller sets it to null.
            ItemsSource = new List<object>();

            _tableManager = new MakeTableManager();
            // Starts empty so that DeviceType.Equals in ui_rbSimple_Checked does not meet a null
            // unless a caller assigns one.
            DeviceType = string.Empty;

            this.Loaded += new RoutedEventHandler(PrintPreviewWindow_Loaded);
        }

        public EnumTableType TableType { get; set; }

        public TimetableTimeSettingItem TimetableSetting { get; set; }

        public List<object> ItemsSource { get; set; }

        public string FileName { get; set; }

        public List<string> TimeList { get; set; }

        public string DeviceType { get; set; }

        public IDeviceProfile DeviceProfile { get; set; }

        public string Title { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public bool IsSupportTitle { get; set; }

        private void InitControl()
        {
            // Calendar keeps the event options and hides the list selector, PhoneBook keeps the
            // simple/all selector and hides the event options, and every other type hides both.
            if (TableType == EnumTableType.Calendar)
            {
                ui_pnlListViewSelector.Visibility = Visibility.Collapsed;
            }
            else if (TableType == EnumTableType.PhoneBook)
            {
                ui_grdEventOption.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui_grdEventOption.Visibility = Visibility.Collapsed;
                ui_pnlListViewSelector.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Joins the parts as "date hour:minute" without zero padding (hour 9, minute 5 gives
        /// "9:5") and parses with the current culture; if parsing fails, TryParse leaves
        /// default(DateTime).
        /// </summary>
        private DateTime ReturnDateTime(string date, int hour, int minute)
        {
            DateTime returnValue = new DateTime();

            string dateString = string.Format("{0} {1}:{2}", date, hour, minute);
            DateTime.TryParse(dateString, out returnValue);

            return returnValue;
        }

        private void AddTitle(string title)
        {
            // Appended as a paragraph before the table is built, so the title comes first in the
            // document.
            _tableManager.Document.Blocks.Add(new Paragraph(new Run(title)));
        }

        void PrintPreviewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _tableManager.Document.PageWidth = this._pageWidth;
            _tableManager.Document.PageHeight = this._pageHeight;

            InitControl();

            // None, and a Timetable with a null setting or a null item list, return before the
            // document is given to the reader.
            if (TableType == EnumTableType.None)
            {
                return;
            }
            else if (TableType == EnumTableType.Calendar)
            {
                AddTitle(Res.SCH_MainTitle);

                _tableManager.ItemsSource = ItemsSource;
                _tableManager.Title = Title;
                _tableManager.IsSupportTitle = IsSupportTitle;
                _tableManager.MakeCalendarTable();
            }
            else if (TableType == EnumTableType.Memo)
            {
                AddTitle(Res.MEM_MainTitle);

                _tableManager.ItemsSource = ItemsSource;
                _tableManager.MakeMemoTable();
            }
            else if (TableType == EnumTableType.Message)
            {
                AddTitle(Res.MMW_MainTitle);

                _tableManager.ItemsSource = ItemsSource;
                _tableManager.MakeMessageTable();
            }
            else if (TableType == EnumTableType.PhoneBook)
            {
                AddTitle(Res.PHB_MainTitle);

                // Checking the simple option raises its Checked event; that handler builds the
                // phone book table, not this method.
                ui_rbSimple.IsChecked = true;
            }
            else if (TableType == EnumTableType.Timetable)
            {
                AddTitle(Res.TAB_MainTitle);

                if (TimetableSetting == null)
                {
                    return;
                }

                if (ItemsSource == null)
                {
                    return;
                }

                _tableManager.TimetableSetting = TimetableSetting;
                _tableManager.FileName = FileName;
                _tableManager.TimeList = TimeList;
                _tableManager.ItemsSource = this.ItemsSource;
                _tableManager.MakeTimeTableTable();
            }

            ui_flowDocRdr.Document = _tableManager.Document;

            // Looks for PART_ContentHost inside the reader's template to clear the page viewer's
            // focus visual; if either part is missing, this step is skipped.
            Border contentHost = VisualTreeSearch.GetDescendantByName(ui_flowDocRdr, "PART_ContentHost") as Border;
            if (contentHost != null)
            {
                FlowDocumentPageViewer pageViewer = contentHost.Child as FlowDocumentPageViewer;
                if (pageViewer != null)
                {
                    pageViewer.FocusVisualStyle = null;
                }
            }
            ui_flowDocRdr.Zoom = 100;
        }

        private void ui_btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The document is copied through a XAML save and load, so laying out pages for the
                // printer acts on the copy and not on the document shown in the reader.
                FlowDocument f1 = ui_flowDocRdr.Document;
                MemoryStream ms = new MemoryStream();
                TextRange tr1 = new TextRange(f1.ContentStart, f1.ContentEnd);
                tr1.Save(ms, System.Windows.DataFormats.Xaml);
                ms.Position = 0;

                FlowDocument f2 = new FlowDocument();
                TextRange tr2 = new TextRange(f2.ContentStart, f2.ContentEnd);
                tr2.Load(ms, System.Windows.DataFormats.Xaml);
                PrintDocumentImageableArea area = null;
                // This overload shows the print dialog and gives a null writer when the user
                // cancels, in which case nothing is printed.
                System.Windows.Xps.XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(ref area);
                if (writer != null && area != null)
                {
                    var paginatorSource = f2 as IDocumentPaginatorSource;
                    DocumentPaginator paginator = paginatorSource.DocumentPaginator;
                    paginator.PageSize = new Size(area.MediaSizeWidth, area.MediaSizeHeight);
                    Thickness printMargin = new Thickness(72);
                    // Each margin is the larger of the printer's non-printable band and 72 units:
                    // with MediaSizeWidth 816, OriginWidth 18 and ExtentWidth 780, the right band
                    // is 18, so the right margin is 72.
                    f2.PagePadding = new Thickness(
                        Math.Max(area.OriginWidth, printMargin.Left),
                        Math.Max(area.OriginHeight, printMargin.Top),
                        Math.Max(area.MediaSizeWidth - (area.OriginWidth + area.ExtentWidth), printMargin.Right),
                        Math.Max(area.MediaSizeHeight - (area.OriginHeight + area.ExtentHeight), printMargin.Bottom));
                    // An infinite column width keeps the content in one column across the page.
                    f2.ColumnWidth = double.PositiveInfinity;
                    writer.Write(paginator);
                }
            }
            catch (Exception)
            {
            }
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Walks up the tree to the hosting SubFrame and closes it.
            SubFrame sub = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            sub.Close();
        }

        private void ui_rbSimple_Checked(object sender, RoutedEventArgs e)
        {
            if (_tableManager == null)
            {
                return;
            }

            if (ItemsSource == null)
            {
                return;
            }

            // For "DOMESTIC", the manager gets the same list instance, which is sorted in place
            // with its items' default comparison, so the caller's list order changes as well.
            if (DeviceType.Equals("DOMESTIC"))
            {
                _tableManager.ItemsSource = this.ItemsSource;
                (_tableManager.ItemsSource as List<object>).Sort();
                _tableManager.MakeSimplePhoneBookTableByGroup();
            }
            else
            {
                _tableManager.ItemsSource = this.ItemsSource;
                _tableManager.MakeSimplePhoneBookTable();
            }
        }

        private void ui_rbAll_Checked(object sender, RoutedEventArgs e)
        {
            if (_tableManager == null)
            {
                return;
            }

            if (ItemsSource == null)
            {
                return;
            }

            _tableManager.ItemsSource = this.ItemsSource;
            // The full phone book table also takes DeviceProfile, which may still be null if the
            // caller never set it.
            _tableManager.MakeAllPhoneBookTable(DeviceProfile);
        }
    }
}
