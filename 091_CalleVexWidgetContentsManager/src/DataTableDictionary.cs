using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.Common.Data;
using System.ComponentModel;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class DataTableDictionary : ContentControl
    {
        private DataView _dataView;
        private bool _isBeingChanged;

        /// <summary>
        /// Shared by all instances; a Binding can be applied to many targets because it resolves
        /// its RelativeSource per target.
        /// </summary>
        private static readonly Binding BindingToRow;

        public static readonly DependencyProperty KeyProperty;
        public static readonly DependencyProperty RowProperty;

        static DataTableDictionary()
        {
            KeyProperty = DependencyProperty.Register(
                "Key",
                typeof(Object),
                typeof(DataTableDictionary),
                new PropertyMetadata(null, OnKeyChanged));

            RowProperty = DependencyProperty.Register(
                "Row",
                typeof(DataRowView),
                typeof(DataTableDictionary),
                new PropertyMetadata(null, OnRowChanged));

            BindingToRow = new Binding();
            BindingToRow.Mode = BindingMode.OneWay;
            BindingToRow.Path = new PropertyPath(RowProperty);
            BindingToRow.RelativeSource = new RelativeSource(RelativeSourceMode.Self);

            // These controls only show a looked-up row, so they are kept out of keyboard focus.
            FocusableProperty.OverrideMetadata(
                typeof(DataTableDictionary),
                new FrameworkPropertyMetadata(false));
        }

        public DataTableDictionary()
        {
            // Content mirrors Row one way, so the control displays whatever row the key resolves
            // to.
            SetBinding(ContentProperty, BindingToRow);
        }

        /// <summary>
        /// A string or numeric value that will be used to lookup the row in the table that
        /// is bound to this dictionary
        /// </summary>
        public Object Key
        {
            get { return GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        /// <summary>
        /// When the value of <see cref="Key"/> is changed, the current row (if any) will be returned here.
        /// Similarly, if the value of <see cref="Row"/> is changed, the <see cref="Key"/> will
        /// be set to the value of the row's key field.
        /// </summary>
        public DataRowView Row
        {
            get { return GetValue(RowProperty) as DataRowView; }
            set { SetValue(RowProperty, value); }
        }

        /// <remarks>This method should only be called once, in the constructor of each table-specific
        /// DataTableDictionary subclass.</remarks>
        protected void Initialize(DataTable table, string keyField)
        {
            _dataView = CreateView(table, keyField);
        }

        protected virtual DataView CreateView(DataTable table, string keyField)
        {
            // DataView.Find searches on the sort columns, so keyField sorted here becomes the
            // lookup key.
            return new DataView(table) { Sort = keyField };
        }

        private static void OnKeyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DataTableDictionary owner = sender as DataTableDictionary;

            if (owner != null)
            {
                if (owner._dataView == null)
                {
                    throw new InvalidOperationException("There is no DataView associated with this DataTableDictionary. The Initialize method has, most likely, not been called.");
                }

                // Setting Row below fires OnRowChanged, which would set Key again; the flag stops
                // that round trip.
                if (!owner._isBeingChanged)
                {
                    owner._isBeingChanged = true;

                    try
                    {
                        int rowIndex = -1;

                        // Null and the empty string both mean no key, giving a null Row without a
                        // lookup.
                        if (owner.Key != null && !owner.Key.Equals(String.Empty))
                        {
                            try
                            {
                                // Find returns -1 when no row matches; if several rows share the
                                // key, the index of any one of them may come back.
                                rowIndex = owner._dataView.Find(owner.Key);
                            }
                            catch (Exception)
                            {
                                // Do nothing... Key type is not the same as row column type
                            }
                        }

                        DataRowView row;

                        if (rowIndex == -1)
                        {
                            row = null;
                        }
                        else
                        {
                            row = owner._dataView[rowIndex];
                        }

                        owner.Row = row;
                    }
                    finally
                    {
                        owner._isBeingChanged = false;
                    }
                }
            }
        }

        private static void OnRowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DataTableDictionary owner = sender as DataTableDictionary;

            if (owner != null)
            {
                if (owner._dataView == null)
                {
                    throw new InvalidOperationException("There is no DataView associated with this DataTableDictionary. The Initialize method has, most likely, not been called.");
                }

                if (!owner._isBeingChanged)
                {
                    owner._isBeingChanged = true;

                    try
                    {
                        if (owner.Row == null)
                        {
                            owner.Key = null;
                        }
                        else
                        {
                            // Sort holds the key field name only while it is a single column name
                            // with no ASC or DESC suffix; otherwise this indexer lookup fails.
                            owner.Key = owner.Row[owner._dataView.Sort];
                        }
                    }
                    finally
                    {
                        owner._isBeingChanged = false;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class ResolutionDictionary : DataTableDictionary
    {
        /// <summary>
        /// Static, so every instance shares one view and sees the table as it was when the first
        /// instance was built.
        /// </summary>
        private static DataView resoultionDataView;

        public ResolutionDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Lookups here match on Width, e.g. a key of 1280 returns one video row with that
                // width.
                Initialize(GetVideoTable(), "Width");
            }
        }

        public DataTable GetVideoTable()
        {
            return DBManager.Instance.GetTable(DBManager._tableEnum.VIDEO);
        }

        /// <summary>
        /// Reuses the first view created; the table passed by later instances is ignored.
        /// </summary>
        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (ResolutionDictionary.resoultionDataView == null)
            {
                ResolutionDictionary.resoultionDataView = base.CreateView(table, keyField);
            }

            return ResolutionDictionary.resoultionDataView;
        }
    }

    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class PhotoResolutionDictionary : DataTableDictionary
    {
        private static DataView photoResolutionDataView;

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (PhotoResolutionDictionary.photoResolutionDataView == null)
            {
                PhotoResolutionDictionary.photoResolutionDataView = base.CreateView(table, keyField);
            }

            return PhotoResolutionDictionary.photoResolutionDataView;
        }

        public PhotoResolutionDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Photo lookups key on ReservedText1, so a key must match that column's values and
                // type.
                Initialize(GetPhotoTable(), "ReservedText1");
            }
        }

        public DataTable GetPhotoTable()
        {
            return DBManager.Instance.GetTable(DBManager._tableEnum.PHOTO);
        }
    }

    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class MusicMediaPropertyDictionary : DataTableDictionary
    {
        private static DataView musicMediaPropertyDataView;

        public MusicMediaPropertyDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // NID keys must match the column type; a mismatched key type yields no row rather
                // than an exception.
                Initialize(DBManager.Instance.GetTable(DBManager._tableEnum.MUSIC), "NID");
            }
        }

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (MusicMediaPropertyDictionary.musicMediaPropertyDataView == null)
            {
                MusicMediaPropertyDictionary.musicMediaPropertyDataView = base.CreateView(table, keyField);
            }

            return MusicMediaPropertyDictionary.musicMediaPropertyDataView;
        }
    }

    public class PhotoMediaPropertyDictionary : DataTableDictionary
    {
        private static DataView photoMediaPropertyDataView;

        public PhotoMediaPropertyDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Initialize(DBManager.Instance.GetTable(DBManager._tableEnum.PHOTO), "NID");
            }
        }

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (PhotoMediaPropertyDictionary.photoMediaPropertyDataView == null)
            {
                PhotoMediaPropertyDictionary.photoMediaPropertyDataView = base.CreateView(table, keyField);
            }

            return PhotoMediaPropertyDictionary.photoMediaPropertyDataView;
        }
    }

    public class VideoMediaPropertyDictionary : DataTableDictionary
    {
        private static DataView videoMediaPropertyDataView;

        public VideoMediaPropertyDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Initialize(DBManager.Instance.GetTable(DBManager._tableEnum.VIDEO), "NID");
            }
        }

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (VideoMediaPropertyDictionary.videoMediaPropertyDataView == null)
            {
                VideoMediaPropertyDictionary.videoMediaPropertyDataView = base.CreateView(table, keyField);
            }

            return VideoMediaPropertyDictionary.videoMediaPropertyDataView;
        }
    }

    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class MusicTitleDictionary : DataTableDictionary
    {
        private static DataView musicTitleDataView;

        public MusicTitleDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Despite the title name, the lookup key is the file path.
                Initialize(DBManager.Instance.GetTable(DBManager._tableEnum.MUSIC), "FilePath");
            }
        }

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (MusicTitleDictionary.musicTitleDataView == null)
            {
                MusicTitleDictionary.musicTitleDataView = base.CreateView(table, keyField);
            }

            return MusicTitleDictionary.musicTitleDataView;
        }
    }

    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class PhotoTitleDictionary : DataTableDictionary
    {
        private static DataView photoTitleDataView;

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (PhotoTitleDictionary.photoTitleDataView == null)
            {
                PhotoTitleDictionary.photoTitleDataView = base.CreateView(table, keyField);
            }

            return PhotoTitleDictionary.photoTitleDataView;
        }

        public DataTable GetPhotoTable()
        {
            return DBManager.Instance.GetTable(DBManager._tableEnum.PHOTO);
        }

        public PhotoTitleDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Initialize(GetPhotoTable(), "FilePath");
            }
        }
    }

    /// <summary>
    /// Provides a flexible way to connect a string or numeric key with those in a specified
    /// DataTable, and to return the corresponding row
    /// </summary>
    public class VideoTitleDictionary : DataTableDictionary
    {
        private static DataView videoTitleDataView;

        protected override DataView CreateView(DataTable table, string keyField)
        {
            if (VideoTitleDictionary.videoTitleDataView == null)
            {
                VideoTitleDictionary.videoTitleDataView = base.CreateView(table, keyField);
            }

            return VideoTitleDictionary.videoTitleDataView;
        }

        public DataTable GetVideoTable()
        {
            return DBManager.Instance.GetTable(DBManager._tableEnum.VIDEO);
        }
        public VideoTitleDictionary()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Initialize(GetVideoTable(), "FilePath");
            }
        }
    }
}
