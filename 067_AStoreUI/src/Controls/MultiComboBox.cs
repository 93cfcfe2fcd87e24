/*
 * A ComboBox whose item list and value handling depend on Data. On template application,
 * SetChooseData appends generated strings for the year, month, day and card kinds, and
 * SetDefaultData may then pick an initial item. Value and the selection track each other: setting
 * Value selects the matching string through ValuePropertyChanged. A selection change writes Value
 * back, from the item text for string lists or from child nodes of an XmlElement for National and
 * Card. National selections also fill SelectPgUrl, NationalID and SelectTermsUrl, and may raise
 * SelectTerms or ChangeStore through AStoreUI.GenerateEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Globalization;
using System.Windows.Threading;
using AStoreUI.Common;


namespace AStoreUI.Controls
{
    public class MultiComboBox : ComboBox
    {
        /// <summary>
        /// Value defaults to null. Each change runs ValuePropertyChanged, which moves the selection
        /// to match.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(MultiComboBox), new PropertyMetadata(null, ValuePropertyChanged));
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(ChoiseData), typeof(MultiComboBox), new PropertyMetadata());
        public ChoiseData Data
        {
            get { return (ChoiseData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }



        /// <summary>
        /// StartYear and EndYear bound the list built by SetDataOfYear, and both ends are included.
        /// </summary>
        public static readonly DependencyProperty StartYearProperty = DependencyProperty.Register("StartYear", typeof(int), typeof(MultiComboBox), new PropertyMetadata((int)1900));
        public int StartYear
        {
            get { return (int)GetValue(StartYearProperty); }
            set { SetValue(StartYearProperty, value); }
        }

        /// <summary>
        /// The default is read once, when the type's static fields are initialized, so it stays at
        /// that year for the life of the process.
        /// </summary>
        public static readonly DependencyProperty EndYearProperty = DependencyProperty.Register("EndYear", typeof(int), typeof(MultiComboBox), new PropertyMetadata((int)DateTime.Now.Year));
        public int EndYear
        {
            get { return (int)GetValue(EndYearProperty); }
            set { SetValue(EndYearProperty, value); }
        }

        public static readonly DependencyProperty SelectPgUrlProperty = DependencyProperty.Register("SelectPgUrl", typeof(string), typeof(MultiComboBox), new PropertyMetadata(string.Empty));
        public string SelectPgUrl
        {
            get { return (string)GetValue(SelectPgUrlProperty); }
            set { SetValue(SelectPgUrlProperty, value); }
        }


        public static readonly DependencyProperty NationalIDProperty = DependencyProperty.Register("NationalID", typeof(string), typeof(MultiComboBox), new PropertyMetadata(string.Empty));
        public string NationalID
        {
            get { return (string)GetValue(NationalIDProperty); }
            set { SetValue(NationalIDProperty, value); }
        }

        public static readonly DependencyProperty SelectTermsUrlProperty = DependencyProperty.Register("SelectTermsUrl", typeof(string), typeof(MultiComboBox), new PropertyMetadata(string.Empty));
        public string SelectTermsUrl
        {
            get { return (string)GetValue(SelectTermsUrlProperty); }
            set { SetValue(SelectTermsUrlProperty, value); }
        }

        static MultiComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiComboBox), new FrameworkPropertyMetadata(typeof(MultiComboBox)));
        }

        /// <summary>
        /// Month names come from the culture reported by GalsarenCultureManager when the control is
        /// built. A later culture change does not refill the list.
        /// </summary>
        System.Globalization.DateTimeFormatInfo curFormat = new CultureInfo(GalsarenCultureManager.GetCultureCode(), false).DateTimeFormat;

        /// <summary>
        /// The control listens to its own SelectionChanged, so the handler's sender is this same
        /// instance.
        /// </summary>
        public MultiComboBox()
        {
            this.Resources = Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreMultiComboBox.xaml", UriKind.Relative)) as ResourceDictionary;
            SelectionChanged += MultiComboBox_SelectionChanged;
        }

        private static void ValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Under ru-RU the placeholders "DD" and "YYYY" are swapped for their Cyrillic forms.
            // That assignment re-enters this callback, which selects the new text; the outer call
            // then stops.
            if (GalsarenCultureManager.GetCultureCode().Equals("ru-RU"))
            {
                if ("DD".Equals(e.NewValue))
                {
                    (sender as MultiComboBox).Value = "ДД";
                    return;
                }
                else if ("YYYY".Equals(e.NewValue))
                {
                    (sender as MultiComboBox).Value = "ГГГГ";
                    return;
                }
            }
            // A null new value is tested only after this reference check, so clearing Value from a
            // non-null value clears the selection.
            if (e.OldValue == e.NewValue) return;
            // The text is trimmed before it is used as the selected item, e.g. Value " 05 "
            // selects item "05". Items are matched by equality, so this lines up with the string
            // lists built below.
            if (e.NewValue is string)
            {
                (sender as MultiComboBox).SelectedItem =(e.NewValue as string).Trim();
            }
            else
            {
                (sender as MultiComboBox).SelectedItem = e.NewValue == null ? null : e.NewValue.ToString();
            }
            
        }


        #region 事件区

        //下拉框值改变事件
        private void MultiComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Data picks one of three branches: National reads several child nodes, Card reads
            // one, and every other kind copies a string item straight into Value.
            MultiComboBox cmb = sender as MultiComboBox;
            if (this.Data == ChoiseData.National)
            {
                if (cmb != null)
                {
                    // The old Value is captured before the assignments below overwrite it, so
                    // ChangeStore carries the previous name in Param3 and the new one in Param4.
                    string value = cmb.Value;
                    var xe = cmb.SelectedItem as XmlElement;
                    if (xe != null)
                    {
                        // Each missing child node gives an empty string instead of a null, so
                        // these four properties are never set to null here.
                        this.Value = xe.SelectSingleNode("nationalName") == null ? string.Empty : xe.SelectSingleNode("nationalName").InnerText;
                        this.SelectPgUrl = xe.SelectSingleNode("pgUrl") == null ? string.Empty : xe.SelectSingleNode("pgUrl").InnerText;
                        this.NationalID = xe.SelectSingleNode("nationalID") == null ? string.Empty : xe.SelectSingleNode("nationalID").InnerText;
                        this.SelectTermsUrl = xe.SelectSingleNode("terms") == null ? string.Empty : xe.SelectSingleNode("terms").InnerText;
                        // A non-empty terms value raises SelectTerms and returns. For that
                        // selection, ChangeStore is not raised, even on the current-store box.
                        if (!string.IsNullOrEmpty(this.SelectTermsUrl))
                        {
                            AStoreEventArgs args = new AStoreEventArgs();
                            args.EventName = "SelectTerms";
                            args.Param1 = this.SelectTermsUrl;
                            AStoreUI.GenerateEvent(this, args);
                            return;
                        }
                    }

                    // Only the control with this exact Name raises ChangeStore; other National
                    // boxes just update their properties.
                    if (cmb.Name == "ui_cbbCurrentStore")
                    {
                        if (xe != null)
                        {
                            string nationalId = xe.SelectSingleNode("nationalID") == null ? string.Empty : xe.SelectSingleNode("nationalID").InnerText;
                            string nationalUrl = xe.SelectSingleNode("nationalUrl") == null ? string.Empty : xe.SelectSingleNode("nationalUrl").InnerText;

                            AStoreEventArgs args = new AStoreEventArgs();
                            args.EventName = "ChangeStore";
                            args.Param1 = nationalUrl;
                            args.Param2 = nationalId;
                            args.Param3 = value;
                            args.Param4 = this.Value;
                            AStoreUI.GenerateEvent(this, args);

                        }
                    }
                }
            }
            else if (this.Data == ChoiseData.Card)
            {
                if (cmb != null) 
                { 
                    var xe = cmb.SelectedItem as XmlElement;
                    // For Card items, Value becomes the text of the element's cardType child.
                    if (xe != null) this.Value = xe.SelectSingleNode("cardType").InnerText;
                } 
            }
            else
            {
                if (cmb != null)
                {
                    // Non-string items leave Value unchanged. For example, picking "2002" from a
                    // year list sets Value to "2002", and its callback then selects that same
                    // string again.
                    if (cmb.SelectedItem is string)
                        this.Value = cmb.SelectedItem as string;
                }
            }
        }

        #endregion

        #region 方法区

        //override方法
        public override void OnApplyTemplate()
        {
            // The items are filled first, and a default is applied only if that fill left nothing
            // selected. For YearOfCard, the fill already selects index 0, so the default is
            // skipped. For MonthOfCard, the fill selects nothing, so SetDefaultData picks "01".
            base.OnApplyTemplate();
            this.SetChooseData();
            if (this.SelectedItem == null)
                this.SetDefaultData();
        }

        //选择哪一种类型
        public void SetChooseData()
        {
            // National, Card and any other kind add no items here. Each call appends a full set to
            // the existing Items without clearing them.
            switch (this.Data)
            {
                case ChoiseData.Year: SetDataOfYear();
                    break;
                case ChoiseData.Month:
                    SetDataOfMonth();
                    break;
                case ChoiseData.MonthOfCard:
                    SetCardDataOfMonth();
                    break;
                case ChoiseData.Day:
                    SetDataOfDay();
                    break;
                case ChoiseData.YearOfCard:
                    SetDataOfYearOfCard();
                    break;
            }
        }

        //默认设置
        public void SetDefaultData()
        {
            // Only MonthOfCard changes the selection here. The other listed kinds break out with
            // no effect.
            switch (this.Data)
            {
                case ChoiseData.Year:
                    break;
                case ChoiseData.Month:
                    break;
                case ChoiseData.Day:
                    break;
                case ChoiseData.YearOfCard:
                    break;
                case ChoiseData.MonthOfCard:
                    this.SelectedIndex = 0;
                    break;
            }
        }

        //绑定年份
        private void SetDataOfYear()
        {
            // The counter is incremented inside the Add call. StartYear 2000 and EndYear 2002 add
            // "2000", "2001" and "2002", and a StartYear above EndYear adds nothing.
            for (int year = this.StartYear; year <= this.EndYear; )
            {
                this.Items.Add(year++.ToString());
            }
        }

        //绑定年份 刷卡专用
        private void SetDataOfYearOfCard()
        {
            // Adds 21 entries, from the current year through the current year plus 20, then
            // selects the first one, the current year.
            for (int year = DateTime.Now.Year; year <= DateTime.Now.Year+20; )
            {
                this.Items.Add(year++.ToString());
            }
            this.SelectedIndex = 0;
        }
        /// <summary>
        /// 绑定月
        /// </summary>
        private void SetDataOfMonth()
        {
            int index = 0;
            // AbbreviatedMonthNames has 13 entries, and the 13th is empty for 12-month calendars.
            // The index check returns when index reaches 12, so only the first twelve names are
            // added.
            foreach (string month in curFormat.AbbreviatedMonthNames)
            {
                if (index > 11) return;
                this.Items.Add(month);
                index++;
            }
        }

        /// <summary>
        /// 绑定月 刷卡专用
        /// </summary>
        private void SetCardDataOfMonth()
        {
            // Single-digit months get a leading zero, giving "01" through "12".
            for (int month = 1; month <= 12; month++)
            {
                if(month<10)
                    this.Items.Add("0"+month.ToString());
                else
                    this.Items.Add(month.ToString());
            }
        }

        /// <summary>
        /// 绑定日
        /// </summary>
        private void SetDataOfDay()
        {
            // Always adds "01" through "31", whatever the month, with a leading zero below 10.
            for (int day = 1; day <= 31; day++)
            {
                if (day < 10)
                    this.Items.Add("0" + day.ToString());
                else
                    this.Items.Add(day.ToString());
            }
        }

        //默认设置第一个选项为当前年份
        private void SetDefaultDataOfYear()
        {
            // Selects the current year as a string, which matches an item only if that year lies
            // inside the list built from StartYear to EndYear.
            this.SelectedItem = DateTime.Now.Year.ToString();
        }


        //默认设置月份
        private void SetDefaultDataOfMonth()
        {
            // Pads single-digit months, so month 3 gives "03", the same form that
            // SetCardDataOfMonth adds.
            if (DateTime.Now.Month < 10)
                this.SelectedItem = "0" + DateTime.Now.Month.ToString();
            else
                this.SelectedItem = DateTime.Now.Month.ToString();
        }

        private void SetDefaultDataOfDay()
        {
            // Pads single-digit days, so day 7 gives "07", the same form that SetDataOfDay adds.
            if (DateTime.Now.Day < 10)
                this.SelectedItem = "0" + DateTime.Now.Day.ToString();
            else
                this.SelectedItem = DateTime.Now.Day.ToString();
        }

        #endregion


    }
}
