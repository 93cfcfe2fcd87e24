/*
 * Keeps a Key and its matching DataRowView in sync over a DataView sorted by one key column, and
 * shows the row as its own Content. Setting Key looks the row up with DataView.Find and sets Row;
 * setting Row reads the key column back into Key, and the _isBeingChanged flag stops each change
 * handler from re-triggering the other. Initialize must run before either property changes, which
 * the three subclasses do in their constructors with a table from DBManager. Each subclass keeps
 * its view in a static field, so all of its instances share the DataView created on first
 * construction.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// DataTable row(s) 구하는 collection
    /// </summary>
    public class DataTableDictionary : ContentControl
    {
        #region Static

        /// <summary>
        /// One shared one-way binding from the control's own Row to its Content, so the control
        /// displays its current row.
        /// </summary>
        private static readonly Binding BindingToRow;
        public static readonly DependencyProperty KeyProperty;
        public static readonly DependencyProperty RowProperty;

        static DataTableDictionary()
        {
            KeyProperty = DependencyProperty.Register("Key", typeof(object), typeof(DataTableDictionary), new PropertyMetadata(null, OnKeyChanged));
            RowProperty = DependencyProperty.Register("Row", typeof(DataRowView), typeof(DataTableDictionary), new PropertyMetadata(null, OnRowChanged));

            BindingToRow = new Binding();
            BindingToRow.Mode = BindingMode.OneWay;
            BindingToRow.Path = new PropertyPath(RowProperty);
            BindingToRow.RelativeSource = new RelativeSource(RelativeSourceMode.Self);

            // Focusable defaults to false, so the lookup control does not take keyboard focus.
            FocusableProperty.OverrideMetadata(typeof(DataTableDictionary), new FrameworkPropertyMetadata(false));
        }

        #endregion Static

        #region Constructors

        public DataTableDictionary()
        {
            // Content follows Row from construction on; a Key change reaches Content only through
            // OnKeyChanged setting Row.
            SetBinding(ContentProperty, BindingToRow);
        }

        #endregion Constructors

        #region Properties

        public object Key
        {
            get { return GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public DataRowView Row
        {
            get { return GetValue(RowProperty) as DataRowView; }
            set { SetValue(RowProperty, value); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// keyField serves both as the view's Sort and, in OnRowChanged, as the column name read
        /// from a row, so it must be a single column name with no sort direction.
        /// </summary>
        protected void Initialize(DataTable table, string keyField)
        {
            _dataView = CreateView(table, keyField);
        }

        /// <summary>
        /// Sorting on keyField is what lets DataView.Find search by key.
        /// </summary>
        protected virtual DataView CreateView(DataTable table, string keyField)
        {
            return new DataView(table) { Sort = keyField };
        }

        #endregion Methods

        #region Event handlers

        private static void OnKeyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DataTableDictionary d = sender as DataTableDictionary;

            if (d._dataView == null)
            {
                throw new System.InvalidOperationException("There is no DataView associated with this DataTableDictionary. The Initialize method has, most likely, not been called.");
            }

            // The Row or Key set by one handler fires the other handler, which sees the flag and
            // returns, so the pair stops after one step.
            if (!d._isBeingChanged)
            {
                d._isBeingChanged = true;

                try
                {
                    DataRowView value;
                    int rowIndex = -1;

                    // 현재 Load되었다면 Key로 찾음, Row can be null
                    if (d.Key != null && !(string.Empty).Equals(d.Key))
                    {
                        try
                        {
                            // Null and empty-string keys skip the search and clear Row. An
                            // exception from Find, such as a key of the wrong type for the column,
                            // is swallowed and also leaves -1, so Row becomes null. Example: Key
                            // "C:\a.mp3" on MusicTitleDictionary found at index 4 of the
                            // FilePath-sorted view sets Row to the DataRowView at 4.
                            rowIndex = d._dataView.Find(d.Key);
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    if (-1 == rowIndex)
                    {
                        value = null;
                    }
                    else
                    {
                        value = d._dataView[rowIndex];
                    }

                    d.Row = value;
                }
                finally
                {
                    // The flag is reset even if setting Row throws, so later changes are not
                    // ignored.
                    d._isBeingChanged = false;
                }
            }
        }

        private static void OnRowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DataTableDictionary d = sender as DataTableDictionary;

            if (d._dataView == null)
            {
                throw new System.InvalidOperationException("There is no DataView associated with this DataTableDictionary. The Initialize method has, most likely, not been called.");
            }

            if (!d._isBeingChanged)
            {
                d._isBeingChanged = true;

                try
                {
                    if (d.Row == null)
                    {
                        d.Key = null;
                    }
                    else
                    {
                        // Reads the column named by Sort, for example "NID" for
                        // CoverArtDictionary, so Key takes that row's key value.
                        d.Key = d.Row[d._dataView.Sort];
                    }
                }
                finally
                {
                    d._isBeingChanged = false;
                }
            }
        }

        #endregion Event handlers

        #region Private fields

        private DataView _dataView;
        private bool _isBeingChanged;

        #endregion Private fields
    }

    /// <summary>
    /// 현재 미디어 정보 DataTable()
    /// </summary>
    public class MusicMediaPropertyDictionary : DataTableDictionary
    {
        public MusicMediaPropertyDictionary()
        {
            // In the designer no table is loaded and Initialize is not called.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                Initialize(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic), "MediaProperty");
            }
        }

        /// <summary>
        /// Static, so every MusicMediaPropertyDictionary shares the view built on first
        /// construction; the table and key field passed in later calls are not used.
        /// </summary>
        private static DataView musicMediaPropertyDataView = null;

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if( null == musicMediaPropertyDataView)
            {
                musicMediaPropertyDataView = base.CreateView(table, keyField);
            }

            return musicMediaPropertyDataView;
        }
    }

    /// <summary>
    /// 현재 커버이미지 리스트 DataTable
    /// </summary>
    public class CoverArtDictionary : DataTableDictionary
    {
        public CoverArtDictionary()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // Looks up rows of the playlist property table by NID.
                Initialize(GetPlayListPropertyTable(), "NID");
            }
        }

        #region Methods

        public DataTable GetPlayListPropertyTable()
        {
            return DBManager.Instance.GetTable(DBManager._tableEnum.TablePlayListProperty);
        }

        #endregion Methods

        private static DataView coverArtDataView = null;

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (null == coverArtDataView)
            {
                coverArtDataView = base.CreateView(table, keyField);
            }

            return coverArtDataView;
        }
    }

    /// <summary>
    /// 현재 미디어 정보 DataTable()
    /// </summary>
    public class MusicTitleDictionary : DataTableDictionary
    {
        public MusicTitleDictionary()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // Same music table as MusicMediaPropertyDictionary but a separate shared view,
                // sorted and keyed by FilePath.
                Initialize(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic), "FilePath");
            }
        }

        private static DataView musicTitleDataView = null;
        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (null == musicTitleDataView)
            {
                musicTitleDataView = base.CreateView(table, keyField);
            }

            return musicTitleDataView;
        }
    }
}
