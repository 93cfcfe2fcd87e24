/*
 * Holds one shared XmlDataProvider for navigation data and lets a UserControl redirect it through
 * an attached NaviUrl property. The static constructor points the provider at a navigation
 * document on the current server address. A UserControl that later sets NaviUrl to a non-empty
 * address replaces the provider's Source, and bindings that use NaviDataProvider then load from
 * the new address.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace AStoreUI.Common
{
    public static class NavigationManager
    {
        #region Attached Property

        /// <summary>
        /// The default is an empty string, which the callback ignores.
        /// </summary>
        public static readonly DependencyProperty NaviUrlProperty =
            DependencyProperty.RegisterAttached("NaviUrl", typeof(string), typeof(NavigationManager),
                                                new PropertyMetadata(string.Empty, new PropertyChangedCallback(NaviUrlPropertyChanged)));

        public static string GetNaviUrl(DependencyObject d)
        {
            return (string)d.GetValue(NaviUrlProperty);
        }
        
        public static void SetNaviUrl(DependencyObject d, string value)
        {
            d.SetValue(NaviUrlProperty, value);
        }
        #endregion

        #region Public Member
        // Navigate 데이터 소스 XmlDataProvider 제공
        //
        public static XmlDataProvider NaviDataProvider { get; set; }

        // Navigate 데이터 소스 URL 제공
        //
        public static string NaviUrlStr { get; set; }
        #endregion

        #region Constructor
        static NavigationManager()
        {
            NaviDataProvider = new XmlDataProvider();
            // Built from the server address when the type is first used, before any NaviUrl value
            // applies.
            NaviDataProvider.Source = new Uri("http://" + ServerAddressManager.GetCurrentServerAddr() + "/common/navigation.as?naviCode=99");
            
        }
        #endregion

        #region Private Method
        
        // Attached Property 값이 바뀔때마다 호출
        // Navigate 데이타 값을 변경하여 준다.
        // Navigate Object는 항상 UserControl이어야 한다.
        private static void NaviUrlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skips unchanged values and empty strings, so clearing NaviUrl keeps the last
            // address.
            if (e.OldValue == e.NewValue || (string)e.NewValue == string.Empty)
                return;

            // Values set on other element types are ignored. The string must be an absolute URI,
            // because new Uri throws on anything else.
            if (d is UserControl)
            {
                String newNaviUrl = e.NewValue.ToString();
                NaviDataProvider.Source = new Uri(newNaviUrl);
            }
        }

        
        #endregion
    }
}
