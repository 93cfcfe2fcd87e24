/*
 * Edits one smart play-list rule held in a UISmartPlayListItemInfo DataContext through a property
 * combo, an operator combo and a value editor picked by the property's value type: text, date,
 * mm:ss play time, star or album rating, fixed combo list, or folder path. A GT_LT operator swaps
 * the single editor for a from/to pair. thisUC_Loaded binds the combos to lists on Data and copies
 * ValueFrom/ValueTo into the editors in display form, and ManualControlData2Property, run on
 * unload, converts them back. Changing the property resets the editors and refilters the
 * operators, while input handlers block bad keystrokes, put range ends in order and enable
 * ui_btnDelete only for a complete value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Media;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Media.Play;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI;
using CalleVex.UI.Events;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// SmartListItemEditUC.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SmartListItemEditUC : UserControl
    {
        #region attributes

        /// <summary>
        /// Re-entry guard shared by the warning handlers. It is true only while a warning popup
        /// call runs, or while a bad text is being cleared. Any handler that finds it true skips
        /// its own warning and does not mark the input handled.
        /// </summary>
        private bool _isMsgBoxShown = false;

        #endregion

        #region properties

        /// <summary>
        /// Returns the DataContext cast to UISmartPlayListItemInfo, so it is null whenever the
        /// DataContext is unset or of another type. thisUC_Loaded and thisUC_UnLoaded test for
        /// that; the other handlers dereference it directly.
        /// </summary>
        public UISmartPlayListItemInfo Data
        {
            get { return this.DataContext as UISmartPlayListItemInfo; }
        }

        /// <summary>
        /// When true, thisUC_GotFocus moves focus to the single value text box and selects its text
        /// each time focus enters this control.
        /// </summary>
        public bool IsAutoPlayListItem   // When play list item is over 2 in right_panel list
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true as the last step of thisUC_Loaded, including its early exit when Data is
        /// null, so callers can tell the editors have been filled from Data.
        /// </summary>
        public bool IsLoadComplete 
        {
            get;set;
        }
        #endregion

        #region constructors/destructors

        public SmartListItemEditUC()
        {
            InitializeComponent();
            InitControls();
        }

        #endregion

        #region event handlers

        private void InitControls()
        {
            UISmartPlayListItemInfo tempData = Data;
        }

        /// <summary>
        /// Condition items bind the operator and property combos to the Condition* lists on Data,
        /// and only they get their typed value editors filled. Restriction items bind to the
        /// Restriction* lists instead. Both kinds finish with DecideValueTextBoxVisibility and then
        /// set IsLoadComplete.
        /// </summary>
        private void thisUC_Loaded(object sender, RoutedEventArgs e)            // connect binding data
        {
            if (Data == null)
            {
                IsLoadComplete = true;
                return;
            }

            if (Data.IsCondition == true)
            {
                Binding bind1 = new Binding("ConditionOperatorList");
                ui_cbbOperator.SetBinding(ItemsControl.ItemsSourceProperty, bind1);

                Binding bind2 = new Binding("ConditionOperatorData");
                ui_cbbOperator.SetBinding(Selector.SelectedItemProperty, bind2);

                // The operator read here is assigned back after the property list is bound.
                // Binding ui_cbbProperty can raise ui_cbbProperty_SelectionChanged, which applies
                // an operator filter and sets the operator SelectedIndex to 0.
                ConditionOperatorInfo operInfo = ui_cbbOperator.SelectedItem as ConditionOperatorInfo;

                Binding bind3 = new Binding("ConditionPropertyItemList");
                ui_cbbProperty.SetBinding(ItemsControl.ItemsSourceProperty, bind3);

                ui_cbbOperator.SelectedItem = operInfo;

                // Fallbacks for empty stored ratings: Rating editors default to 5 and AlbumRating
                // editors to 9. ui_cbbProperty_SelectionChanged uses the same values when it
                // resets them.
                int iMinRating = 5;
                int iMaxRating = 9;

                // Each typed branch fills both layouts. For GT_LT the from/to controls get the
                // stored range and the single control gets a default. Otherwise the single control
                // gets ValueFrom and the range controls get the default, so the layout shown after
                // an operator switch already holds a value.
                if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
                {
                    if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                    {
                        // Stored dates use '-' separators while the boxes show '.'.
                        // ManualControlData2Property performs the reverse replacement, so a
                        // yyyy-MM-dd value round-trips through a yyyy.MM.dd box. The unused layout
                        // gets today's date.
                        ui_tbxDateValueToSetFrom.Text = Data.ValueFrom.Trim().Replace('-', '.');
                        ui_tbxDateValueToSetTo.Text = Data.ValueTo.Trim().Replace('-', '.');
                        ui_tbxSingleDateValueToSet.Text = DateTime.Today.ToString("yyyy.MM.dd");
                    }
                    else
                    {
                        ui_tbxSingleDateValueToSet.Text = Data.ValueFrom.Trim().Replace('-', '.');
                        ui_tbxDateValueToSetFrom.Text = DateTime.Today.ToString("yyyy.MM.dd");
                        ui_tbxDateValueToSetTo.Text = DateTime.Today.ToString("yyyy.MM.dd");
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                {
                    if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                    {
                        // Play time is stored as whole seconds and shown as mm:ss, so a stored
                        // "125" appears as "02:05".
                        string szplayFromTime = ConvertSecString2Time(Data.ValueFrom);
                        string szplayToTime = ConvertSecString2Time(Data.ValueTo);
                        ui_tbxPlayTimeValueFrom.Text = szplayFromTime;
                        ui_tbxPlayTimeValueTo.Text = szplayToTime;
                        ui_tbxPlayTimeValue.Text = "00:00";
                    }
                    else
                    {
                        string szplayTime = ConvertSecString2Time(Data.ValueFrom);
                        ui_tbxPlayTimeValue.Text = szplayTime;
                        ui_tbxPlayTimeValueFrom.Text = "00:00";
                        ui_tbxPlayTimeValueTo.Text = "00:00";
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
                {
                    if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                    {
                        UserRating userRatingFrom = new UserRating();
                        // An empty ValueFrom falls back to 5. A non-empty one is read with
                        // int.Parse, so it must be an integer string.
                        userRatingFrom.Rating = (string.IsNullOrEmpty(Data.ValueFrom)) ? iMinRating : int.Parse(Data.ValueFrom);
                        ui_lblRatingValueToSetFrom.Content = userRatingFrom;

                        UserRating userRatingTo = new UserRating();
                        userRatingTo.Rating = (string.IsNullOrEmpty(Data.ValueTo)) ? iMinRating : int.Parse(Data.ValueTo);
                        ui_lblRatingValueToSetTo.Content = userRatingTo;

                        ui_lblRatingSingleValueToSet.Content = new UserRating(iMinRating);
                    }
                    else
                    {
                        ui_lblRatingValueToSetFrom.Content = new UserRating(iMinRating);
                        ui_lblRatingValueToSetTo.Content = new UserRating(iMinRating);
                        UserRating userRating = new UserRating();
                        userRating.Rating = (string.IsNullOrEmpty(Data.ValueFrom)) ? iMinRating : int.Parse(Data.ValueFrom);
                        ui_lblRatingSingleValueToSet.Content = userRating;
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
                {
                    if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                    {
                        UserRating userRatingFrom = new UserRating();
                        // Album rating uses the same scheme as Rating, with 9 as the fallback for
                        // empty stored values.
                        userRatingFrom.Rating = (string.IsNullOrEmpty(Data.ValueFrom)) ? iMaxRating : int.Parse(Data.ValueFrom);
                        ui_lblAlbumRatingValueToSetFrom.Content = userRatingFrom;

                        UserRating userRatingTo = new UserRating();
                        userRatingTo.Rating = (string.IsNullOrEmpty(Data.ValueTo)) ? iMaxRating : int.Parse(Data.ValueTo);
                        ui_lblAlbumRatingValueToSetTo.Content = userRatingTo;

                        ui_lblAlbumRatingSingleValueToSet.Content = new UserRating(iMaxRating);
                    }
                    else
                    {
                        ui_lblAlbumRatingValueToSetFrom.Content = new UserRating(iMaxRating);
                        ui_lblAlbumRatingValueToSetTo.Content = new UserRating(iMaxRating);
                        UserRating userRating = new UserRating();
                        userRating.Rating = (string.IsNullOrEmpty(Data.ValueFrom)) ? iMaxRating : int.Parse(Data.ValueFrom);
                        ui_lblAlbumRatingSingleValueToSet.Content = userRating;
                    }
                }
                else
                {
                    // For any other property type, the date and rating editors still receive their
                    // defaults. DecideValueControlVisibility keeps those editors hidden.
                    ui_tbxDateValueToSetFrom.Text = DateTime.Today.ToString("yyyy.MM.dd");
                    ui_tbxDateValueToSetTo.Text = DateTime.Today.ToString("yyyy.MM.dd");
                    ui_tbxSingleDateValueToSet.Text = DateTime.Today.ToString("yyyy.MM.dd");

                    ui_lblRatingValueToSetFrom.Content = new UserRating(iMinRating);
                    ui_lblRatingValueToSetTo.Content = new UserRating(iMinRating);
                    ui_lblRatingSingleValueToSet.Content = new UserRating(iMinRating);

                    ui_lblAlbumRatingValueToSetFrom.Content = new UserRating(iMaxRating);
                    ui_lblAlbumRatingValueToSetTo.Content = new UserRating(iMaxRating);
                    ui_lblAlbumRatingSingleValueToSet.Content = new UserRating(iMaxRating);
                }

                // Passing false fills the combo lists for the stored type without forcing index 0,
                // unlike the reset path in ui_cbbProperty_SelectionChanged.
                InitComboBoxListBox(Data.ProperyData.PropertyType, false);
            }
            else
            {
                // Restriction items get only the operator and property lists, and no typed editor
                // is filled here. Their operator is a RestrictionOperatorInfo, which
                // DecideValueTextBoxVisibility treats as the single-value layout.
                Binding bind1 = new Binding("RestrictionOperatorList");
                ui_cbbOperator.SetBinding(ItemsControl.ItemsSourceProperty, bind1);

                Binding bind2 = new Binding("RestrictionOperatorData");
                ui_cbbOperator.SetBinding(Selector.SelectedItemProperty, bind2);

                // Captured and assigned back for the same reason as in the condition branch.
                RestrictionOperatorInfo operInfo = ui_cbbOperator.SelectedItem as RestrictionOperatorInfo;

                Binding bind3 = new Binding("RestrictionPropertyItemList");
                ui_cbbProperty.SetBinding(ItemsControl.ItemsSourceProperty, bind3);
                
                ui_cbbOperator.SelectedItem = operInfo;
            }

            DecideValueTextBoxVisibility();
            
            IsLoadComplete = true;
        }

        /// <summary>
        /// Turns a seconds count into mm:ss with at least two digits per field: "125" gives 2 and
        /// 5, so "02:05". "6000" gives "100:00", since D2 only pads. Null or empty input gives
        /// "00:00".
        /// </summary>
        private string ConvertSecString2Time(string sSecString)
        {
            if (string.IsNullOrEmpty(sSecString))
            {
                return "00:00";
            }

            int iOutValue = int.Parse(sSecString);
            int iOutMinute = iOutValue / 60;
            int iOutSecend = iOutValue % 60;

            string sRetTime = string.Format("{0:D2}:{1:D2}", iOutMinute, iOutSecend);

            return sRetTime;
        }

        /// <summary>
        /// Inverse of ConvertSecString2Time for exactly five characters: "02:05" splits at ':' into
        /// 2 and 5 and yields "125". Null, empty or any other length returns "0", so "2:05" and
        /// "100:00" both give "0".
        /// </summary>
        private string ConvertTimeString2SecString(string sTime)
        {
            if(string.IsNullOrEmpty(sTime) || sTime.Length != 5)
            {
                return "0";
            }

            string[] szString = { ":" };
            string[] TimeArray = sTime.Split(szString, StringSplitOptions.RemoveEmptyEntries);

            int iOutMinute = int.Parse(TimeArray[0]);
            int iOutSecend = int.Parse(TimeArray[1]);

            int iOutValue = iOutMinute * 60 + iOutSecend;
            string szRetValue = iOutValue.ToString();

            return szRetValue;
        }

        /// <summary>
        /// Fills the combo value editors for the three combo types; every other type leaves the
        /// item sources untouched. With bSelFirstItem true, all three combos are then set to index
        /// 0 whatever the type.
        /// </summary>
        private void InitComboBoxListBox(SmartPlayListPropertyValueType enmtype, bool bSelFirstItem)
        {
            if (enmtype == SmartPlayListPropertyValueType.ComboGenre)
            {
                // Genre names come from DNSe30Effecter.GenreList, each used as both display text
                // and value. Only the single-value combo receives them; the From/To combos do not.
                ArrayList arrComboItem = new ArrayList();

                List<string> lstComboGenre = DNSe30Effecter.GenreList;

                foreach(string szGenre in lstComboGenre)
                {
                    arrComboItem.Add(new ComboValue(szGenre, szGenre));
                }

                ui_cbbComboValue.ItemsSource = arrComboItem;
            }
            else if (enmtype == SmartPlayListPropertyValueType.ComboBitrate)
            {
                // One ArrayList of three bitrate values feeds the single combo and both range
                // combos. CheckRangeValueValidation later compares the From/To combo texts with
                // int.Parse.
                ArrayList arrComboItem = new ArrayList();
                arrComboItem.Add(new ComboValue("128000", "128000"));
                arrComboItem.Add(new ComboValue("192000", "192000"));
                arrComboItem.Add(new ComboValue("320000", "320000"));

                ui_cbbComboValue.ItemsSource = arrComboItem;
                ui_cbbComboValueFrom.ItemsSource = arrComboItem;
                ui_cbbComboValueTo.ItemsSource = arrComboItem;
            }
            else if (enmtype == SmartPlayListPropertyValueType.ComboMediaType)
            {
                // Media types are fixed names plus one ringtone entry. That entry's display text
                // is the Res.PHB_PEP_Ringtone label with extensions, while its value comes from
                // FileFormat.Instance.GetMediaTypeString.
                ArrayList arrComboItem = new ArrayList();

                arrComboItem.Add(new ComboValue("MP3", "MP3"));
                arrComboItem.Add(new ComboValue("WMA", "WMA"));
                arrComboItem.Add(new ComboValue("Ogg", "Ogg"));
                arrComboItem.Add(new ComboValue("M4A", "M4A"));
                arrComboItem.Add(new ComboValue("AAC", "AAC"));
                arrComboItem.Add(new ComboValue("FLAC", "FLAC"));
                arrComboItem.Add(new ComboValue(Res.PHB_PEP_Ringtone + "(mmf,ma2,ma3,ma4)", FileFormat.Instance.GetMediaTypeString(EMediaType.Ringtone)));

                // A disabled value combo gets no item list and only shows the ringtone label as
                // its text.
                if (ui_cbbComboValue.IsEnabled == false)
                {
                    ui_cbbComboValue.Text = Res.PHB_PEP_Ringtone + "(mmf,ma2,ma3,ma4)";
                }
                else
                {
                    ui_cbbComboValue.ItemsSource = arrComboItem;
                }
            }

            // The property-change path passes true so that each combo starts on its first item
            // after a reset.
            if(bSelFirstItem == true)
            {
                ui_cbbComboValue.SelectedIndex = 0;
                ui_cbbComboValueFrom.SelectedIndex = 0;
                ui_cbbComboValueTo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies editor contents back into Data, for condition items of the typed kinds only:
        /// dates with '.' turned back into '-', play time from mm:ss to seconds, both ratings as
        /// Rating text, and media type as the selected ItemValue. GT_LT writes ValueFrom and
        /// ValueTo; other operators write only ValueFrom. Types not listed are not written here.
        /// </summary>
        public void ManualControlData2Property()       // when popup window is closed, value in comboBoxtextbox or 
        {
            if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
            {
                if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                {
                    Data.ValueFrom = ui_tbxDateValueToSetFrom.Text.Trim().Replace('.', '-');
                    Data.ValueTo = ui_tbxDateValueToSetTo.Text.Trim().Replace('.', '-');
                }
                else
                {
                    Data.ValueFrom = ui_tbxSingleDateValueToSet.Text.Trim().Replace('.', '-');
                }
            }

            if(Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
            {
                if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                {
                    // Text not in the exact five-character mm:ss form is stored as "0" by
                    // ConvertTimeString2SecString.
                    Data.ValueFrom = ConvertTimeString2SecString(ui_tbxPlayTimeValueFrom.Text);
                    Data.ValueTo = ConvertTimeString2SecString(ui_tbxPlayTimeValueTo.Text);
                }
                else
                {
                    Data.ValueFrom = ConvertTimeString2SecString(ui_tbxPlayTimeValue.Text);
                }
            }

            if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
            {
                if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                {
                    Data.ValueFrom = (ui_lblRatingValueToSetFrom.Content as UserRating).Rating.ToString();
                    Data.ValueTo = (ui_lblRatingValueToSetTo.Content as UserRating).Rating.ToString();
                }
                else
                {
                    Data.ValueFrom = (ui_lblRatingSingleValueToSet.Content as UserRating).Rating.ToString();
                }
            }

            if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
            {
                if (Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                {
                    Data.ValueFrom = (ui_lblAlbumRatingValueToSetFrom.Content as UserRating).Rating.ToString();
                    Data.ValueTo = (ui_lblAlbumRatingValueToSetTo.Content as UserRating).Rating.ToString();
                }
                else
                {
                    Data.ValueFrom = (ui_lblAlbumRatingSingleValueToSet.Content as UserRating).Rating.ToString();
                }
            }

            // With no selected media type, the previous ValueFrom is kept.
            if(Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboMediaType && ui_cbbComboValue.SelectedItem != null)
            {
                Data.ValueFrom = (ui_cbbComboValue.SelectedItem as ComboValue).ItemValue;
            }
        }

        /// <summary>
        /// Pushes editor values into Data when the control is unloaded; a null Data skips the copy.
        /// </summary>
        private void thisUC_UnLoaded(object sender, RoutedEventArgs e)
        {
            if (Data == null)
            {
                return;
            }

            ManualControlData2Property();
        }

        /// <summary>
        /// Runs on every property selection, including the first one after binding. Only a real
        /// change, with a previous item in RemovedItems, resets the editors, so the values filled
        /// by thisUC_Loaded survive the first selection. Every call then updates ui_btnDelete,
        /// filters the operators allowed for the new property and picks the visible editor.
        /// </summary>
        private void ui_cbbProperty_SelectionChanged(object sender, SelectionChangedEventArgs e)       // connect listitem data
        {
            if (e.RemovedItems.Count > 0)         // not first load, the time to change item
            {
                // The reset follows the type in Data.ProperyData. Dates become empty, play times
                // "00:00", ratings 5 and album ratings 9, and any other type empties its text,
                // combo and path boxes.
                if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
                {
                    ui_tbxDateValueToSetFrom.Text = "";
                    ui_tbxDateValueToSetTo.Text = "";
                    ui_tbxSingleDateValueToSet.Text = "";
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                {
                    ui_tbxPlayTimeValue.Text = "00:00";
                    ui_tbxPlayTimeValueFrom.Text = "00:00";
                    ui_tbxPlayTimeValueTo.Text = "00:00";
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
                {
                    // Each label gets its own new UserRating, so the three labels never share one
                    // rating instance.
                    const int iTotalStar = 5;
                    UserRating[] arReRating = new UserRating[3];
                    for (int i = 0; i < arReRating.Length; i++)
                    {
                        arReRating[i] = new UserRating(iTotalStar);
                    }

                    ui_lblRatingSingleValueToSet.Content = arReRating[0];
                    ui_lblRatingValueToSetFrom.Content = arReRating[1];
                    ui_lblRatingValueToSetTo.Content = arReRating[2];

                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
                {
                    const int iTotalStar = 9;
                    UserRating[] arReRating = new UserRating[3];
                    for (int i = 0; i < arReRating.Length; i++)
                    {
                        arReRating[i] = new UserRating(iTotalStar);
                    }

                    ui_lblAlbumRatingSingleValueToSet.Content = arReRating[0];
                    ui_lblAlbumRatingValueToSetFrom.Content = arReRating[1];
                    ui_lblAlbumRatingValueToSetTo.Content = arReRating[2];

                }
                else
                {
                    ui_tbxValueToSetFrom.Text = "";
                    ui_tbxValueToSetTo.Text = "";
                    ui_tbxSingleValueToSet.Text = "";

                    ui_cbbComboValue.Text = "";
                    ui_tbxFilePath.Text = "";

                }

                // Called with true so the combo editors restart on their first entry.
                InitComboBoxListBox(Data.ProperyData.PropertyType, true);
            }

            SmartPlayListPropertyInfo propInfo = ui_cbbProperty.SelectedItem as SmartPlayListPropertyInfo;

            ui_btnDelete.IsEnabled = CanDeleteButtonEnabled();

            // The filter goes on the default view of the operator list, which is the view the
            // combo shows. GetDefaultView returns null when the combo has no items source yet, and
            // then no filter is set.
            CollectionView collView = (CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(ui_cbbOperator.ItemsSource);
            if (collView != null)
            {
                if (propInfo.IsCondition == true)
                {
                    // The placeholder property hides every operator and makes the single text box
                    // read-only, so nothing can be entered until a real property is picked.
                    if (propInfo.PropertyName == Res.CMN_Select)        // PropertyName = "선택"
                    {
                        ui_tbxSingleValueToSet.IsReadOnly = true;
                        collView.Filter = delegate(object item)
                        {
                            return false;
                        };
                    }
                    else
                    {
                        ui_tbxSingleValueToSet.IsReadOnly = false;

                        // Range-capable properties list only numeric operators, and all others
                        // only text operators. SelectedIndex 0 then picks the first operator that
                        // passes the filter.
                        if (propInfo.CanHaveRange == true)
                        {
                            collView.Filter = delegate(object item)
                            {
                                ConditionOperatorInfo optInfo = (ConditionOperatorInfo)item;
                                return optInfo.IsNumericOperator;
                            };
                        }
                        else
                        {
                            collView.Filter = delegate(object item)
                            {
                                ConditionOperatorInfo optInfo = (ConditionOperatorInfo)item;
                                return optInfo.IsTextOperator;
                            };
                        }

                        ui_cbbOperator.SelectedIndex = 0;

                    }

                    
                }
                else if(propInfo.IsRestriction == true)
                {
                    if (propInfo.PropertyName == Res.CMN_Select)        // PropertyName = "선택"
                    {
                        ui_tbxSingleValueToSet.IsReadOnly = true;
                        collView.Filter = delegate(object item)
                        {
                            return false;
                        };
                    }
                    else
                    {
                        ui_tbxSingleValueToSet.IsReadOnly = false;

                        // Restriction properties keep every operator.
                        collView.Filter = delegate(object item)
                        {
                            return true;
                        };

                        ui_cbbOperator.SelectedIndex = 0;
                    }

                }

            }

            // Picks the value grid for the new type; that call ends in
            // DecideValueTextBoxVisibility, so the single/range layout matches the operator chosen
            // above.
            DecideValueControlVisibility();
        }

        private void ui_cbbOperator_SelectionChanged(object sender, SelectionChangedEventArgs e)        // connect listitem visibility
        {
            DecideValueTextBoxVisibility();
        }

        /// <summary>
        /// The range layout is used only when the selected operator is a ConditionOperatorInfo with
        /// GT_LT on a condition item. Restriction operators fail that cast, so restriction items
        /// always get the single layout. Types not listed, file paths included, toggle
        /// ui_tbxSingleValueToSet against ui_pnlRangeValue.
        /// </summary>
        private void DecideValueTextBoxVisibility()                 // decide value textbox format "text or range" (by operator combobox item)
        {
            ConditionOperatorInfo OperInfo = ui_cbbOperator.SelectedItem as ConditionOperatorInfo;

            if (OperInfo != null && Data.IsCondition == true && OperInfo.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)     // "b/w" operator made it range
            {
                if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
                {
                    ui_tbxSingleDateValueToSet.Visibility = Visibility.Collapsed;
                    ui_pnlDateRangeValue.Visibility = Visibility.Visible;
                }
                else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                {
                    ui_tbxPlayTimeValue.Visibility = Visibility.Collapsed;
                    ui_pnlPlaytimeValue.Visibility = Visibility.Visible;
                }
                else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
                {
                    ui_lblRatingSingleValueToSet.Visibility = Visibility.Collapsed;
                    ui_pnlRatingRangeValue.Visibility = Visibility.Visible;
                }
                else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
                {
                    ui_lblAlbumRatingSingleValueToSet.Visibility = Visibility.Collapsed;
                    ui_pnlAlbumRatingRangeValue.Visibility = Visibility.Visible;
                }
                else if (Data.IsCondition == true && (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboBitrate || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboGenre || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboMediaType))
                {
                    ui_cbbComboValue.Visibility = Visibility.Collapsed;
                    ui_pnlComboRangeValue.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_tbxSingleValueToSet.Visibility = Visibility.Collapsed;
                    ui_pnlRangeValue.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
                {
                    ui_tbxSingleDateValueToSet.Visibility = Visibility.Visible;
                    ui_pnlDateRangeValue.Visibility = Visibility.Collapsed;
                }
                else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                {
                    ui_tbxPlayTimeValue.Visibility = Visibility.Visible;
                    ui_pnlPlaytimeValue.Visibility = Visibility.Collapsed;
                }
                else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
                {
                    ui_lblRatingSingleValueToSet.Visibility = Visibility.Visible;
                    ui_pnlRatingRangeValue.Visibility = Visibility.Collapsed;
                }
                else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
                {
                    ui_lblAlbumRatingSingleValueToSet.Visibility = Visibility.Visible;
                    ui_pnlAlbumRatingRangeValue.Visibility = Visibility.Collapsed;
                }
                else if (Data.IsCondition == true && (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboBitrate || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboGenre || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboMediaType))
                {
                    ui_cbbComboValue.Visibility = Visibility.Visible;
                    ui_pnlComboRangeValue.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ui_tbxSingleValueToSet.Visibility = Visibility.Visible;
                    ui_pnlRangeValue.Visibility = Visibility.Collapsed;
                }
            }

            ui_btnDelete.IsEnabled = CanDeleteButtonEnabled();
        }


        /// <summary>
        /// Collapses all seven value grids, then shows exactly one chosen by the property type.
        /// Restriction items and unlisted types fall through to the text grid. It ends by calling
        /// DecideValueTextBoxVisibility to pick single or range inside the shown grid.
        /// </summary>
        private void DecideValueControlVisibility()             // decide control (TextBox or ComboBox ..) (by propertynameID)
        {
            ui_grdTextValue.Visibility = Visibility.Collapsed;
            ui_grdDateValue.Visibility = Visibility.Collapsed;
            ui_grdStarRating.Visibility = Visibility.Collapsed;
            ui_grdAlbumRating.Visibility = Visibility.Collapsed;

            ui_grdComboValue.Visibility = Visibility.Collapsed;
            ui_grdPathValue.Visibility = Visibility.Collapsed;

            ui_grdPlaytimeValue.Visibility = Visibility.Collapsed;

            if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
            {
                ui_grdDateValue.Visibility = Visibility.Visible;
            }
            else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
            {
                ui_grdPlaytimeValue.Visibility = Visibility.Visible;
            }
            else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
            {
                ui_grdStarRating.Visibility = Visibility.Visible;
            }
            else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
            {
                ui_grdAlbumRating.Visibility = Visibility.Visible;
            }
            else if (Data.IsCondition == true && (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboBitrate || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboGenre || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboMediaType))
            {
                ui_grdComboValue.Visibility = Visibility.Visible;
            }
            else if (Data.IsCondition == true && Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.FilePath)
            {
                ui_grdPathValue.Visibility = Visibility.Visible;
            }
            else
            {
                ui_grdTextValue.Visibility = Visibility.Visible;
            }

            DecideValueTextBoxVisibility();
        }

        /// <summary>
        /// Does nothing until the control is loaded. For Number and TimeSpan, an empty box disables
        /// ui_btnDelete and returns. Text that is not an integer, such as a pasted "12a", is
        /// cleared, and that clearing raises this handler again with empty text.
        /// </summary>
        private void ui_tbxValueToSet_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(this.IsLoaded == false)
            {
                return;
            }

            if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Number || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.TimeSpan)
            {
                int iResult;
                TextBox textbox = e.OriginalSource as TextBox;
                if (textbox.Text == "")
                {
                    ui_btnDelete.IsEnabled = false;
                    return;
                }

                if (int.TryParse(textbox.Text, out iResult) == false)
                {
                    if (_isMsgBoxShown == false)
                    {
                        lock (this)
                        {
                            _isMsgBoxShown = true;
                        }
                        textbox.Text = "";
                        _isMsgBoxShown = false;
                    }
                }
            }

            ui_btnDelete.IsEnabled = CanDeleteButtonEnabled();
        }

        /// <summary>
        /// After a rating label is clicked, the range ends are put in order first, then
        /// ui_btnDelete is updated.
        /// </summary>
        private void ui_lblRatingValueChanged(object sender, MouseButtonEventArgs e)
        {
            CheckRangeValueValidation();
            ui_btnDelete.IsEnabled = CanDeleteButtonEnabled();
        }

        /// <summary>
        /// Leaving a value box puts a reversed from/to pair back in order.
        /// </summary>
        private void ui_tbxValueToSet_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckRangeValueValidation();
        }

        /// <summary>
        /// Parses only the part before the first space, so a value with a time suffix is compared
        /// by its date alone. On a parse failure it logs through OBRARENLogger and returns today's
        /// date, which CheckRangeValueValidation then compares instead.
        /// </summary>
        private DateTime ConvertStringToDateTime(string dateTimeString)
        {
            int indexOfTimeBegin = dateTimeString.IndexOf(' ');
            if (indexOfTimeBegin < 0)
                indexOfTimeBegin = dateTimeString.Length;

            try
            {
                return DateTime.Parse(dateTimeString.Substring(0, indexOfTimeBegin));
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[CTM] ConvertStringToDateTime error" + ex.ToString());
            }

            return DateTime.Today;
        }

        /// <summary>
        /// Acts only for GT_LT, and skips the comparison when either end is empty. When From
        /// exceeds To, the To end is cleared for dates, bitrate combos and plain numbers, reset to
        /// "00:00" for play time, or raised to From for ratings. For example, rating From 4 and To
        /// 2 leaves both at 4.
        /// </summary>
        public void CheckRangeValueValidation()     // check range "from & to" value by comparing. 
        {
            if (Data.ConditionOperatorData != null && Data.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
            {
                if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
                {
                    if (string.IsNullOrEmpty(ui_tbxDateValueToSetFrom.Text) == false && string.IsNullOrEmpty(ui_tbxDateValueToSetTo.Text) == false)
                    {
                        DateTime datefrom = ConvertStringToDateTime(ui_tbxDateValueToSetFrom.Text);
                        DateTime dateto = ConvertStringToDateTime(ui_tbxDateValueToSetTo.Text);

                        if (datefrom > dateto)
                        {
                            ui_tbxDateValueToSetTo.Text = "";
                        }
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                {
                    if (string.IsNullOrEmpty(ui_tbxPlayTimeValueFrom.Text) == false && string.IsNullOrEmpty(ui_tbxPlayTimeValueTo.Text) == false)
                    {
                        // "03:00" against "01:30" compares 180 with 90, so To becomes "00:00".
                        // Text not in mm:ss form counts as 0 seconds.
                        int ifrom = int.Parse(ConvertTimeString2SecString(ui_tbxPlayTimeValueFrom.Text));
                        int ito = int.Parse(ConvertTimeString2SecString(ui_tbxPlayTimeValueTo.Text));

                        if (ifrom > ito)
                        {
                            ui_tbxPlayTimeValueTo.Text = "00:00";
                        }
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
                {
                    int ifrom = (ui_lblRatingValueToSetFrom.Content as UserRating).Rating;
                    int ito = (ui_lblRatingValueToSetTo.Content as UserRating).Rating;

                    if (ifrom > ito)
                    {
                        ui_lblRatingValueToSetTo.Content = new UserRating(ifrom);
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
                {
                    int ifrom = (ui_lblAlbumRatingValueToSetFrom.Content as UserRating).Rating;
                    int ito = (ui_lblAlbumRatingValueToSetTo.Content as UserRating).Rating;

                    if (ifrom > ito)
                    {
                        ui_lblAlbumRatingValueToSetTo.Content = new UserRating(ifrom);
                    }
                }
                else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboBitrate)
                {
                    if (string.IsNullOrEmpty(ui_cbbComboValueFrom.Text) == false && string.IsNullOrEmpty(ui_cbbComboValueTo.Text) == false)
                    {
                        int ifrom = int.Parse(ui_cbbComboValueFrom.Text);
                        int ito = int.Parse(ui_cbbComboValueTo.Text);

                        if (ifrom > ito)
                        {
                            ui_cbbComboValueTo.Text = "";
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(ui_tbxValueToSetFrom.Text) == false && string.IsNullOrEmpty(ui_tbxValueToSetTo.Text) == false)
                    {
                        int ifrom = int.Parse(ui_tbxValueToSetFrom.Text);
                        int ito = int.Parse(ui_tbxValueToSetTo.Text);

                        if (ifrom > ito)
                        {
                            ui_tbxValueToSetTo.Text = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Screens each typed character before it reaches the box. For Number and TimeSpan,
        /// non-digits raise a warning and are dropped. For the Rating condition, the existing text
        /// plus the new digit must form one digit below 6, so typing "7", or "3" after "2", is
        /// rejected. For DateTime, digits and '-' pass and anything else is warned and dropped.
        /// Other types are not screened.
        /// </summary>
        private void ui_tbxValueToSet_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Number || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.TimeSpan)
            {
                int iResult;
                if (int.TryParse(e.Text, out iResult) == false)
                {
                    if (_isMsgBoxShown == false)
                    {
                        lock (this)
                        {
                            _isMsgBoxShown = true;
                        }
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_Warn_InputNum, Res.CMN_Warning, MessageBoxOption.OK);
                        e.Handled = true;
                        _isMsgBoxShown = false;
                    }
                }
                else // INT TYPE
                {
                    if (Data.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.Rating)
                    {
                        // The new character is appended to the end of the current text, whatever
                        // the caret position, before the value is checked.
                        string textstr = ((TextBox)e.OriginalSource).Text + e.Text;
                        iResult = int.Parse(textstr);
                        if (iResult >= 6 || textstr.Length > 1)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
            {
                int iResult;
                if (int.TryParse(e.Text, out iResult) == false)
                {
                    if (e.Text != "-" && _isMsgBoxShown == false)
                    {
                        lock (this)
                        {
                            _isMsgBoxShown = true;
                        }
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.SYN_CheckDate, Res.CMN_Warning, MessageBoxOption.OK);
                        e.Handled = true;
                        _isMsgBoxShown = false;
                    }
                }
            }
        }

        /// <summary>
        /// For every type except Text, the space key and keys taken by an input method editor
        /// (Key.ImeProcessed) are blocked with the number warning.
        /// </summary>
        private void ui_tbxValueToSet_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Data.ProperyData.PropertyType != SmartPlayListPropertyValueType.Text)
            {
                if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                {
                    if (_isMsgBoxShown == false)
                    {
                        lock (this)
                        {
                            _isMsgBoxShown = true;
                        }
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_Warn_InputNum, Res.CMN_Warning, MessageBoxOption.OK);
                        e.Handled = true;
                        _isMsgBoxShown = false;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether ui_btnDelete is enabled. It returns false when there are no properties,
        /// none is selected, or a condition property has no ConditionOperatorInfo. Otherwise it
        /// returns true only when the placeholder is not selected and the value the current layout
        /// needs is filled in.
        /// </summary>
        private bool CanDeleteButtonEnabled()
        {
            if (ui_cbbProperty.Items.Count == 0)
            {
                return false;
            }

            SmartPlayListPropertyInfo prop = ui_cbbProperty.SelectedItem as SmartPlayListPropertyInfo;
            if (prop == null)
            {
                return false;
            }

            ConditionOperatorInfo operInfo = ui_cbbOperator.SelectedItem as ConditionOperatorInfo;
            if (prop.IsCondition == true && operInfo == null)
            {
                return false;
            }

            bool retValue = false;
            if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
            {
                // For a range-capable property with GT_LT, both From and To must be non-empty;
                // otherwise only the single box counts. The bitrate combos and plain text values
                // below use the same pattern.
                retValue = prop.PropertyName != Res.CMN_Select && ((prop.IsCondition == true && prop.CanHaveRange == true && operInfo.OperatorValue == PlayListProperty.ConditionCompare.GT_LT) ?
                            (string.IsNullOrEmpty(ui_tbxDateValueToSetFrom.Text) == false && string.IsNullOrEmpty(ui_tbxDateValueToSetTo.Text) == false) : string.IsNullOrEmpty(ui_tbxSingleDateValueToSet.Text) == false);
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
            {
                // Play time counts as set only when it converts to more than zero seconds. For
                // GT_LT only the To box is checked, so "00:00", or any text not in mm:ss form,
                // leaves the button disabled.
                retValue = false;
                if (prop.PropertyName != Res.CMN_Select && prop.IsCondition == true)
                {
                    if (operInfo.OperatorValue == PlayListProperty.ConditionCompare.GT_LT)
                    {
                        string szValueToInt = ConvertTimeString2SecString(ui_tbxPlayTimeValueTo.Text);
                        retValue = (int.Parse(szValueToInt) > 0) ? true : false;
                    }
                    else
                    {
                        string szValueToInt = ConvertTimeString2SecString(ui_tbxPlayTimeValue.Text);
                        retValue = (int.Parse(szValueToInt) > 0) ? true : false;
                    }
                }
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating)
            {
                // Rating and album rating enable the button without reading the labels.
                retValue = true;
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
            {
                retValue = true;
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboGenre || Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboMediaType)
            {
                retValue = (prop.PropertyName != Res.CMN_Select && string.IsNullOrEmpty(ui_cbbComboValue.Text.Trim()) == false) ? true : false;
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboBitrate)
            {
                retValue = prop.PropertyName != Res.CMN_Select && ((prop.IsCondition == true && prop.CanHaveRange == true && operInfo.OperatorValue == PlayListProperty.ConditionCompare.GT_LT) ?
                            (string.IsNullOrEmpty(ui_cbbComboValueFrom.Text.Trim()) == false && string.IsNullOrEmpty(ui_cbbComboValueTo.Text.Trim()) == false) : string.IsNullOrEmpty(ui_cbbComboValue.Text.Trim()) == false);
            }
            else if (Data.ProperyData.PropertyType == SmartPlayListPropertyValueType.FilePath)
            {
                retValue = (prop.PropertyName != Res.CMN_Select && string.IsNullOrEmpty(ui_tbxFilePath.Text.Trim()) == false) ? true : false;
            }
            else
            {
                retValue = prop.PropertyName != Res.CMN_Select && ((prop.IsCondition == true && prop.CanHaveRange == true && operInfo.OperatorValue == PlayListProperty.ConditionCompare.GT_LT) ?
                            (string.IsNullOrEmpty(ui_tbxValueToSetFrom.Text.Trim()) == false && string.IsNullOrEmpty(ui_tbxValueToSetTo.Text.Trim()) == false) : string.IsNullOrEmpty(ui_tbxSingleValueToSet.Text.Trim()) == false);
            }

            return retValue;
        }

        /// <summary>
        /// GotFocus bubbles up from child controls, so this runs whenever focus enters any part of
        /// the editor.
        /// </summary>
        private void thisUC_GotFocus(object sender, RoutedEventArgs e)
        {
            if (IsAutoPlayListItem == true)     // When play list item is over 2 in right_panel list
            {
                ui_tbxSingleValueToSet.SelectAll();
                ui_tbxSingleValueToSet.Focus();
            }
        }

        #endregion

        /// <summary>
        /// Releasing the left button over a star image sets that star's value.
        /// </summary>
        private void StarHolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)    // changing rating by clicking stars
        {
            OnStarHolderValueChanged(sender, true);
        }

        /// <summary>
        /// Dragging with the left button down updates the rating as the pointer crosses the stars.
        /// </summary>
        private void StarHolder_MouseMove(object sender, MouseEventArgs e)  // changing rating by moving mouse from stars
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                OnStarHolderValueChanged(sender, false);
            }
        }

        /// <summary>
        /// The star image's DataContext holds its rating as text, which int.Parse turns into the
        /// new value. The loop then climbs from the image's grandparent to the first named Label
        /// not called "ui_lblStarRating" and replaces its Content with a new UserRating. Unnamed
        /// labels and that name are passed over, and reaching the root changes nothing.
        /// </summary>
        private void OnStarHolderValueChanged(object sender, bool IsSet)
        {
            int ratingValue = int.Parse(((Image)sender).DataContext.ToString());

            Trace.WriteLine("Rating Change : " + ratingValue.ToString());

            UserRating newRating = new UserRating();
            newRating.Rating = ratingValue;

            // find Label parent, find parent control name rating label, parent label(rating) set.
            DependencyObject parent = VisualTreeHelper.GetParent((Image)sender);            // parent is StackPanel
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent == null)
                {
                    return;
                }

                Label labelParent = parent as Label;
                if (labelParent != null)
                {
                    string pname = labelParent.GetValue(Label.NameProperty).ToString();
                    if (!string.IsNullOrEmpty(pname))
                    {
                        if (pname != "ui_lblStarRating")
                        {
                            labelParent.Content = newRating;
                            return;
                        }
                    }
                }
            }
        }

        private void AlbumHolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)    // changing rating by clicking stars
        {
            OnAlbumHolderValueChanged(sender, true);
        }

        private void AlbumHolder_MouseMove(object sender, MouseEventArgs e)  // changing rating by moving mouse from stars
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                OnAlbumHolderValueChanged(sender, false);
            }
        }

        /// <summary>
        /// Same walk as OnStarHolderValueChanged, except that it passes over the label named
        /// "ui_lblAlbumRating" instead. The nearest other named Label receives the album value.
        /// </summary>
        private void OnAlbumHolderValueChanged(object sender, bool IsSet)
        {
            int ratingValue = int.Parse(((Image)sender).DataContext.ToString());

            Trace.WriteLine("Album Rating Change : " + ratingValue.ToString());

            UserRating newRating = new UserRating();
            newRating.Rating = ratingValue;

            // find Label parent, find parent control name rating label, parent label(rating) set.
            DependencyObject parent = VisualTreeHelper.GetParent((Image)sender);            // parent is StackPanel
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent == null)
                {
                    return;
                }

                Label labelParent = parent as Label;
                if (labelParent != null)
                {
                    string pname = labelParent.GetValue(Label.NameProperty).ToString();
                    if (!string.IsNullOrEmpty(pname))
                    {
                        if (pname != "ui_lblAlbumRating")
                        {
                            labelParent.Content = newRating;
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Copies the chosen folder into ui_tbxFilePath only when ShowDialog returns true, so
        /// cancelling keeps the old path.
        /// </summary>
        private void ui_btnFilePath_Click(object sender, RoutedEventArgs e)
        {
            ShFolderBrowserDialog dlg = new ShFolderBrowserDialog();

            bool reuslt = dlg.ShowDialog();
            if (reuslt)
            {
                ui_tbxFilePath.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Keeps the tens-of-seconds digit of mm:ss at 5 or below by replacing a larger digit with
        /// 0, so "01:75" becomes "01:05". It reads fixed positions 3 and 4, so it expects the
        /// five-character mm:ss form, and it does nothing before load.
        /// </summary>
        private void ui_tbxPlayTimeValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(this.IsLoaded == false)
            {
                return;
            }

            string szText =(sender as TextBox).Text;

            string szThirdChar = szText.Substring(3,1);
            int iThirdChar = int.Parse(szThirdChar);

            if(iThirdChar > 5)
            {
                szText = szText.Substring(0,3) + "0" + szText.Substring(4,1);
                (sender as TextBox).Text = szText;
            }
        }

        /// <summary>
        /// Any command named Copy, Cut or Paste is marked handled, so text in the box changes only
        /// through typing.
        /// </summary>
        private void ui_tbxPlayTime_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string szcmd = ((RoutedUICommand)e.Command).Name;
            if(szcmd == "Copy" || szcmd == "Cut" || szcmd == "Paste")
            {
                e.Handled = true;
            }
        }
    }
}
