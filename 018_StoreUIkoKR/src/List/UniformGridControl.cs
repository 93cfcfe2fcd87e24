namespace StoreUI_ko_KR.List
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UniformGridControlItem이라. 이게 뭔가 했떠만.. 만들어보니까.. 기존에 UniformGrid에서 Space부분이 없다는 것 알았다.
    /// 따라서, 이쪽 기능을 추가하려구. 이걸로 구현하기로 결정.
    /// </summary>
    public class UniformGridControl : Panel
    {
        private double _MaxWidth = 0;
        private double _MaxHeight = 0;
        private double _SpaceWidth = 0;
        private double _SpaceHeight = 0;
        private int _Rows = 0;
        private int _Columns = 0;

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(Int32), typeof(UniformGridControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public int Columns
        {
            get { return (int)this.GetValue(ColumnsProperty); }
            set { this.SetValue(ColumnsProperty, value); }
        }

        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(Int32), typeof(UniformGridControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public int Rows
        {
            get { return (int)this.GetValue(RowsProperty); }
            set { this.SetValue(RowsProperty, value); }
        }

        public static readonly DependencyProperty FirstColumnProperty = DependencyProperty.Register("FirstColumn", typeof(Int32), typeof(UniformGridControl), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public int FirstColumn
        {
            get { return (int)this.GetValue(FirstColumnProperty); }
            set { this.SetValue(FirstColumnProperty, value); }
        }

        public static readonly DependencyProperty SpacingWidthProperty = DependencyProperty.Register("SpacingWidth", typeof(double), typeof(UniformGridControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public double SpacingWidth
        {
            get { return (double)this.GetValue(SpacingWidthProperty); }
            set { this.SetValue(SpacingWidthProperty, value); }
        }

        public static readonly DependencyProperty SpacingHeightProperty = DependencyProperty.Register("SpacingHeight", typeof(double), typeof(UniformGridControl), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public double SpacingHeight
        {
            get { return (double)this.GetValue(SpacingHeightProperty); }
            set { this.SetValue(SpacingHeightProperty, value); }
        }

        /// <summary>
        /// Each cell gets an equal share of the available size after the gaps. For example, a width
        /// of 320 with 3 columns and a spacing of 10 gives (320 - 20) / 3 = 100 per cell.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // This must run first, because Rows and Columns may still be 0 here. Dividing by 0
            // would give an infinite cell size.
            this.UpdateComputedValues();

            _MaxWidth = 0;
            _MaxHeight = 0;

            // 기존 MaxWidth, MaxHeight..를 spaceWidth, spaceHeight를 지정함으로 인하여 수정해야함.
            _SpaceWidth = SpacingWidth * (_Columns - 1);
            _SpaceHeight = SpacingHeight * (_Rows - 1);

            double width = (availableSize.Width - _SpaceWidth) / _Columns;
            double height = (availableSize.Height - _SpaceHeight) / _Rows;

            Size constrain = new Size(width, height);

            Size rec;

            rec = new Size();

            foreach (UIElement element in InternalChildren)
            {
                element.Measure(constrain);
                
                // 따로, 자식 엘레멘트를 체크하지 않고, 각각의 Grid를 Child로 해서 표현하는 방법 함께 사용하는 것이 아니라고 판단함.
                if (this._MaxWidth < element.DesiredSize.Width)
                {
                    this._MaxWidth = element.DesiredSize.Width;

                }

                if (this._MaxHeight < element.DesiredSize.Height)
                {
                    this._MaxHeight = element.DesiredSize.Height;
                }
            }

            // The desired size is the largest child size times the cell count, plus the gaps. For
            // example, 3 × 90 + 20 = 290.
            rec.Width = (_MaxWidth * _Columns) + _SpaceWidth;
            rec.Height = (_MaxHeight * _Rows) + _SpaceHeight;

            return rec;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Bounding Box를 지정하지 않을 경우.. Cell의 너비를 결정해내는 방식인 듯 보임.
            double Cellwidth = _MaxWidth > 0 ? (_MaxWidth) : ((finalSize.Width - this._SpaceWidth) / _Columns);
            // The largest child size from measure is used for the cells. The space split by rows
            // only applies when every child has a desired size of 0.
            double Cellheight = _MaxHeight > 0 ? (_MaxHeight) : ((finalSize.Height - this._SpaceHeight) / _Rows);

            // SpacingWidth, SpacingHeight를 적용하여 Cell width, Cell Height 를 계산도...
            double newCellWidth = (finalSize.Width - Cellwidth * _Columns) / Math.Max(_Columns - 1, 1);
            // Leftover space is spread evenly into the gaps, so the real gap can differ from
            // SpacingWidth. With a single row or column, the whole leftover space becomes the
            // gap, so the next item wraps.
            double newCellHeight = (finalSize.Height - Cellheight * _Rows) / Math.Max(_Rows - 1, 1);


            // Child들을 얼마나 떨어뜨릴 것인가... 여기에 적용됨.
            double X = 0;
            double Y = 0;

            foreach (UIElement element in InternalChildren)
            {
                // Arrange 적용
                element.Arrange(new Rect(X, Y, Cellwidth, Cellheight));

                // Collapsed children are still arranged, but they do not take up a cell.
                if (element.Visibility != Visibility.Collapsed)
                {
                    X += Cellwidth + newCellWidth;

                    // finalSize.Width 는 최종적으로 결정된 Arragne가 결정될 크기
                    // 따라서, 다음 엘레멘트가 해당 위치를 지나칠 경우 다음줄로 적용됨.
                    if (X >= finalSize.Width)
                    {
                        X = 0;
                        Y += Cellheight + +newCellHeight;
                    }

                }
            }

            return finalSize;
        }

        private void UpdateComputedValues()
        {
            // An out-of-range FirstColumn is written back as 0, which changes the property itself.
            if (FirstColumn >= Columns)
            {
                FirstColumn = 0;
            }
            _Rows = Rows;
            _Columns = Columns;
            //If Rows or Columns are zero - build the uniform grid as a square matrix
            if (_Rows == 0 || _Columns == 0)
            {
                int nonCollapsedElementCount = 0;

                //Row/column count only includes nonCollapsed children
                foreach (UIElement i in InternalChildren)
                {
                    if (i.Visibility != Visibility.Collapsed)
                    {
                        nonCollapsedElementCount++;
                    }
                }

                // At minimum, we want there to be one Row and Column
                if (nonCollapsedElementCount == 0)
                {
                    // An empty panel still gets a 1 by 1 grid, so measure never divides by zero.
                    nonCollapsedElementCount = 1;
                }


                if (_Rows == 0)
                {
                    if (_Columns > 0)
                    {
                        // Ceiling division, with the leading FirstColumn cells counted in. For
                        // example, 7 items, FirstColumn 1 and 3 columns give (7 + 1 + 2) / 3 = 3
                        // rows.
                        _Rows = (nonCollapsedElementCount + FirstColumn + (_Columns - 1)) / _Columns;
                    }
                    else
                    {
                        // The smallest square that holds every item. For example, 10 items give
                        // floor(√10) = 3, and 3 × 3 < 10, so it becomes 4 × 4.
                        _Rows = (int)Math.Sqrt(nonCollapsedElementCount);

                        if ((_Rows * _Rows) < nonCollapsedElementCount)
                        {
                            _Rows++;
                        }

                        _Columns = _Rows;
                    }
                }
                else if (_Columns == 0)
                {
                    // Ceiling division. For example, 7 items in 2 rows give (7 + 1) / 2 = 4
                    // columns.
                    _Columns = (nonCollapsedElementCount + (_Rows - 1)) / _Rows;
                }
            }
        }
    }
}
#pragma warning restore 1591
