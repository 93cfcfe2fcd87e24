/*
 * Filters a sortable list's items through the default collection view of its ItemsSource. An item
 * is kept only when an optional custom callback accepts it and every filter setting matches one of
 * the item's named properties. ApplyFilter attaches the filter, and item changes trigger it when
 * the count changes or the list is reset; RemoveFilter detaches it and also clears ItemsSource.
 * The view calls FilterCallback for each item, and each accepted item adds one to
 * SearchResultMatchFoundCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Kies.Interface.Util;
using Evvinor.UI.Controls;
using System.Reflection;

namespace Kies.UI.Controls
{
    public class MultiFilterSupportedListView : SortableListView
    {
        #region Constructors
        public MultiFilterSupportedListView()
        {
            filterHelper = new FilterHelper();
        }
        #endregion Constructors

        #region private variables
        private FilterHelper filterHelper;

        #region Dependency property
        /// <summary>
        /// Each setting is one condition, and all of them must match for an item to pass; a null or
        /// empty list lets every item through.
        /// </summary>
        public static readonly DependencyProperty FilterSettingListProperty =
        DependencyProperty.Register("FilterSettingList", typeof(List<CustomFilterSetting>), typeof(MultiFilterSupportedListView), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Checked before the settings: when it is set and returns false, the item is rejected
        /// without further checks.
        /// </summary>
        public static readonly DependencyProperty CustomFilterCallbackProperty =
        DependencyProperty.Register("CustomFilterCallback", typeof(filterCallback), typeof(MultiFilterSupportedListView), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Counts items accepted by the filter. This class only ever adds to it, so it keeps
        /// growing across refreshes unless it is reset from outside.
        /// </summary>
        public static readonly DependencyProperty SearchResultMatchFoundCountProperty =
          DependencyProperty.Register("SearchResultMatchFoundCount", typeof(int), typeof(MultiFilterSupportedListView), new FrameworkPropertyMetadata(0));
        #endregion Dependency property

        #endregion private variables
        #region Delegate
        public delegate bool filterCallback(object obj);
        #endregion Delegate

        #region Properties
        public List<CustomFilterSetting> FilterSettingList
        {
            get { return (List<CustomFilterSetting>)GetValue(FilterSettingListProperty); }
            set { this.SetValue(FilterSettingListProperty, value); }
        }

        public filterCallback CustomFilterCallback
        {
            get { return (filterCallback)GetValue(CustomFilterCallbackProperty); }
            set { this.SetValue(CustomFilterCallbackProperty, value); }
        }

        public int SearchResultMatchFoundCount
        {
            get { return (int)GetValue(SearchResultMatchFoundCountProperty); }
            set { this.SetValue(SearchResultMatchFoundCountProperty, value); }
        }
        #endregion Properties

        #region Overrides

        /// <summary>
        /// Item count seen at the last filter attach, used to skip changes that keep the count,
        /// such as Replace. It is not updated when the list becomes empty.
        /// </summary>
        private int oldItemsCount = 0;
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (this.Items != null && this.Items.Count > 0)
                {
                    // The filter is applied when the item count changes or the items are reset,
                    // and the count is above zero.
                    // Changes that keep the same count, such as Replace, do not trigger it.
                    if (oldItemsCount != Items.Count || e.Action == NotifyCollectionChangedAction.Reset)
                    {
                        ApplyFilter();
                        oldItemsCount = Items.Count;
                    }
                }

                // Base handling runs after the filter attach; if either step throws, the exception
                // is logged and not rethrown.
                base.OnItemsChanged(e);

            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        #endregion Overrides

        #region Event handlers
        /// <summary>
        /// Returns whether the view should show obj. Within one setting the named properties are
        /// tried in turn and the first match counts. Matching is therefore OR across properties and
        /// AND across settings: matchCount gains at most one per setting, and the item passes only
        /// when the count equals the number of settings. Property names the item's type lacks are
        /// dropped, so a setting whose names all miss can never match.
        /// </summary>
        private bool FilterCallback(object obj)
        {
            if (CustomFilterCallback != null && (!CustomFilterCallback.Invoke(obj)))
            {
                return false;
            }
            else
            {

                bool isConditionFit = false;
                int matchCount = 0;
                var objPropertiesInfos = obj.GetType().GetProperties();
                if (FilterSettingList != null && FilterSettingList.Count > 0)
                {
                    List<PropertyInfo> targetResultPropertyInfos;

                    foreach (var eachFilter in FilterSettingList)
                    {
                        targetResultPropertyInfos = new List<PropertyInfo>();
                        // An empty target string turns that setting off by counting it as matched
                        // without reading any property.
                        if (eachFilter.TargetString.Equals(""))
                        {
                            matchCount++;
                            continue;
                        }

                        if (targetResultPropertyInfos.Count == 0)
                        {
                            foreach (string targetPropertyName in eachFilter.TargetPropertiesName)
                            {
                                var tempPropertyInfo = obj.GetType().GetProperty(targetPropertyName);
                                if (tempPropertyInfo != null)
                                {
                                    targetResultPropertyInfos.Add(tempPropertyInfo);
                                }
                            }
                        }

                        if (targetResultPropertyInfos.Count > 0)
                        {
                            // The target and each property value are both trimmed and lower-cased,
                            // so comparisons ignore case and surrounding spaces.
                            string customFilterProcessedString = eachFilter.TargetString.Trim().ToLower();
                            foreach (var propertyInfo in targetResultPropertyInfos)
                            {
                                var tempResult = propertyInfo.GetValue(obj, null);
                                string tempResultString = string.Empty;
                                // Non-string values become text through ToString. Strings, and
                                // values whose text is empty, are read again as string, so null
                                // and empty values are skipped below.
                                if (tempResult != null)
                                {
                                    if (tempResult.GetType() != typeof(string))
                                    {
                                        tempResultString = propertyInfo.GetValue(obj, null).ToString();
                                    }

                                }

                                if (tempResultString.Equals(string.Empty))
                                {
                                    tempResultString = propertyInfo.GetValue(obj, null) as string;
                                }

                                if (string.IsNullOrEmpty(tempResultString))
                                {
                                    continue;
                                }

                                tempResultString = tempResultString.Trim().ToLower();
                                bool nextChecking = false;
                                string[] resultArray = null;
                                // A value containing commas is treated as a list. With
                                // IsMustEqual, one trimmed element must equal the target; for
                                // example, 'Red, Blue' matches 'Blue ' through the element '
                                // blue'. Without IsMustEqual, the whole text, commas included, is
                                // searched.
                                if (tempResultString.Contains(','))
                                {
                                    resultArray = tempResultString.Split(',');
                                    nextChecking = true;
                                }
                                else
                                {
                                    // In exact mode a single value must equal the target as a
                                    // whole; if it does not, the next property is tried.
                                    if (eachFilter.IsMustEqual)//Perfect match
                                    {
                                        if (tempResultString.Equals(customFilterProcessedString))
                                        {
                                            matchCount++;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        nextChecking = true;
                                    }
                                }

                                if (nextChecking)
                                {

                                    if (eachFilter.IsMustEqual)
                                    {
                                        bool isValueFound = false;
                                        // Splitting text that contains a comma gives at least two
                                        // parts, so this check holds whenever the comma path was
                                        // taken.
                                        if (resultArray.Length > 1)
                                        {
                                            foreach (var eachValue in resultArray)
                                            {
                                                if (eachValue.Trim().Equals(customFilterProcessedString))
                                                {
                                                    matchCount++;
                                                    isValueFound = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (isValueFound)
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Substring test on the whole lowered value; for example,
                                        // 'galaxy' matches 'samsung galaxy'. A target made only of
                                        // spaces trims to empty, so it matches any property with
                                        // non-empty text.
                                        if (tempResultString.Contains(customFilterProcessedString))
                                        {
                                            matchCount++;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Example: with three settings, one with an empty target and two matched,
                    // matchCount is 3 and the item passes.
                    if (matchCount == FilterSettingList.Count)
                    {
                        isConditionFit = true;
                        this.SearchResultMatchFoundCount += 1;
                    }
                }
                else
                {
                    isConditionFit = true;
                    this.SearchResultMatchFoundCount += 1;
                }
                return isConditionFit;
            }
        }
        #endregion Event handlers
        #region CustomRegion

        /// <summary>
        /// Sets FilterCallback on the default view of ItemsSource only when that view has no filter
        /// yet and supports filtering. A filter already present is left in place, so calling this
        /// again does not re-run filtering after the settings change.
        /// </summary>
        public void ApplyFilter()
        {
            if (this.ItemsSource != null)
            {
                var iCollectionView = CollectionViewSource.GetDefaultView(this.ItemsSource);
                if (iCollectionView != null)
                {
                    if (iCollectionView.Filter == null)
                    {
                        if (iCollectionView.CanFilter)
                        {
                            iCollectionView.Filter = FilterCallback;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ItemsSource is cleared first. The filter is then removed from the view captured
        /// beforehand, so a later ApplyFilter on that source starts from an unfiltered view.
        /// </summary>
        public void RemoveFilter()
        {
            if (this.ItemsSource != null)
            {
                var iCollectionView = CollectionViewSource.GetDefaultView(this.ItemsSource);
                if (iCollectionView != null)
                {
                    this.ItemsSource = null;
                    iCollectionView.Filter = null;
                }
            }
        }
        #endregion CustomRegion
    }
}
