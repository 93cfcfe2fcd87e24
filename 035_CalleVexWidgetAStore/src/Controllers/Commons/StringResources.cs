/*
 * Loads a string table from a URL into one shared XmlDataProvider when the StringResourceUrl
 * attached property is set on a UserControl. The static constructor registers the attached
 * property and creates the provider. The property-changed callback then points the provider's
 * Source at the new URL and subscribes to its DataChanged event.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public static class StringResources
    {
        public static readonly DependencyProperty StringResourceUrlProperty;

        /// <summary>
        /// Created once in the static constructor and shared by every element that sets the
        /// attached property, so the most recently set URL decides what it holds.
        /// </summary>
        public static XmlDataProvider StringDataProvider { set; get; }
        public static string StringResourceUrl { set; get; }

        static StringResources()
        {
            StringResourceUrlProperty = DependencyProperty.RegisterAttached(
              "StringResourceUrl",
              typeof(string),
              typeof(StringResources),
              new PropertyMetadata(string.Empty, new PropertyChangedCallback(StringPropertyUrlPropertyChanged))
            );

            StringDataProvider = new XmlDataProvider();
        }

        public static string GetStringResourceUrl(DependencyObject d)
        {
            return ((string)d.GetValue(StringResourceUrlProperty));
        }

        public static void SetStringResourceUrl(DependencyObject d, string value)
        {
            d.SetValue(StringResourceUrlProperty, value);
        }

        private static void StringPropertyUrlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips the registered empty default, since new Uri(string.Empty) would throw
            // UriFormatException.
            if (e.OldValue == e.NewValue || (string)e.NewValue == string.Empty)
                return;

            // Elements that are not UserControls may carry the property, but setting it on them
            // loads nothing.
            if (d is UserControl)
            {
                string resourceUrl = e.NewValue.ToString();
                // new Uri(string) accepts only an absolute URI, so a relative value such as
                // "Strings.xml" throws UriFormatException here.
                StringDataProvider.Source = new Uri(resourceUrl);
                StringDataProvider.DataChanged += new EventHandler(StringDataProvider_DataChanged);
            }
        }

        private static void StringDataProvider_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider prov = ((XmlDataProvider)sender);

            if (prov.Document != null)
            {
                XmlNode documentElement = prov.Document.DocumentElement;
            }
        }

    }
}
