/*
 * Supplies the view-model plumbing for phonebook list columns and a few related UI pieces. Each
 * column header view model writes its width and visibility into an application settings string on
 * each Width or IsSelected change, keyed by its cell data template key. Regular columns and
 * merge-view columns use separate strings, and the two settings dictionaries parse and write them.
 * The two header list collections hold the visible headers, record every header they have seen,
 * and build one toggle menu item per header whose check marks mirror which headers are visible.
 * Alongside these sit a fixed-row grid panel, a group popup view model that drives an image edit
 * popup, and a menu item list that carries an opened command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Kies.UI.Controls;
using Kies.MVVM;
using System.Xml.Serialization;
using System.Windows.Threading;
using Kies.Locale;
using Kies.Locale.Resources;
using System.Windows.Input;
using Phonebook.ViewModels;
using System.ComponentModel;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// Lays children out left to right in rows of Columns cells; each row is a fixed 16 units high
    /// and each cell gets an equal share of the final width.
    /// </summary>
    public class ShortcutNumberPanel : Panel
    {
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(ShortcutNumberPanel), new FrameworkPropertyMetadata(1));

        /// <summary>
        /// Cells per row, default 10; both layout passes divide by this value, so it must be
        /// positive.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(int), typeof(ShortcutNumberPanel), new FrameworkPropertyMetadata(10));

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            int columns = (int)GetValue(ColumnsProperty);
            // Returns the full available width; an infinite width offered by the parent is
            // reported as zero.
            var width = double.IsInfinity(availableSize.Width) ? 0.0 : availableSize.Width;

            // The row count is the child count divided by columns, rounded up: 23 children in 10
            // columns give 2 full rows plus 1 partial row, so 3 rows and a desired height of 48.
            var lines = 0;
            if (InternalChildren.Count % columns == 0)
            {
                lines = InternalChildren.Count / columns;
            }
            else if(InternalChildren.Count % columns > 0)
            {
                lines = (InternalChildren.Count / (columns)) + 1;
            }

            var height = 16* lines;

            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double x = 0, y = 0;
            double height = 0, width = 0;

            int maximum = (int)GetValue(MaximumProperty);
            int columns = (int)GetValue(ColumnsProperty);
            int itemIndex = 0;

            foreach (UIElement node in this.Children)
            {
                // Every cell gets the same width, so with a final width of 500 and 10 columns each
                // cell is 50 wide.
                width = finalSize.Width / columns;
                height = 16;
                // The index follows child order, so item 13 lands in column 3 of row 1 and, with
                // 50-wide cells, is arranged at (150, 16) with size 50 by 16.
                var col = itemIndex % columns;
                var line = itemIndex / columns;

                x = width * col;
                y = height * line;

                node.Arrange(new Rect(x, y, width, height));

                itemIndex++;
            }
            return finalSize;
        }
    }
    /// <summary>
    /// Holds the currently visible column headers and drives a context menu that toggles optional
    /// columns on and off.
    /// </summary>
    public class ColumnHeaderViewModelList : ObservableCollection<ColumnHeaderViewModel>, IHasContextMenu
    {
        public string MenuDataTemplateKey { get; set; }

        /// <summary>
        /// Every header ever registered, visible or not; it stops a second menu item from being
        /// created when a hidden column is added back.
        /// </summary>
        private ObservableCollection<ColumnHeaderViewModel> _originalList = new ObservableCollection<ColumnHeaderViewModel>();

        /// <summary>
        /// The menu list given to the constructor is used as is, so its items appear in the
        /// caller's list; ContextMenuVMs creates one lazily when it is null.
        /// </summary>
        private MenuItemViewModelList _contextMenuVMs;

        public ColumnHeaderViewModelList(string menuDataTemplateKey, MenuItemViewModelList menuVM)
        {
            this.MenuDataTemplateKey = menuDataTemplateKey;
            this._contextMenuVMs = menuVM;

        }
        /// <summary>
        /// Hides the inherited Remove, so only calls made through this type refresh the menu
        /// checks; removing through an ObservableCollection or ICollection reference skips
        /// CheckingMenuItem.
        /// </summary>
        public new bool Remove(ColumnHeaderViewModel item)
        {
            bool a = base.Remove(item);
            CheckingMenuItem();
            return a;
        }
        public new void Add(ColumnHeaderViewModel item)
        {
            // The first Add of a header creates its menu item; the menu toggle calls back into
            // this method, and this check keeps it from creating a duplicate item.
            if (!_originalList.Contains(item))
            {
                _originalList.Add(item);
                MenuItemViewModel mdl = new MenuItemViewModel(false, item.DisplayName, new RelayCommand(param => { this.CheckColumnCommand(param); }, param => true), item, true);
                // Default columns get a disabled menu item, which matches CheckColumnCommand
                // ignoring them.
                if (item.IsDefault)
                {
                    mdl.IsEnabled = false;
                }
                ContextMenuVMs.Add(mdl);
            }
            // Adding a header that is already visible leaves the collection unchanged but still
            // refreshes the checks.
            if (!base.Contains(item))
            {
                base.Add(item);

            }
            CheckingMenuItem();
        }

        /// <summary>
        /// isDefaultFilter selects the path that first restores the header's stored width and
        /// visibility and shows the header only if that leaves it selected; the other path behaves
        /// like the single-argument Add. addToContextMenuVM matters only on the first path, and
        /// when it is false the header is not recorded in _originalList, so a later Add can still
        /// create its menu item.
        /// </summary>
        public void Add(ColumnHeaderViewModel item, bool isDefaultFilter, bool addToContextMenuVM)
        {
            if (isDefaultFilter)
            {
                if (addToContextMenuVM && !_originalList.Contains(item))
                {
                    _originalList.Add(item);
                    // This path labels the menu item with HeaderDisplayName, the same text that
                    // CheckingMenuItem compares against.
                    MenuItemViewModel mdl = new MenuItemViewModel(false, item.HeaderDisplayName, new RelayCommand(param => { this.CheckColumnCommand(param); }, param => true), item, true);
                    if (item.IsDefault)
                        mdl.IsEnabled = false;
                    ContextMenuVMs.Add(mdl);
                }

                // Loads stored settings through the Width and IsSelected setters, which also write
                // them back to storage.
                item.SetAsColumnSettingInfo();
                if (item.IsSelected)
                {
                    if (!base.Contains(item))
                        base.Add(item);
                }
            }
            else
            {
                if (!_originalList.Contains(item))
                {
                    _originalList.Add(item);
                    MenuItemViewModel mdl = new MenuItemViewModel(false, item.DisplayName, new RelayCommand(param => { this.CheckColumnCommand(param); }, param => true), item, true);
                    if (item.IsDefault)
                        mdl.IsEnabled = false;
                    ContextMenuVMs.Add(mdl);
                }

                if (!base.Contains(item))
                    base.Add(item);
            }
            CheckingMenuItem();
        }

        /// <summary>
        /// Toggle target of every menu item: a parameter that is not a header is ignored and a
        /// default header is never toggled; otherwise a visible header is deselected and removed,
        /// and a hidden one is selected and added.
        /// </summary>
        private void CheckColumnCommand(object parameter)
        {
            ColumnHeaderViewModel vm = parameter as ColumnHeaderViewModel;   
            if (vm == null) return;
            if (!vm.IsDefault)
            {
                if (base.Contains(vm))
                {
                    // IsSelected is set before the collection changes; its setter stores the new
                    // visibility, so the choice survives the next SetAsColumnSettingInfo.
                    vm.IsSelected = false;
                    Remove(vm);
                }
                else
                {
                    vm.IsSelected = true;
                    Add(vm);
                }
            }

            CheckingMenuItem();
        }

        /// <summary>
        /// Clears every check, then checks the menu items whose Text equals the HeaderDisplayName
        /// of a visible header. Matching is by name, not by header, so headers that share a name
        /// share a check state, and an item labelled with different text stays unchecked.
        /// </summary>
        private void CheckingMenuItem()
        {
            foreach (MenuItemViewModel contextMenuItem in ContextMenuVMs)
            {
                contextMenuItem.IsChecked = false;
            }
            foreach (ColumnHeaderViewModel columnHeader in this)
            {
                foreach (MenuItemViewModel contextMenuItem in ContextMenuVMs)
                {
                    if (columnHeader.HeaderDisplayName == contextMenuItem.Text)
                        contextMenuItem.IsChecked = true;
                }
            }
        }

        

        #region IHasContextMenu

        /// <summary>
        /// Lazily creates an empty menu list when the constructor was given null.
        /// </summary>
        public MenuItemViewModelList ContextMenuVMs
        {
            get
            {
                if (_contextMenuVMs == null)
                {
                    _contextMenuVMs = new MenuItemViewModelList();
                }
                return _contextMenuVMs;
            }
        }

        #endregion
    }

    /// <summary>
    /// Uses the same visible-header and toggle-menu logic as ColumnHeaderViewModelList, for
    /// ColumnHeaderViewModelBase items. Because the base class stores its settings in the
    /// merge-view string, toggling here updates that string unless a header subclass overrides the
    /// persistence methods.
    /// </summary>
    public class MergeListColumnHeaderViewModelList : ObservableCollection<ColumnHeaderViewModelBase>, IHasContextMenu
    {
        public string MenuDataTemplateKey { get; set; }

        private ObservableCollection<ColumnHeaderViewModelBase> _originalList = new ObservableCollection<ColumnHeaderViewModelBase>();

        private MenuItemViewModelList _contextMenuVMs;

        public MergeListColumnHeaderViewModelList(string menuDataTemplateKey, MenuItemViewModelList menuVM)
        {
            this.MenuDataTemplateKey = menuDataTemplateKey;
            this._contextMenuVMs = menuVM;
        }
        /// <summary>
        /// As in the other list, only calls made through this type refresh the menu checks.
        /// </summary>
        public new bool Remove(ColumnHeaderViewModelBase item)
        {
            bool a = base.Remove(item);
            CheckingMenuItem();
            return a;
        }
        public new void Add(ColumnHeaderViewModelBase item)
        {
            if (!_originalList.Contains(item))
            {
                _originalList.Add(item);
                MenuItemViewModel mdl = new MenuItemViewModel(false, item.DisplayName, new RelayCommand(param => { this.CheckColumnCommand(param); }, param => true), item, true);
                if (item.IsDefault)
                {
                    mdl.IsEnabled = false;
                }
                ContextMenuVMs.Add(mdl);
            }
            if (!base.Contains(item))
            {
                base.Add(item);

            }
            CheckingMenuItem();
        }

        public void Add(ColumnHeaderViewModelBase item, bool isDefaultFilter, bool addToContextMenuVM)
        {
            if (isDefaultFilter)
            {
                if (addToContextMenuVM && !_originalList.Contains(item))
                {
                    _originalList.Add(item);
                    MenuItemViewModel mdl = new MenuItemViewModel(false, item.HeaderDisplayName, new RelayCommand(param => { this.CheckColumnCommand(param); }, param => true), item, true);
                    if (item.IsDefault)
                        mdl.IsEnabled = false;
                    ContextMenuVMs.Add(mdl);
                }

                // For plain ColumnHeaderViewModelBase items this reads the merge-view settings; a
                // ColumnHeaderViewModel added here runs its own override and reads the regular
                // settings instead.
                item.SetAsColumnSettingInfo();
                if (item.IsSelected)
                {
                    if (!base.Contains(item))
                        base.Add(item);
                }
            }
            else
            {
                if (!_originalList.Contains(item))
                {
                    _originalList.Add(item);
                    MenuItemViewModel mdl = new MenuItemViewModel(false, item.DisplayName, new RelayCommand(param => { this.CheckColumnCommand(param); }, param => true), item, true);
                    if (item.IsDefault)
                        mdl.IsEnabled = false;
                    ContextMenuVMs.Add(mdl);
                }

                if (!base.Contains(item))
                    base.Add(item);
            }
            CheckingMenuItem();
        }

        /// <summary>
        /// Same toggle rules as the regular list: non-header parameters and default headers are
        /// ignored.
        /// </summary>
        private void CheckColumnCommand(object parameter)
        {
            ColumnHeaderViewModelBase vm = parameter as ColumnHeaderViewModelBase;
            if (vm == null) return;
            if (!vm.IsDefault)
            {
                if (base.Contains(vm))
                {
                    vm.IsSelected = false;
                    Remove(vm);
                }
                else
                {
                    vm.IsSelected = true;
                    Add(vm);
                }
            }

            CheckingMenuItem();
        }

        private void CheckingMenuItem()
        {
            foreach (MenuItemViewModel contextMenuItem in ContextMenuVMs)
            {
                contextMenuItem.IsChecked = false;
            }
            foreach (ColumnHeaderViewModelBase columnHeader in this)
            {
                foreach (MenuItemViewModel contextMenuItem in ContextMenuVMs)
                {
                    if (columnHeader.HeaderDisplayName == contextMenuItem.Text)
                        contextMenuItem.IsChecked = true;
                }
            }
        }



        #region IHasContextMenu

        public MenuItemViewModelList ContextMenuVMs
        {
            get
            {
                if (_contextMenuVMs == null)
                {
                    _contextMenuVMs = new MenuItemViewModelList();
                }
                return _contextMenuVMs;
            }
        }

        #endregion
    }

    /// <summary>
    /// Describes one list column and stores its Width and IsSelected; the base implementations keep
    /// them in the merge-view settings string under CellDataTemplateKey.
    /// </summary>
    public class ColumnHeaderViewModelBase : ViewModelBase
    {
        private string _headerDisplayName;
        public string HeaderDisplayName
        {
            get
            {
                return _headerDisplayName;
            }
            set
            {
                _headerDisplayName = value;
                OnPropertyChanged("HeaderDisplayName");
            }
        }

        /// <summary>
        /// The setter stores the new visibility with width -1, which SaveColumnSettingInfo reads as
        /// leave the width unchanged. The field is assigned before saving because the first save
        /// for a key records the current IsSelected.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                SaveColumnSettingInfo(_isSelected, -1);
                OnPropertyChanged("IsSelected");
            }
        }

        private double _initWidth;
        public double InitWidth
        {
            get { return _initWidth; }
            set
            {
                _initWidth = value;
                OnPropertyChanged("InitWidth");
            }
        }

        private double _width;
        /// <summary>
        /// View에 표시 될 Column의 너비
        /// </summary>
        public double Width
        {
            get { return _width; }
            // Stores the new width with isSelected null, which means keep the stored visibility.
            set
            {
                _width = value;
                SaveColumnSettingInfo(null, _width);
                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        /// Column의 데이터 바인딩 형식을 결정하기 위한 키
        /// </summary>
        public string CellDataTemplateKey
        {
            // Also serves as the key in the stored settings dictionaries, so it must be set, and
            // non-null, before Width or IsSelected is assigned.
            get;
            set;
        }

        public ColumnHeaderType HeaderType
        {
            get;
            set;
        }

        private double _minWidth;
        public double MinWidth
        {
            get { return _minWidth; }
            set
            {
                _minWidth = value;
                OnPropertyChanged("MinWidth");
            }
        }

        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                _isDefault = value;
                OnPropertyChanged("IsDefault");
            }
        }

        private string _sortPropertyName;
        public string SortPropertyName
        {
            get { return _sortPropertyName; }
            set
            {
                _sortPropertyName = value;
                OnPropertyChanged("SortPropertyName");
            }
        }

        private double _maxWidth;
        public double MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                _maxWidth = value;
                OnPropertyChanged("MaxWidth");
            }
        }


        public ColumnHeaderViewModelBase() { }
        /// <summary>
        /// Sets descriptive fields only; Width and IsSelected stay unset, and nothing is stored,
        /// until SetAsColumnSettingInfo runs.
        /// </summary>
        public ColumnHeaderViewModelBase(string headerTitle, string propertyName, bool isDefault, ColumnHeaderType columnHeaderType, double initWidth, double minWidth, double maxWidth, string cellTemplateName)
        {
            this.HeaderDisplayName = headerTitle;
            this.SortPropertyName = propertyName;
            this.IsDefault = isDefault;
            this.HeaderType = columnHeaderType;
            this.InitWidth = initWidth;
            this.MinWidth = minWidth;
            this.MaxWidth = maxWidth;
            this.CellDataTemplateKey = cellTemplateName;
        }

        /// <summary>
        /// Restores Width and IsSelected from the merge-view settings and returns true only when a
        /// stored entry for CellDataTemplateKey is found. Without one, InitWidth and IsDefault are
        /// used; a stored width of -1 also falls back to InitWidth, and a null selection falls back
        /// to IsDefault.
        /// </summary>
        public virtual bool SetAsColumnSettingInfo()
        {
            bool bReturnValue = false;
            MergeViewColumnHeaderSettingInfoDic settingInfoDic = MergeViewColumnHeaderSettingInfoDic.GetColumnHeaderSettingInfoDicFromString();
            if (settingInfoDic == null || !settingInfoDic.ContainsKey(this.CellDataTemplateKey))
            {
                // These setters save as they go. Setting Width first adds an entry holding the
                // current IsSelected and InitWidth, then setting IsSelected overwrites that
                // entry's selection, so a column with InitWidth 120 and IsDefault true ends up
                // stored as selected with width 120.
                this.Width = this.InitWidth;
                this.IsSelected = this.IsDefault;
            }
            else
            {
                ColumnHeaderSettingInfo info = settingInfoDic[this.CellDataTemplateKey];
                this.Width = (info.Width == -1 ? this.InitWidth : info.Width);
                this.IsSelected = (info.IsSelected == null ? this.IsDefault : (bool)info.IsSelected);
                bReturnValue = true;
            }
            OnPropertyChanged("Width");
            OnPropertyChanged("IsSelected");

            return bReturnValue;
        }

        /// <summary>
        /// Reads the whole stored dictionary, changes one entry, writes the whole string back and
        /// calls Settings.Save, so every Width or IsSelected assignment costs a full parse and
        /// save. A width of -1 or a null isSelected means leave that field alone.
        /// </summary>
        public virtual void SaveColumnSettingInfo(bool? isSelected, double width)
        {
            MergeViewColumnHeaderSettingInfoDic settingInfoDic = MergeViewColumnHeaderSettingInfoDic.GetColumnHeaderSettingInfoDicFromString();
            if (settingInfoDic == null)
                settingInfoDic = new MergeViewColumnHeaderSettingInfoDic();
            // A key that is not stored yet gets an entry built from the current IsSelected and
            // InitWidth, not from the passed values; a passed width takes effect only once the
            // entry exists.
            if (settingInfoDic.ContainsKey(this.CellDataTemplateKey))
            {
                if (width != -1)
                {
                    settingInfoDic[this.CellDataTemplateKey].Width = width;
                }
                if (isSelected != null)
                {
                    settingInfoDic[this.CellDataTemplateKey].IsSelected = isSelected;
                }
            }
            else
                settingInfoDic.Add(this.CellDataTemplateKey, new ColumnHeaderSettingInfo(this.IsSelected, this.InitWidth));

            settingInfoDic.SaveColumnHeaderSettingInfoDicString();
        }
    }

    /// <summary>
    /// Header for regular list columns; it overrides persistence to use the regular column settings
    /// string and adds header info and a default-sort flag.
    /// </summary>
    public class ColumnHeaderViewModel : ColumnHeaderViewModelBase
    {
        private Kies.UI.Controls.ColumnHeaderInfo _headerInfo;
        public Kies.UI.Controls.ColumnHeaderInfo HeaderInfo
        {
            get { return _headerInfo; }
            set
            {
                _headerInfo = value;
                OnPropertyChanged("HeaderInfo");
            }
        }
        private bool _isDefaultSortColumn = false;
        public bool IsDefaultSortColumn
        {
            get { return _isDefaultSortColumn; }
            set
            {
                _isDefaultSortColumn = value;
                OnPropertyChanged("IsDefaultSortColumn");
            }
        }

        /// <summary>
        /// The next two constructors chain to this one. HeaderType and InitWidth keep their
        /// defaults unless a chained constructor sets them, and an InitWidth of 0 would become the
        /// restored width for a column with no stored entry.
        /// </summary>
        public ColumnHeaderViewModel(string displayame, string sortPropName, bool isDefault, string cellDataTemplateKey, double minWidth, double maxWidth)
        {
            HeaderDisplayName = displayame;
            SortPropertyName = sortPropName;
            IsDefault = isDefault;
            CellDataTemplateKey = cellDataTemplateKey;
            MinWidth = minWidth;
            MaxWidth = maxWidth;
        }

        public ColumnHeaderViewModel(string displayame, string sortPropName, bool isDefault, ColumnHeaderType headerType, double initWidth, double minWidth, double maxWidth, string cellDataTemplateKey)
            : this(displayame, sortPropName, isDefault, cellDataTemplateKey, minWidth, maxWidth)
        {
            HeaderType = headerType;
            InitWidth = initWidth;
        }

        public ColumnHeaderViewModel(string displayame, string sortPropName, bool isDefault, bool isDefaultSortColumn, ColumnHeaderType headerType, double initWidth, double minWidth, double maxWidth, string cellDataTemplateKey)
            : this(displayame, sortPropName, isDefault, cellDataTemplateKey, minWidth, maxWidth)
        {
            HeaderType = headerType;
            InitWidth = initWidth;
            IsDefaultSortColumn = isDefaultSortColumn;
        }

        /// <summary>
        /// Sets all fields directly instead of chaining and, like the other constructors, leaves
        /// Width and IsSelected to SetAsColumnSettingInfo.
        /// </summary>
        public ColumnHeaderViewModel(string displayame, string sortPropertyName, Kies.UI.Controls.ColumnHeaderInfo headerInfo, bool isDefault, bool isDefaultSortColumn, ColumnHeaderType headerType, double initWidth, double minWidth, double maxWidth, string cellDataTemplateKey)
        {
            this.HeaderDisplayName = displayame;
            this.IsDefault = isDefault;
            this.SortPropertyName = sortPropertyName;
            this.CellDataTemplateKey = cellDataTemplateKey;

            this.HeaderInfo = headerInfo;
            this.HeaderType = headerType;
            this.InitWidth = initWidth;
            this.MinWidth = minWidth;
            this.MaxWidth = maxWidth;
            this.IsDefaultSortColumn = isDefaultSortColumn;
        }

        public override bool SetAsColumnSettingInfo()
        {
            bool bReturnValue = false;
            ColumnHeaderSettingInfoDic settingInfoDic = ColumnHeaderSettingInfoDic.GetColumnHeaderSettingInfoDicFromString();
            if (settingInfoDic == null || !settingInfoDic.ContainsKey(this.CellDataTemplateKey))
            {
                this.Width = this.InitWidth;
                this.IsSelected = this.IsDefault;
            }
            else
            {
                ColumnHeaderSettingInfo info = settingInfoDic[this.CellDataTemplateKey];
                this.Width = (info.Width == -1 ? this.InitWidth : info.Width);
                // Default columns are always restored as selected, whatever the stored entry says,
                // which keeps them visible because the menu cannot toggle them.
                if (this.IsDefault) this.IsSelected = this.IsDefault;
                else this.IsSelected = (info.IsSelected == null ? this.IsDefault : (bool)info.IsSelected);
                bReturnValue = true;
            }
            OnPropertyChanged("Width");
            OnPropertyChanged("IsSelected");

            return bReturnValue;
        }

        /// <summary>
        /// Same read-modify-write as the base method, but against the regular column settings
        /// string.
        /// </summary>
        public override void SaveColumnSettingInfo(bool? isSelected, double width)
        {
            ColumnHeaderSettingInfoDic settingInfoDic = ColumnHeaderSettingInfoDic.GetColumnHeaderSettingInfoDicFromString();
            if (settingInfoDic == null)
                settingInfoDic = new ColumnHeaderSettingInfoDic();
            if (settingInfoDic.ContainsKey(this.CellDataTemplateKey))
            {
                if (width != -1)
                {
                    settingInfoDic[this.CellDataTemplateKey].Width = width;
                }
                if (isSelected != null)
                {
                    settingInfoDic[this.CellDataTemplateKey].IsSelected = isSelected;
                }
            }
            else
                settingInfoDic.Add(this.CellDataTemplateKey, new ColumnHeaderSettingInfo(this.IsSelected, this.InitWidth));

            settingInfoDic.SaveColumnHeaderSettingInfoDicString();
        }
    }


    /// <summary>
    /// One stored column entry; a Width of -1 and a null IsSelected are read back as fall back to
    /// InitWidth and IsDefault.
    /// </summary>
    public class ColumnHeaderSettingInfo
    {
        public double Width { get; set; }


        public bool? IsSelected { get; set; }

        public ColumnHeaderSettingInfo(bool? isSelected, double width)
        {
            this.Width = width;

            this.IsSelected = isSelected;
        }

        public ColumnHeaderSettingInfo()
        {
        }
    }

    /// <summary>
    /// Column settings keyed by CellDataTemplateKey, kept as one string in the ColumnSettingInfo
    /// application setting.
    /// </summary>
    public class ColumnHeaderSettingInfoDic : Dictionary<string, ColumnHeaderSettingInfo>
    {
        /// <summary>
        /// Returns null, not an empty dictionary, when the setting is empty, and callers treat null
        /// as no stored entries. The string is a series of entries ending in '$', each written as
        /// key/selection/width; for example, Name/True/120$ parses to key Name, selected, width
        /// 120.
        /// </summary>
        public static ColumnHeaderSettingInfoDic GetColumnHeaderSettingInfoDicFromString()
        {
            ColumnHeaderSettingInfoDic info = null;

            string directoryString = global::Phonebook.Properties.Settings.Default.ColumnSettingInfo;

            if (!string.IsNullOrEmpty(directoryString))
            {
                info = new ColumnHeaderSettingInfoDic();
                string[] strArray = directoryString.Split('$');

                foreach (string item in strArray)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string[] sItem = item.Split('/');
                        // Entries that do not have exactly three parts are skipped, so a key
                        // containing '/' is never restored. A key repeated in the string makes
                        // Dictionary.Add throw, and bool.Parse and double.Parse throw on text they
                        // cannot read.
                        if (sItem.Length == 3)
                            info.Add(sItem[0], new ColumnHeaderSettingInfo(bool.Parse(sItem[1]), double.Parse(sItem[2])));
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Writes the format that GetColumnHeaderSettingInfoDicFromString reads; a true selection
        /// is written as True, which bool.Parse accepts, and string.Format and double.Parse both
        /// use the current culture.
        /// </summary>
        public override string ToString()
        {
            string res = "";
            foreach (KeyValuePair<string, ColumnHeaderSettingInfo> kvp in this)
            {
                var value = kvp.Value;
                res += string.Format("{0}/{1}/{2}$", kvp.Key, value.IsSelected, value.Width);
            }
            return res;
        }

        /// <summary>
        /// Replaces the setting with this dictionary's full contents and saves settings at once, so
        /// entries removed from the dictionary also disappear from storage.
        /// </summary>
        public void SaveColumnHeaderSettingInfoDicString()
        {
            global::Phonebook.Properties.Settings.Default.ColumnSettingInfo = ToString();
            global::Phonebook.Properties.Settings.Default.Save();
        }
    }

    /// <summary>
    /// Same format and behaviour as ColumnHeaderSettingInfoDic, but kept in the
    /// MergeViewColumnSettingInfo setting, so merge-view columns keep their own widths and
    /// visibility even when they share a key with a regular column.
    /// </summary>
    public class MergeViewColumnHeaderSettingInfoDic : Dictionary<string, ColumnHeaderSettingInfo>
    {
        public static MergeViewColumnHeaderSettingInfoDic GetColumnHeaderSettingInfoDicFromString()
        {
            MergeViewColumnHeaderSettingInfoDic info = null;

            string directoryString = global::Phonebook.Properties.Settings.Default.MergeViewColumnSettingInfo;

            if (!string.IsNullOrEmpty(directoryString))
            {
                info = new MergeViewColumnHeaderSettingInfoDic();
                string[] strArray = directoryString.Split('$');

                foreach (string item in strArray)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string[] sItem = item.Split('/');
                        if (sItem.Length == 3)
                            info.Add(sItem[0], new ColumnHeaderSettingInfo(bool.Parse(sItem[1]), double.Parse(sItem[2])));
                    }
                }
            }
            return info;
        }

        public override string ToString()
        {
            string res = "";
            foreach (KeyValuePair<string, ColumnHeaderSettingInfo> kvp in this)
            {
                var value = kvp.Value;
                res += string.Format("{0}/{1}/{2}$", kvp.Key, value.IsSelected, value.Width);
            }
            return res;
        }

        public void SaveColumnHeaderSettingInfoDicString()
        {
            global::Phonebook.Properties.Settings.Default.MergeViewColumnSettingInfo = ToString();
            global::Phonebook.Properties.Settings.Default.Save();
        }
    }

}

namespace Phonebook.ViewModels
{
    /// <summary>
    /// State behind the group popups: the name being entered, the chosen group image, which delete
    /// option is picked, and texts and limits set by the caller.
    /// </summary>
    public class GroupViewPopupVM : ViewModelBase
    {
        private string _groupNameCandidate = string.Empty;
        private string _selectedIconImagePath = string.Empty;
        /// <summary>
        /// The delete options default to removing only the group; nothing here keeps the two flags
        /// mutually exclusive.
        /// </summary>
        private bool _deleteOnlyGroup = true;
        private bool _deleteBothGroupAndContacts = false;
        private bool _isPhotoSupported;
        private RelayCommand _editGroupDeleteImageClickCommand;
        private RelayCommand _editGroupImageClickCommand;

        public GroupViewPopupVM()
        {
            SelectedPhotoInfo = new PhotoInfo();
            SelectedIconImagePath = SelectedPhotoInfo.PhotoLocalPath;
        }

        public string PopUpMsgLineOne { get; set; }
        public string PopUpMsgLineOneTwo { get; set; }
        public string PopUpLimitationMsgLineOne { get; set; }
        public string PopUpLimitationMsgLineOneTwo { get; set; }
        public string CodePage { get; set; }
        public int GroupNameMaxLimit { get; set; }
        public bool IsPhotoSupported
        {
            get { return _isPhotoSupported; }
            set
            {
                _isPhotoSupported = value;
                OnPropertyChanged("IsPhotoSupported");
            }
        }
        
        public string AddGroupPopUpMessage { get; set; }
        /// <summary>
        /// The setter raises no change notification, so code that sets this value does not refresh
        /// a bound view.
        /// </summary>
        public string GroupNameCandidate
        {
            get { return _groupNameCandidate; }
            set { _groupNameCandidate = value; }
        }

        public string SelectedIconImagePath
        {
            get { return _selectedIconImagePath; }
            set
            {
                _selectedIconImagePath = value;
                OnPropertyChanged("SelectedIconImagePath");
            }
        }

        public PhotoInfo SelectedPhotoInfo { get; set; }

        public ICommand EditGroupDeleteImageClickCommand
        {
            get
            {
                if (_editGroupDeleteImageClickCommand == null)
                {
                    _editGroupDeleteImageClickCommand = new RelayCommand(execute => EditGroupDeleteImageClickCommand_Execute(), canexecute => true);
                }
                return _editGroupDeleteImageClickCommand;
            }
        }

        /// <summary>
        /// Resets both the photo info and the displayed path to the built-in card view placeholder
        /// image; EditGroupImageClickCommand_Execute looks for that file name when choosing its
        /// popup title.
        /// </summary>
        public void EditGroupDeleteImageClickCommand_Execute()
        {
            SelectedPhotoInfo.PhotoLocalPath = "pack://application:,,,/Kies.Theme;Component/Images/Contact/contact_cardview_image.png";
            SelectedIconImagePath = "pack://application:,,,/Kies.Theme;Component/Images/Contact/contact_cardview_image.png";
        }

        public ICommand EditGroupImageClickCommand
        {
            get
            {
                if (_editGroupImageClickCommand == null)
                {
                    _editGroupImageClickCommand = new RelayCommand(execute => EditGroupImageClickCommand_Execute(), canexecute => true);
                }
                return _editGroupImageClickCommand;
            }
        }

        /// <summary>
        /// Seeds an image edit popup with the current photo and shows it; if the popup returns a
        /// true DialogResult, this adopts the popup's photo info and path, and any other result
        /// keeps the current image.
        /// </summary>
        public void EditGroupImageClickCommand_Execute()
        {
            var popUp = new Popup.PhonebookImageEditPopUp();
            var popVm = new PhonebookImageEditPopupViewModel();

            popVm.IsIconSupported = true;

            if(SelectedPhotoInfo != null)
            {
                popVm.SelectedPhotoSetting(SelectedPhotoInfo.PhotoType, SelectedPhotoInfo.PhotoLocalPath, SelectedPhotoInfo.PhotoIndex);
            }

            popUp.DataContext = popVm;

            string popTitle = string.Empty;
            // The placeholder file name means no image has been chosen yet, so the title offers an
            // upload instead of a change.
            if (SelectedPhotoInfo.PhotoLocalPath.Contains("contact_cardview_image.png"))
            {
                popTitle = Res.MNU_UploadPhoto;
            }
            else
            {
                popTitle = Res.MNU_ChangeImage;
            }

            Kies.Plugin.Phonebook.PhonebookPlugin.ShowPopup(popUp, popTitle, true);

            if (popUp.DialogResult)
            {
                SelectedPhotoInfo = popVm.SelectedPhotoInfo;
                SelectedIconImagePath = popVm.SelectedPhotoInfo.PhotoLocalPath;
            }
        }

        public bool DeleteOnlyGroup
        {
            get { return _deleteOnlyGroup; }
            set
            {
                _deleteOnlyGroup = value;
                OnPropertyChanged("DeleteOnlyGroup");
            }
        }
        public bool DeleteBothGroupAndContacts
        {
            get { return _deleteBothGroupAndContacts; }
            set
            {
                _deleteBothGroupAndContacts = value;
                OnPropertyChanged("DeleteBothGroupAndContacts");
            }
        }

        /// <summary>
        /// Updates the existing photo info in place and mirrors the path into
        /// SelectedIconImagePath, whose setter raises a change notification.
        /// </summary>
        public void SelectedPhotoSetting(string photoType, string photoLocalPath, int photoIndex)
        {
            SelectedPhotoInfo.PhotoType = photoType;
            SelectedPhotoInfo.PhotoLocalPath = photoLocalPath;
            SelectedPhotoInfo.PhotoIndex = photoIndex;
            SelectedIconImagePath = photoLocalPath;
        }
    }
}

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// Menu item collection that can carry a command for when its menu opens; the parameterless
    /// constructor leaves OpenedCommand null.
    /// </summary>
    public class MenuItemViewModelList : ObservableCollection<MenuItemViewModel>
    {
        public MenuItemViewModelList(ICommand openedCommand)
        {
            OpenedCommand = openedCommand;
        }

        public MenuItemViewModelList() { }

        public ICommand OpenedCommand { get; set; }
    }
}
