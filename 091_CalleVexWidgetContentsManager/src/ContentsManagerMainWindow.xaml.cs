/*
 * View models behind the smart playlist editor, plus the widget entry point that hosts the
 * contents manager window. UISmartPlayListInfo keeps the condition and restriction rows together
 * with the lookup lists of properties and operators; each UISmartPlayListItemInfo row reads those
 * lists through its parent and raises a change notice for its Name. Stored SmartPlayInfo records
 * become rows through ConverToSmartPlayListItemInfoAndFill and go back through
 * ConvertToSmartPlayInfo, so the lookup lists must be set before filling. ContentsManagerWidget
 * sets the title, icons and start-up size, then builds the sub frame around a new
 * ContentsManagerMainWindow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ContentsManager
{

    #region SmartPlayList
    /// <summary>
    /// One condition or restriction row. Only Name raises PropertyChanged; the other properties
    /// change without a notice.
    /// </summary>
    public class UISmartPlayListItemInfo : INotifyPropertyChanged
    {
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }
        /// <summary>
        /// NID and PlayListID start at -1 from the constructor until they are copied from a stored
        /// record.
        /// </summary>
        public int NID { get; set; }
        public int PlayListID { get; set; }
        public bool IsCondition { get; set; }
        public string ValueFrom { get; set; }
        public string ValueTo { get; set; }

        public SmartPlayListPropertyInfo ProperyData { get; set; }
        public ConditionOperatorInfo ConditionOperatorData { get; set; }
        public RestrictionOperatorInfo RestrictionOperatorData { get; set; }

        private UISmartPlayListInfo _parentSmartPlayListInfo;

        /// <summary>
        /// Passed straight through from the parent, so every row shares the same property list
        /// instance.
        /// </summary>
        public List<SmartPlayListPropertyInfo> ConditionPropertyItemList
        {
            get
            {
                return _parentSmartPlayListInfo.ConditionPropertyItemList;
            }
        }

        public List<SmartPlayListPropertyInfo> RestrictionPropertyItemList
        {
            get
            {
                return _parentSmartPlayListInfo.RestrictionPropertyItemList;
            }
        }

        private List<ConditionOperatorInfo> _conditionOperatorList = null;
        /// <summary>
        /// Unlike the property lists, each row makes its own copy of the parent's operators the
        /// first time it is read; later changes to the parent's list are not seen by this row.
        /// </summary>
        public List<ConditionOperatorInfo> ConditionOperatorList
        {
            get
            {
                if (_conditionOperatorList == null)
                {
                    ConditionOperatorInfo[] arrCondOperators = this._parentSmartPlayListInfo.ConditionOperatorList.ToArray();
                    this._conditionOperatorList = new List<ConditionOperatorInfo>(arrCondOperators);
                }
                return _conditionOperatorList;
            }
        }

        private List<RestrictionOperatorInfo> _restrictionOperatorList = null;
        public List<RestrictionOperatorInfo> RestrictionOperatorList
        {
            get
            {
                if (_restrictionOperatorList == null)
                {
                    RestrictionOperatorInfo[] arrRestOperators = this._parentSmartPlayListInfo.RestrictionOperatorList.ToArray();
                    this._restrictionOperatorList = new List<RestrictionOperatorInfo>(arrRestOperators);
                }
                return _restrictionOperatorList;
            }
        }

        #region INotifyPropertyChanged 멤버
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Is DUMMY : Returns true if this Item is an empty item or false if not
        /// </summary>
        public bool IsDummy
        {
            get
            {
                // A row with no property chosen is always a dummy.
                SmartPlayListPropertyInfo curProperyData = this.ProperyData;
                if (curProperyData == null)
                {
                    return true;
                }
                ConditionOperatorInfo curConditionOperatorData = this.ConditionOperatorData;
                // Only condition rows need a compare operator; restriction rows skip this check.
                if (curProperyData.IsCondition)
                {
                    if (curConditionOperatorData == null)
                    {
                        return true;
                    }
                }
                // Rating properties are never a dummy once a property is set, whatever the values
                // hold.
                if (curProperyData.PropertyType == SmartPlayListPropertyValueType.Rating
                    || curProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating)
                {
                    return false;
                }
                bool ret = false;
                if (curProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
                {
                    // Choosing the placeholder entry named by Res.CMN_Select leaves ret false, so
                    // the row counts as a dummy.
                    if (curProperyData.PropertyName != Res.CMN_Select)
                    {
                        // For a range the filled test looks only at ValueTo; otherwise only
                        // ValueFrom. A null value, or text that is not an integer, counts as
                        // blank.
                        if (curProperyData.IsCondition && curProperyData.CanHaveRange && curConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.CONDITION_COMPARE_RANGE)
                        {
                            if (this.ValueTo != null)
                            {
                                int valueTo;
                                if (int.TryParse(this.ValueTo.Trim(), out valueTo) && valueTo > 0)
                                {
                                    ret = true;
                                }
                            }
                        }
                        else
                        {
                            if (this.ValueFrom != null)
                            {
                                int valueFrom;
                                if (int.TryParse(this.ValueFrom.Trim(), out valueFrom) && valueFrom > 0)
                                {
                                    ret = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (curProperyData.PropertyName != Res.CMN_Select)
                    {
                        // IsCondition is tested first, so a restriction row never reaches
                        // ConditionOperatorData, which may be null for it.
                        if (curProperyData.IsCondition && curProperyData.CanHaveRange && curConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.CONDITION_COMPARE_RANGE)
                        {
                            // A range needs both bounds non-blank after trimming; whitespace-only
                            // text counts as blank.
                            ret = (!string.IsNullOrEmpty(this.ValueFrom) && !string.IsNullOrEmpty(this.ValueTo)
                                && !string.IsNullOrEmpty(this.ValueFrom.Trim()) && !string.IsNullOrEmpty(this.ValueTo.Trim())) ? true : false;
                        }
                        else
                        {
                            ret = (!string.IsNullOrEmpty(this.ValueFrom) && !string.IsNullOrEmpty(this.ValueFrom.Trim())) ? true : false;
                        }
                    }
                }
                // ret means "filled in", so the property returns its inverse.
                return ret == false;
            }
        }

        /// <summary>
        /// The parent must not be null: the list properties read through it when first accessed.
        /// </summary>
        public UISmartPlayListItemInfo(UISmartPlayListInfo parent)
        {
            NID = -1;
            PlayListID = -1;
            this._parentSmartPlayListInfo = parent;

        }
    }

    public partial class UISmartPlayListInfo
    {
        public string SmartPlayListName { get; set; }
        public ObservableCollection<UISmartPlayListItemInfo> Conditions { get; set; }
        public ObservableCollection<UISmartPlayListItemInfo> Restrictions { get; set; }
        public bool IsAutoUpdate { get; set; }
        public bool IsAutoPlayList { get; set; }

        public List<SmartPlayListPropertyInfo> ConditionPropertyItemList { get; set; }
        public List<SmartPlayListPropertyInfo> RestrictionPropertyItemList { get; set; }
        public List<ConditionOperatorInfo> ConditionOperatorList { get; set; }
        public List<RestrictionOperatorInfo> RestrictionOperatorList { get; set; }

        public ObservableCollection<SmartPlayInfo> ConvertToSmartPlayInfo()
        {
            // Conditions are written before restrictions, so a round trip through
            // ConverToSmartPlayListItemInfoAndFill keeps each group's numbering in order.
            var collSmartPlayInfo = new ObservableCollection<SmartPlayInfo>();
            CopyToSmartPlayInfo(collSmartPlayInfo, Conditions);
            if (Restrictions != null)
            {
                CopyToSmartPlayInfo(collSmartPlayInfo, Restrictions);
            }

            return collSmartPlayInfo;
        }
        /// <summary>
        /// Appends one stored row for each item: the reverse of ConverToSmartPlayListItemInfoAndFill.
        /// A condition keeps its compare operator, a restriction its limit.
        /// </summary>
        private static void CopyToSmartPlayInfo(ObservableCollection<SmartPlayInfo> copyTo, IEnumerable<UISmartPlayListItemInfo> copyFrom)
        {
            foreach (var item in copyFrom)
            {
                var info = new SmartPlayInfo();
                info.NID = item.NID;
                info.PlayListID = item.PlayListID;
                info.ConditionDetail = item.IsCondition;
                info.ConditionValue1 = item.ValueFrom;
                info.ConditionValue2 = item.ValueTo;
                // The property id is stored as its enum number and turned back with
                // Number2SmartPlayCondition when reading.
                info.ConditionType = (int)item.ProperyData.PropertyNameID;
                // Only the operator that matches the row kind is read, so the other operator field
                // may stay null.
                info.ConditionItem = item.IsCondition ? (int)item.ConditionOperatorData.OperatorValue : (int)item.RestrictionOperatorData.OperatorValue;
                copyTo.Add(info);
            }
        }

        /// <summary>
        /// Appends to Conditions and Restrictions without clearing them, so calling twice
        /// duplicates rows. ConditionPropertyItemList, RestrictionPropertyItemList,
        /// ConditionOperatorList and RestrictionOperatorList must be set first.
        /// </summary>
        public void ConverToSmartPlayListItemInfoAndFill(ObservableCollection<SmartPlayInfo> copyFromColl)
        {
            UISmartPlayListItemInfo uiIteminfo = null;
            // Separate counters number each group from 1, so a mix of two conditions and one
            // restriction gives Condition 01, 02 and Restriction 01.
            int condiditonSequence = 1;
            int restrictionSequence = 1;
            foreach (var item in copyFromColl)
            {
                uiIteminfo = new UISmartPlayListItemInfo(this);

                uiIteminfo.NID = item.NID;
                uiIteminfo.PlayListID = item.PlayListID;
                uiIteminfo.IsCondition = item.ConditionDetail;
                uiIteminfo.ValueFrom = item.ConditionValue1;
                uiIteminfo.ValueTo = item.ConditionValue2;

                if (item.ConditionDetail)
                {
                    // Single throws InvalidOperationException when no entry or more than one entry
                    // matches the stored number, so each id must appear exactly once in the lookup
                    // list.
                    uiIteminfo.ProperyData = this.ConditionPropertyItemList.Where(propInfo => (propInfo.PropertyNameID == ContentsManagerData.Number2SmartPlayCondition(item.ConditionType))).Single();
                    uiIteminfo.ConditionOperatorData = this.ConditionOperatorList.Where(op => (op.OperatorValue == ContentsManagerData.Number2ConditionCompare(item.ConditionItem))).Single();
                    // The "0#" format pads to two digits: 1 becomes "01", 12 stays "12".
                    uiIteminfo.Name = string.Format(Res.CTM_Condition, condiditonSequence.ToString("0#"));
                    // The collection is created on first use, so it stays null when no record of
                    // this kind exists.
                    if (this.Conditions == null)
                    {
                        this.Conditions = new ObservableCollection<UISmartPlayListItemInfo>();
                    }
                    this.Conditions.Add(uiIteminfo);
                    condiditonSequence++;
                }
                else
                {
                    // Restrictions use the same SmartPlayCondition id space as conditions, but
                    // look it up in their own property list.
                    uiIteminfo.ProperyData = this.RestrictionPropertyItemList.Where(propInfo => (propInfo.PropertyNameID == ContentsManagerData.Number2SmartPlayCondition(item.ConditionType))).Single();
                    // The stored item number is read as a LimitType here, while for conditions it
                    // is a ConditionCompare.
                    uiIteminfo.RestrictionOperatorData = this.RestrictionOperatorList.Where(op => (op.OperatorValue == ContentsManagerData.Number2LimitType(item.ConditionItem))).Single();
                    uiIteminfo.Name = string.Format(Res.CTM_Restriction, restrictionSequence.ToString("0#"));
                    if (this.Restrictions == null)
                    {
                        this.Restrictions = new ObservableCollection<UISmartPlayListItemInfo>();
                    }
                    this.Restrictions.Add(uiIteminfo);
                    restrictionSequence++;
                }
            }
        }
    }
    #endregion

    public class ContentsManagerWidget : WidgetBase
    {
        public ContentsManagerWidget()
        {
            Title = Res.CTM_MainTitle;
            IsPriorityLoadWidget = false;
            FrameLoadFirst = false;
            this.Description = Res.CTM_MainDescription;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/widget_icon_contentManager.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/widget_topIcon_contentManager.png";

            // The start-up size is the content size plus the frame's gap; InitializeSubFrame
            // subtracts the gap again so the window content gets 900 by 530.
            this.StartUpWidth = 900 + BigSubFrame.WidthGap;
            this.StartUpHeight = 530 + BigSubFrame.HeightGap;
        }
        public override void OnUninstalled()
        {
            base.OnUninstalled();
            // Clears the stored auto-scan completed flag in the registry when the widget is
            // removed.
            RegistryManager.SetAutoScanCompleted(false);
        }

        public override void InitializeSubFrame()
        {
            // The base setup runs first, before the sub frame is built and assigned.
            base.InitializeSubFrame();
            ContentsManagerMainWindow subSubFrameRoot = new ContentsManagerMainWindow();
            // The new main window becomes the frame's content, shown under this widget's title and
            // top icon.
            this.MainSubFrame = new BigSubFrame(subSubFrameRoot, this.Title, this.StartupMessage, this.WidgetTopIconUri);
            this.MainSubFrame.DimmedIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/widget_topIcon_contentManager_dim.png"));
            this.MainSubFrame.SmallIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/widget_topIcon_contentManager_small.png"));

            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;
            MainSubFrame.MinWidth = 840 + BigSubFrame.WidthGap;
            MainSubFrame.MinHeight = 490;

            // The content is sized to the frame minus its gaps, so it fits inside the frame's
            // borders.
            subSubFrameRoot.Width = StartUpWidth - BigSubFrame.WidthGap;
            subSubFrameRoot.Height = StartUpHeight - BigSubFrame.HeightGap;
        }
    }
}
