/*
 * Shows a list of recommended store apps, filled from the "ui_pvdReCommendedData" XmlDataProvider
 * resource, next to a detail panel for the selected app. Each time the provider reloads, the first
 * item is selected, so the panel fills without a click. Selecting an item copies its child
 * elements (image, title, category, seller, rating, price, description, link URIs and yes/no
 * flags) into named elements and dependency properties. SetButtonStatus then uses FreeYn to pick
 * the buy or get button. When AvailableDevice is false, it swaps that button's command, style and
 * tooltip for an incompatible-device state, saving the old values so a later compatible item can
 * restore them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AStoreUI.Common;
using CalleVex.UI.Common;
using System.Windows.Data;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class RecommendedList : UserControl
    {

        #region Properties

        /// <summary>
        /// ServerAddress : 접속할 서버의 url 
        /// </summary>
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register("DataUri", typeof(Uri), typeof(RecommendedList), new PropertyMetadata(DataUriPropertyChanged));

        /// <summary>
        /// Defaults to false; IsRegisteredChanged switches between the registered-phone grid and
        /// the register prompt.
        /// </summary>
        public static readonly DependencyProperty IsRegisteredProperty = DependencyProperty.Register("IsRegistered", typeof(bool), typeof(RecommendedList), new PropertyMetadata(false, IsRegisteredChanged));

        /// <summary>
        /// These four flags are written from the selected item's XML in
        /// RecommendedItems_SelectionChanged; FreeYn and AvailableDevice then drive
        /// SetButtonStatus.
        /// </summary>
        public static readonly DependencyProperty FreeYnProperty = DependencyProperty.Register("FreeYn", typeof(bool), typeof(RecommendedList), new PropertyMetadata(false));

        public static readonly DependencyProperty FreeTrialYnProperty = DependencyProperty.Register("FreeTrialYn", typeof(bool), typeof(RecommendedList), new PropertyMetadata(false));

        public static readonly DependencyProperty AvailableDeviceProperty = DependencyProperty.Register("AvailableDevice", typeof(bool), typeof(RecommendedList), new PropertyMetadata(false));

        public static readonly DependencyProperty BuyYnProperty = DependencyProperty.Register("BuyYn", typeof(bool), typeof(RecommendedList), new PropertyMetadata(false));

        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
        }

        public Uri DataUri
        {
            get
            {
                return (Uri)this.GetValue(DataUriProperty);
            }
            set
            {
                SetValue(DataUriProperty, value);
            }
        }

        public bool IsRegistered
        {
            get
            {
                return (bool)this.GetValue(IsRegisteredProperty);
            }
            set
            {
                SetValue(IsRegisteredProperty, value);
            }
        }

        public bool BuyYn
        {
            get
            {
                return (bool)this.GetValue(BuyYnProperty);
            }
            set
            {
                SetValue(BuyYnProperty, value);
            }
        }

        public bool FreeYn
        {
            get
            {
                return (bool)this.GetValue(FreeYnProperty);
            }
            set
            {
                SetValue(FreeYnProperty, value);
            }
        }

        public bool FreeTrialYn
        {
            get
            {
                return (bool)this.GetValue(FreeTrialYnProperty);
            }
            set
            {
                SetValue(FreeTrialYnProperty, value);
            }
        }

        public bool AvailableDevice
        {
            get
            {
                return (bool)this.GetValue(AvailableDeviceProperty);
            }
            set
            {
                SetValue(AvailableDeviceProperty, value);
            }
        }

        private void RecommendedList_DataChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex raises RecommendedItems_SelectionChanged, so every reload
            // repaints the detail panel; an empty list is left without a selection.
            if (ui_lstRecommendedItems.Items.Count != 0)
            {
                ui_lstRecommendedItems.SelectedIndex = 0;
            }
        }

        #endregion

        public RecommendedList()
        {
            InitializeComponent();

            // The lookup has to follow InitializeComponent, because the provider is defined in the
            // XAML that call loads; FindResource throws if the key is absent.
            var xdp = (System.Windows.Data.XmlDataProvider)this.FindResource("ui_pvdReCommendedData");
            xdp.DataChanged += new System.EventHandler(RecommendedList_DataChanged);
        }

        private static void IsRegisteredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            // True shows the registered-phone grid and hides the register prompt; false does the
            // reverse.
            if ((bool)e.NewValue)
            {
                ((RecommendedList)d).ui_grdRegisteredPhone.Visibility = Visibility.Visible;
                ((RecommendedList)d).ui_tbkRegisterPhone.Visibility = Visibility.Collapsed;
            }
            else
            {
                ((RecommendedList)d).ui_grdRegisteredPhone.Visibility = Visibility.Collapsed;
                ((RecommendedList)d).ui_tbkRegisterPhone.Visibility = Visibility.Visible;
            }
        }

        private void RecommendedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The detail grid is made visible before the type check, so it appears even when the
            // selection was cleared.
            var price = string.Empty; 
            
            //Recommended Detail 추천 앱 초기 선택 시 화면 보여줌
            ui_grdRecommendedDetail.Visibility = Visibility.Visible;

            // When nothing usable is selected, every detail field keeps the values of the previous
            // item.
            if (!(((ListBox)sender).SelectedItem is System.Xml.XmlElement itemElm))
                return;

            ImageSourceConverter ISC = new ImageSourceConverter();

            double rating = 0;
            // A missing appImg leaves the previous image in place, while a missing text element
            // sets the text to null, which displays as empty.
            var appImg = (itemElm.SelectSingleNode("appImg")) == null ? null : itemElm.SelectSingleNode("appImg").InnerText;
            if (appImg != null)
                ui_imgContent.Source = ISC.ConvertFromString(appImg) as ImageSource;
            ui_tbkProductName.Text = (itemElm.SelectSingleNode("appTitle")) == null ? null : itemElm.SelectSingleNode("appTitle").InnerText;
            ui_tbkProductName.ToolTip = ui_tbkProductName.Text;
            ui_tbkCategory.Text = (itemElm.SelectSingleNode("categoryName")) == null ? null : itemElm.SelectSingleNode("categoryName").InnerText; 
            ui_tbkSellerID.Text = (itemElm.SelectSingleNode("sellerName")) == null ? null : itemElm.SelectSingleNode("sellerName").InnerText;
            
            // The rating is parsed with the current culture and truncated by the int cast, so
            // "3.7" shows 3 stars; a missing element gives 0, and non-numeric text throws
            // FormatException.
            var Rating = (itemElm.SelectSingleNode("appRating")) == null ? null : itemElm.SelectSingleNode("appRating").InnerText;
            if(Rating != null)
                rating = double.Parse(Rating);
            (VisualTreeSearch.GetDescendantByType(this.ui_grdRecommendedDetail, typeof(RatingControl)) as RatingControl).Rating = (int)rating;

            price = itemElm.SelectSingleNode("appPrice") == null ? null : itemElm.SelectSingleNode("appPrice").InnerText;
            // Only the exact strings "0", "0.0" and "0.00" count as free; anything else, including
            // null from a missing appPrice, shows the selling-price panel with the raw text.
            if (price == "0" || price == "0.0" || price == "0.00")
            {
                ui_viewSellingPrice.Visibility = Visibility.Collapsed;
                ui_viewFreePrice.Visibility = Visibility.Visible;
            }
            else
            {
                ui_tbkSellingPrice.Text = price;
                ui_viewFreePrice.Visibility = Visibility.Collapsed;
                ui_viewSellingPrice.Visibility = Visibility.Visible;
            }
            ui_tbkDescription.Text = (itemElm.SelectSingleNode("appDesc")) == null ? null : itemElm.SelectSingleNode("appDesc").InnerText;
            // The link URIs are kept as Content of hidden labels rather than in fields.
            ui_lblHiddenViewDetailUri.Content = (itemElm.SelectSingleNode("viewDetailUrl")) == null ? null : itemElm.SelectSingleNode("viewDetailUrl").InnerText;
            ui_lblHiddenBuyButtonUri.Content = (itemElm.SelectSingleNode("buyUri")) == null ? null : itemElm.SelectSingleNode("buyUri").InnerText;
            ui_lblHiddenFreeTrialUri.Content = (itemElm.SelectSingleNode("freeTrialUrl")) == null ? null : itemElm.SelectSingleNode("freeTrialUrl").InnerText;
            ui_lblHiddenCartUri.Content = (itemElm.SelectSingleNode("wishListuri")) == null ? null : itemElm.SelectSingleNode("wishListuri").InnerText;
            ui_lblHiddenGetUri.Content = (itemElm.SelectSingleNode("getUri")) == null ? null : itemElm.SelectSingleNode("getUri").InnerText;
            // bool.Parse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace. Other text throws before SetButtonStatus runs, so the buttons keep their
            // previous state.
            BuyYn = (itemElm.SelectSingleNode("buyYn")) == null ? false : bool.Parse(itemElm.SelectSingleNode("buyYn").InnerText);
            FreeYn = (itemElm.SelectSingleNode("freeYN")) == null ? false : bool.Parse(itemElm.SelectSingleNode("freeYN").InnerText);
            FreeTrialYn = (itemElm.SelectSingleNode("freeTrialYn")) == null ? false : bool.Parse(itemElm.SelectSingleNode("freeTrialYn").InnerText);
            AvailableDevice = (itemElm.SelectSingleNode("availableDevice")) == null ? false : bool.Parse(itemElm.SelectSingleNode("availableDevice").InnerText);
           
            // Must run after the four flags above are assigned, since it reads them.
            SetButtonStatus();
        }

        /// <summary>
        /// Buy and get are mutually exclusive on FreeYn. Both buttons receive the same
        /// AvailableDevice state, so the hidden one is switched as well.
        /// </summary>
        private void SetButtonStatus()
        {
            if (FreeYn)
                ui_btnBuy.Visibility = Visibility.Collapsed;
            else
                ui_btnBuy.Visibility = Visibility.Visible;
            SetButtonToolTip(ui_btnBuy, AvailableDevice);

            if (FreeYn)
                ui_btnGet.Visibility = Visibility.Visible;
            else
                ui_btnGet.Visibility = Visibility.Collapsed;
            SetButtonToolTip(ui_btnGet, AvailableDevice);
        }

        /// <summary>
        /// Entry i of each saved value array belongs to entry i here, so adding or reordering
        /// properties changes what is restored where.
        /// </summary>
        private static readonly DependencyProperty[] _savedButtonProperties = { Button.CommandProperty, Button.CommandParameterProperty, FrameworkElement.StyleProperty, FrameworkElement.ToolTipProperty };

        /// <summary>
        /// Per button, holds the local values read with ReadLocalValue (which may be
        /// DependencyProperty.UnsetValue) and the original Resources. An entry exists only while
        /// that button is in the incompatible state.
        /// </summary>
        private readonly Dictionary<Button, Tuple<object[], ResourceDictionary>> _savedButtonStates = new Dictionary<Button, Tuple<object[], ResourceDictionary>>();

        /// <summary>
        /// When enabled is true, a button disabled earlier gets back its previous Command, style,
        /// resources and tooltip.
        /// </summary>
        private void SetButtonToolTip(object obj, bool enabled)
        {
            if (enabled)
            {
                // Enabling a button that was never disabled does nothing. Resources are put back
                // before the saved properties are restored.
                if (obj is Button enabledBtn && _savedButtonStates.TryGetValue(enabledBtn, out var saved))
                {
                    enabledBtn.Resources = saved.Item2;
                    for (int i = 0; i < _savedButtonProperties.Length; i++)
                        Converters.MultiButtonStatusConverter.RestoreValue(enabledBtn, _savedButtonProperties[i], saved.Item1[i]);
                    // Removing the entry lets the next disable capture fresh values.
                    _savedButtonStates.Remove(enabledBtn);
                }
            }
            else
            {
                if (obj is Button btn)
                {
                    // Only the first disable captures state. Selecting several incompatible apps
                    // in a row therefore keeps the original values instead of overwriting them
                    // with the disabled ones.
                    if (!_savedButtonStates.ContainsKey(btn))
                    {
                        var values = new object[_savedButtonProperties.Length];
                        for (int i = 0; i < _savedButtonProperties.Length; i++)
                            values[i] = btn.ReadLocalValue(_savedButtonProperties[i]);
                        _savedButtonStates[btn] = Tuple.Create(values, btn.Resources);
                    }
                    btn.Command = null;
                    btn.CommandParameter = null;
                    // Each call loads a new copy of the button theme dictionary, and the
                    // replacement style is then resolved from it.
                    btn.Resources = (System.Windows.ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreButtons.xaml", UriKind.Relative)); ;
                    btn.Style = btn.FindResource("ui_stlEnabledSubBuy") as Style;
                }

                AStoreToolTip tooltip = new AStoreToolTip();
                tooltip.HasTitle = false;
                // The tooltip binding reads the incompatible-device message by XPath from the
                // shared string provider and replaces the button's ToolTip. The local value saved
                // above is what gets restored later.
                Binding Target = new Binding();
                Target.Mode = BindingMode.Default;
                Target.Source = StringResources.StringDataProvider;
                Target.XPath = @"stringRes/inCompatibleMsg";

                if (obj is Button tooltipbtn)
                {
                    tooltipbtn.SetBinding(Button.ToolTipProperty, Target);
                }
            }
        }
    }
}
