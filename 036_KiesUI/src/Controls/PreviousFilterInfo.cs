/*
 * Holds one remembered custom filter: the object type string and the filter name it was set for,
 * plus the PropertyInfo objects collected for it. The list is created in the constructor and only
 * grows through SetPropertyInfoList, which appends rather than replaces.
 */
using System.Collections.Generic;
using System.Reflection;


namespace Kies.UI.Controls
{
    /// <summary>
    /// objTypeからカスタムフィルターの項目情報を設定する
    /// </summary>
    internal sealed class PreviousFilterInfo
    {
        /// <summary>
        /// カスタムフィルターのフィルタリングされたプロパティー情報
        /// </summary>
        private List<PropertyInfo> _previousFilteredPropertyInfoList;
        /// <summary>
        /// 共通フィルターのフィルタリング指定したObject Type
        /// </summary>
        private string _previousObjectType;
        /// <summary>
        /// 共通フィルターのフィルタリング名
        /// </summary>
        private string _previousCustomFilterName;

        /// <summary>
        /// 共通フィルターのフィルタリング指定したObject Type
        /// </summary>
        public string PreviousObjectType
        {
            get
            {
                return
                _previousObjectType;
            }
            set
            {
                _previousObjectType = value;
            }
        }

        /// <summary>
        /// 共通フィルターのフィルタリング名
        /// </summary>
        public string PreviousCustomFilterName
        {
            get
            {
                return
                _previousCustomFilterName;
            }
            set
            {
                _previousCustomFilterName = value;
            }
        }

        public PreviousFilterInfo(string objType, string filterName)
        {
            PreviousObjectType = objType;
            PreviousCustomFilterName = filterName;
            // Created here so GetPropertyInfoList never returns null, even before any properties
            // are set.
            _previousFilteredPropertyInfoList = new List<PropertyInfo>();
        }

        /// <summary>
        /// フィルターのプロパティー情報
        /// </summary>
        public System.Collections.Generic.List<System.Reflection.PropertyInfo> GetPropertyInfoList()
        {
            // Returns the internal list rather than a copy, so callers share it.
            return _previousFilteredPropertyInfoList;
        }

        /// <summary>
        /// フィルターのプロパティー情報を設定する
        /// </summary>
        public void SetPropertyInfoList(System.Collections.Generic.List<System.Reflection.PropertyInfo> propertyInfoList)
        {
            // A null argument leaves the stored list unchanged.
            if (propertyInfoList != null)
            {
                // Passing the stored list back in is skipped, because adding to a list while
                // foreach enumerates it throws InvalidOperationException.
                if (_previousFilteredPropertyInfoList != propertyInfoList)
                {
                    // There is no duplicate check, so setting the same three properties twice
                    // leaves six entries.
                    foreach (System.Reflection.PropertyInfo property in propertyInfoList)
                        _previousFilteredPropertyInfoList.Add(property);
                }
            }
        }
    }
}
