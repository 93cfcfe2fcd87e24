/*
 * A grid view column that carries sorting settings as dependency properties: a sort type, the name
 * of the property to sort by, and whether it is the default sort column. Its Header is a
 * ColumnHeaderInfo object instead of plain text. Setting HeaderInfo, either through the CLR setter
 * or through the change callback, rebuilds Header from the string, and SetSortedType rebuilds it
 * with a display name and a sort type. SortChanged is an EventArgs type that carries no data.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Sortable GridViewColumn
    /// </summary>
    public class SortableGridViewColumn : MinMaxWidthSupportGridViewColumn
    {
        public SortableGridViewColumn()
            : base()
        {
        }

        public static readonly DependencyProperty HeaderInfoProperty = DependencyProperty.Register("HeaderInfo",
                                                    typeof(string), typeof(SortableGridViewColumn),
                                                        new UIPropertyMetadata("", OnHeaderInfoChanged));
        public static readonly DependencyProperty MySortedTypeProperty = DependencyProperty.Register("MySortedType",
                                                     typeof(SortedType), typeof(SortableGridViewColumn),
                                                            new UIPropertyMetadata(SortedType.Nan));
        /// <summary>
        /// SortPropertyName defaults to an empty string and IsDefaultSortColumn to false; none of
        /// the sort properties has a change callback, so setting them leaves Header alone.
        /// </summary>
        public static readonly DependencyProperty SortPropertyNameProperty = DependencyProperty.Register("SortPropertyName",
                                                     typeof(string), typeof(SortableGridViewColumn),
                                                            new UIPropertyMetadata(""));

        public static readonly DependencyProperty IsDefaultSortColumnProperty = DependencyProperty.Register("IsDefaultSortColumn",
                                                    typeof(bool), typeof(SortableGridViewColumn),
                                                        new UIPropertyMetadata(false));


        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        #region 860 Tag 리스트 테마 통합 Sorting 지원 - 구조변경
        public string HeaderInfo
        {
            get { return (string)GetValue(HeaderInfoProperty); }
            set
            {
                // The setter clears Header and builds a new one, then SetValue raises
                // OnHeaderInfoChanged when the value differs, which builds a second
                // ColumnHeaderInfo from the same string.
                if (this.Header != null)
                {
                    this.Header = null;
                }

                this.Header = new ColumnHeaderInfo(value);
                this.SetValue(HeaderInfoProperty, value);
            }
        }

        /// <summary>
        /// Replaces the header outright with the given display name and sort type; HeaderInfo stays
        /// as it was.
        /// </summary>
        public void SetSortedType(string displayName, SortedType type)
        {
            Header = new ColumnHeaderInfo(displayName, type);
        }

        /// <summary>
        /// Runs for every HeaderInfo change, including changes from bindings or styles that skip
        /// the CLR setter, and rebuilds Header from the new string.
        /// </summary>
        public static void OnHeaderInfoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SortableGridViewColumn currentColumn = obj as SortableGridViewColumn;
            if (currentColumn != null)
            {
                if (currentColumn.Header != null)
                {
                    currentColumn.Header = null;
                }

                currentColumn.Header = new ColumnHeaderInfo(args.NewValue.ToString());
            }
        }

        public SortedType MySortedType
        {
            get { return (SortedType)GetValue(MySortedTypeProperty); }
            set { SetValue(MySortedTypeProperty, value); }
        }

        public string SortPropertyName
        {
            get { return (string)GetValue(SortPropertyNameProperty); }
            set { SetValue(SortPropertyNameProperty, value); }
        }

        public bool IsDefaultSortColumn
        {
            get { return (bool)GetValue(IsDefaultSortColumnProperty); }
            set { SetValue(IsDefaultSortColumnProperty, value); }
        }

        #endregion
    }

    /// <summary>
    ///   SortableGridViewColumn.MouseLeftButtonUp 이벤트에 대한 이벤트 핸들러에 대한 정보를 제공하는 클래스입니다. 
    /// </summary>
    public class SortChanged : System.EventArgs
    {

        #region Constructors

        /// <summary>
        ///   SortableGridViewColumn.MouseLeftButtonUp 이벤트에 대한 이벤트 핸들러에 대한 정보를 제공하는 클래스를 초기화합니다. 
        /// </summary>
        public SortChanged()
        {
        }
        #endregion
    }
}
