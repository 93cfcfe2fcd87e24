/*
 * Code-behind for a side panel of three expanders: category, download status and wish list. The
 * ExpanderType dependency property opens the matching expander, and the Expanded handlers write
 * the opened section back into StaticModel.OpenSideExpander. IsGlobalFree hides or shows the
 * wish-list expander.
 */
using CalleVex.Widget.AStore.Controllers;
using static CalleVex.Widget.AStore.Models.StaticModels;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Views.Controls {
    public partial class AStoreMainExpander : UserControl {
        /// <summary>
        /// Defaults to None, and the change callback does nothing for None.
        /// </summary>
        public static readonly DependencyProperty ExpanderTypeProperty = DependencyProperty.Register("ExpanderType", typeof(OpenSideExpander), typeof(AStoreMainExpander), new PropertyMetadata(OpenSideExpander.None, OnExpanderTypeChanged));
        /// <summary>
        /// Defaults to false, which leaves the wish list visible.
        /// </summary>
        public static readonly DependencyProperty IsGlobalFreeProperty = DependencyProperty.Register("IsGlobalFree", typeof(bool), typeof(AStoreMainExpander), new PropertyMetadata(false, OnGlobalFlagChanged));
        public bool IsGlobalFree {
            get { return (bool)GetValue(IsGlobalFreeProperty); }
            set { SetValue(IsGlobalFreeProperty, value); }
        }

        public OpenSideExpander ExpanderType {
            get { return (OpenSideExpander)GetValue(ExpanderTypeProperty); }
            set { SetValue(ExpanderTypeProperty, value); }
        }
        public AStoreMainExpander() {
            this.InitializeComponent();
        }
        /// <summary>
        /// When the new value is true, the wish-list expander is collapsed; when it is false, it is
        /// shown.
        /// </summary>
        private static void OnGlobalFlagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (e.NewValue == e.OldValue) return;
            if (!string.IsNullOrEmpty(e.NewValue.ToString())) {
                if ((bool)e.NewValue) {
                    ((AStoreMainExpander)d).ui_EpdWishList.Visibility = Visibility.Collapsed;
                } else {
                    ((AStoreMainExpander)d).ui_EpdWishList.Visibility = Visibility.Visible;
                }
            } else {
                ((AStoreMainExpander)d).ui_EpdWishList.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Only expands the matching expander and never collapses the others. None and any other
        /// value change nothing.
        /// </summary>
        private static void OnExpanderTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (e.NewValue == e.OldValue) return;
            OpenSideExpander value = (OpenSideExpander)e.NewValue;
            if (value == OpenSideExpander.Category) {
                ((AStoreMainExpander)d).ui_EpdCategory.IsExpanded = true;
            } else if (value == OpenSideExpander.DownloadStatus) {
                ((AStoreMainExpander)d).ui_EpdDownload.IsExpanded = true;
            } else if (value == OpenSideExpander.WishList) {
                ((AStoreMainExpander)d).ui_EpdWishList.IsExpanded = true;
            }
        }
        /// <summary>
        /// These handlers record the expander that was opened by hand, so the choice is kept in the
        /// shared static model.
        /// </summary>
        private void EpdCategory_Expanded(object sender, RoutedEventArgs e) {
            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.Category;
        }
        private void EpdDownload_Expanded(object sender, RoutedEventArgs e) {
            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;
        }
        private void EpdWishList_Expanded(object sender, RoutedEventArgs e) {
            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.WishList;
        }
    }
}
