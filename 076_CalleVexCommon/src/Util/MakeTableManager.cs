/*
 * Builds printable WPF FlowDocument tables from the objects in ItemsSource: a weekly timetable,
 * several phone book layouts, a calendar list split into pages, a memo list and a message list.
 * Each public Make method first trims Document with DeleteDocumentBlocks. It then creates tables
 * through CreateTable or new Table objects and shapes their cells with the GetTableCell overloads.
 * It fills the cells either while building rows or afterwards through an Insert helper that
 * overwrites cells already laid out. The caller sets ItemsSource to the element type the chosen
 * Make method expects, plus TimetableSetting, TimeList, FileName or IsSupportTitle where they are
 * used, calls the Make method and then reads Document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Resources;
using System.Diagnostics;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// Every Make method works on the same Document and ItemsSource, so each call replaces most of
    /// what the previous call produced. The Insert helpers find cells by fixed row and column
    /// indexes, so they depend on the exact layout their Make method creates.
    /// </summary>
    public class MakeTableManager
    {
        /// <summary>
        /// Device profile stored by MakeAllPhoneBookTable and read by AddTableRowPhoneBookAll to
        /// decide whether birthday and anniversary cells appear; when it is null, both appear.
        /// </summary>
        private IDeviceProfile _deviceprofile;

        /// <summary>
        /// Written as a paragraph placed just before the timetable by MakeTimeTableTable.
        /// </summary>
        public string FileName
        {
            get; set;
        }

        /// <summary>
        /// Time labels for the timetable, indexed from 0 for the period StartClass. When set, it
        /// must hold at least EndClass - StartClass + 1 entries; when null, the 0-based period
        /// position is shown instead.
        /// </summary>
        public List<string> TimeList
        {
            get; set;
        }

        public string Title
        {
            get;
            set;
        }

        public string StartData
        {
            get;
            set;
        }

        public string EndData
        {
            get;
            set;
        }

        /// <summary>
        /// When true, the calendar table gets an extra title column spanning 6 grid columns, in
        /// both the header and every data row.
        /// </summary>
        public bool IsSupportTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Target of every Make method. It is created once in the constructor and reused, so tables
        /// from one call are removed by DeleteDocumentBlocks at the start of the next.
        /// </summary>
        public FlowDocument Document
        {
            get;
            set;
        }

        /// <summary>
        /// Input for the Make methods, held as object so one list serves all of them: TimetableItem
        /// for the timetable, PhoneBookData for the phone book tables, CalendarItem for the
        /// calendar, MemoItem for memos and IMessageInfo for messages. MakeCalendarTable sorts this
        /// list in place.
        /// </summary>
        public List<object> ItemsSource
        {
            get;
            set;
        }

        /// <summary>
        /// Period range for the timetable: StartClass and EndClass are the first and last period
        /// numbers. Whether StartClass is 0 also changes how InsertTimetableData maps a ClassNumber
        /// to a row.
        /// </summary>
        public TimetableTimeSettingItem TimetableSetting
        {
            get;
            set;
        }

        public MakeTableManager()
        {
            // ItemsSource and TimetableSetting start non-null, so the Make methods can be called
            // before the caller assigns them.
            ItemsSource = new List<object>();
            TimetableSetting = new TimetableTimeSettingItem();

            CreateDocumentViewer();
        }

        private void CreateDocumentViewer()
        {
            Document = new FlowDocument();
        }

        /// <summary>
        /// Writes each TimetableItem into the three-row block its period occupies: subject in the
        /// first row, teacher in the second and classroom in the third, all in the column of its
        /// weekday. It relies on MakeTimeTableTable's layout. There, the first row of a block holds
        /// the period and time cells plus six day cells, and the next two rows hold only the six
        /// day cells, because the period and time cells span into them.
        /// </summary>
        private void InsertTimetableData(Table table)
        {
            // One try covers the whole loop. The first failing item (a non-TimetableItem cast to
            // null, a row outside the table or a malformed Color) is traced, and every later item
            // is left unwritten.
            try
            {
                foreach (object item in ItemsSource)
                {
                    TimetableItem tableItem = item as TimetableItem;
                    int classiD = -1;
                    int columnD = -1;

                    // classiD is the row of the block's subject line; header row 0 shifts
                    // everything by 1, and each period takes 3 rows. With StartClass 0,
                    // ClassNumber 2 gives 2 * 3 + 1 = 7; with StartClass non-zero, ClassNumber 3
                    // gives (3 - 1) * 3 + 1 = 7, so rows 7, 8 and 9 are used.
                    if (TimetableSetting.StartClass == 0)
                    {
                        classiD = tableItem.ClassNumber * 3 + 1;
                    }
                    else
                    {
                        classiD = (tableItem.ClassNumber - 1) * 3 + 1;
                    }

                    columnD = GetColumnByDayOfWeek(tableItem.DayOfWeek);

                    // With a non-zero StartClass, ClassNumber 0 gives (0 - 1) * 3 + 1 = -2, and an
                    // unrecognised weekday gives -1; either one skips the item without writing.
                    if (classiD >= 0 && columnD >= 0)
                    {
                        // The cell already holds one Paragraph with one Run from GetTableCell, so
                        // the text is replaced in place instead of adding blocks.
                        TableCell cell = table.RowGroups[0].Rows[classiD].Cells[columnD];
                        Paragraph paragraph = (Paragraph)cell.Blocks.FirstBlock;
                        ((Run)paragraph.Inlines.FirstInline).Text = tableItem.Subject;
                        // The three colour channels are read as two hex digits each at positions
                        // 3, 5 and 7, skipping the first three characters; "#FF336699" gives red
                        // 51, green 102 and blue 153. A shorter string throws, which ends the loop
                        // through the catch.
                        if (tableItem.Color != null)
                        {
                            int red = Int32.Parse(tableItem.Color.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                            int green = Int32.Parse(tableItem.Color.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                            int blue = Int32.Parse(tableItem.Color.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
                            cell.Background = new SolidColorBrush(Color.FromRgb((byte)red, (byte)green, (byte)blue));
                        }

                        // Rows classiD + 1 and classiD + 2 have no period and time cells of their
                        // own, so the same weekday sits two indexes lower there. Monday is cell 2
                        // in the subject row and cell 0 in the teacher and classroom rows.
                        cell = table.RowGroups[0].Rows[classiD + 1].Cells[columnD - 2];
                        paragraph = (Paragraph)cell.Blocks.FirstBlock;
                        ((Run)paragraph.Inlines.FirstInline).Text = tableItem.Teacher;

                        cell = table.RowGroups[0].Rows[classiD + 2].Cells[columnD - 2];
                        paragraph = (Paragraph)cell.Blocks.FirstBlock;
                        ((Run)paragraph.Inlines.FirstInline).Text = tableItem.Classroom;
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message and stack trace go to Trace. No exception leaves the method,
                // and the table keeps whatever was written before the failure.
                System.Diagnostics.Trace.WriteLine(e.Message);
                System.Diagnostics.Trace.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Fills a pre-built table with one row per PhoneBookListItem, starting at row 1 below the
        /// header. It writes number, name, first and second telephone, first email and one address
        /// into cells 0 to 5. TelNum must have at least two entries and Email at least one, and
        /// each target row must already hold six cells.
        /// </summary>
        private void InsertPhoneBookToSimpleTable(Table table)
        {
            int indexNumber = 1;
            foreach(object item in ItemsSource)
            {
                PhoneBookListItem book = item as PhoneBookListItem;
                // The first element that is not a PhoneBookListItem ends the whole fill, leaving
                // later rows as they were.
                if(book == null)
                {
                    return;
                }
        
                // Group entries take no row and do not advance indexNumber, so numbering counts
                // contacts only. With the items contact, group, contact, the two contacts land in
                // rows 1 and 2, numbered 1 and 2.
                if(book.itemType != PhoneBookListItem.type.Group)
                {
                    PhonebookItem itemBook = book.phonebookItem;
                    // 번호
                    TableCell cell = table.RowGroups[0].Rows[indexNumber].Cells[0];
                    Paragraph p = (Paragraph)cell.Blocks.FirstBlock;
                    ((Run)p.Inlines.FirstInline).Text = indexNumber.ToString();

                    // 이름
                    cell = table.RowGroups[0].Rows[indexNumber].Cells[1];
                    p = (Paragraph)cell.Blocks.FirstBlock;
                    ((Run)p.Inlines.FirstInline).Text = itemBook.DisplayName;

                    // 전화번호1
                    TelNumbers[] numbers = itemBook.TelNum;

                    cell = table.RowGroups[0].Rows[indexNumber].Cells[2];
                    p = (Paragraph)cell.Blocks.FirstBlock;
                    ((Run)p.Inlines.FirstInline).Text = numbers[0].TelNum;

                    // 전화번호2
                    cell = table.RowGroups[0].Rows[indexNumber].Cells[3];
                    p = (Paragraph)cell.Blocks.FirstBlock;
                    ((Run)p.Inlines.FirstInline).Text = numbers[1].TelNum;

                    // 이메일
                    cell = table.RowGroups[0].Rows[indexNumber].Cells[4];
                    p = (Paragraph)cell.Blocks.FirstBlock;
                    ((Run)p.Inlines.FirstInline).Text = itemBook.Email[0].Value;

                    // 주소
                    string address = string.Empty;
                    // Only the first address whose AddrType is not None is shown; if none
                    // qualifies, the cell gets an empty string.
                    foreach(Addresses itemAddr in itemBook.Address)
                    {
                        if(itemAddr.AddrType != NormalData.TYPE.None)
                        {
                            // International addresses run from extension to country, and others
                            // run from country down to extension. Every part is followed by a
                            // space, so empty parts leave runs of spaces.
                            if (itemAddr.DomesticType == Addresses.DOMESTIC_TYPE.International)
                            {
                                address = string.Format(@"{0} {1} {2} {3} ", itemAddr.AddrExt, itemAddr.AddrStreet, itemAddr.AddrLocality, itemAddr.AddrCountry);
                            }
                            else
                            {
                                address = string.Format(@"{0} {1} {2} {3} ", itemAddr.AddrCountry, itemAddr.AddrLocality, itemAddr.AddrStreet, itemAddr.AddrExt);
                            }                            
                            break;
                        }
                    }                

                    cell = table.RowGroups[0].Rows[indexNumber].Cells[5];
                    p = (Paragraph)cell.Blocks.FirstBlock;
                    ((Run)p.Inlines.FirstInline).Text = address;

                    // indexNumber advances only after a contact row is written, so the row index
                    // and the shown number stay equal.
                    indexNumber++;
                }
            }
        }

        private void InsertPhoneBookToGroupTable(Table table)
        {
        }

        private void InsertPhoneBookToAllable(Table table)
        {
        }

        /// <summary>
        /// Comparison for List.Sort that puts the earlier StartTime first. For equal start times it
        /// puts the later EndTime first, because the second comparison has its operands swapped.
        /// For two items both starting at 9:00, one ending at 10:00 and one at 11:00, the 11:00 one
        /// sorts first. A pair where either side is not a CalendarItem compares as equal.
        /// </summary>
        private int SortByDate(object item, object nextItem)
        {
            CalendarItem currentCalendar = item as CalendarItem;
            CalendarItem nextCalendar = nextItem as CalendarItem;
            int resultValue = 0;

            if (currentCalendar != null && nextCalendar != null)
            {
                if (currentCalendar == null || nextCalendar == null)
                    return 0;

                DateTime startDate = currentCalendar.StartTime;

                // 시작시간 순서대로
                resultValue = startDate.CompareTo(nextCalendar.StartTime);
                if (resultValue == 0)
                {
                    // 시작시간 같다면 종료 시간으로
                    resultValue = nextCalendar.EndTime.CompareTo(currentCalendar.EndTime);
                }                
            }

            return resultValue;
        }

        /// <summary>
        /// Writes the CalendarItems into rows 1 onward of a pre-built table: start date, end date,
        /// a localized type label, list content and priority in cells 0 to 4. The sort reorders
        /// ItemsSource itself, so callers see the new order afterwards.
        /// </summary>
        private void InsertCalendarToTable(Table table)
        {
            int indexNumber = 1;

            // 시간순으로 정렬해 주어야 한다..
            ItemsSource.Sort(SortByDate);

            // An element that is not a CalendarItem becomes null and throws at the first cell
            // write; there is no catch in this method.
            foreach (object item in ItemsSource)
            {
                CalendarItem calendar = item as CalendarItem;

                // 시작일
                TableCell cell = table.RowGroups[0].Rows[indexNumber].Cells[0];
                Paragraph p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = calendar.StartDateString;

                // 종료일
                cell = table.RowGroups[0].Rows[indexNumber].Cells[1];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = calendar.EndDateString;

                // 구분
                cell = table.RowGroups[0].Rows[indexNumber].Cells[2];
                p = (Paragraph)cell.Blocks.FirstBlock;
                // Calendar types other than schedule, to-do and D-day leave the cell's existing
                // text untouched.
                if (calendar.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    ((Run)p.Inlines.FirstInline).Text = Res.SCH_Event;
                }
                else if (calendar.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    ((Run)p.Inlines.FirstInline).Text = Res.SCH_ToDo;
                }
                else if (calendar.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    ((Run)p.Inlines.FirstInline).Text = Res.SCH_DDays;
                }

                // 제목 
                cell = table.RowGroups[0].Rows[indexNumber].Cells[3];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = calendar.ListContent;

                // 중요도
                cell = table.RowGroups[0].Rows[indexNumber].Cells[4];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = calendar.Priority;

                indexNumber++;
            }
        }

        /// <summary>
        /// Joins date, hour and minute as "date hour:minute" without zero padding, so a date string
        /// d with hour 9 and minute 5 becomes d followed by " 9:5". The result is parsed with the
        /// current culture. When parsing fails, TryParse leaves DateTime.MinValue, which is
        /// returned without any error.
        /// </summary>
        private DateTime ReturnDateTime(string date, int hour, int minute)
        {
            DateTime time = new DateTime();
            string tempDate = date + " " + hour + ":" + minute;
            DateTime.TryParse(tempDate, out time);
            return time;
        }

        /// <summary>
        /// Uses the same cell layout as InsertCalendarToTable, but reads from the given ordered
        /// sequence instead of ItemsSource and does no sorting of its own. The sequence's order is
        /// the row order.
        /// </summary>
        private void InsertCalendarToTableTerm(Table table, string startDate, string endDate, IOrderedEnumerable<CalendarItem> calendar)
        {
            int indexNumber = 1;
            foreach (CalendarItem item in calendar)
            {
                // 시작일
                TableCell cell = table.RowGroups[0].Rows[indexNumber].Cells[0];
                Paragraph p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.StartDateString;

                // 종료일
                cell = table.RowGroups[0].Rows[indexNumber].Cells[1];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.EndDateString;

                // 구분
                cell = table.RowGroups[0].Rows[indexNumber].Cells[2];
                p = (Paragraph)cell.Blocks.FirstBlock;
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    ((Run)p.Inlines.FirstInline).Text = Res.SCH_Event;
                }
                else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    ((Run)p.Inlines.FirstInline).Text = Res.SCH_ToDo;
                }
                else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    ((Run)p.Inlines.FirstInline).Text = Res.SCH_DDays;
                }

                // 제목
                cell = table.RowGroups[0].Rows[indexNumber].Cells[3];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.ListContent;

                // 중요도
                cell = table.RowGroups[0].Rows[indexNumber].Cells[4];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.Priority;

                indexNumber++;
            }
        }

        /// <summary>
        /// Writes each MemoItem's creation date and content into cells 0 and 1 of rows 1 onward;
        /// MakeMemoTable has already put two empty cells in each of those rows. An element that is
        /// not a MemoItem becomes null and throws at the first write.
        /// </summary>
        private void InsertMemoToTable(Table table)
        {
            int indexNumber = 1;
            foreach (object item in ItemsSource)
            {
                MemoItem memo = item as MemoItem;
                
                // Date
                TableCell cell = table.RowGroups[0].Rows[indexNumber].Cells[0];
                Paragraph p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = memo.CreateDate;

                // Content
                cell = table.RowGroups[0].Rows[indexNumber].Cells[1];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = memo.Content;

                indexNumber++;
            }
        }

        /// <summary>
        /// Writes the folder, creation date, contact, name and collected text of each message into
        /// cells 0 to 4 of rows 1 onward. These match the five empty cells MakeMessageTable puts in
        /// each row.
        /// </summary>
        private void InsertMessageToTable(Table table)
        {
            int indexNumber = 1;
            // The foreach casts every element to IMessageInfo, so any other element type throws
            // InvalidCastException and no later rows are filled.
            foreach (IMessageInfo item in ItemsSource)
            {
                // Folder
                TableCell cell = table.RowGroups[0].Rows[indexNumber].Cells[0];
                Paragraph p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.Folder.ToString();

                // Date
                cell = table.RowGroups[0].Rows[indexNumber].Cells[1];
                p = (Paragraph)cell.Blocks.FirstBlock;

                DateTime dateTime = item.CreateDate;
                ((Run)p.Inlines.FirstInline).Text = item.CreateDate.ToString();

                // DisplayAddress
                cell = table.RowGroups[0].Rows[indexNumber].Cells[2];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.DisplayContact;

                // SenderReceiver
                cell = table.RowGroups[0].Rows[indexNumber].Cells[3];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = item.DisplayName;

                // Message Content
                string content = string.Empty;

                // Message text is joined from every page that has text, each page followed by a
                // space. Pages without text add nothing, and a message without Content gives an
                // empty cell.
                if (item != null && item.Content != null)
                {
                    foreach (MessagePage page in item.Content.PageList)
                    {
                        if (page.HasText)
                        {
                            // Vertical tab characters inside page text are replaced with spaces
                            // before they reach the cell.
                            content = content + page.TextContent.Replace('\v', ' ') + " ";
                        }
                    }
                }

                cell = table.RowGroups[0].Rows[indexNumber].Cells[4];
                p = (Paragraph)cell.Blocks.FirstBlock;
                ((Run)p.Inlines.FirstInline).Text = content;

                indexNumber++;
            }
        }

        /// <summary>
        /// Maps a weekday to a cell index in a timetable subject row. Cells 0 and 1 hold the period
        /// and time, so the weekday branches return 2 to 7. Both an English literal and the
        /// localized header text from Res are accepted. Anything that matches no branch, Sunday
        /// included, returns -1.
        /// </summary>
        private int GetColumnByDayOfWeek(string dayOfWeek)
        {
            int retValue = -1;
           

            if (dayOfWeek == "Monday" || dayOfWeek == Res.TAB_Mon)
            {
                retValue = 2;
            }
            else if (dayOfWeek == "Tuesday" || dayOfWeek == Res.TAB_Tue)
            {
                retValue = 3;
            }
            else if (dayOfWeek == "Wednesday" || dayOfWeek == Res.TAB_Wed)
            {
                retValue = 4;
            }
            else if (dayOfWeek == "Thursday" || dayOfWeek == Res.TAB_Thu)
            {
                retValue = 5;
            }
            else if (dayOfWeek == "Friday" || dayOfWeek == Res.TAB_Fri)
            {

                retValue = 6;
            }
            else if (dayOfWeek == "Satureday" || dayOfWeek == Res.TAB_Sat)
            {

                retValue = 7;
            }
            return retValue;
        }

        /****************** TABLE OPERATION ******************/

        private Table CreateTable()
        {
            // Appends an empty Table to Document and returns it. The caller adds the row group,
            // rows and cells itself, as MakeCalendarTablePage does.
            System.Windows.Documents.Table table = new Table();

            Document.Blocks.Add(table);
            return table;
        }

        /// <summary>
        /// Appends a Table with numberOfColumns columns and one row group holding numberOfRowHeader
        /// + numberOfRows empty rows; with 1 header row and 5 data rows, rows 0 to 5 exist. The
        /// rows get no cells, so callers must add cells before any Insert helper indexes them.
        /// </summary>
        private Table CreateTable(int numberOfRowHeader, int numberOfRows, int numberOfColumns)
        {
            System.Windows.Documents.Table table = new Table();

            Document.Blocks.Add(table);

            for (int i = 0; i < numberOfColumns; i++)
            {
                table.Columns.Add(new TableColumn());
            }

            table.RowGroups.Add(new TableRowGroup());
            for (int j = 0; j < numberOfRows + numberOfRowHeader; j++)
            {
                table.RowGroups[0].Rows.Add(new TableRow());
            }

            return table;
        }

        /// <summary>
        /// Builds a bordered cell holding one Paragraph with one Run of title; the Insert helpers
        /// rely on exactly this shape when they replace the Run's text. Header cells add a light
        /// gray background, and both kinds get a thin black border, the given column span and the
        /// given alignment.
        /// </summary>
        private TableCell GetTableCell(string title, int colunmSpan, TableCellType cellType, TextAlignment alignment)
        {
            TableCell retTableCell = new TableCell(new Paragraph(new Run(title)));

            if (cellType == TableCellType.Header)
            {
                retTableCell.ColumnSpan = colunmSpan;
                retTableCell.Background = System.Windows.Media.Brushes.LightGray;
                retTableCell.BorderBrush = System.Windows.Media.Brushes.Black;
                retTableCell.TextAlignment = alignment;
                retTableCell.BorderThickness = new Thickness(0.5);
            }
            else
            {
                retTableCell.ColumnSpan = colunmSpan;
                retTableCell.TextAlignment = alignment;
                retTableCell.BorderBrush = System.Windows.Media.Brushes.Black;
                retTableCell.BorderThickness = new Thickness(0.5);
            }

            return retTableCell;
        }

        /// <summary>
        /// Builds a cell that spans rows and columns at once, without header shading. The calendar
        /// uses it for year, month and day cells that cover all rows sharing that value.
        /// </summary>
        private TableCell GetTableCell(string title, int colunmSpan, int rowSpan, TextAlignment alignment)
        {
            TableCell retTableCell = new TableCell(new Paragraph(new Run(title)))
            {
                RowSpan = rowSpan,
                ColumnSpan = colunmSpan,
                TextAlignment = alignment,
                BorderBrush = System.Windows.Media.Brushes.Black,
                BorderThickness = new Thickness(0.5),
            };

            return retTableCell;
        }

        /// <summary>
        /// Builds a cell that spans numberOfRowInCell rows and one column. The timetable uses it
        /// for period and time cells that cover the three rows of a period.
        /// </summary>
        private TableCell GetTableCell(string title, int numberOfRowInCell, TextAlignment alignment)
        {
            TableCell retTableCell = new TableCell(new Paragraph(new Run(title)))
                                            {
                                                RowSpan = numberOfRowInCell,
                                                BorderBrush = System.Windows.Media.Brushes.Black,
                                                TextAlignment = alignment,
                                                BorderThickness = new Thickness(0.5)
                                            };

            return retTableCell;
        }

        /// <summary>
        /// Counts match entries whose GROUP_ID equals the given group ID; duplicate entries are
        /// each counted.
        /// </summary>
        private int GetPhoneBookCount(GroupMatchItems _items, int _groupID)
        {
            int cnt = 0;

            foreach (GroupMacthItem item in _items)
            {
                if (item.GROUP_ID == _groupID)
                {
                    cnt++;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Linear search that returns the first contact with the given RecordID, or null when none
        /// has it.
        /// </summary>
        private PhonebookItem GetPhoneBookItem(PhonebookItems _items, int _recordID)
        {
            PhonebookItem retValue = null;
            foreach (PhonebookItem item in _items)
            {
                if (item.RecordID == _recordID)
                {
                    retValue = item;
                    break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// True when GroupMatchItems.HasPhonebookItem reports a match entry for this contact's
        /// RecordID.
        /// </summary>
        private bool IsItemIncludedInGroup(PhonebookItem _item, GroupMatchItems _groupMatchItems)
        {
            bool retValue = false;

            retValue = _groupMatchItems.HasPhonebookItem(_item.RecordID);

            return retValue;
        }

        /// <summary>
        /// Counts contacts that appear in no group match entry; AddTableRowPhoneBookDefault returns
        /// null when this count is 0.
        /// </summary>
        private int GetNotDefinedCount(PhonebookItems _items, GroupMatchItems _groupMatchItems)
        {
            int retValue = 0;

            foreach (PhonebookItem item in _items)
            {
                if (IsItemIncludedInGroup(item, _groupMatchItems) == false)
                {
                    retValue++;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Builds a standalone table for one group: a group name row, a column header row, and one
        /// row per contact linked to the group, in the order of the match entries. The table is not
        /// added to Document here; the caller appends it. The header spans 1 + 3 + 2 + 2 + 5 + 8
        /// add up to 21, the numberOfColumns the caller passes.
        /// </summary>
        private Table AddTableRowPhoneBookGroup(PhoneBookGroupItem _groupItem, PhonebookItems _items, GroupMatchItems _matchItems, int numberOfColumns)
        {
            int indexNumber = 0;
            System.Windows.Documents.Table Table = new System.Windows.Documents.Table();
            Table.CellSpacing = 0;
            string sNameType = "";            

            TableRowGroup tblRowGroup = new TableRowGroup();

            // Group Name
            tblRowGroup.Rows.Add(new TableRow());
            indexNumber++;
            // indexNumber counts the rows added so far, so Rows[indexNumber - 1] is always the row
            // just added.
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(_groupItem.GroupName, numberOfColumns, TableCellType.Header, TextAlignment.Left));

            // Group Item Field
            tblRowGroup.Rows.Add(new TableRow());
            indexNumber++;            
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 1, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_Name, 3, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 2, TableCellType.Header, TextAlignment.Center));
            // The second telephone column's label is the phone label with "2" appended.
            sNameType = Res.PHB_DetailPhoneName + "2";
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(sNameType, 2, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailEmailName, 5, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailAddressName, 8, TableCellType.Header, TextAlignment.Center));


            // Group Definded Item Field
            int  idx = 0;
            // Only match entries whose GROUP_ID equals this group's RecordID add rows. An entry
            // whose contact is not found in _items is skipped without using up a number.
            foreach (GroupMacthItem item in _matchItems)
            {
                if (_groupItem.RecordID == item.GROUP_ID)
                {
                    PhonebookItem phbkItem = GetPhoneBookItem(_items, item.PB_ID);

                    if (phbkItem != null)
                    {
                        idx++;
                        tblRowGroup.Rows.Add(new TableRow());
                        indexNumber++;
                        // idx numbers the rows 1, 2, 3 within the group and advances only when a
                        // row is added.
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(string.Format("{0:d}", idx), 1, TableCellType.Item, TextAlignment.Center));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(phbkItem.DisplayName, 3, TableCellType.Item, TextAlignment.Left));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(phbkItem.TelNum[0].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(phbkItem.TelNum[1].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(phbkItem.Email[0].Value, 5, TableCellType.Item, TextAlignment.Left));
                        
                        #region AddAddress
                        string address = string.Empty;
                        foreach (Addresses addressItem in phbkItem.Address)
                        {
                            if (addressItem.AddrType != NormalData.TYPE.None)
                            {
                                if (addressItem.DomesticType == Addresses.DOMESTIC_TYPE.International)
                                {
                                    address = string.Format(@"{0} {1} {2} {3} ", addressItem.AddrExt, addressItem.AddrStreet, addressItem.AddrLocality, addressItem.AddrCountry);
                                }
                                else
                                {
                                    address = string.Format(@"{0} {1} {2} {3} ", addressItem.AddrCountry, addressItem.AddrLocality, addressItem.AddrStreet, addressItem.AddrExt);
                                }
                                break;
                            }
                        }
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(address, 8, TableCellType.Item, TextAlignment.Left));
                        #endregion
                    }
                }
            }

            Table.RowGroups.Add(tblRowGroup);
            return Table;
        }

        /// <summary>
        /// Builds the table for the default group, with the same header layout as
        /// AddTableRowPhoneBookGroup. Its rows list every contact that belongs to no group at all.
        /// It returns null when every contact is in some group, so the caller must check before
        /// adding it.
        /// </summary>
        private Table AddTableRowPhoneBookDefault(PhoneBookGroupItem _groupItem, PhonebookItems _items, GroupMatchItems _matchItems, int numberOfColumns)
        {
            int indexNumber = 0;
            string sNameType = "";

            if (GetNotDefinedCount(_items, _matchItems) == 0)
            {
                return null;
            }

            System.Windows.Documents.Table Table = new System.Windows.Documents.Table();
            Table.CellSpacing = 0;
            TableRowGroup tblRowGroup = new TableRowGroup();

            // Group Name
            tblRowGroup.Rows.Add(new TableRow());
            indexNumber++;
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(_groupItem.GroupName, numberOfColumns, TableCellType.Header, TextAlignment.Left));

            // Group Item Field
            tblRowGroup.Rows.Add(new TableRow());
            indexNumber++;
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 1, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_Name, 3, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 2, TableCellType.Header, TextAlignment.Center));
            sNameType = Res.PHB_DetailPhoneName + "2";
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(sNameType, 2, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailEmailName, 5, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailAddressName, 8, TableCellType.Header, TextAlignment.Center));

            // Group Definded Item Field            
            foreach (PhonebookItem item in _items)
            {
                if (IsItemIncludedInGroup(item, _matchItems) == false)
                {
                    if (item != null)
                    {
                        tblRowGroup.Rows.Add(new TableRow());
                        indexNumber++;
                        // The row number is indexNumber - 2 because two header rows come first:
                        // the first contact row makes indexNumber 3 and shows 1.
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(string.Format("{0:d}", indexNumber - 2), 1,TableCellType.Item, TextAlignment.Center));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.DisplayName, 3, TableCellType.Item, TextAlignment.Left));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.TelNum[0].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.TelNum[1].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Email[0].Value, 5, TableCellType.Item, TextAlignment.Left));
                        #region AddAddress
                        string address = string.Empty;
                        foreach (Addresses addressItem in item.Address)
                        {
                            if (addressItem.AddrType != NormalData.TYPE.None)
                            {
                                if (addressItem.DomesticType == Addresses.DOMESTIC_TYPE.International)
                                {
                                    address = string.Format(@"{0} {1} {2} {3} ", addressItem.AddrExt, addressItem.AddrStreet, addressItem.AddrLocality, addressItem.AddrCountry);
                                }
                                else
                                {
                                    address = string.Format(@"{0} {1} {2} {3} ", addressItem.AddrCountry, addressItem.AddrLocality, addressItem.AddrStreet, addressItem.AddrExt);
                                }
                                break;
                            }
                        }
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(address, 8, TableCellType.Item, TextAlignment.Left));

                        #endregion
                    }
                }
            }

            Table.RowGroups.Add(tblRowGroup);
            return Table;
        }

        /// <summary>
        /// Builds a separate 7-column card table for one contact. A header row shows the composed
        /// display name. Further rows appear only for data that is present: nickname, reading name,
        /// telephone pairs, email, up to two addresses, company with hobby, birthday and
        /// anniversary, and memo. Paired rows use label 1 + value 2 + label 1 + value 3, and
        /// single-value rows use label 1 + value 6, so each row fills 7 columns.
        /// </summary>
        private Table AddTableRowPhoneBookAll(PhonebookItem item, int numberOfColumns)
        {
            int indexNumber = 0;
            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            table.CellSpacing = 0;
            string sNameType = "";
            DataFieldInfo dstInfo = null;
            TableRowGroup tblRowGroup = new TableRowGroup();

            // Display Name
            tblRowGroup.Rows.Add(new TableRow());
            indexNumber++;
            // The header text comes from PhonebookEditPopupHelper.ComposeDisplayNameFromName
            // rather than from the stored DisplayName field.
            string displayname = PhonebookEditPopupHelper.ComposeDisplayNameFromName(item);
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(displayname, numberOfColumns, TableCellType.Header, TextAlignment.Left));

            // Nick Name
            if (string.IsNullOrEmpty(item.NickName) == false)
            {
                // The nickname row pads its right half with an empty label and an empty value, so
                // the row still spans 7 columns.
                tblRowGroup.Rows.Add(new TableRow());
                indexNumber++;
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_NickName, 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.NickName, 2, TableCellType.Item, TextAlignment.Left));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell("", 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell("", 3, TableCellType.Item, TextAlignment.Left));
            }
            
                         
            // Phonation              
            if (string.IsNullOrEmpty(item.DisplayName) == false && string.IsNullOrEmpty(item.ReadingFirstName) ==false && string.IsNullOrEmpty(item.ReadingLastName) == true)
            {
                // The reading row appears only when DisplayName and ReadingFirstName are set and
                // ReadingLastName is empty. Its value is therefore the first reading name followed
                // by a single space.
                tblRowGroup.Rows.Add(new TableRow());
                indexNumber++;
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DISPLAY_NAME, 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.DisplayName, 2, TableCellType.Item, TextAlignment.Left));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_READING_NAME, 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.ReadingFirstName + " " + item.ReadingLastName, 3, TableCellType.Item, TextAlignment.Left));
            }

            TelNumbers[] numbers = item.TelNum;
            // Telephone numbers are shown two per row, pairing x and x + 1 while x < Length - 2;
            // with six entries, x takes 0 and 2, covering entries 0 to 3. A pair where both
            // numbers are empty adds no row, and an empty half gets a single-space cell.
            for (int x = 0; x < numbers.Length - 2; x = x + 2)
            {
                if (string.IsNullOrEmpty(numbers[x].TelNum) == false || string.IsNullOrEmpty(numbers[x + 1].TelNum) == false)
                {
                    tblRowGroup.Rows.Add(new TableRow());
                    indexNumber++;
                    // The label format appends the number and a comma, so string.Format(sNameType,
                    // 3) gives the phone label followed by "3,".
                    sNameType = Res.PHB_DetailPhoneName + "{0:d},";                    
                    // In the first pair, the left label is the plain phone label and the right one
                    // carries 1. In later pairs the left label is numbered x and the right x + 1,
                    // so x = 2 gives "2," and "3,".
                    if (x == 0)
                    {
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 1, TableCellType.Header, TextAlignment.Center));
                        if (string.IsNullOrEmpty(numbers[x].TelNum) == false)
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(numbers[x].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        }
                        else
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(" ", 2, TableCellType.Item, TextAlignment.Left));
                        }
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(string.Format(sNameType, x + 1), 1, TableCellType.Header, TextAlignment.Center));
                        if (string.IsNullOrEmpty(numbers[x + 1].TelNum) == false)
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(numbers[x + 1].TelNum, 3, TableCellType.Item, TextAlignment.Left));
                        }
                        else
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(" ", 3, TableCellType.Item, TextAlignment.Left));
                        }
                    }
                    else
                    {
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(string.Format(sNameType, x), 1, TableCellType.Header, TextAlignment.Center));
                        if (string.IsNullOrEmpty(numbers[x].TelNum) == false)
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(numbers[x].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        }
                        else
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(" ", 2, TableCellType.Item, TextAlignment.Left));
                        }
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(string.Format(sNameType, x + 1), 1, TableCellType.Header, TextAlignment.Center));
                        if (string.IsNullOrEmpty(numbers[x + 1].TelNum) == false)
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(numbers[x + 1].TelNum, 3, TableCellType.Item, TextAlignment.Left));
                        }
                        else
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(" ", 3, TableCellType.Item, TextAlignment.Left));
                        }
                    }
                }
            }

            // Email
            tblRowGroup.Rows.Add(new TableRow());
            // The email row is always added and reads Email[0] and Email[1], so both entries must
            // exist even when they are empty.
            indexNumber++;
            sNameType = Res.PHB_DetailEmailName + "1";
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(sNameType, 1, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Email[0].Value, 2, TableCellType.Item, TextAlignment.Left));
            sNameType = Res.PHB_DetailEmailName + "2";
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(sNameType, 1, TableCellType.Header, TextAlignment.Center));
            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Email[1].Value, 3, TableCellType.Item, TextAlignment.Left));

            // Address
            string address = string.Empty;
            string addrType = string.Empty;
            // Only Address[0] and Address[1] are checked, and only when Address is not null. Each
            // address with a type other than None and at least one of extension, street, locality
            // or country set gets its own row.
            if (item.Address != null)
            {
                int x;
                for (x = 0; x < 2; x++)
                {
                    if (item.Address[x].AddrType != NormalData.TYPE.None)
                    {
                        if (string.IsNullOrEmpty(item.Address[x].AddrExt) == false || string.IsNullOrEmpty(item.Address[x].AddrStreet) == false
                        || string.IsNullOrEmpty(item.Address[x].AddrLocality) == false || string.IsNullOrEmpty(item.Address[x].AddrCountry) == false)
                        {
                            tblRowGroup.Rows.Add(new TableRow());
                            indexNumber++;

                            // The card form uses seven parts. International addresses run from
                            // extension through PO box, street, postal code, locality and region
                            // to country, and others run in the reverse order.
                            if (item.Address[x].DomesticType == Addresses.DOMESTIC_TYPE.International)
                            {
                                address = string.Format(@"{0} {1} {2} {3} {4} {5} {6}", item.Address[x].AddrExt, item.Address[x].AddrPobox, item.Address[x].AddrStreet, item.Address[x].AddrPostalCode, item.Address[x].AddrLocality, item.Address[x].AddrRegion, item.Address[x].AddrCountry);
                            }
                            else
                            {
                                address = string.Format(@"{0} {1} {2} {3} {4} {5} {6}", item.Address[x].AddrCountry, item.Address[x].AddrRegion, item.Address[x].AddrLocality, item.Address[x].AddrPostalCode, item.Address[x].AddrStreet, item.Address[x].AddrPobox, item.Address[x].AddrExt);
                            }
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_DetailAddressName, 1, TableCellType.Header, TextAlignment.Center));
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(address, 6, TableCellType.Item, TextAlignment.Left));
                        }                        
                    }
                }
            }
            
            // Company
            if (string.IsNullOrEmpty(item.CompanyName) == false && item.Hobby != null)
            {
                // The company row needs both a non-empty CompanyName and a non-null Hobby; if
                // either is missing, no row is added.
                tblRowGroup.Rows.Add(new TableRow());
                indexNumber++;
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_COMPANY, 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.CompanyName, 2, TableCellType.Item, TextAlignment.Left));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_HOBBY, 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Hobby, 3, TableCellType.Item, TextAlignment.Left));
            }

            // 생년월일
            // 기념일

            //생일 Field Inactive 인 경우에 Cell을 삭제한다.
            bool bBirthday = false;
            bool bAnniversary = false;
            int sort = 5;

            // With a device profile, birthday and anniversary each show only when the profile
            // returns field info for them; with no profile, both show.
            if (_deviceprofile != null)
            {
                dstInfo = _deviceprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.Birthday);
                if (dstInfo != null)
                {
                    bBirthday = true;
                }
                dstInfo = _deviceprofile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.Anniversary);
                if (dstInfo != null)
                {
                    bAnniversary = true;
                }
            }
            else
            {
                bBirthday = true;
                bAnniversary = true;
            }

            if (bBirthday || bAnniversary)
            {
                // The row is added only when at least one of the two dates, formatted as
                // yyyy-MM-dd, differs from PhonebookItem.DefaultDateTimeSting. A shown field whose
                // date equals that default gets a single-space cell.
                if (!(item.Birthday.ToString(@"yyyy-MM-dd") == PhonebookItem.DefaultDateTimeSting && item.Anniversary.ToString(@"yyyy-MM-dd") == PhonebookItem.DefaultDateTimeSting))
                {
                    // sort is the span of the anniversary value. It is 3 when the birthday label
                    // and value are in the row (1 + 2 + 1 + 3 = 7), and 2 when the birthday is not
                    // shown, giving 1 + 2.
                    sort = 3;

                    tblRowGroup.Rows.Add(new TableRow());
                    indexNumber++;
                    if (bBirthday == true)
                    {
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_BIRTHDAY, 1, TableCellType.Header, TextAlignment.Center));
                        if (item.Birthday.ToString().Length > 0 && item.Birthday.ToString(@"yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting)
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Birthday.ToShortDateString(), 2, TableCellType.Item, TextAlignment.Left));
                        }
                        else
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(" ", 2, TableCellType.Item, TextAlignment.Left));
                        }
                    }
                    else
                    {
                        sort = 2;
                    }

                    if (bAnniversary == true)
                    {
                        tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_ANNIVERSARY, 1, TableCellType.Header, TextAlignment.Center));
                        if (item.Anniversary.ToString().Length > 0 && item.Anniversary.ToString(@"yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting)
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Anniversary.ToShortDateString(), sort, TableCellType.Item, TextAlignment.Left));
                        }
                        else
                        {
                            tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(" ", sort, TableCellType.Item, TextAlignment.Left));
                        }
                    }
                }
            }

            // Memo           
            if (string.IsNullOrEmpty(item.Memo) == false)
            {
                // The memo row uses the single-value form, label 1 + value 6.
                tblRowGroup.Rows.Add(new TableRow());
                indexNumber++;
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(Res.PHB_MEMO, 1, TableCellType.Header, TextAlignment.Center));
                tblRowGroup.Rows[indexNumber - 1].Cells.Add(GetTableCell(item.Memo, 6, TableCellType.Item, TextAlignment.Left));
            }

            table.RowGroups.Add(tblRowGroup);
            return table;
        }

        #region delete document
        /// <summary>
        /// Removes blocks from the end of Document until one is left, so the first block is kept;
        /// with 4 blocks it removes 3. An exception is traced and stops the removal, and the method
        /// returns true either way.
        /// </summary>
        private bool DeleteDocumentBlocks()
        {
            try
            {
                int count = Document.Blocks.Count;

                for (int i = 0; i < count - 1; i++)
                {
                    Block block = Document.Blocks.LastBlock as Block;
                    Document.Blocks.Remove(block);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return true;
        }
        #endregion

        #region Make Table

        /// 시간표에 대한 Table을 생성한다.
        /// ItemsSource에 있는 아이템을 현재 Table에 넣어준다.
        public void MakeTimeTableTable()
        {
            // Builds the timetable. It adds a FileName paragraph, then a table whose header row
            // lists P, time and Monday to Saturday, followed by three rows per period from
            // StartClass to EndClass. InsertTimetableData then fills those rows.
            DeleteDocumentBlocks();

            int StartClass = TimetableSetting.StartClass;
            int EndClass = TimetableSetting.EndClass;

            int tempStartID = StartClass;
            int NumberOfColumns = 6;    //월~토
            int NumberOfRows = EndClass - StartClass + 1;
            int NumberOfRowHeader = 1;
            int numberOfRowInCell = 3;

            // The FileName paragraph goes into Document before the table, so it comes first in the
            // document.
            Document.Blocks.Add(new Paragraph(new Run(FileName)));

            // With StartClass 1 and EndClass 8 there are 8 periods. This call requests 1 header
            // row plus 8 * 3 + 1 rows, 26 in all, of which rows 1 to 24 get cells below.
            Table table = CreateTable(NumberOfRowHeader, NumberOfRows * numberOfRowInCell + NumberOfRowHeader, NumberOfColumns);
            table.TextAlignment = TextAlignment.Center;
            table.CellSpacing = 0;

            #region TableHeader
            // The header row has eight cells, period and time followed by Monday to Saturday,
            // matching the cell indexes GetColumnByDayOfWeek returns.
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell("P", 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Time, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Mon, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Tue, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Wed, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Thu, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Fri, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.TAB_Sat, 1, TableCellType.Header, TextAlignment.Center));
            #endregion


            #region PeriodName time
            for (int i = 0; i < (EndClass - StartClass + 1); i++)
            {
                // Each period starts at row i * 3 + 1, so periods 0, 1 and 2 start at rows 1, 4
                // and 7.
                int rowPoint = i * numberOfRowInCell + 1;
                string strTime = string.Empty;
                if (TimeList != null)
                {
                    // TimeList is indexed by the 0-based period position, not by the period
                    // number.
                    strTime = TimeList[i];
                }
                else
                {
                    strTime = i.ToString();
                }
                
                // Period and time cells span 3 rows, and the leading line break starts their text
                // on the block's second line.
                table.RowGroups[0].Rows[rowPoint].Cells.Add(GetTableCell("" +"\r\n" + tempStartID.ToString(), numberOfRowInCell, TextAlignment.Center));
                table.RowGroups[0].Rows[rowPoint].Cells.Add(GetTableCell(string.Format("\r\n{0}", strTime), numberOfRowInCell, TextAlignment.Center));
                tempStartID++;
            }
            #endregion

            // 각 Cell에 Blank 문자열을 넣어준다.
            for (int i = 1; i <= (EndClass - StartClass + 1) * numberOfRowInCell; i++)
            {
                // Each row gets six blank cells after whatever it already holds. Rows that start a
                // period already have 2 cells and end with 8, and the other two rows end with 6.
                // The Run in each blank cell is what InsertTimetableData later overwrites.
                int start = table.RowGroups[0].Rows[i].Cells.Count;
                for (int j = start; j < start + NumberOfColumns; j++)
                {
                    table.RowGroups[0].Rows[i].Cells.Add(GetTableCell(" ", 1, TableCellType.Item, TextAlignment.Left));
                }
            }

            // set data to Table
            InsertTimetableData(table);
        }

        /// <summary>
        /// Builds a compact phone book list with name, first telephone and first email for every
        /// contact in each PhoneBookData of ItemsSource.
        /// </summary>
        public void MakeSimplePhoneBookTable()
        {
            DeleteDocumentBlocks();

            // The cell spans 3 + 2 + 5 use 10 of the 21 columns in each row.
            int NumberOfColumns = 21;
            int NumberOfRows = ItemsSource.Count;
            int NumberOfRowHeader = 1;

            int numberOfRow = 0;
            int numberOfTable = 0;

            // NumberOfRows here is the number of PhoneBookData sets, not contacts. CreateTable
            // appends the table to Document with one row group that already holds NumberOfRows + 1
            // empty rows.
            System.Windows.Documents.Table table = CreateTable(NumberOfRowHeader, NumberOfRows, NumberOfColumns);
            table.CellSpacing = 0;
            table.TextAlignment = TextAlignment.Center;
  
            numberOfRow = 0;

            // Each data set adds a row group and 21 more columns to the one table. The table is
            // added to the document once, by CreateTable.
            foreach (PhoneBookData phBkData in ItemsSource)
            {
                PhonebookItems phbkItems = phBkData.dataList;
                table.RowGroups.Add(new TableRowGroup());
                numberOfTable++;
                for(int j=0; j < NumberOfColumns; j++)
                {
                    table.Columns.Add(new TableColumn());
                }

                // Header
                table.RowGroups[numberOfTable - 1].Rows.Add(new TableRow());
                numberOfRow++;

                // numberOfRow is not reset between data sets, so it counts rows across all the
                // sets processed so far.
                table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_Name, 3, TableCellType.Header, TextAlignment.Center));
                table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 2, TableCellType.Header, TextAlignment.Center));
                table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_DetailEmailName, 5, TableCellType.Header, TextAlignment.Center));


                foreach (PhonebookItem item in phbkItems)
                {
                    table.RowGroups[numberOfTable - 1].Rows.Add(new TableRow());
                    numberOfRow++;
                    // As in the card layout, the name comes from ComposeDisplayNameFromName rather
                    // than from the stored DisplayName.
                    string displayname = PhonebookEditPopupHelper.ComposeDisplayNameFromName(item);

                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(displayname, 3, TableCellType.Item, TextAlignment.Left));
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(item.TelNum[0].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(item.Email[0].Value, 5, TableCellType.Item, TextAlignment.Left));
                }
            }
        }

        /// <summary>
        /// Builds the phone book grouped by contact group. For a PhoneBookData with groups, each
        /// group becomes its own table appended to Document. For a data set with no groups, its
        /// contacts go into one shared table with number, name, two telephones, email and address
        /// columns.
        /// </summary>
        public void MakeSimplePhoneBookTableByGroup()
        {
            DeleteDocumentBlocks();

            int numberOfTable = 0;
            int numberOfRow = 0;

            int NumberOfColumns = 21;
            // The shared table starts with 21 columns. Each data set without groups adds 21 more,
            // along with its own row group.
            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            table.CellSpacing = 0;
            for (int j = 0; j < NumberOfColumns; j++)
            {
                table.Columns.Add(new TableColumn());
            }

            List<PhonebookItem> definedItems = new List<PhonebookItem>();
            foreach (PhoneBookData phBkData in ItemsSource)
            {
                PhonebookItems phbkItems = phBkData.dataList;
                GroupMatchItems phbkMatchItems = phBkData.matchList;

                // 그룹으로 지정된 연락처가 있는 경우
                if (phBkData.groupList.Count > 0)
                {
                    foreach (PhoneBookGroupItem item in phBkData.groupList)
                    {
                        // The group whose name equals the localized default group name lists
                        // contacts that are in no group, through AddTableRowPhoneBookDefault. It
                        // is skipped when that method returns null.
                        if (item.GroupName.Equals(Res.PHB_DefaultGroupName))
                        {
                            Table tblPhBkRow = AddTableRowPhoneBookDefault(item, phbkItems, phbkMatchItems, NumberOfColumns);
                            
                            if (tblPhBkRow != null)
                            {
                                tblPhBkRow.TextAlignment = TextAlignment.Center; 
                                Document.Blocks.Add(tblPhBkRow);
                            }
                        }
                        else
                        {
                            // Other groups get a table only when GetPhonebookCount reports at
                            // least one linked contact, so empty groups print nothing.
                            if (phbkMatchItems.GetPhonebookCount(item.RecordID) > 0)
                            {
                                Document.Blocks.Add(AddTableRowPhoneBookGroup(item, phbkItems, phbkMatchItems, NumberOfColumns));
                            }
                        }
                    }
                }
                else
                {
                    // numberOfRow restarts for each data set, because each one gets its own row
                    // group, selected by numberOfTable - 1.
                    numberOfRow = 0;
                    table.RowGroups.Add(new TableRowGroup());
                    numberOfTable++;
                    string sNameType = "";

                    for (int j = 0; j < NumberOfColumns; j++)
                    {
                        table.Columns.Add(new TableColumn());
                    }

                    // Header
                    table.RowGroups[numberOfTable - 1].Rows.Add(new TableRow());
                    numberOfRow++;
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 1, TableCellType.Header, TextAlignment.Center));
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_Name, 3, TableCellType.Header, TextAlignment.Center));
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_DetailPhoneName, 2, TableCellType.Header, TextAlignment.Center));
                    sNameType = Res.PHB_DetailPhoneName + "2";
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(sNameType, 2, TableCellType.Header, TextAlignment.Center));
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_DetailEmailName, 5, TableCellType.Header, TextAlignment.Center));
                    table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(Res.PHB_DetailAddressName, 8, TableCellType.Header, TextAlignment.Center));

                    foreach (PhonebookItem item in phbkItems)
                    {
                        table.RowGroups[numberOfTable - 1].Rows.Add(new TableRow());
                        numberOfRow++;
                        // The number is numberOfRow - 2, and the first contact row makes
                        // numberOfRow 2, so numbering in this table starts at 0.
                        table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(string.Format("{0:d}", numberOfRow -2), 1, TableCellType.Item, TextAlignment.Center));
                        table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(item.DisplayName, 3, TableCellType.Item, TextAlignment.Left));
                        table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(item.TelNum[0].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(item.TelNum[1].TelNum, 2, TableCellType.Item, TextAlignment.Left));
                        table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(item.Email[0].Value, 5, TableCellType.Item, TextAlignment.Left));
                        #region Address
                        string address = string.Empty;
                        foreach (Addresses addressItem in item.Address)
                        {
                            if (addressItem.AddrType != NormalData.TYPE.None)
                            {
                                if (addressItem.DomesticType == Addresses.DOMESTIC_TYPE.International)
                                {
                                    address = string.Format(@"{0} {1} {2} {3} ", addressItem.AddrExt, addressItem.AddrStreet, addressItem.AddrLocality, addressItem.AddrCountry);
                                }
                                else
                                {
                                    address = string.Format(@"{0} {1} {2} {3} ", addressItem.AddrCountry, addressItem.AddrLocality, addressItem.AddrStreet, addressItem.AddrExt);
                                }
                                break;
                            }
                        }
                        table.RowGroups[numberOfTable - 1].Rows[numberOfRow - 1].Cells.Add(GetTableCell(address, 8, TableCellType.Item, TextAlignment.Left));
                        #endregion
                    }
                    // The shared table is added once, at the first data set that has no groups.
                    if (!Document.Blocks.Contains(table))
                    {
                        Document.Blocks.Add(table);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one card table per contact across all PhoneBookData sets, each appended to
        /// Document in input order. The profile is stored first because AddTableRowPhoneBookAll
        /// reads it to decide the birthday and anniversary cells.
        /// </summary>
        public void MakeAllPhoneBookTable(IDeviceProfile deviceprofile)
        {
            DeleteDocumentBlocks();

            _deviceprofile = deviceprofile;

            int NumberOfColumns = 7;            

            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            table.CellSpacing = 0;

            foreach (PhoneBookData phBkData in ItemsSource)
            {
                PhonebookItems phbkItems = phBkData.dataList;
                foreach (PhonebookItem item in phbkItems)
                {
                    System.Windows.Documents.Table tblPhBkRow = AddTableRowPhoneBookAll(item, NumberOfColumns);
                    // The whole card is set to center alignment here, while its cells carry their
                    // own Left or Center alignment.
                    tblPhBkRow.TextAlignment = TextAlignment.Center;                    
                    Document.Blocks.Add(tblPhBkRow);
                }
            }
        }

        // 연도별 개수
        private Hashtable GetYearTable(List<CalendarItem> items)
        {
            // Counts calendar items per start year, keyed by the year as a string.
            // MakeCalendarTablePage uses the counts as row spans for the year column.
            Hashtable retValue = new Hashtable();
            foreach (IGrouping<string, CalendarItem> group in items.GroupBy(c=>c.StartTime.Year.ToString()).Select(g => g))
            {
                int count = 0;
                foreach (CalendarItem dic in group)
                {
                    count++;
                }

                retValue.Add(group.Key, count);
            }

            return retValue;
        }

        // 월별 개수
        private Hashtable GetMonthTable(List<CalendarItem> items)
        {
            Hashtable retValue = new Hashtable();
            // Month keys join the year and an unpadded month, so month 1 appends "1" and month 11
            // appends "11". MakeCalendarTablePage builds its lookup key the same way, and the two
            // must stay in step.
            foreach (IGrouping<string, CalendarItem> group in items.GroupBy(c => c.StartTime.Year.ToString() + c.StartTime.Month.ToString()).Select(g => g))
            {
                int count = 0;
                foreach (CalendarItem dic in group)
                {
                    count++;
                }

                retValue.Add(group.Key, count);
            }

            return retValue;
        }

        // 날짜별 개수
        private Hashtable GetDayTable(List<CalendarItem> items)
        {
            // Counts items per start day, giving the row span of each day cell.
            Hashtable retValue = new Hashtable();
            // Year, month and day are joined without a separator, and month and day are padded to
            // two digits. For example 2012-1-11 gives "20120111" and 2012-11-1 gives "20121101".
            foreach(IGrouping<string, CalendarItem> group in items.GroupBy(c=>c.StartTime.Year.ToString() + c.StartTime.Month.ToString("00") + c.StartTime.Day.ToString("00")).Select(g=>g))
            {
                int count = 0;
                foreach(CalendarItem dic in group)
                {                    
                    count++;
                }

                retValue.Add(group.Key, count);
            }

            return retValue;
        }

        /// <summary>
        /// Returns the count stored for key, or 0 when the key is absent. Lookup compares keys with
        /// Equals, so the key must have the same string form used when the table was built.
        /// </summary>
        private int GetRowSpan(Hashtable table, object key)
        {
            int retValue = 0;
            if (table.ContainsKey(key))
            {
			    foreach (DictionaryEntry de in table)
			    {
                    if (de.Key.Equals(key))
                    {
				    retValue = int.Parse(de.Value.ToString());
                    }
			    }
		    }

            return retValue;
        }

        /// <summary>
        /// Builds the calendar document. It sorts ItemsSource, copies it, clears Document, then
        /// cuts the list into pages of at most 48 items and builds one table per page with
        /// MakeCalendarTablePage. Any exception is traced and ends the build, keeping the pages
        /// already made.
        /// </summary>
        public void MakeCalendarTable()
        {
            try
            {
                // 시간순으로 정렬해 주어야 한다..
                ItemsSource.Sort(SortByDate);

                // 원래 Print 로직에서 Export로 보낼 때도 List의 복사를 일으키고 있지만
                // Calendar Object는 Print/Export에서 공통으로 사용하므로 MakeTable에서는 MakeTable에서 정렬된 자료를
                // 복사해준다.

                List<CalendarItem> _calendar = new List<CalendarItem>();
                // The cast keeps non-CalendarItem elements as null entries. Those throw once their
                // StartTime is read while counting a page, and the catch below handles it.
                foreach (object item in ItemsSource)
                {
                    _calendar.Add(item as CalendarItem);
                }
                DeleteDocumentBlocks();

                List<List<CalendarItem>> splitedCalendar = new List<List<CalendarItem>>();

                int calculate = 48;
                int pageCnt = 0;

                // pageCnt is the ceiling of Count / 48. 100 items give 3 pages (48, 48 and 4), 96
                // give 2, and 0 give none, so an empty list produces no table.
                if (_calendar.Count % calculate > 0)
                {
                    pageCnt = _calendar.Count / calculate + 1;
                }
                else
                {
                    pageCnt = _calendar.Count / calculate;
                }
                for (int i = 0; i < pageCnt; i++)
                {
                    splitedCalendar.Add(new List<CalendarItem>());
                }

                // Each page takes items i * 48 to i * 48 + 47, stops early at the end of the list,
                // and then gets its own table. Row spans are computed per page, so a year, month
                // or day that runs over a page break starts again on the next page.
                for (int i = 0; i < pageCnt; i++)
                {
                    int fromLine = i * calculate;
                    int toLine = i * calculate + calculate;

                    for (int j = fromLine; j < toLine; j++)
                    {
                        if (j >= _calendar.Count)
                        {
                            break;
                        }

                        splitedCalendar[i].Add(_calendar[j]);
                    }

                    // make table
                    MakeCalendarTablePage(splitedCalendar[i]);
                }                
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Builds one calendar table: a header row, then one row per item. Year, month and day
        /// cells appear only on the first row of each run and span all rows of that run; they are
        /// followed by time, an optional title and detail. Items must be sorted by start time, so
        /// that equal years, months and days are adjacent and the counted spans match the runs.
        /// </summary>
        private void MakeCalendarTablePage(List<CalendarItem> calendar)
        {
            Hashtable yearTable = GetYearTable(calendar);
            Hashtable monthTable = GetMonthTable(calendar);
            Hashtable dayTable = GetDayTable(calendar);
            int yearCounter, monthCounter, dayCounter = 0;
            int rows = 0;


            // This CreateTable overload appends the table to Document before any rows exist.
            Table table = CreateTable();
            table.CellSpacing = 0;
            table.RowGroups.Add(new TableRowGroup());
            table.RowGroups[0].Rows.Add(new TableRow());
            rows++;
            // The header spans are 2 + 1 + 1 + 3, then 6 for the title when IsSupportTitle is set,
            // then 8 for contents.
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.SCH_DetailWindow_Year, 2, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.SCH_DetailWindow_Month, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.SCH_DetailWindow_Day, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.SCH_DetailWindow_Hour, 3, TableCellType.Header, TextAlignment.Center));
            if (IsSupportTitle)
            {
                table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.SCH_Event_Title, 6, TableCellType.Header, TextAlignment.Center));
            }
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.SCH_Event_Contents, 8, TableCellType.Header, TextAlignment.Center));

            string year = string.Empty;
            string month = string.Empty;
            string day = string.Empty;
            yearCounter = monthCounter = dayCounter = 0;
            foreach (CalendarItem item in calendar)
            {
                table.RowGroups[0].Rows.Add(new TableRow());
                rows++;
                string temp = item.StartTime.Year.ToString();
                // year holds the last year written. A new year cell is added only when the current
                // item's year differs, and rows inside the run get no year cell because the span
                // above covers them.
                if (string.IsNullOrEmpty(year) || !year.Equals(temp))
                {
                    year = temp;
                    yearCounter = GetRowSpan(yearTable, year);
                    if (yearCounter == 0)
                    {
                        table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(year, 2, TextAlignment.Center));
                    }
                    else
                    {
                        // The cell has column span 2 and a row span equal to the number of items
                        // of that year on this page. Three items in one year give a cell covering
                        // this row and the next two.
                        table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.StartTime.Year.ToString(), 2, yearCounter, TextAlignment.Center));
                    }
                }
                                
                string temp2 = string.Format(@"{0}{1}", item.StartTime.Year.ToString(), item.StartTime.Month.ToString());
                // The month key is built exactly like GetMonthTable's key, so GetRowSpan finds its
                // count.
                if (string.IsNullOrEmpty(month) || !month.Equals(temp2))
                {
                    month = temp2;
                    monthCounter = GetRowSpan(monthTable, month);
                    if (monthCounter == 0)
                    {
                        table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.StartTime.Month.ToString("00"), 1, TextAlignment.Center));
                    }
                    else
                    {
                        table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.StartTime.Month.ToString("00"), 1, monthCounter, TextAlignment.Center));
                    }
                }

                // The day key matches GetDayTable's padded format: the year followed by a
                // two-digit month and a two-digit day.
                string temp3 = string.Format(@"{0}{1}{2}", item.StartTime.Year.ToString(), item.StartTime.Month.ToString("00"), item.StartTime.Day.ToString("00"));
                if (string.IsNullOrEmpty(day) || !day.Equals(temp3))
                {
                    day = temp3;
                    dayCounter = GetRowSpan(dayTable, day);
                    if (dayCounter == 0)
                    {
                        table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.StartTime.Day.ToString("00"), 1, TextAlignment.Center));
                    }
                    else
                    {
                        table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.StartTime.Day.ToString("00"), 1, dayCounter, TextAlignment.Center));
                    }
                }

                // The start time is formatted with ToShortTimeString, so its form follows the
                // current culture.
                table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.StartTime.ToShortTimeString(), 3, TableCellType.Item, TextAlignment.Left));
                if (IsSupportTitle)
                {
                    table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.Subject, 6, TableCellType.Item, TextAlignment.Left));
                }

                table.RowGroups[0].Rows[rows - 1].Cells.Add(GetTableCell(item.Detail, 8, TableCellType.Item, TextAlignment.Left));
            }
        } 

        /// <summary>
        /// Builds the memo list as two consecutive tables: a header table with created-on and title
        /// labels, then a data table with one row per memo, filled by InsertMemoToTable. The tables
        /// are separate, so their columns line up only through the matching spans 1 and 2 used in
        /// both.
        /// </summary>
        public void MakeMemoTable()
        {
            DeleteDocumentBlocks();

            int NumberOfColumns = 10;
            int NumberOfRows = ItemsSource.Count;
            int NumberOfRowHeader = 1;

            // The header table has one header row plus one empty row and 3 columns; its header
            // cells span 1 and 2.
            Table table = CreateTable(NumberOfRowHeader, 1, 3);
            table.TextAlignment = TextAlignment.Center;
            table.CellSpacing = 0;
            table.Margin = new Thickness(0);            
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.MEM_Print_CreatedOn, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.MEM_Print_Title, 2, TableCellType.Header, TextAlignment.Center));
            
            // Create Table For Insert Data
            // 날짜 : 내용
            Table table2 = CreateTable(NumberOfRowHeader, NumberOfRows, NumberOfColumns);
            table2.CellSpacing = 0;
            table2.Margin = new Thickness(0);
            // Data rows start at 1 because CreateTable also made a header row 0, which gets no
            // cells here. Each data row gets two empty cells that InsertMemoToTable overwrites.
            for (int i = 1; i <= NumberOfRows; i++)
            {                
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 1, TableCellType.Item, TextAlignment.Left));
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 2, TableCellType.Item, TextAlignment.Left));
            }

            InsertMemoToTable(table2);


        }
        /// <summary>
        /// Builds the message list in the same two-table way: a header table with type, date,
        /// number, sender or receiver, and content labels, then a data table whose rows
        /// InsertMessageToTable fills.
        /// </summary>
        public void MakeMessageTable()
        {
            DeleteDocumentBlocks();

            int NumberOfColumns = 5;
            int NumberOfRows = ItemsSource.Count;
            int NumberOfRowHeader = 1;

            Table table = CreateTable(NumberOfRowHeader, 1, 7);
            table.TextAlignment = TextAlignment.Center;
            table.CellSpacing = 0;
            table.Margin = new Thickness(0);            
            // The header cells span 1, 2, 3, 4 and 5, the same spans used for the data cells
            // below.
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.CTM_Type, 1, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.CTM_Date, 2, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.MMW_Number, 3, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.MMW_Sender_Receiver, 4, TableCellType.Header, TextAlignment.Center));
            table.RowGroups[0].Rows[0].Cells.Add(GetTableCell(Res.MMW_Content, 5, TableCellType.Header, TextAlignment.Center));
            
            // Create Table For Insert Data
            Table table2 = CreateTable(NumberOfRowHeader, NumberOfRows, NumberOfColumns);
            table2.CellSpacing = 0;
            table2.Margin = new Thickness(0);
            // Each data row gets five empty cells in the order InsertMessageToTable writes them:
            // folder, date, contact, name and content.
            for (int i = 1; i <= NumberOfRows; i++)
            {                
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 1, TableCellType.Item, TextAlignment.Left));
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 2, TableCellType.Item, TextAlignment.Left));
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 3, TableCellType.Item, TextAlignment.Left));
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 4, TableCellType.Item, TextAlignment.Left));
                table2.RowGroups[0].Rows[i].Cells.Add(GetTableCell("", 5, TableCellType.Item, TextAlignment.Left));
            }

            InsertMessageToTable(table2);


        }

        #endregion
    }
}
