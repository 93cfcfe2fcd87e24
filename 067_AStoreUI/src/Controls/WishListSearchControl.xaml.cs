/*
 * A user control whose five string dependency properties each feed a named TextBlock created by
 * the control's XAML. Every property has a change callback that casts the sender back to this
 * control and copies the new value into its TextBlock. FreeStr, PaidStr, RecentUpdateStr,
 * SortByStr and ItemPerPageStr are therefore how callers set those labels.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AStoreUI.Controls
{
    /// <summary>
    /// Interaction logic for WishListSearchControl.xaml
    /// </summary>
    public partial class WishListSearchControl : UserControl
    {
        #region Dependency Property

        /// <summary>
        /// The default is String.Empty and callbacks run only on a change, so until a property is
        /// set, its TextBlock keeps the text given in XAML.
        /// </summary>
        public static readonly DependencyProperty FreeStrProperty
            = DependencyProperty.Register("FreeStr", typeof(String), typeof(WishListSearchControl),
            new PropertyMetadata(String.Empty, new PropertyChangedCallback(FreeStrChanged)));

        public static readonly DependencyProperty PaidStrProperty
            = DependencyProperty.Register("PaidStr", typeof(String), typeof(WishListSearchControl), 
            new PropertyMetadata(String.Empty, new PropertyChangedCallback(PaidStrChanged)));

        public static readonly DependencyProperty RecentUpdateStrProperty
            = DependencyProperty.Register("RecentUpdateStr", typeof(String), typeof(WishListSearchControl), 
            new PropertyMetadata(String.Empty, new PropertyChangedCallback(RecentUpdateStrChanged)));

        public static readonly DependencyProperty SortByStrProperty
            = DependencyProperty.Register("SortByStr", typeof(String), typeof(WishListSearchControl), 
            new PropertyMetadata(String.Empty, new PropertyChangedCallback(SortByStrChanged)));

        public static readonly DependencyProperty ItemPerPageStrProperty
            = DependencyProperty.Register("ItemPerPageStr", typeof(String), typeof(WishListSearchControl), 
            new PropertyMetadata(String.Empty, new PropertyChangedCallback(ItemPerPageStrChanged)));

        public string FreeStr
        {
            get { return (string)GetValue(FreeStrProperty); }
            set { SetValue(FreeStrProperty, value); }
        }

        public string PaidStr
        {
            get { return (string)GetValue(PaidStrProperty); }
            set { SetValue(PaidStrProperty, value); }
        }

        public string RecentUpdateStr
        {
            get { return (string)GetValue(RecentUpdateStrProperty); }
            set { SetValue(RecentUpdateStrProperty, value); }
        }

        public string SortByStr
        {
            get { return (string)GetValue(SortByStrProperty); }
            set { SetValue(SortByStrProperty, value); }
        }

        public string ItemPerPageStr
        {
            get { return (string)GetValue(ItemPerPageStrProperty); }
            set { SetValue(ItemPerPageStrProperty, value); }
        }

        private static void FreeStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This == compares object references, not string contents. An old "Free" and a
            // separately built new "Free" count as different, so the TextBlock is rewritten with
            // the same text, which has no visible effect. Every callback below uses the same test.
            if (e.OldValue == e.NewValue) return;

            // The callbacks are static, so the instance whose TextBlock is updated comes from d.
            WishListSearchControl objWSC = (WishListSearchControl)d;
            objWSC.ui_tbkFreeString.Text = (string)e.NewValue;
        }

        private static void PaidStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            WishListSearchControl objWSC = (WishListSearchControl)d;
            objWSC.ui_tbkPaidString.Text = (string)e.NewValue;
        }

        private static void RecentUpdateStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            WishListSearchControl objWSC = (WishListSearchControl)d;
            objWSC.ui_tbkRecentUpdateString.Text = (string)e.NewValue;
        }

        private static void SortByStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            WishListSearchControl objWSC = (WishListSearchControl)d;
            objWSC.ui_tbkSortByString.Text = (string)e.NewValue;
        }

        private static void ItemPerPageStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            WishListSearchControl objWSC = (WishListSearchControl)d;
            objWSC.ui_tbkItemsPerPageString.Text = (string)e.NewValue;
        }
        #endregion

        public WishListSearchControl()
        {
            // InitializeComponent creates the ui_tbk TextBlocks that the callbacks write into, so
            // it has to run before any of the properties is set on this instance.
            InitializeComponent();
        }

        /// <summary>
        /// Adds nothing beyond the base call.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
