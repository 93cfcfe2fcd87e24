/*
 * A WPF user control that edits a smart playlist's name and its lists of condition and restriction
 * rows, taking all of its data from the UISmartPlayListInfo set as DataContext. When the control
 * loads, it builds one SmartListItemEditUC per stored condition and restriction. For editable
 * playlists it also appends an empty trailing row to each list. Adding or deleting a row always
 * changes both the container's Children and the matching data collection, so the two stay aligned.
 * Confirm, reached from the button or the Return key, validates the name and copies row control
 * values into the data. It then strips file paths and checks values before setting DlgResult to OK
 * and closing the host SubFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using static CalleVex.UI.Dialogs.TypedMessagePanel;
using System.Collections.ObjectModel;
using CalleVex.Common.Data;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public partial class NewSmartPlayListDlg : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Chooses the title, the name label text and whether Confirm always validates the name; it
        /// must be set before Loaded, because InitControlsWhenLoaded reads it there.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// Null when DataContext is not a UISmartPlayListInfo; most callers dereference it without
        /// a check, so the DataContext has to be assigned before the control loads.
        /// </summary>
        public UISmartPlayListInfo PlayListData
        {
            get
            {
                return this.DataContext as UISmartPlayListInfo;
            }
        }

        public string DialogTitle
        {
            get
            {
                if (IsNew)
                    return Res.CTM_NewSmartPlayList;
                else
                    return Res.CTM_EditSmartPlayList;
            }
        }

        /// <summary>
        /// Reset to None in InitControls, then set to OK only at the end of a successful Confirm or
        /// to Cancel by the cancel button; any other close leaves it None.
        /// </summary>
        public MessageBoxResult DlgResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Optional callback that receives the trimmed name and returns true when that name is
        /// already taken; when it is null, the duplicate check in IsNameValid is skipped.
        /// </summary>
        public HasSameNameFunc CheckWhetherSameNameExist
        {
            get;
            set;
        }

        /// <summary>
        /// Compared with the trimmed text box value in Confirm: for an existing playlist whose name
        /// is unchanged, name validation is skipped.
        /// </summary>
        public string OriginalDefaultName
        {
            get;
            set;
        }

        /// <summary>
        /// Only the auto layout is applied here; row creation waits for Loaded because it needs the
        /// DataContext.
        /// </summary>
        public NewSmartPlayListDlg(bool isAuto)
        {
            this.InitializeComponent();

            this.InitControls(isAuto);
        }

        private void InitControls(bool isAuto)
        {
            DlgResult = MessageBoxResult.None;

            // The auto layout swaps the editable name box for a read-only text block, hides the
            // restriction area and the add button, and collapses the lower grid rows so the
            // control can shrink to a fixed 145 height.
            if (isAuto)
            {
                this.ui_tbkReadOnlyPlayListName.Visibility = Visibility.Visible;
                this.ui_tbxPlayListName.Visibility = Visibility.Hidden;
                this.ui_tbxPlayListName.IsReadOnly = true;
                this.ui_tbxPlayListName.BorderThickness = new Thickness(10);
                this.ui_brdRestriction.Visibility = Visibility.Hidden;
                this.ui_btnAddCondition.Visibility = Visibility.Hidden;
                this.ui_rdfSeperator.Height = new GridLength(0);
                this.ui_rdfBottom.Height = new GridLength(0);
                this.Height = 145;
                this.ui_scvCondition.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
        }

        private void InitControlsWhenLoaded()
        {
            if (IsNew)
                this.ui_tbkSmartPlayListName.Text = Res.CTM_NewSmartPlayListName;
            else
                this.ui_tbkSmartPlayListName.Text = Res.CTM_SmartPlayListName;

            CreateConditionUserControls();

            // Restriction rows are never built for an auto playlist, so its Restrictions
            // collection may stay null; Confirm checks for that.
            if (!PlayListData.IsAutoPlayList)
                CreateRestrictionUserControls();
        }

        private void ui_btnConrifm_Click(object sender, RoutedEventArgs e)
        {
            Confirm();
        }
        /// <summary>
        /// Checks run in a fixed order, and each failure returns without closing. A new or renamed
        /// playlist must pass IsNameValid. For an unchanged existing auto playlist, MyRingtones
        /// closes at once with DlgResult still None, and an empty first condition value stops
        /// silently.
        /// </summary>
        private void Confirm()
        {
            if (IsNew)
            {
                if (!IsNameValid())
                    return;
            }
            else if (OriginalDefaultName != this.ui_tbxPlayListName.Text.Trim())
            {
                if (!IsNameValid())
                    return;
            }
            else if ((this.DataContext as UISmartPlayListInfo).IsAutoPlayList)
            {
                // MyRingtones
                if ((this.DataContext as UISmartPlayListInfo).SmartPlayListName == Res.CTM_MyRingtones)
                {
                    Close();
                    return;
                }

                // An auto playlist needs a value in its first condition; an empty value leaves the
                // dialog open with no message.
                if ((this.DataContext as UISmartPlayListInfo).Conditions[0].ValueFrom.Length == 0)
                    return;
            }

            // The Return key path calls Confirm directly, so a disabled confirm button has to be
            // honoured here as well.
            if (!ui_btnConrifm.IsEnabled)
            {
                return;
            }

            // Copies the row controls' current values into the item data before the counts and
            // checks below read ValueFrom.
            ManualControlData2Property();

            // Remove the trailing \ from file conditions
            var file_condition = (from smartItemInfo in (this.DataContext as UISmartPlayListInfo).Conditions
                                  where smartItemInfo.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.FILE
                        select smartItemInfo).ToList();
            // Only one trailing backslash is removed: "C:\Music\" becomes "C:\Music", while a
            // value ending in two backslashes keeps one.
            foreach (var item in file_condition)
            {
                if (item.ValueFrom.EndsWith("\\"))
                {
                    item.ValueFrom = item.ValueFrom.Substring(0, item.ValueFrom.Length - 1);
                }
            }

            // Counts rows whose ValueFrom is not blank; when no condition or restriction has a
            // value, Confirm returns without any message.
            int countConformCondition = (from smartItemInfo in (this.DataContext as UISmartPlayListInfo).Conditions
                                         where !string.IsNullOrEmpty(smartItemInfo.ValueFrom.Trim())
                                         select smartItemInfo).Count();
            int countConformRestriction = 0;
            if ((this.DataContext as UISmartPlayListInfo).Restrictions != null)
            {
                countConformRestriction = (from smartItemInfo in (this.DataContext as UISmartPlayListInfo).Restrictions
                                           where !string.IsNullOrEmpty(smartItemInfo.ValueFrom.Trim())
                                           select smartItemInfo).Count();
            }

            if (countConformCondition == 0 && countConformRestriction == 0)
            {
                return;
            }

            // Each row runs its own range check; nothing returned here affects whether Confirm
            // continues.
            CheckRangeValueValidation();
            if (!CheckConditionRestrictValidation())
            {
                return;
            }

            DlgResult = MessageBoxResult.OK;
            Close();
        }

        /// <summary>
        /// Walks both containers and lets each SmartListItemEditUC check its own range values;
        /// children of any other type are skipped.
        /// </summary>
        private void CheckRangeValueValidation()
        {
            for (int i = 0; i < this.ui_spnConditionContainer.Children.Count; ++i)
            {
                SmartListItemEditUC smartPlayListEditUC = this.ui_spnConditionContainer.Children[i] as SmartListItemEditUC;
                if (smartPlayListEditUC == null)
                    continue;
                smartPlayListEditUC.CheckRangeValueValidation();
            }

            for (int i = 0; i < this.ui_spnRestrictionContainer.Children.Count; ++i)
            {
                SmartListItemEditUC smartPlayListEditUC = this.ui_spnRestrictionContainer.Children[i] as SmartListItemEditUC;
                if (smartPlayListEditUC == null)
                    continue;
                smartPlayListEditUC.CheckRangeValueValidation();
            }
        }

        /// <summary>
        /// Rows with no DBColumnName, such as the empty trailing row, are skipped. The first
        /// failing row shows one message naming that row and ends the check. Restriction rows only
        /// need a ValueFrom.
        /// </summary>
        private bool CheckConditionRestrictValidation()
        {
            var dataContext = this.DataContext as UISmartPlayListInfo;
            if (dataContext.Conditions != null)
            {
                foreach (UISmartPlayListItemInfo item in dataContext.Conditions)
                {
                    if (!string.IsNullOrEmpty(item.ProperyData.DBColumnName))
                    {
                        // Playtime values must parse as an int and be above zero; Between checks
                        // only ValueTo. A non-numeric value is rejected with the same message.
                        if (item.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                        {
                            if (item.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Between)
                            {
                                if (!IsPositiveInt(item.ValueTo))
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, string.Format(Res.CTM_EmptyConditionValue, item.Name));
                                    return false;
                                }
                            }
                            else if (!IsPositiveInt(item.ValueFrom))
                            {
                                WidgetEventAgent.MessageBoxPopup(this, string.Format(Res.CTM_EmptyConditionValue, item.Name));
                                return false;
                            }
                        }
                        else
                        {
                            // Outside Playtime, ValueFrom is always required, and ValueTo is
                            // required only when the operator is Between.
                            if (string.IsNullOrEmpty(item.ValueFrom) || ((item.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Between) && string.IsNullOrEmpty(item.ValueTo)))
                            {
                                WidgetEventAgent.MessageBoxPopup(this, string.Format(Res.CTM_EmptyConditionValue, item.Name));
                                return false;
                            }
                        }
                    }
                }
            }
            if (dataContext.Restrictions != null)
            {
                foreach (UISmartPlayListItemInfo item in dataContext.Restrictions)
                {
                    if (!string.IsNullOrEmpty(item.ProperyData.DBColumnName))
                    {
                        if (string.IsNullOrEmpty(item.ValueFrom))
                        {
                            WidgetEventAgent.MessageBoxPopup(this, string.Format(Res.CTM_EmptyConditionValue, item.Name));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses int.TryParse, so null, "abc", "0", "-3" and values beyond the int range all give
        /// false, while "12" gives true.
        /// </summary>
        private static bool IsPositiveInt(string value)
        {
            int result;
            return int.TryParse(value, out result) && result > 0;
        }

        /// <summary>
        /// A blank or whitespace-only name shows a warning and moves focus back to the name box. A
        /// taken name shows a warning with the name, selects the text and focuses the box.
        /// </summary>
        private bool IsNameValid()
        {
            if (this.ui_tbxPlayListName.Text.Trim() == string.Empty)
            {
                WidgetEventAgent.MessageBoxPopup(this,
                                                 MessageType.Warning,
                                                 Res.CMN_TitleRequired,
                                                 Res.CMN_Warning,
                                                 MessageBoxOption.OKOnly);
                // '初期フォーカスを設定
                FocusManager.SetFocusedElement(this, this.ui_tbxPlayListName);
                return false;
            }

            if (CheckWhetherSameNameExist != null)
            {
                if (CheckWhetherSameNameExist(this.ui_tbxPlayListName.Text.Trim()))
                {
                    string message = string.Format(Res.CMN_SameAlbumNameExists,
                                                   this.ui_tbxPlayListName.Text.Trim());
                    WidgetEventAgent.MessageBoxPopup(this,
                                                 MessageType.Warning,
                                                 message,
                                                 Res.CMN_Warning,
                                                 MessageBoxOption.OKOnly);
                    this.ui_tbxPlayListName.SelectAll();
                    // '初期フォーカスを設定
                    FocusManager.SetFocusedElement(this, this.ui_tbxPlayListName);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Cancel records its result before closing so the host can tell it apart from OK.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DlgResult = MessageBoxResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// The dialog closes through the SubFrame found in the MainSubFrameProperty attached value;
        /// if none is set, nothing closes, but DlgResult has already been set.
        /// </summary>
        private void Close()
        {
            SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.Close();
            }
        }
        /// <summary>
        /// Rows are built here, not in the constructor, because they depend on the DataContext and
        /// IsNew.
        /// </summary>
        private void thisUC_Loaded(object sender, RoutedEventArgs e)
        {
            InitControlsWhenLoaded();

            if (!PlayListData.IsAutoPlayList)
            {
                //テキストエリアをフォローをアプリケーションの起動するときに設定します。
                this.ui_tbxPlayListName.SelectAll();
                this.ui_tbxPlayListName.Focus();
            }
            else
            {
                // Focus goes to the first condition row's value box, which expects an auto
                // playlist to have at least one condition.
                SmartListItemEditUC smartListItemEditUC = this.ui_spnConditionContainer.Children[0] as SmartListItemEditUC;
                // 選択を行う
                smartListItemEditUC.ui_tbxSingleValueToSet.SelectAll();

                smartListItemEditUC.ui_tbxSingleValueToSet.Focus();
            }
        }
        /// <summary>
        /// All or nothing: if any condition child is not a SmartListItemEditUC or has not finished
        /// loading, no values are copied. Only the condition container is visited.
        /// </summary>
        private void ManualControlData2Property()
        {
            for (int i = 0; i < this.ui_spnConditionContainer.Children.Count; ++i)
            {
                SmartListItemEditUC smartPlayListEditUC = this.ui_spnConditionContainer.Children[i] as SmartListItemEditUC;

                if ((smartPlayListEditUC == null) || !smartPlayListEditUC.IsLoadComplete)
                {
                    return;
                }
            }
            for (int i = 0; i < this.ui_spnConditionContainer.Children.Count; ++i)
            {
                SmartListItemEditUC smartPlayListEditUC = this.ui_spnConditionContainer.Children[i] as SmartListItemEditUC;
                if (smartPlayListEditUC == null)
                    continue;
                smartPlayListEditUC.ManualControlData2Property();
            }
        }
        /// <summary>
        /// Makes sure Conditions exists, then creates one row per entry. Auto playlist rows get no
        /// delete button and locked property and operator combos, and MyRingtones also locks its
        /// value combo. Every row gets the duplicate-property check.
        /// </summary>
        private void CreateConditionUserControls()
        {
            if (PlayListData == null)
                return;

            if (PlayListData.Conditions == null)
                PlayListData.Conditions = new ObservableCollection<UISmartPlayListItemInfo>();

            foreach (UISmartPlayListItemInfo itemdata in PlayListData.Conditions)
            {
                SmartListItemEditUC newSmartListItemEditUC = CreateSmartListItemEditUserControl(itemdata);

                if (PlayListData.IsAutoPlayList)
                {
                    newSmartListItemEditUC.ui_btnDelete.Visibility = Visibility.Hidden;
                    newSmartListItemEditUC.ui_cbbProperty.IsEnabled = false;
                    newSmartListItemEditUC.ui_cbbOperator.IsEnabled = false;

                    if (PlayListData.SmartPlayListName == Res.CTM_MyRingtones)
                        newSmartListItemEditUC.ui_cbbComboValue.IsEnabled = false;
                }

                newSmartListItemEditUC.ui_cbbProperty.SelectionChanged += new SelectionChangedEventHandler(ui_cbbProperty_SelectionChanged);

                this.ui_spnConditionContainer.Children.Add(newSmartListItemEditUC);
            }
            if (!PlayListData.IsAutoPlayList)
            {
                // The empty trailing row is also added to Conditions, so the data always holds one
                // more entry than the user filled in.
                AddEmptyConditionUserControl();
            }
        }

        /// <summary>
        /// The combo inherits its row's item as DataContext. Resetting SelectedIndex to 0 raises
        /// SelectionChanged again, which re-runs the check on the new selection.
        /// </summary>
        void ui_cbbProperty_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var itemInfo = (sender as ComboBox).DataContext as UISmartPlayListItemInfo;
            if (IsSmartPlayListPropertyDuplicate(itemInfo))
            {
                (sender as ComboBox).SelectedIndex = 0;
                WidgetEventAgent.MessageBoxPopup(this, Res.CTM_ConditionDuplicate);
            }
        }

        /// <summary>
        /// Counts entries in the same list that use the same DBColumnName. The item itself counts
        /// once, so a second hit means another row already uses it. The list is picked by the
        /// property's IsCondition or IsRestriction flags, not by the item's own flag. An empty
        /// column name is never a duplicate.
        /// </summary>
        private bool IsSmartPlayListPropertyDuplicate(UISmartPlayListItemInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.ProperyData.DBColumnName))
            {
                return false;
            }

            if (info.ProperyData.IsCondition)
            {
                int count = 0;
                foreach (var item in PlayListData.Conditions)
                {
                    if (item.ProperyData.DBColumnName == info.ProperyData.DBColumnName)
                    {
                        count = count + 1;
                        if (count > 1)
                        {
                            return true;
                        }
                    }
                }
            }
            else if (info.ProperyData.IsRestriction)
            {
                int count = 0;
                foreach (var item in PlayListData.Restrictions)
                {
                    if (item.ProperyData.DBColumnName == info.ProperyData.DBColumnName)
                    {
                        count = count + 1;
                        if (count > 1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same construction as the condition rows, without any locking, since this runs only for
        /// editable playlists.
        /// </summary>
        private void CreateRestrictionUserControls()
        {
            if (PlayListData == null)
                return;

            if (PlayListData.Restrictions == null)
                PlayListData.Restrictions = new ObservableCollection<UISmartPlayListItemInfo>();

            foreach (UISmartPlayListItemInfo itemdata in PlayListData.Restrictions)
            {
                SmartListItemEditUC newSmartListItemEditUC = CreateSmartListItemEditUserControl(itemdata);
                newSmartListItemEditUC.ui_cbbProperty.SelectionChanged += new SelectionChangedEventHandler(ui_cbbProperty_SelectionChanged);
                this.ui_spnRestrictionContainer.Children.Add(newSmartListItemEditUC);
            }

            if (!PlayListData.IsAutoPlayList)
            {
                AddEmptyRestrictionUserControl();
            }
        }

        /// <summary>
        /// The number is Count + 1 taken before the add, formatted with "0#": a third row is named
        /// with "03", a twelfth with "12". The property defaults to the entry found under the
        /// CMN_Select text.
        /// </summary>
        private UISmartPlayListItemInfo CreateEmptyConditionData()
        {
            int conditionCount = PlayListData.Conditions.Count + 1;
            string defaultItemValue = Res.CMN_Select;

            SmartPlayListPropertyInfo propertyItem = SmartPlayListPropertyInfo.FindPropertyInfo(PlayListData.ConditionPropertyItemList,
                                                                                                  defaultItemValue);
            UISmartPlayListItemInfo emptyConditionInfo = new UISmartPlayListItemInfo(PlayListData)
            {
                IsCondition = true,
                Name = string.Format(Res.CTM_Condition, conditionCount.ToString("0#")),
                ValueFrom = "",
                ValueTo = "",
                ProperyData = propertyItem,
            };
            return emptyConditionInfo;
        }

        /// <summary>
        /// Like CreateEmptyConditionData, but it also preselects the restriction operator found
        /// under the CMN_Random text.
        /// </summary>
        private UISmartPlayListItemInfo CreateEmptyRestrictionData()
        {
            int restrictionCount = PlayListData.Restrictions.Count + 1;
            string defaultItemValue = Res.CMN_Select;

            string defaultRestrictionOperValue = Res.CMN_Random;
            SmartPlayListPropertyInfo propertyItem = SmartPlayListPropertyInfo.FindPropertyInfo(PlayListData.RestrictionPropertyItemList,
                                                                                                  defaultItemValue);

            RestrictionOperatorInfo restrictionOperatorItem = RestrictionOperatorInfo.FindOperatorInfo(PlayListData.RestrictionOperatorList,
                                                                                                        defaultRestrictionOperValue);

            UISmartPlayListItemInfo emptyRestrictionInfo = new UISmartPlayListItemInfo(PlayListData)
            {
                IsCondition = false,
                Name = string.Format(Res.CTM_Restriction, restrictionCount.ToString("0#")),
                ValueFrom = "",
                ValueTo = "",
                ProperyData = propertyItem,
                RestrictionOperatorData = restrictionOperatorItem,
            };
            return emptyRestrictionInfo;
        }

        /// <summary>
        /// The data goes into Conditions before the control goes into the container, keeping both
        /// in the same order.
        /// </summary>
        private void AddEmptyConditionUserControl()
        {
            UISmartPlayListItemInfo emptyConditionInfo = CreateEmptyConditionData();
            PlayListData.Conditions.Add(emptyConditionInfo);

            SmartListItemEditUC newSmartListItemEditUC = CreateSmartListItemEditUserControl(emptyConditionInfo);
            newSmartListItemEditUC.ui_cbbProperty.SelectionChanged += new SelectionChangedEventHandler(ui_cbbProperty_SelectionChanged);
            this.ui_spnConditionContainer.Children.Add(newSmartListItemEditUC);
        }

        private void AddEmptyRestrictionUserControl()
        {
            UISmartPlayListItemInfo emptyRestrictionInfo = CreateEmptyRestrictionData();
            PlayListData.Restrictions.Add(emptyRestrictionInfo);

            SmartListItemEditUC newSmartListItemEditUC = CreateSmartListItemEditUserControl(emptyRestrictionInfo);
            newSmartListItemEditUC.ui_cbbProperty.SelectionChanged += new SelectionChangedEventHandler(ui_cbbProperty_SelectionChanged);
            this.ui_spnRestrictionContainer.Children.Add(newSmartListItemEditUC);
        }

        /// <summary>
        /// Wires only the delete button events and binds the item; callers attach the property
        /// handler and place the control in a container.
        /// </summary>
        private SmartListItemEditUC CreateSmartListItemEditUserControl(UISmartPlayListItemInfo itemdata)
        {
            SmartListItemEditUC newSmartListItemEditUC = new SmartListItemEditUC();
            newSmartListItemEditUC.ui_btnDelete.Click += new RoutedEventHandler(ui_btnDelete_Click);
            newSmartListItemEditUC.ui_btnDelete.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ui_btnDelete_IsEnabledChanged);
            newSmartListItemEditUC.DataContext = itemdata;
                
            return newSmartListItemEditUC;
        }

        /// <summary>
        /// The row is found by walking up the logical tree from the clicked delete button.
        /// </summary>
        private void ui_btnDelete_Click(object sender, RoutedEventArgs e)
        {
            SmartListItemEditUC removeItemUC = LogicalTreeSearch.SearchParent(sender as Button, typeof(SmartListItemEditUC)) as SmartListItemEditUC;
            UISmartPlayListItemInfo removeItemInfo = removeItemUC.DataContext as UISmartPlayListItemInfo;
            if (removeItemInfo.IsCondition)
            {
                // Later rows are renamed before the removal, each to its current zero-based index,
                // which becomes its new one-based position. For example, deleting "02" out of four
                // rows renames rows 3 and 4 to "02" and "03".
                int index = PlayListData.Conditions.IndexOf(removeItemInfo);
                for (int i = index + 1; i < PlayListData.Conditions.Count; i++)
                {
                    PlayListData.Conditions[i].Name = string.Format(Res.CTM_Condition, i.ToString("0#"));
                }

                this.ui_spnConditionContainer.Children.Remove(removeItemUC);
                PlayListData.Conditions.Remove(removeItemInfo);
                // An empty list is refilled with a fresh empty row, because
                // CanConfirmButtonEnabled reads index 0 of each list.
                if (PlayListData.Conditions.Count == 0)
                {
                    AddEmptyConditionUserControl();
                }
            }
            else
            {
                int index = PlayListData.Restrictions.IndexOf(removeItemInfo);
                for (int i = index + 1; i < PlayListData.Restrictions.Count; i++)
                {
                    PlayListData.Restrictions[i].Name = string.Format(Res.CTM_Restriction, i.ToString("0#"));
                }

                this.ui_spnRestrictionContainer.Children.Remove(removeItemUC);
                PlayListData.Restrictions.Remove(removeItemInfo);
                if (PlayListData.Restrictions.Count == 0)
                {
                    AddEmptyRestrictionUserControl();
                }
            }

            this.ui_btnConrifm.IsEnabled = CanConfirmButtonEnabled();
        }

        /// <summary>
        /// For condition rows, the add-condition button follows the delete button's new enabled
        /// state. Confirm enablement is recomputed for any row.
        /// </summary>
        private void ui_btnDelete_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SmartListItemEditUC removeItemUC = LogicalTreeSearch.SearchParent(sender as Button, typeof(SmartListItemEditUC)) as SmartListItemEditUC;
            UISmartPlayListItemInfo removeItemInfo = removeItemUC.DataContext as UISmartPlayListItemInfo;
            if (removeItemInfo.IsCondition)
            {
                this.ui_btnAddCondition.IsEnabled = (bool)e.NewValue;
            }
            this.ui_btnConrifm.IsEnabled = CanConfirmButtonEnabled();
        }

        private void ui_btnAddCondition_Click(object sender, RoutedEventArgs e)
        {
            AddEmptyConditionUserControl();
        }

        private void thisUC_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// First copies control values into the data. Auto playlists are always confirmable, and
        /// more than one row in either list is enough. With exactly one row in each, confirm is
        /// disabled only when both rows are dummies, so both collections must hold at least one
        /// entry.
        /// </summary>
        private bool CanConfirmButtonEnabled()
        {
            ManualControlData2Property();

            if (PlayListData.IsAutoPlayList)
            {
                return true;
            }

            if (PlayListData.Conditions.Count > 1 || PlayListData.Restrictions.Count > 1)
            {
                return true;
            }
            else
            {
                if (PlayListData.Conditions[0].IsDummy && PlayListData.Restrictions[0].IsDummy)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        private void thisUC_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Return confirms unless the Cancel button has focus; marking the event handled stops the
        /// focused control from also handling the key.
        /// </summary>
        private void thisUC_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!ui_btnCancel.IsFocused)
            {
                if (e.Key == Key.Return)
                {
                    Confirm();
                    e.Handled = true;
                }
            }
        }
    }
}
