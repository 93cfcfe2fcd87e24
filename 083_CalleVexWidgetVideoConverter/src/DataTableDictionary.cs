/*
 * Looks up a row in a DataTable by key and shows it as content, keeping the Key and Row dependency
 * properties in step in both directions. Initialize must run first to build a DataView sorted on
 * the key column, or a change to either property throws. Setting Key finds the matching row
 * through the sorted view and sets Row. Setting Row reads the sort column back into Key. A shared
 * flag stops each change handler from re-entering the other, and Content follows Row through a
 * one-way binding to the element itself.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Data;
using System.Windows.Data;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// This control allows to blend a data table or view into a ItemsControl.
    /// It is also possible to add some parameters to the query to enhance
    /// performance.
    /// </summary>
    public class DataTableDictionary : ContentControl
    {
        /// <summary>
        /// Shared by all instances: a one-way binding to the element's own Row property, which each
        /// constructor applies to Content.
        /// </summary>
        private static readonly Binding BindingToRow;
        public static readonly DependencyProperty KeyProperty;
        public static readonly DependencyProperty RowProperty;

        private DataView _dataView;
        /// <summary>
        /// Set while a change handler writes the other property, so the nested change callback does
        /// nothing instead of looping back.
        /// </summary>
        private bool _isBeingChanged;

        static DataTableDictionary()
        {
            KeyProperty = DependencyProperty.Register("Key",
                typeof(object),
                typeof(DataTableDictionary),
                new PropertyMetadata(null, OnKeyChanged));

            RowProperty = DependencyProperty.Register("Row",
                typeof(DataRowView),
                typeof(DataTableDictionary),
                new PropertyMetadata(null, OnRowChanged));

            BindingToRow = new Binding();
            BindingToRow.Mode = BindingMode.OneWay;
            BindingToRow.Path = new PropertyPath(RowProperty);
            BindingToRow.RelativeSource = new RelativeSource(RelativeSourceMode.Self);

            // Makes the control non-focusable by default for this type.
            FocusableProperty.OverrideMetadata(typeof(DataTableDictionary),
                new FrameworkPropertyMetadata(false));
        }

        public DataTableDictionary()
        {
            SetBinding(ContentControl.ContentProperty, BindingToRow);
        }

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

        /// <summary>
        /// Derived classes must call this before Key or Row changes, because both change handlers
        /// throw when no view exists. keyField becomes the view's sort, which DataView.Find
        /// searches.
        /// </summary>
        protected void Initialize(DataTable table, string keyField)
        {
            _dataView = CreateView(table, keyField);
        }

        /// <summary>
        /// The Row-to-Key read-back indexes the row by the Sort string, so whatever view is
        /// returned must sort on a single key column named plainly.
        /// </summary>
        protected virtual DataView CreateView(DataTable table, string keyField)
        {
            return new DataView(table)
            {
                Sort = keyField
            };
        }

        private static void OnKeyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            DataTableDictionary dataTableDictionary = sender as DataTableDictionary;
            if (dataTableDictionary != null)
            {
                if (dataTableDictionary._dataView == null)
                {
                    throw new InvalidOperationException("There is no DataView associated with " +
                        "this DataTableDictionary. The Initialize method has, most likely, " +
                        "not been called.");
                }

                if (!dataTableDictionary._isBeingChanged)
                {
                    dataTableDictionary._isBeingChanged = true;
                    try
                    {
                        // -1 means no row. It stays -1 for a null or empty-string key and when
                        // Find throws, such as on a key that can't be converted to the column
                        // type. All of these cases clear Row.
                        int foundKey = -1;

                        if (dataTableDictionary.Key != null &&
                            !string.Empty.Equals(dataTableDictionary.Key))
                        {
                            try
                            {
                                foundKey = dataTableDictionary._dataView.Find(dataTableDictionary.Key);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        DataRowView row;
                        if (foundKey == -1)
                        {
                            row = null;
                        }
                        else
                        {
                            // Find returns an index in the sorted view, so the row is taken from
                            // the view and not from the table.
                            row = dataTableDictionary._dataView[foundKey];
                        }

                        // Because the flag is set, the Row change callback returns here without
                        // writing Key back.
                        dataTableDictionary.Row = row;
                    }
                    finally
                    {
                        dataTableDictionary._isBeingChanged = false;
                    }
                }
            }
        }

        private static void OnRowChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            DataTableDictionary dataTableDictionary = sender as DataTableDictionary;
            if (dataTableDictionary != null)
            {
                if (dataTableDictionary._dataView == null)
                {
                    throw new InvalidOperationException("There is no DataView associated with " +
                        "this DataTableDictionary. The Initialize method has, most likely, " +
                        "not been called.");
                }

                if (!dataTableDictionary._isBeingChanged)
                {
                    dataTableDictionary._isBeingChanged = true;
                    try
                    {
                        if (dataTableDictionary.Row == null)
                        {
                            dataTableDictionary.Key = null;
                        }
                        else
                        {
                            // Reads the column named by the view's Sort. For example, with Sort
                            // "Id" and a row whose Id is 7, Key becomes 7.
                            dataTableDictionary.Key =
                                dataTableDictionary.Row[dataTableDictionary._dataView.Sort];
                        }
                    }
                    finally
                    {
                        // Reset in finally, so an exception can't leave the control ignoring every
                        // later change.
                        dataTableDictionary._isBeingChanged = false;
                    }
                }
            }
        }
    }
}
