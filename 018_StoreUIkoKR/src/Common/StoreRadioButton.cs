/*
 * Radio button that, when clicked, points a named XmlDataProvider resource at its Url, so choosing
 * an option reloads the bound data from another address. The Click handler is attached in the
 * constructor, detached on Unloaded and attached again on Loaded. A button that leaves and
 * re-enters the visual tree therefore keeps handling clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// RadioButton class
    /// </summary>
    public class StoreRadioButton : RadioButton
    {
        #region DependencyProperty

        /// <summary>
        /// Data Source Binding
        /// </summary>
        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register("Provider", typeof(string), typeof(StoreRadioButton), new UIPropertyMetadata(""));
        public string Provider
        {
            get { return (string)GetValue(ProviderProperty); }
            set { SetValue(ProviderProperty, value); }
        }

        /// <summary>
        /// Url
        /// </summary>
        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.Register("Url", typeof(string), typeof(StoreRadioButton), new UIPropertyMetadata(""));
        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }
        #endregion


        public StoreRadioButton()
        {
            // Unsubscribed on Unloaded and subscribed again on Loaded.
            this.Click += new RoutedEventHandler(StoreRadioButton_Click);
            this.Unloaded += new RoutedEventHandler(StoreRadioButton_Unloaded);
            this.Loaded += new RoutedEventHandler(StoreRadioButton_Loaded);
        }

        /// <summary>
        /// Each removal before an add keeps exactly one subscription, even though the constructor
        /// has already subscribed before the first Loaded.
        /// </summary>
        private void StoreRadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            this.Click -= new RoutedEventHandler(StoreRadioButton_Click);
            this.Click += new RoutedEventHandler(StoreRadioButton_Click);
            this.Unloaded -= new RoutedEventHandler(StoreRadioButton_Unloaded);
            this.Unloaded += new RoutedEventHandler(StoreRadioButton_Unloaded);
        }

        
        /// <summary>
        /// This handler also removes itself, leaving only the Loaded subscription while the button
        /// is out of the tree; Loaded restores both.
        /// </summary>
        void StoreRadioButton_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Click -= new RoutedEventHandler(StoreRadioButton_Click);
            this.Unloaded -= new RoutedEventHandler(StoreRadioButton_Unloaded);
        }
        
        /// <summary>
        /// Url 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StoreRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // The resource is looked up from this button upward by the key in Provider. If none is
            // found, or it is not an XmlDataProvider, the click does nothing.
            XmlDataProvider xdp = TryFindResource(Provider) as XmlDataProvider;

            if (xdp != null)
            {
                // The whole Source is replaced by Url, not merged with the previous query string.
                xdp.Source = new Uri(Url);
            }
        }
    }
}
