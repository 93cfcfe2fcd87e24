/*
 * Keeps an in-memory list of PreviousFilterInfo records, each keyed by an object type string and a
 * custom filter name, so the property lists chosen for a filter can be stored and found again.
 * Entries are added without a duplicate check. Lookups, updates and removals scan the list in
 * order and act on the first entry whose type and name both match. Lookup by object uses the
 * object's runtime type name, so an entry is found only if its type string was stored in that same
 * form.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Kies.UI.Controls
{
    /// <summary>
    /// FilterPropertyの管理用クラス
    /// </summary>
    internal sealed class FilterHelper
    {
        #region "ビジネス　プロパティ・ファンクション"

        /// <summary>
        /// FilterPropertyの管理用リスト
        /// </summary>
        private List<PreviousFilterInfo> _previousFilterInfoList;

        /// <summary>
        /// FilterPropertyの管理用リスト
        /// </summary>
        public List<PreviousFilterInfo> PreviousFilterInfoList
        {
            // Creates the list on first read, so callers never see null; assigning null through
            // the setter just makes the next read start a new empty list.
            get
            {
                if (_previousFilterInfoList == null)
                {
                    _previousFilterInfoList = new List<PreviousFilterInfo>();
                }
                return _previousFilterInfoList;
            }
            set
            {
                _previousFilterInfoList = value;
            }
        }

        /// <summary>
        /// FilterPropertyの管理用リストをクリア
        /// </summary>
        public void ClearPreviousFilterInfoList()
        {
            PreviousFilterInfoList.Clear();
        }

        /// <summary>
        /// FilterInfoをリストから削除する
        /// </summary>
        public void RemovePreviousFilterInfoList(string objType, string filterName)
        {
            if (PreviousFilterInfoList.Count > 0)
            {
                for (int i = 0; i < PreviousFilterInfoList.Count; i++)
                {
                    PreviousFilterInfo previousFilterInfo = PreviousFilterInfoList[i];
                    // string.Equals is an ordinal, case-sensitive comparison, so "Grid" and "grid"
                    // count as different types or filters.
                    if (previousFilterInfo.PreviousObjectType.Equals(objType) && previousFilterInfo.PreviousCustomFilterName.Equals(filterName))
                    {
                        // Only the first match is removed, so if the same pair was added twice one
                        // copy stays; breaking right after RemoveAt also stops the loop before it
                        // reads past the shifted indexes.
                        PreviousFilterInfoList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 新しいFilterInfoをリストに追加
        /// </summary>
        public void AddNewFilterInfo(string objType, string filterName)
        {
            PreviousFilterInfoList.Add(new PreviousFilterInfo(objType, filterName));
        }

        /// <summary>
        /// objTypeからカスタムフィルターの項目情報を設定する
        /// </summary>
        public void SetPropertyInfoList(string objType, string filterName, System.Collections.Generic.List<System.Reflection.PropertyInfo> propertyInfoList)
        {
            foreach (PreviousFilterInfo filterInfo in PreviousFilterInfoList)
            {
                if (filterInfo.PreviousObjectType.Equals(objType) && filterInfo.PreviousCustomFilterName.Equals(filterName))
                {
                    // Hands the list to the first matching record, which appends its items; with
                    // no match the call does nothing.
                    filterInfo.SetPropertyInfoList(propertyInfoList);
                    break;
                }
            }
        }

        /// <summary>
        /// 同じフィルター・同じObject Typeの既存項目情報を取得
        /// </summary>
        public System.Collections.Generic.List<System.Reflection.PropertyInfo> GetPreviousPropertyInfoListIfSameFilterAndSameObjectType(object newObj, string filterName)
        {
            int index = GetPreviousInfoIndexIfExists(newObj, filterName);
            if (index != -1)
            {
                // Returns the stored list itself, so any change the caller makes to it changes the
                // remembered state.
                return PreviousFilterInfoList[index].GetPropertyInfoList();
            }
            else
                return null;
        }

        /// <summary>
        /// 既存項目情報のインデックスを取得
        /// </summary>
        private int GetPreviousInfoIndexIfExists(object newObj, string filterName)
        {
            if (PreviousFilterInfoList.Count > 0)
            {
                for (int i = 0; i < PreviousFilterInfoList.Count; i++)
                {
                    PreviousFilterInfo previousFilterInfo = PreviousFilterInfoList[i];
                    // newObj must not be null because GetType is called on it;
                    // GetType().ToString() gives the namespace-qualified name, e.g.
                    // "System.String" for a string, and objType must hold that form for a match.
                    if (previousFilterInfo.PreviousObjectType.Equals(newObj.GetType().ToString()) && previousFilterInfo.PreviousCustomFilterName.Equals(filterName))
                    {
                        return i;
                    }
                }
            }
            return -1;

        }

        #endregion
    }
}
