/*
 * Picks the header template for a column header view model. Each ColumnHeaderType handled here
 * maps to one of the three settable templates. Anything that is not a ColumnHeaderViewModel, or
 * has a header type with no case here, gets null, so no template is chosen for it.
 */
using Kies.UI.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.Phonebook.Views
{
    public class ListColumnHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CheckboxHeaderTemplate { get; set; }
        public DataTemplate NormalTemplate { get; set; }
        public DataTemplate PhoneNumberHeaderTemplate{ get; set; }


        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            if (!(item is ColumnHeaderViewModel))
            {
                return null;
            }

            ColumnHeaderViewModel cvvm = item as ColumnHeaderViewModel;

            // CheckboxHeader, Normal and PhoneNumberHeader are the only values with a template,
            // and any of these three still returns null if its template property was never set.
            switch (cvvm.HeaderType)
            {
                case ColumnHeaderType.CheckboxHeader:
                    return CheckboxHeaderTemplate;
                case ColumnHeaderType.Normal:
                    return NormalTemplate;
                case ColumnHeaderType.PhoneNumberHeader:
                    return PhoneNumberHeaderTemplate;
                default:
                    return null;
            }
        }
    }
}
