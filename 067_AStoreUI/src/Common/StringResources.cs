/*
 * Shares one XmlDataProvider for string resources across the application. Setting the attached
 * StringResourceUrl property on a UserControl points that provider at the given URI and subscribes
 * to its DataChanged event. Once a document is loaded, its root element is handed to
 * ValidationCheck.SetValidation. The static StringResourceUrl property is a separate field that
 * the attached property does not write.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Xml;

namespace AStoreUI.Common
{
    public static class StringResources
    {
        private static XmlDataProvider _provider;
        private static string _url;
        public static XmlDataProvider StringDataProvider { get => _provider; set => _provider = value; }
        public static string StringResourceUrl { get => _url; set => _url = value; }

        public static readonly DependencyProperty StringResourceUrlProperty =
            DependencyProperty.RegisterAttached("StringResourceUrl", typeof(string), typeof(StringResources),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(StringPropertyUrlPropertyChanged)));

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
            StringDataProvider = new XmlDataProvider();
        }

        private static void StringPropertyUrlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // An unchanged or empty URL leaves the provider's Source as it was.
            if (e.OldValue == e.NewValue || (string)e.NewValue == string.Empty) return;


            if (d is UserControl)
            {
                string strUrl = e.NewValue.ToString();
                // Because the provider is shared, the last UserControl to set a URL decides the
                // source for all of them.
                StringDataProvider.Source = new Uri(strUrl);

                // EventHandler 정의
                StringDataProvider.DataChanged += new EventHandler(StringDataProvider_DataChanged);
            }
        }

        /// <summary>
        /// Runs each time the provider's data changes; a change that leaves no Document is skipped.
        /// </summary>
        private static void StringDataProvider_DataChanged(object sender, EventArgs e)
        {
            if (((XmlDataProvider)sender).Document != null)
            {
                XmlElement root = ((XmlDataProvider)sender).Document.DocumentElement;

                ValidationCheck.SetValidation(root);
            }
        }
    }
}
