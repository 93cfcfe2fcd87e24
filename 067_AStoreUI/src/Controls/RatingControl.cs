/*
 * A star rating control that restyles the named children of its template's ui_spnRating panel as
 * full, half or empty stars, with each star worth 2 points of Rating. OnApplyTemplate finds the
 * panel, attaches mouse handlers to every star and draws the current value. Later Rating changes
 * redraw through SetRating. When UseRating is true, clicking a star, or entering one with the left
 * button held, sets Rating to twice the digit its name ends in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace AStoreUI.Controls
{
    /// <summary>
    /// 评星控件
    /// </summary>
    public class RatingControl : Control
    {
        /// <summary>
        /// public static DependencyProperty RatingProperty
        /// </summary>
        public static readonly DependencyProperty RatingProperty = DependencyProperty.Register( "Rating", typeof( int ), typeof( RatingControl ), new PropertyMetadata( 0 , RatingPropertyChanged ) );

        /// <summary>
        /// UseRating defaults to false, which leaves the mouse handlers without effect, so the
        /// control only displays a value.
        /// </summary>
        public static readonly DependencyProperty UseRatingProperty = DependencyProperty.Register( "UseRating", typeof( bool ), typeof( RatingControl ), new PropertyMetadata() );

        /// <summary>
        /// IsBig selects the Big style set; it has no change callback, so a new value shows only at
        /// the next SetRating call.
        /// </summary>
        public static readonly DependencyProperty IsBigProperty = DependencyProperty.Register( "IsBig", typeof( bool ), typeof( RatingControl ), new PropertyMetadata( false ) );
        /// <summary>
        /// Stays null until the template is applied, and SetRating does nothing while it is null.
        /// </summary>
        private StackPanel ratingPanel;

        #region properties
        /// <summary>
        /// 投票数类
        /// </summary>
        public int Rating
        {
            get
            {
                return ( int )GetValue( RatingProperty );
            }
            set
            {
                SetValue( RatingProperty, value );
            }
        }


        public bool UseRating
        {
            get
            {
                return ( bool )GetValue( UseRatingProperty );
            }
            set
            {
                SetValue( UseRatingProperty, value );
            }
        }

        /// <summary>
        /// 大小的星星
        /// </summary>
        public bool IsBig
        {
            get
            {
                return ( bool )GetValue( IsBigProperty );
            }
            set
            {
                SetValue( IsBigProperty, value );

            }
        }
        #endregion

        #region constructor

        public RatingControl()
        {
            // SetRating looks up its six star styles by key in this dictionary.
            ResourceDictionary source = ( ResourceDictionary )Application.LoadComponent( new Uri( "AStoreUI;component/Themes/AStoreRatingControl.xaml", UriKind.Relative ) );
            this.Resources = source;
        }

        #endregion

        #region properites changed event
        private static void RatingPropertyChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
        {
            if ( e.NewValue == e.OldValue )
                return ;

            RatingControl registration = ( RatingControl )sender;
            // Before the template is applied, this call has no effect; OnApplyTemplate draws the
            // value later.
            registration.SetRating();
        }

        #endregion
        /// <summary>
        /// 更新模版
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ratingPanel = Template.FindName( "ui_spnRating", this ) as StackPanel;
            if ( ratingPanel != null )
            {
                // Each panel child must be a FrameworkElement whose name ends in one digit; that
                // digit is both its position for drawing and its click value.
                foreach ( FrameworkElement item in ratingPanel.Children )
                {
                    item.MouseEnter += new MouseEventHandler( StarHolder_MouseEnter );
                    item.MouseLeftButtonUp += new MouseButtonEventHandler( StarHolder_MouseLeftButtonUp );
                }
            }
            SetRating();
        }


        /// <summary>
        /// 响应鼠标左键松开事件
        /// </summary>
        public void StarHolder_MouseLeftButtonUp( object sender , RoutedEventArgs e )
        {
            if ( UseRating )
            {
                // e.Source must be a Path whose name ends in a digit; a star ending in "3" sets
                // Rating to 6, so mouse input only gives even ratings.
                string name = ( ( Path )e.Source ).Name;
                string last = name.Substring( name.Length - 1 );
                Rating = Convert.ToInt32( last ) * 2;
            }
        }

        /// <summary>
        /// 设置星星样式
        /// </summary>
        private void SetRating()
        {
            if ( this.ratingPanel != null )
            {
                // manyHalf is 1 for an odd Rating and marks that one half star is still to be
                // drawn.
                int manyHalf = Rating % 2;
                // Stars are visited in panel order, so the half star goes to the first one that is
                // not full. With Rating 7 and stars 1 to 5, Rating / 2 is 3: stars 1 to 3 are
                // full, star 4 is half and star 5 is empty.
                foreach ( FrameworkElement item in this.ratingPanel.Children )
                {
                    // 取最后一位作为评分
                    string lastNum = item.Name.Substring( item.Name.Length - 1 );
                    // 取得标签序号
                    int number = Convert.ToInt32( lastNum );
                    // 大星星
                    if ( IsBig )
                    {
                        // 亮星
                        if ( Rating / 2 >= number )
                        {
                            item.Style = ( Style )this.Resources[ "ui_stlBigRatingPathStyle" ];
                        }
                        else
                        {
                            // Clearing manyHalf after the first half star leaves every later star
                            // empty.
                            if ( manyHalf == 1 )
                            {
                                item.Style = ( Style )this.Resources[ "ui_stlBigRatingPathHalfStyle" ];
                                // 只能让最后一次<=评分为true
                                manyHalf = 0;
                            }
                            // 窍星
                            else
                            {
                                item.Style = ( Style )this.Resources[ "ui_stlBigUnRatingPathStyle" ];
                            }
                        }
                    }
                    else
                    {
                        // 亮星
                        if ( Rating / 2 >= number )
                        {
                            item.Style = ( Style )this.Resources[ "ui_stlRatingPathStyle" ];
                        }
                        else
                        {
                            if ( manyHalf == 1 )
                            {
                                item.Style = ( Style )this.Resources[ "ui_stlRatingPathHalfStyle" ];
                                // 只能让最后一次<=评分为true
                                manyHalf = 0;
                            }
                            // 窍星 
                            else
                            {
                                item.Style = ( Style )this.Resources[ "ui_stlUnRatingPathStyle" ];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 滑过端
        /// </summary>
        public void StarHolder_MouseEnter( object sender , MouseEventArgs e )
        {
            // The rating changes only while the left button is held, so plain hovering over stars
            // leaves it unchanged.
            if ( e.LeftButton != MouseButtonState.Pressed )
            {
                return ;
            }
            else
            {
                if ( UseRating )
                {
                    string name = ( ( Path )e.Source ).Name;
                    string last = name.Substring( name.Length - 1 );
                    Rating = Convert.ToInt32( last ) * 2;
                }
            }
        }
    }
}
