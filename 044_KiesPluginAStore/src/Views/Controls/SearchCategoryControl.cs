/*
 * Lists categories in a ListBox and lets a bound category ID drive the selection. When
 * SelectedCategoryID changes, the callback scans the items and moves SelectedIndex to the Category
 * whose CategoryID equals the new value.
 */
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views.Controls;
using System;
using System.Windows.Controls;
using System.Windows;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class SearchCategoryControl : ListBox
    {
        #region Dependency Property Definition

        public static readonly DependencyProperty SelectedCategoryIDProperty =
            DependencyProperty.Register("SelectedCategoryID", typeof(string), typeof(SearchCategoryControl),
            new PropertyMetadata(new PropertyChangedCallback(OnSelectedCategoryIDChanged)));

        #endregion

        #region  Property Definition
        public string SelectedCategoryID
        {
            get { return (string)GetValue(SelectedCategoryIDProperty); }
            set { SetValue(SelectedCategoryIDProperty, value); }
        }
        #endregion

        static SearchCategoryControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchCategoryControl), new FrameworkPropertyMetadata(typeof(SearchCategoryControl)));
        }

        public SearchCategoryControl()
            : base()
        {
        }

        private static void OnSelectedCategoryIDChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var l_self = obj as SearchCategoryControl;
            if (null == l_self) return;

            var newId = args.NewValue as string;

            // Every item must be a Category, or the foreach cast throws. The loop does not stop at
            // a match, so with duplicate IDs the last one is selected, and with no match
            // SelectedIndex keeps its value. For example, with IDs A, B and C, a new value of B
            // gives SelectedIndex 1.
            foreach (Category category in l_self.Items)
            {
                if (category.CategoryID == newId)
                {
                    l_self.SelectedIndex = l_self.Items.IndexOf(category);
                }
            }
        }
    }
}
