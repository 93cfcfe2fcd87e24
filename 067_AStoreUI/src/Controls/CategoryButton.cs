/*
 * A radio button that carries two bindable strings, Count and Category, for its template to show.
 * It loads its own resource dictionary and default style key so it is styled as its own type
 * rather than as a plain RadioButton.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AStoreUI.Controls
{
    public class CategoryButton : RadioButton
    {
        public static readonly DependencyProperty CountProperty 
            = DependencyProperty.Register("Count", typeof(string), typeof(CategoryButton), new PropertyMetadata());
        public string Count
        {
            get { return (string)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        public static readonly DependencyProperty CategoryProperty
            = DependencyProperty.Register("Category", typeof(string), typeof(CategoryButton), new PropertyMetadata());
        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public CategoryButton()
        {
            // Each instance loads its own copy of this dictionary from the AStoreUI assembly and
            // replaces any Resources set before construction.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/CategoryButton.xaml", UriKind.Relative));
        }

        static CategoryButton()
        {
            // Points the default style lookup at CategoryButton, so a theme style keyed to this
            // type is used instead of the RadioButton one.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(CategoryButton),
                new FrameworkPropertyMetadata(typeof(CategoryButton)));
        }
    }
}
