/*
 * Adds a string dependency property, DisplayPropertyName, to a grid view column that builds on the
 * min-width column type; the column only stores the value and does nothing else with it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    public class DisplayPropertyNameSupportedGridViewColumn : MinWidthSupportedGridViewColumn
    {
        public DisplayPropertyNameSupportedGridViewColumn()
        {

        }

        public string DisplayPropertyName
        {
            get { return (string)GetValue(DisplayPropertyNameProperty); }
            set { SetValue(DisplayPropertyNameProperty, value); }
        }

        /// <summary>
        /// Registered with an empty-string default, so reads return "" rather than null until a
        /// value is set.
        /// </summary>
        public static readonly DependencyProperty DisplayPropertyNameProperty =
            DependencyProperty.Register("DisplayPropertyName", typeof(string),
            typeof(DisplayPropertyNameSupportedGridViewColumn),
            new PropertyMetadata(""));
    }
}
