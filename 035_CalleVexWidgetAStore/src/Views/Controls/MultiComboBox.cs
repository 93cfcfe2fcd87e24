/*
 * A ComboBox that fills its own items from its Data kind when its template is applied and exposes
 * the selection as a string Value dependency property. Setting Value selects its trimmed text, and
 * a selection change writes Value back. For National and Card data, that text comes from child
 * elements of the selected XmlElement. SelectionChanged is handled only between Loaded and
 * Unloaded, so earlier selections reach Value only through the copy made in the Loaded handler.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Commons;

    public class MultiComboBox : ComboBox
    {
        #region Static Members Declarations

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
            "Value", typeof(string), typeof(MultiComboBox),
            new PropertyMetadata(null, ValuePropertyChanged));

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
            "Data", typeof(ChoiseData), typeof(MultiComboBox),
            new PropertyMetadata(ChoiseData.None));

        /// <summary>
        /// The default comes from DateTime.Now when the metadata is created during type
        /// initialization, not at each use.
        /// </summary>
        public static readonly DependencyProperty StartYearProperty =
            DependencyProperty.Register(
            "StartYear", typeof(int), typeof(MultiComboBox),
            new PropertyMetadata(DateTime.Now.Year));
        /// <summary>
        /// With the default EndYear of 1900, a Year box lists every year from StartYear down to
        /// 1900.
        /// </summary>
        public static readonly DependencyProperty EndYearProperty =
            DependencyProperty.Register(
            "EndYear", typeof(int), typeof(MultiComboBox),
            new PropertyMetadata(1900));
        public static readonly DependencyProperty SelectPgUrlProperty =
            DependencyProperty.Register(
            "SelectPgUrl", typeof(string), typeof(MultiComboBox),
            new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SelectTermsUrlProperty =
            DependencyProperty.Register(
            "SelectTermsUrl", typeof(string), typeof(MultiComboBox),
            new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty NationalIDProperty =
            DependencyProperty.Register(
                "NationalID", typeof(string), typeof(MultiComboBox),
                new PropertyMetadata(string.Empty));
        #endregion Static Members Declarations

        #region Public properties

        public string Value
        {
            get
            {
                return (string)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public ChoiseData Data
        {
            get
            {
                return (ChoiseData)GetValue(DataProperty);
            }
            set
            {
                SetValue(DataProperty, value);
            }
        }

        public int StartYear
        {
            get
            {
                return (int)GetValue(StartYearProperty);
            }
            set
            {
                SetValue(StartYearProperty, value);
            }
        }

        public int EndYear
        {
            get
            {
                return (int)GetValue(EndYearProperty);
            }
            set
            {
                SetValue(EndYearProperty, value);
            }
        }

        public string SelectPgUrl
        {
            get
            {
                return (string)GetValue(SelectPgUrlProperty);
            }
            set
            {
                SetValue(SelectPgUrlProperty, value);
            }
        }
        public string NationalID
        {
            get
            {
                return (string)GetValue(NationalIDProperty);
            }
            set
            {
                SetValue(NationalIDProperty, value);
            }
        }

        public string SelectTermsUrl
        {
            get
            {
                return (string)GetValue(SelectTermsUrlProperty);
            }
            set
            {
                SetValue(SelectTermsUrlProperty, value);
            }
        }

        #endregion Public properties

        #region Initialization

        /// <summary>
        /// Overrides the default style key so that a style keyed to MultiComboBox, rather than to
        /// ComboBox, is looked up for this control.
        /// </summary>
        static MultiComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiComboBox), new FrameworkPropertyMetadata(typeof(MultiComboBox)));
        }

        /// <summary>
        /// Built per instance from the culture name returned by
        /// GalsarenConverter.GetCultureInfoFromKiesReg(). Passing false ignores user overrides of
        /// that culture's settings. Only SetDataOfMonth reads this field.
        /// </summary>
        private System.Globalization.DateTimeFormatInfo curFormat = new System.Globalization.CultureInfo(GalsarenConverter.GetCultureInfoFromKiesReg(), false).DateTimeFormat;

        /// <summary>
        /// Replaces the control's Resources with the dictionary loaded from the assembly's
        /// Themes/AStoreMultiComboBox.xaml resource.
        /// </summary>
        public MultiComboBox()
        {
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("CalleVex.Widget.AStore;component/Themes/AStoreMultiComboBox.xaml", UriKind.Relative));
            this.Loaded += new RoutedEventHandler(MultiComboBox_Loaded);
        }

        /// <summary>
        /// SelectionChanged is attached only from Loaded on, so a plain-string selection made
        /// before that, such as one during OnApplyTemplate, is copied into Value here.
        /// </summary>
        void MultiComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.SelectionChanged += new SelectionChangedEventHandler(MultiComboBox_SelectionChanged);
            this.Unloaded += new RoutedEventHandler(MultiComboBox_Unloaded);
            string selectedText = this.SelectedItem as string;
            if (selectedText != null)
                this.Value = selectedText;
        }

        /// <summary>
        /// Removes both handlers that Loaded added. Loaded stays attached and adds them again on
        /// the next load, so they are never attached twice.
        /// </summary>
        void MultiComboBox_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(MultiComboBox_Unloaded);
            this.SelectionChanged -= new SelectionChangedEventHandler(MultiComboBox_SelectionChanged);
        }

        #endregion Initialization

        #region Property Changed

        /// <summary>
        /// Ignores null, so setting Value to null keeps the current selection. For the ru-ru
        /// language code, the texts "DD" and "YYYY" are replaced by the Cyrillic strings shown
        /// before anything is selected.
        /// </summary>
        private static void ValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            if (e.NewValue == null)
                return;
            // Assigning Value here re-enters this callback, which selects the replaced text;
            // this call then stops.
            if (AStoreStatic.AStoreManagerRef.GetKiesLanguageCode.Equals("ru-ru"))
            {
                if (e.NewValue.Equals("DD"))
                {
                    ((MultiComboBox)sender).Value = "ДД";
                    return;
                }
                else if (e.NewValue.Equals("YYYY"))
                {
                    ((MultiComboBox)sender).Value = "ГГГГ";
                    return;
                }

            }
            // Value is typed as string, so the string branch is the one normally taken; trimming
            // means " 05 " selects the item "05".
            if (e.NewValue is string)
                ((MultiComboBox)sender).SelectedItem = (e.NewValue as string).Trim();
            else
                ((MultiComboBox)sender).SelectedItem = e.NewValue.ToString();

        }

        /// <summary>
        /// Data is read from this control while the item comes from the sender, which is this same
        /// control, as subscribed in the Loaded handler.
        /// </summary>
        void MultiComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MultiComboBox mcb = sender as MultiComboBox;

            if (this.Data == ChoiseData.National)
            {
                if (mcb != null)
                {
                    XmlElement ele = mcb.SelectedItem as XmlElement;

                    // Each of the four child elements is looked up on its own, and a missing one
                    // yields an empty string for its property without stopping the rest.
                    if (ele != null)
                    {
                        this.Value = ele.SelectSingleNode("nationalName") == null ? string.Empty : ele.SelectSingleNode("nationalName").InnerText;
                        this.SelectPgUrl = ele.SelectSingleNode("pgUrl") == null ? string.Empty : ele.SelectSingleNode("pgUrl").InnerText;
                        this.NationalID = ele.SelectSingleNode("nationalID") == null ? string.Empty : ele.SelectSingleNode("nationalID").InnerText;
                        this.SelectTermsUrl = ele.SelectSingleNode("terms") == null ? string.Empty : ele.SelectSingleNode("terms").InnerText;
                    }
                }
            }
            else if (this.Data == ChoiseData.Card)
            {
                if (mcb != null)
                {
                    XmlElement ele = mcb.SelectedItem as XmlElement;
                    // Only the cardType text is copied, so SelectPgUrl, NationalID and
                    // SelectTermsUrl keep their values for Card data.
                    if(ele != null)
                        this.Value = ele.SelectSingleNode("cardType").InnerText;
                }
            }
            else
            {
                if (mcb != null)
                {
                    // For all other kinds, a non-string selected item leaves Value unchanged.
                    if (mcb.SelectedItem is string)
                        this.Value = mcb.SelectedItem as string;
                }
            }
        }


        #endregion Property Changed

        #region Override Member

        /// <summary>
        /// Items are generated first, and a default is chosen only when nothing is selected yet. A
        /// selection already present, such as the one made by SetDataOfYearOfCard, is kept.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.SetChooseData();

            if (this.SelectedItem == null)
                this.SetDefaultData();
        }
        #endregion Override Member
        #region Private Member

        /// <summary>
        /// Appends to Items without clearing it; National, Phone and Card get no generated items
        /// here.
        /// </summary>
        public void SetChooseData()
        {
            switch (this.Data)
            {
                case ChoiseData.Year:
                    {
                        this.SetDataOfYear();
                        break;
                    }
                case ChoiseData.YearOfCard:
                    {
                        this.SetDataOfYearOfCard();
                        break;
                    }
                case ChoiseData.Month:
                    {
                        this.SetDataOfMonth();
                        break;
                    }
                case ChoiseData.MonthOfCard:
                    {
                        this.SetCardDataOfMonth();
                        break;
                    }
                case ChoiseData.Day:
                    {
                        this.SetDataOfDay();
                        break;
                    }
                    case ChoiseData.National:
                        break;
                    case ChoiseData.Phone:
                        break;
                    case ChoiseData.Card:
                        break;
            }
        }

        /// <summary>
        /// Only MonthOfCard gets a default, its first item "01"; every other kind leaves the
        /// selection empty.
        /// </summary>
        public void SetDefaultData()
        {
            switch (this.Data)
            {
                case ChoiseData.Year:
                    break;
                case ChoiseData.Month:
                    break;
                case ChoiseData.Day:
                    break;
                case ChoiseData.National:
                    break;
                case ChoiseData.Phone:
                    break;
                case ChoiseData.Card:
                    break;
                case ChoiseData.YearOfCard:
                    break;
                case ChoiseData.MonthOfCard:
                    this.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Counts down inclusively: StartYear 2000 with EndYear 1998 gives "2000", "1999", "1998",
        /// and a StartYear below EndYear gives no items.
        /// </summary>
        private void SetDataOfYear()
        {
            int year = this.StartYear;

            while (year >= this.EndYear)
            {
                this.Items.Add((year--).ToString());
            }
        }

        /// <summary>
        /// Lists 21 years, from the current year through twenty years ahead, and selects the
        /// current year, which is the first item.
        /// </summary>
        private void SetDataOfYearOfCard()
        {
            int year = System.DateTime.Now.Year;
            int check = System.DateTime.Now.Year + 20;

            while (year <= check)
            {
                this.Items.Add((year++).ToString());
            }

            this.SelectedIndex = 0;
        }

        /// <summary>
        /// AbbreviatedMonthNames has 13 entries, the last one for calendars with a thirteenth
        /// month, so the counter stops after twelve names.
        /// </summary>
        private void SetDataOfMonth()
        {
            int i = 0;

            foreach (string name in this.curFormat.AbbreviatedMonthNames)
            {
                if (i > 11)
                    break;
                this.Items.Add(name);
                i++;
            }
        }

        /// <summary>
        /// Zero-pads to two digits, giving "01" through "12".
        /// </summary>
        private void SetCardDataOfMonth()
        {
            int i;
            for (i = 1; i <= 12; i++)
            {
                if (i < 10)
                {
                    this.Items.Add("0" + i.ToString());
                }
                else
                {
                    this.Items.Add((i).ToString());
                }
            }
        }

        /// <summary>
        /// Always lists 31 days, "01" through "31", whatever month is chosen elsewhere.
        /// </summary>
        private void SetDataOfDay()
        {
            int i;
            for (i = 1; i <= 31; ++i)
            {
                if (i < 10)
                {
                    this.Items.Add("0" + i.ToString());
                }
                else
                {
                    this.Items.Add((i).ToString());
                }
            }
        }

        /// <summary>
        /// Selects the current year's text, which matches an item only if that year lies between
        /// EndYear and StartYear.
        /// </summary>
        private void SetDefaultDataOfYear()
        {
            this.SelectedItem = System.DateTime.Now.Year.ToString();
        }

        /// <summary>
        /// Pads like SetCardDataOfMonth, so month 3 selects "03". That text matches those items,
        /// not the abbreviated names that SetDataOfMonth adds.
        /// </summary>
        private void SetDefaultDataOfMonth()
        {
            if (System.DateTime.Now.Month < 10)
                this.SelectedItem = "0" + System.DateTime.Now.Month.ToString();
            else
                this.SelectedItem = System.DateTime.Now.Month.ToString();
        }

        /// <summary>
        /// Pads like SetDataOfDay, so day 7 selects "07".
        /// </summary>
        private void SetDefaultDataOfDay()
        {
            if (System.DateTime.Now.Day < 10)
                this.SelectedItem = "0" + System.DateTime.Now.Day.ToString();
            else
                this.SelectedItem = System.DateTime.Now.Day.ToString();
        }

        #endregion
    }
}
