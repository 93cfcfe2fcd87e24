/*
 * A user control with an ItemsSource dependency property. Each non-null value is forwarded to the
 * inner ListBox lbx_LineMap, so a binding on the control fills the list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// LineMapControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LineMapControl : UserControl
    {
        #region ItemsSource Property

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LineMapControl),
              new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        #endregion


        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value is ignored, so clearing ItemsSource leaves the ListBox showing its
            // previous items.
            if (e.NewValue == null)
                return;
            
            ListBox LineMapListBox = (d as LineMapControl).lbx_LineMap;
            LineMapListBox.ItemsSource = (IEnumerable)e.NewValue;
        }
        public LineMapControl()
        {
            // Creates lbx_LineMap, which OnItemsSourceChanged reaches through the control
            // instance.
            this.InitializeComponent();
        }
    }
}
