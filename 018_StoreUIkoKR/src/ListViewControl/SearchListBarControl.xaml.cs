/*
 * Lets the user pick start and end dates with year, month and day combo boxes, then rewrites the
 * query string of a shared XmlDataProvider so it loads data for that range. Each combo box is
 * filled from a DataTable whose Name and Value columns hold the same zero-padded strings, and
 * SetRefreshDay rebuilds a day list whenever its year or month changes. cbMonth_SelectionChanged
 * acts only after ComboboxPreviewMouseLeftButtonUp has set bIsValueChanged; it then checks that
 * the end date is not before the start date and reverts the change if it is. Search_Click writes
 * startDate, endDate and currentPage=1 into the provider's Source, and RegionButton_Click first
 * sets both ranges to a preset period ending today.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// SearchListBarControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchListBarControl : UserControl
    {
        /// <summary>
        /// Resource key of the XmlDataProvider whose Source is rewritten; GetXmlDataUrl looks it up
        /// with TryFindResource.
        /// </summary>
        public static readonly DependencyProperty PRIVINIXTargetXmlDataProviderProperty = DependencyProperty.RegisterAttached("PRIVINIXTargetXmlDataProvider", typeof(string), typeof(SearchListBarControl), new UIPropertyMetadata(string.Empty));
        public string PRIVINIXTargetXmlDataProvider
        {
            get { return (string)GetValue(PRIVINIXTargetXmlDataProviderProperty); }
            set { SetValue(PRIVINIXTargetXmlDataProviderProperty, value); }
        }

        /// <summary>
        /// Set by a mouse release on a combo box and cleared after each selection change, so
        /// cbMonth_SelectionChanged acts only on a change that follows such a release.
        /// </summary>
        bool bIsValueChanged = false;
        /// <summary>
        /// Days per month, indexed by month minus one; SetRefreshDay uses GetLastDays for month 2,
        /// so the February entry is not read.
        /// </summary>
        int[] daysInMonth = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        #region constructor
        public SearchListBarControl()
        {
            InitializeComponent();
            BindingPage();
        }
        #endregion

        #region private method
        /// <summary>
        /// Year and month are selected before SetRefreshDay because it reads them to size the day
        /// list; with no day selected yet it picks today's day.
        /// </summary>
        private void BindingPage()
        {
            #region Binding Start
            SetBindingCombo(ref this.cbStartYear, GetYearByComboboxBinding());
            cbStartYear.SelectedValue = DateTime.Now.Year;

            SetBindingCombo(ref this.cbStartMonth, GetMonthByComboboxBinding());
            // Month values are stored padded, so the current month is padded to match, e.g. 3
            // becomes "03".
            cbStartMonth.SelectedValue = this.SetFormatDisplayDate(DateTime.Now.Month.ToString());

            SetRefreshDay(ref this.cbStartYear, ref this.cbStartMonth, ref this.cbStartDay);
            #endregion

            #region Binding End
            SetBindingCombo(ref this.cbEndYear, GetYearByComboboxBinding());
            cbEndYear.SelectedValue = DateTime.Now.Year;

            SetBindingCombo(ref this.cbEndMonth, GetMonthByComboboxBinding());
            cbEndMonth.SelectedValue = this.SetFormatDisplayDate(DateTime.Now.Month.ToString());

            SetRefreshDay(ref this.cbEndYear, ref this.cbEndMonth, ref this.cbEndDay);
            #endregion
        }

        /// <summary>
        /// Items come in through DataContext as the table's DefaultView; shown text and
        /// SelectedValue read the Name and Value columns.
        /// </summary>
        private void SetBindingCombo(ref ComboBox comboBox, DataTable data)
        {
            comboBox.DataContext = data.DefaultView;
            comboBox.DisplayMemberPath = data.Columns["Name"].ToString();
            comboBox.SelectedValuePath = data.Columns["Value"].ToString();
        }

        private DataTable GetYearByComboboxBinding()
        {
            using (DataTable dtYear = new DataTable())
            {
                dtYear.Columns.Add(new DataColumn("Name", typeof(string)));
                dtYear.Columns.Add(new DataColumn("Value", typeof(string)));

                // Five rows, from four years before the current year up to the current year,
                // inserted at increasing positions so they stay in ascending order.
                for (int i = DateTime.Now.Year - 4; i < DateTime.Now.Year + 1; i++)
                {
                    DataRow dataRow = dtYear.NewRow();
                    dataRow["Name"] = i;
                    dataRow["Value"] = i;

                    dtYear.Rows.InsertAt(dataRow, i - (DateTime.Now.Year - 4));
                }

                return dtYear;
            }
        }

        private DataTable GetMonthByComboboxBinding()
        {
            using (DataTable dtMonth = new DataTable())
            {
                dtMonth.Columns.Add(new DataColumn("Name", typeof(string)));
                dtMonth.Columns.Add(new DataColumn("Value", typeof(string)));

                // Twelve rows "01" to "12" with equal Name and Value; cbMonth_SelectionChanged
                // relies on this when it reverts using the first column.
                for (int i = 0; i < 12; i++)
                {
                    DataRow dataRow = dtMonth.NewRow();
                    int temp = i + 1;
                    dataRow["Name"] = SetFormatDisplayDate(temp.ToString());
                    dataRow["Value"] = SetFormatDisplayDate(temp.ToString());

                    dtMonth.Rows.InsertAt(dataRow, i);
                }

                return dtMonth;
            }
        }

        private DataTable GetDayByComboboxBinding(int maxDay)
        {
            using (DataTable dtDay = new DataTable())
            {
                dtDay.Columns.Add(new DataColumn("Name", typeof(string)));
                dtDay.Columns.Add(new DataColumn("Value", typeof(string)));

                // Rows "01" up to maxDay, e.g. 30 rows ending in "30" for April.
                for (int i = 0; i < maxDay; i++)
                {
                    DataRow dataRow = dtDay.NewRow();
                    int temp = i + 1;
                    dataRow["Name"] = SetFormatDisplayDate(temp.ToString());
                    dataRow["Value"] = SetFormatDisplayDate(temp.ToString());

                    dtDay.Rows.InsertAt(dataRow, i);
                }

                return dtDay;
            }
        }

        /// <summary>
        /// Gregorian leap-year rule: every fourth year gets 29 days in February, except century
        /// years not divisible by 400.
        /// </summary>
        private int GetLastDays(int year)
        {
            return ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0) ? 29 : 28;
        }

        /// <summary>
        /// Pads a single character with a leading zero, e.g. "7" to "07"; longer strings pass
        /// through unchanged.
        /// </summary>
        private string SetFormatDisplayDate(string date)
        {
            return (date.Length < 2) ? "0" + date : date;
        }

        /// <summary>
        /// Rebuilds the day list for the selected year and month and re-selects the previous day
        /// string. If that day is past the new month's end (e.g. "31" after switching to "04"), the
        /// month's last day is selected instead.
        /// </summary>
        private void SetRefreshDay(ref ComboBox year, ref ComboBox month, ref ComboBox day)
        {
            int selectYear = 0;
            int selectMonth = 0;
            string selectDay = string.Empty;
            int setMaxDay = 0;

            selectYear = Convert.ToInt32(year.SelectedValue);
            selectMonth = Convert.ToInt32(month.SelectedValue);

            // Keeps the current day, or today's day when none is selected yet, as on the first
            // build.
            selectDay = (day.SelectedValue == null) ? this.SetFormatDisplayDate(DateTime.Now.Day.ToString()) : day.SelectedValue.ToString();
            if (selectMonth == 2) setMaxDay = GetLastDays(selectYear);
            else setMaxDay = daysInMonth[selectMonth - 1];
            // setMaxDay is at least 28, so its string already has two characters and matches the
            // padded day values.
            if (Convert.ToInt32(selectDay) > setMaxDay) selectDay = setMaxDay.ToString();

            SetBindingCombo(ref day, GetDayByComboboxBinding(setMaxDay));
            day.SelectedValue = selectDay;
        }

        private void cbMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bIsValueChanged)
            {
                string calendarName = (sender as ComboBox).Name;
                // Validation needs both days selected, since GetValidDay converts their selected
                // values.
                if (cbStartDay.SelectedValue != null && cbEndDay.SelectedValue != null)
                {
                    string message = CheckValidation(ref e);

                    if (!string.IsNullOrEmpty(message))
                    {
                        Common.Utils.MessageBox(sender, message, "기간조회", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.WARNING, CalleVex.UI.Dialogs.MessageBoxOption.OK);

                        // The flag is cleared before reverting, so the SelectionChanged raised by
                        // the revert skips validation; the revert reads the removed row's first
                        // column, which equals its value.
                        bIsValueChanged = false;

                        (sender as ComboBox).SelectedValue = (e.RemovedItems[0] as DataRowView).Row.ItemArray[0].ToString();
                    }
                }

                // Rebuilds only the day list of the range whose year or month changed, chosen by
                // the sender's name; this also runs after a revert.
                if (calendarName == "cbStartYear" || calendarName == "cbStartMonth")
                {
                    SetRefreshDay(ref this.cbStartYear, ref this.cbStartMonth, ref this.cbStartDay);
                }
                else if (calendarName == "cbEndYear" || calendarName == "cbEndMonth")
                {
                    SetRefreshDay(ref this.cbEndYear, ref this.cbEndMonth, ref this.cbEndDay);
                }
            }

            // Reset on every call, so one mouse release allows at most one handled change.
            bIsValueChanged = false;
            
        }

        /// <summary>
        /// Builds "yyyy/MM/dd" strings from the selected values, with each day capped at its month's
        /// last day, and parses them. The message stays
        /// empty when the end date is on or after the start date.
        /// </summary>
        private string CheckValidation(ref SelectionChangedEventArgs e)
        {
            object startDate = null;
            object endDate = null;

            string message = string.Empty;

            // Validation runs before the day list is rebuilt for a new month, so GetValidDay caps
            // the day; for example "31" with month "02" in a non-leap year becomes "28".
            startDate = cbStartYear.SelectedValue.ToString() + "/" + cbStartMonth.SelectedValue.ToString() + "/" + GetValidDay(cbStartYear, cbStartMonth, cbStartDay);
            endDate = cbEndYear.SelectedValue.ToString() + "/" + cbEndMonth.SelectedValue.ToString() + "/" + GetValidDay(cbEndYear, cbEndMonth, cbEndDay);

            if (Convert.ToDateTime(endDate) < Convert.ToDateTime(startDate))
            {
                message = "종료일자가 시작일자 보다 작을수 없습니다.";
            }

            return message;
        }

        private string GetValidDay(ComboBox year, ComboBox month, ComboBox day)
        {
            int maxDay = DateTime.DaysInMonth(Convert.ToInt32(year.SelectedValue), Convert.ToInt32(month.SelectedValue));
            return SetFormatDisplayDate(Math.Min(Convert.ToInt32(day.SelectedValue), maxDay).ToString());
        }

        private void ComboboxPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bIsValueChanged = true;
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            XmlDataProvider xmlProvider = null;
            string xmlUrl = string.Empty;
            try
            {
                // Replaced through the ref parameter by the provider found in GetXmlDataUrl, so
                // the Source set below goes to that shared resource.
                xmlProvider = new XmlDataProvider();
                xmlUrl = this.GetXmlDataUrl(ref xmlProvider);

                // A URL that already carries endDate has both date values replaced in place;
                // otherwise both are appended. Each date is the combo texts joined as yyyyMMdd,
                // e.g. month "04" and day "30" end in "0430".
                if (xmlUrl.IndexOf("&endDate=") > 0)
                {
                    xmlUrl = Regex.Replace(xmlUrl, "startDate=([0-9]+)", "startDate=" + this.cbStartYear.Text.ToString().Trim() + this.cbStartMonth.Text.ToString().Trim() + this.cbStartDay.Text.ToString().Trim());
                    xmlUrl = Regex.Replace(xmlUrl, "endDate=([0-9]+)", "endDate=" + this.cbEndYear.Text.ToString().Trim() + this.cbEndMonth.Text.ToString().Trim() + this.cbEndDay.Text.ToString().Trim());
                }
                else
                {
                    xmlUrl = xmlUrl + "&startDate=" + this.cbStartYear.Text.ToString().Trim() + this.cbStartMonth.Text.ToString().Trim() + this.cbStartDay.Text.ToString().Trim()
                                    + "&endDate=" + this.cbEndYear.Text.ToString().Trim() + this.cbEndMonth.Text.ToString().Trim() + this.cbEndDay.Text.ToString().Trim();
                }

                // Resets paging so the new range starts at its first page.
                xmlUrl = Regex.Replace(xmlUrl, "currentPage=([0-9]+)", "currentPage=1");

                // Assigning Source makes the provider load from the new URL.
                xmlProvider.Source = new Uri(xmlUrl);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (xmlProvider != null) xmlProvider = null;
            }
        }

        private string GetXmlDataUrl(ref XmlDataProvider xmlProvider)
        {
            string xmlUrl = string.Empty;
            // Replaces the caller's provider with the resource named by
            // PRIVINIXTargetXmlDataProvider.
            xmlProvider = this.TryFindResource(PRIVINIXTargetXmlDataProvider) as XmlDataProvider;

            xmlUrl = xmlProvider.Source.ToString();
            return xmlUrl;
        }

        /// <summary>
        /// Expects yyyyMMdd strings: characters 0 to 3 are the year, 4 and 5 the month and 6 and 7
        /// the day, matching the padded combo values.
        /// </summary>
        private void SetStartDateBinding(string startDate, string endDate)
        {
            cbStartYear.SelectedValue = startDate.Substring(0, 4);
            cbStartMonth.SelectedValue = startDate.Substring(4, 2);
            cbStartDay.SelectedValue = startDate.Substring(6, 2);

            // Rebuilds the day list for the new year and month, capping the day if it is past the
            // month's end.
            this.SetRefreshDay(ref this.cbStartYear, ref this.cbStartMonth, ref this.cbStartDay);

            cbEndYear.SelectedValue = endDate.Substring(0, 4);
            cbEndMonth.SelectedValue = endDate.Substring(4, 2);
            cbEndDay.SelectedValue = endDate.Substring(6, 2);

            this.SetRefreshDay(ref this.cbEndYear, ref this.cbEndMonth, ref this.cbEndDay);
        }

        private void RegionButton_Click(object sender, RoutedEventArgs e)
        {
            string xmlUrl = string.Empty;
            string startDate = string.Empty;
            string endDate = string.Empty;

            XmlDataProvider xmlProvider = null;

            try
            {
                xmlProvider = new XmlDataProvider();
                xmlUrl = this.GetXmlDataUrl(ref xmlProvider);
                // Every preset range ends today; the button's name picks how far back it starts.
                endDate = DateTime.Now.ToString("yyyyMMdd");
                Button clicked = (sender as Button);

                switch (clicked.Name)
                {
                    case "btnOneMonth":
                        // AddMonths keeps the day of month unless the target month is shorter, in
                        // which case it uses that month's last day.
                        startDate = DateTime.Now.AddMonths(-1).ToString("yyyyMMdd");
                        break;
                    case "btnThreeMonth":
                        startDate = DateTime.Now.AddMonths(-3).ToString("yyyyMMdd");
                        break;
                    case "btnSixMonth":
                        startDate = DateTime.Now.AddMonths(-6).ToString("yyyyMMdd");
                        break;
                    case "btnOneYear":
                        startDate = DateTime.Now.AddYears(-1).ToString("yyyyMMdd");
                        break;
                }

                // The combo boxes are set first because Search_Click reads their Text to build the
                // URL.
                this.SetStartDateBinding(startDate, endDate);
                this.Search_Click(sender, e);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (xmlProvider != null) xmlProvider = null;
            }
        }

        private string GetRegion(string startDate, string endDate)
        {
            // For example ("20", "30") gives "&startDate=20&endDate=30".
            return string.Format("&startDate={0}&endDate={1}", startDate, endDate);
        }
        #endregion
    }
}
