/*
 * Links a Uri to the XAML-defined XmlDataProvider resource ui_pvdCategoryItemList. Setting DataUri
 * on this control reassigns that provider's Source, so the list loads from the new address.
 */
#define DEBUG

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AStoreUI.Controls
{
    public partial class CategoryItemViewBox : UserControl
    {
        public static readonly DependencyProperty DataUriProperty
                = DependencyProperty.Register(
                    "DataUri",
                    typeof(Uri),
                    typeof(CategoryItemViewBox),
                    new PropertyMetadata(DataUriPropertyChanged));

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Equal references skip the update. A null or non-Uri new value sets Source to null
            // through the as cast.
            if (e.OldValue == e.NewValue)
                return;

            ((System.Windows.Data.XmlDataProvider)(((CategoryItemViewBox)d).FindResource("ui_pvdCategoryItemList"))).Source = e.NewValue as Uri;
        }

        public CategoryItemViewBox()
        {
            InitializeComponent();
        }
    }

}
