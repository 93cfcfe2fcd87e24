/*
 * User control whose DataUri property redirects the XmlDataProvider resource named
 * ui_pvdRecommendCategoryView, so content bound to that resource loads from the new address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;

namespace AStoreUI.Controls
{
    /// <summary>
    /// CategoryView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CategoryView : UserControl
    {

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }
        public static readonly DependencyProperty DataUriProperty =
            DependencyProperty.Register("DataUri", typeof(Uri), typeof(CategoryView), new PropertyMetadata(new PropertyChangedCallback(DataUriPropertyChanged)));

        /// <summary>
        /// Only stores a value, because it has no change callback.
        /// </summary>
        public Uri ViewBoxDataUri
        {
            get { return (Uri)GetValue(ViewBoxDataUriProperty); }
            set { SetValue(ViewBoxDataUriProperty, value); }
        }
        public static readonly DependencyProperty ViewBoxDataUriProperty =
            DependencyProperty.Register("ViewBoxDataUri", typeof(Uri), typeof(CategoryView), new PropertyMetadata());
        /// <summary>
        /// FindResource searches the control's resources and then up the tree, and throws if the
        /// key is missing. A value that is not a Uri sets the Source to null.
        /// </summary>
        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;
            ((XmlDataProvider)(((CategoryView)d).FindResource("ui_pvdRecommendCategoryView"))).Source = e.NewValue as Uri;
        }

        public CategoryView()
        {
            InitializeComponent();

        }
    }
}
