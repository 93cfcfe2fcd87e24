/*
 * Holds one search filter's settings as plain mutable data: a name for the filter, the text to
 * look for, the names of the properties to search and a flag for requiring an exact match. Both
 * constructors fill the same properties, and every property simply reads or writes its backing
 * field with no checks.
 */
using System.Collections.Generic;

namespace Evvinor.UI.Controls
{
    /// <summary>
    /// CustomSearchBoxのCustomSearchBox.cs内filterで使用するクラス
    /// </summary>
    public class CustomFilterSetting
    {
        /// <summary>
        /// メンバ定義
        /// </summary>
        ///
        private bool _isMustEqual = false;
        /// <summary>
        /// These defaults only last until a constructor runs; passing null to a constructor
        /// replaces them with null.
        /// </summary>
        private string _filterSettingName = string.Empty;
        private string _targetString = string.Empty;
        /// <summary>
        /// The constructors store the list the caller passes, not a copy, so later changes the
        /// caller makes to that list are seen through TargetPropertiesName.
        /// </summary>
        private List<string> _targetPropertiesName = new List<string>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        ///
        public CustomFilterSetting(string filterSettingName, string targetString, List<string> targetPropertiesName)
        {
            this.FilterSettingName = filterSettingName;
            this.TargetString = targetString;
            this.TargetPropertiesName = targetPropertiesName;
        }
        /// <summary>
        /// Same as the three-argument constructor but also sets IsMustEqual; the other constructor
        /// leaves it at its false default.
        /// </summary>
        public CustomFilterSetting(string filterSettingName, string targetString, List<string> targetPropertiesName,bool isMustEqual)
        {
            this.FilterSettingName = filterSettingName;
            this.TargetString = targetString;
            this.TargetPropertiesName = targetPropertiesName;
            this.IsMustEqual = isMustEqual;
        }

        #region プロパティ
        public bool IsMustEqual
        {
            get
            {
                return this._isMustEqual;
            }set
            {
                this._isMustEqual = value;
            }
        }
        public string FilterSettingName
        {
            get
            {
                return this._filterSettingName;
            }
            set
            {
                this._filterSettingName = value;
            }
        }

        public string TargetString
        {
            get
            {
                return this._targetString;
            }
            set
            {
                this._targetString = value;
            }
        }
        public List<string> TargetPropertiesName
        {
            get
            {
                return this._targetPropertiesName;
            }
            set
            {
                this._targetPropertiesName = value;
            }
        }
        #endregion
    }
}
