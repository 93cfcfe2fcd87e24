/*
 * Attached StringResourceUrl property that points one shared XmlDataProvider at an XML source. The
 * static constructor registers the property with an empty default and creates the provider.
 * Setting a non-empty URL on a UserControl replaces the provider's Source and subscribes to its
 * DataChanged event. The provider is static, so every control shares it and the most recently set
 * URL wins.
 */
using System;

using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public static class StringResources
    {
        public static readonly DependencyProperty StringResourceUrlProperty;

        public static XmlDataProvider StringDataProvider { get; set; }
        public static string StringResourceUrl { get; set; }

        public static string GetStringResourceUrl(DependencyObject d)
        {
            return (string)d.GetValue(StringResourceUrlProperty);
        }

        public static void SetStringResourceUrl(DependencyObject d, string value)
        {
            d.SetValue(StringResourceUrlProperty, value);
        }

        static StringResources()
        {
            StringResourceUrlProperty = DependencyProperty.RegisterAttached("StringResourceUrl",
                typeof(string), typeof(StringResources),
                new PropertyMetadata(string.Empty, StringPropertyUrlPropertyChanged));
            StringDataProvider = new XmlDataProvider();
        }

        private static void StringPropertyUrlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // An empty string, which is the registered default, is ignored. Clearing the property
            // therefore leaves the provider on its previous source.
            if ((e.OldValue == e.NewValue) || ((string)e.NewValue == (string.Empty)))
                return;

            // Values set on anything other than a UserControl are stored but leave the provider
            // untouched.
            var ur = d as UserControl;
            if (ur != null)
            {
                string responsHeaderStr = e.NewValue.ToString();
                // new Uri(string) needs an absolute URI, so relative or malformed text throws
                // UriFormatException during the property change.
                StringDataProvider.Source = new Uri(responsHeaderStr);
                StringDataProvider.DataChanged += new EventHandler(StringDataProvider_DataChanged);
            }
        }

        private static void StringDataProvider_DataChanged(object sender, EventArgs e)
        {
            // Returns early when the provider holds no document, before DocumentElement is
            // touched.
            if (((XmlDataProvider)sender).Document == null)
                return;
            var root = ((XmlDataProvider)sender).Document.DocumentElement;
        }
    }

    /// <summary>
    /// A plain holder for a single Uri, with no behavior of its own.
    /// </summary>
    public class UriProvider
    {
        public Uri Uri { get; set; }
    }
}
