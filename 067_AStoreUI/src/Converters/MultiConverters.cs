/*
 * Multi-value converters that drive WPF controls by side effect instead of by their return value.
 * Each Convert reads flags or prices from its values array, mostly as XmlElement inner text, then
 * changes the control passed in values[0] (visibility, enabled state, style, tooltip, command or
 * text binding) and returns null; each ConvertBack returns null. Missing, unset or unparseable
 * flags count as false, and a phone counts as connected when AStoreDevice.GetDefaultPhone returns
 * a non-empty string. The two button converters share MultiButtonStatusConverter's save and
 * restore helpers, which keep a button's Command and CommandParameter on an attached property
 * while an incompatible state has them cleared.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows.Controls;
using System.Xml;
using System.Globalization;
using AStoreUI.Common;
using Microsoft.Win32;
using AStoreUI.Controls;

namespace AStoreUI.Converters
{
    /// <summary>
    /// Chooses which string resource the TextBlock in values[0] shows; values[1] carries the
    /// compatibility flag as an XmlElement whose inner text is a boolean.
    /// </summary>
    public class ViewCompatibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a target there is nothing to bind, so the converter stops here; a missing
            // values[1] only means the flag counts as false.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            bool bRet = false;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                bRet = false;
            }
            else
            {
                // TryParse accepts "True" or "false" in any letter case; any other text leaves
                // bRet false, which selects the incompatible message when a phone is connected.
                bool.TryParse(((System.Xml.XmlElement)values[1]).InnerText, out bRet);
            }
            TextBlock tipContent = values[0] as TextBlock;

            // A new Binding to the shared XML string provider is built on each call; only its
            // XPath differs between the three cases below.
            Binding b = new Binding();
            b.Mode = BindingMode.Default;
            b.Source = StringResources.StringDataProvider;
            //判断是否连接手机
            if (String.IsNullOrEmpty(AStoreDevice.GetDefaultPhone()))
            {
                // With no phone connected the compatibility flag is ignored and the check-app
                // message is shown.
                b.XPath = "stringRes/chkAppMsg";
                b.Converter = new XmlElementConverter();
                if (tipContent != null)
                {
                  // Setting the binding on the TextBlock itself replaces any earlier Text binding,
                  // so repeated conversions switch the message in place.
                  tipContent.SetBinding(TextBlock.TextProperty, b);
                }
            }
            else
            {
                //如果连接手机，判断兼容性，提示不同内容
                if (bRet)
                {
                    //compatiblePhoneMsg
                    b.XPath = "stringRes/compatiblePhoneMsg";
                    b.Converter = new XmlElementConverter();
                    if (tipContent != null)
                    {
                        tipContent.SetBinding(TextBlock.TextProperty, b);
                    }
                }
                else
                {
                    //incompatiblePhoneMsg
                    b.XPath = "stringRes/incompatiblePhoneMsg";
                    b.Converter = new XmlElementConverter();
                    if (tipContent != null)
                    {
                        tipContent.SetBinding(TextBlock.TextProperty, b);
                    }
                }
            }
            // The displayed text reaches the TextBlock through the binding set above, not through
            // this return value.
            return null;
        }

        /// <summary>
        /// Conversion is one-way; nothing is written back to the sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// 多数据绑定到容器的IsVisible中
    /// </summary>
    public class MultiContextMenuStatusConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] is the MenuItem, values[1] the flag that decides Buy versus Get visibility,
        /// values[2] the flag that decides enabled state; parameter names the item's role.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            bool bRet = false;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                bRet = false;
            }
            else
            {
                // values[1] and values[2] are read as XmlElement nodes whose inner text is a
                // boolean.
                bool.TryParse((values[1] as XmlElement).InnerText, out bRet);
            }
            bool bRuning = false;
            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                bRuning = false;
            }
            else
            {
                bool.TryParse((values[2] as XmlElement).InnerText, out bRuning);
            }

            MenuItem menuContent = values[0] as MenuItem;
            // Buy and Get are mirror images: with values[1] true the Get item shows and the Buy
            // item collapses, with it false the reverse; any other parameter, null included,
            // leaves the item untouched.
            switch (parameter as string)
            {
                case "Buy":
                    menuContent.Visibility = bRet ? Visibility.Collapsed : Visibility.Visible;
                    // For both roles the enabled state follows values[2], so a missing or
                    // unparseable values[2] disables the item.
                    menuContent.IsEnabled = bRuning ? true : false;
                    break;
                case "Get":
                    menuContent.Visibility = bRet ? Visibility.Visible : Visibility.Collapsed;
                    menuContent.IsEnabled = bRuning ? true : false;
                    break;
                default:
                    break;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    } 
    /// <summary>
    /// 多条件时value转换处理，Button
    /// </summary>
    public class MultiButtonStatusConverter : IMultiValueConverter
    {
        /// <summary>
        /// Attached slot holding a two-element array {Command, CommandParameter} as returned by
        /// ReadLocalValue, so each entry may be a binding expression, UnsetValue or a plain value.
        /// </summary>
        internal static readonly DependencyProperty SavedCommandProperty =
            DependencyProperty.RegisterAttached("SavedCommand", typeof(object), typeof(MultiButtonStatusConverter));

        /// <summary>
        /// Puts one saved local value back in its earlier form: a binding expression is re-created
        /// from its parent binding, UnsetValue clears the property so styled or inherited values
        /// apply again, and anything else is set directly.
        /// </summary>
        internal static void RestoreValue(Button button, DependencyProperty dp, object saved)
        {
            BindingExpressionBase expr = saved as BindingExpressionBase;
            if (expr != null)
                BindingOperations.SetBinding(button, dp, expr.ParentBindingBase);
            else if (saved == DependencyProperty.UnsetValue)
                button.ClearValue(dp);
            else
                button.SetValue(dp, saved);
        }

        /// <summary>
        /// Keeps the button's own Command and CommandParameter before an incompatible pass clears
        /// them; a later pass keeps what was saved first.
        /// </summary>
        internal static void SaveCommand(Button button)
        {
            // Only the first incompatible pass saves; a later pass would otherwise record the null
            // that the first pass set and lose the real command.
            if (button.ReadLocalValue(SavedCommandProperty) == DependencyProperty.UnsetValue)
            {
                button.SetValue(SavedCommandProperty, new object[] { button.ReadLocalValue(Button.CommandProperty), button.ReadLocalValue(Button.CommandParameterProperty) });
            }
        }

        /// <summary>
        /// Gives back the Command and CommandParameter that SaveCommand kept, if any.
        /// </summary>
        internal static void RestoreCommand(Button button)
        {
            object[] saved = button.ReadLocalValue(SavedCommandProperty) as object[];
            if (saved != null)
            {
                RestoreValue(button, Button.CommandProperty, saved[0]);
                RestoreValue(button, Button.CommandParameterProperty, saved[1]);
                // Clearing the slot after restoring lets the next incompatible pass save the
                // button's current command afresh.
                button.ClearValue(SavedCommandProperty);
            }
        }
        /// <summary>
        /// values: [0] the Button, [1] the flag deciding Buy versus Get, [3] the compatibility
        /// flag, [4] the free-trial flag; parameter names the button's role.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool bFlag = false;
            //处理绑定的数据为空，退出
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }   

            bool bRet = false;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                bRet = false;
            }
            else
            {
                bool.TryParse(((System.Xml.XmlElement)values[1]).InnerText, out bRet);
            }
            bool bRuning=false;
            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                bRuning = false;
            }
            else
            {
                bool.TryParse((values[2] as XmlElement).InnerText, out bRuning);
            }
            bool bIsCompatible = false;
            // With no phone connected the button counts as compatible whatever values[3] holds;
            // with a phone connected and values[3] missing it counts as incompatible, but bFlag
            // stays false so no incompatible styling follows.
            if (values[3] == DependencyProperty.UnsetValue || values[3] == null)
            {
                if (String.IsNullOrEmpty(AStoreDevice.GetDefaultPhone()))
                    bIsCompatible = true;
                else
                    bIsCompatible = false;
            }
            else
            {
                bool.TryParse((values[3] as XmlElement).InnerText, out bIsCompatible);
                // bFlag records that a compatibility value actually arrived; the incompatible
                // branch requires it. Example: phone connected and values[3] text "False" give
                // bIsCompatible false and bFlag true, so a Buy button loses its command and gets
                // the disabled-looking style.
                bFlag = true;
                if (String.IsNullOrEmpty(AStoreDevice.GetDefaultPhone()))
                    bIsCompatible = true;
            }
            bool bFreeTrail = false;
            if (values[4] == DependencyProperty.UnsetValue || values[4] == null)
            {
                bFreeTrail = false;
            }
            else
            {
                bool.TryParse((values[4] as XmlElement).InnerText, out bFreeTrail);
            }
            Button button = values[0] as Button;

            switch (parameter as string)
            {
                case "Buy":
                    // Buy and Get mirror each other on values[1]: true shows Get and collapses
                    // Buy.
                    button.Visibility = bRet ? Visibility.Collapsed : Visibility.Visible;
                    break;
                case "Get":
                    button.Visibility = bRet ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "FreeTrial":
                    button.Visibility = bFreeTrail ? Visibility.Visible : Visibility.Collapsed;
                    break;
                // Cart buttons keep their visibility here and, below, their style and command.
                case "Cart":
                    break;
                default:
                    break;
            }

            //Compatible MSG Bind
            if (!bIsCompatible && bFlag && (string)parameter != "Cart")
            {
                // Null checks guard the button, since values[0] may be some other element when the
                // as cast fails.
                if (button != null)
                {
                    // The command is saved before being nulled so a later compatible pass can put
                    // it back; reversing these steps would save the null instead.
                    SaveCommand(button);
                    //设置实际处理命令为空
                    button.Command = null;
                    button.CommandParameter = null;
                    //设置显示按钮和实际处理命令为空
                    button.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreButtons.xaml", UriKind.Relative));
                    button.Style = button.FindResource("ui_stlEnabledSubBuy") as System.Windows.Style;
                }
                //绑定ToolTip
                AStoreToolTip tooltips = new AStoreToolTip();
                tooltips.HasTitle = false;
                Binding b = new Binding();
                b.Mode = BindingMode.Default;
                b.Source = StringResources.StringDataProvider;
                // The tooltip text comes from the same XML string provider as the other messages,
                // selected by XPath.
                b.XPath = "stringRes/inCompatibleMsg";
                if (button != null)
                {
                    button.SetBinding(Button.ToolTipProperty, b);
                }
            }
            else
            {
                if ((string)parameter != "Cart")
                {
                    if (button != null)
                    {
                        // The compatible branch swaps the style back and restores a Command
                        // cleared by an earlier incompatible pass.
                        RestoreCommand(button);
                        // Restoring before restyling returns whatever Command the button had
                        // before the first incompatible pass; if nothing was saved RestoreCommand
                        // leaves the command as it is.
                        button.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreButtons.xaml", UriKind.Relative));
                        button.Style = button.FindResource("ui_stlSubBuy") as System.Windows.Style;
                    }
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// 根据XPath的值确定是否处理某项内容
    /// </summary>
    public class ElementVisibleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Shows or collapses values[0] from a boolean in values[1], given as an XmlElement or a
        /// plain string; parameter "True" maps true to Visible, "False" inverts the mapping.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool bParameter = true;
            bool bValue = false;
            string stringElement = string.Empty;
            UIElement element;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }
            if (values[1] is System.Xml.XmlElement)
            {
                stringElement = (values[1] as System.Xml.XmlElement).InnerText;
            }
            else
            {
                stringElement = values[1] as string;
            }
            // Unparseable text, or a values[1] that is neither XmlElement nor string, leaves
            // bValue false.
            bool.TryParse(stringElement, out bValue);
            element = values[0] as UIElement;

            // bool.Parse throws on a null parameter or on text other than True or False in any
            // letter case, so every binding using this converter must pass one of them.
            if (!bool.Parse(parameter as string))
            {
                if (bValue)
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // bParameter is always true, so this holds whenever parameter parsed true:
                // parameter "True" with values[1] "true" gives Visible, with "false" gives
                // Collapsed.
                if (bool.Parse(parameter as string) == bParameter)
                {
                    if (bValue)
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        element.Visibility = Visibility.Collapsed;
                    }
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    } 
    /// <summary>
    /// 获取免费信息
    /// </summary>
    public class ZeroPriceVisibleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Treats values[1] as price text, from a string or an XmlElement, and sets the visibility
        /// of values[0] by whether the price is zero; parameter "True" shows on zero, "False" hides
        /// on zero.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool bParameter = true;
            string stringElement = string.Empty;
            UIElement element;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }
            // A string is taken as is; any other value is read as an XmlElement's inner text.
            if (values[1] is string)
            {
                stringElement = (string)values[1];
            }
            else
            {
                stringElement = (values[1] as System.Xml.XmlElement).InnerText;
            }
            
            element = values[0] as UIElement;

            if (!bool.Parse(parameter as string))
            {
                // Zero is recognised only by the exact text "0", "0.0" or "0.00"; "0.000", "0,00"
                // or padded text count as nonzero.
                if (stringElement == "0" || stringElement == "0.0" || stringElement == "0.00")
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Same comparison as in ElementVisibleConverter: reached only when parameter
                // parsed true, and always satisfied.
                if (bool.Parse(parameter as string) == bParameter)
                {
                    if (stringElement == "0" || stringElement == "0.0" || stringElement == "0.00")
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        element.Visibility = Visibility.Collapsed;
                    }
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    public class MultiFreePriceVisibleConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[1] is the price and values[2] the market price, both as XmlElement text; the
        /// element counts as free only when both are zero, and if either input is missing the
        /// element is left unchanged.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool bParameter = true;
            string stringPrice = string.Empty;
            string stringMarketPrice = string.Empty;
            bool bPrice = false;
            bool bMarketPrice = false;
            UIElement element;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            stringPrice = (values[1] as XmlElement).InnerText;

            // Zero is matched on the same three exact spellings as in ZeroPriceVisibleConverter.
            if (stringPrice == "0" || stringPrice == "0.0" || stringPrice == "0.00")
            {
                bPrice = true;
            }
            else
            {
                bPrice = false;
            }


            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                return null;
            }

            stringMarketPrice = (values[2] as XmlElement).InnerText;

            if (stringMarketPrice == "0" || stringMarketPrice == "0.0" || stringMarketPrice == "0.00")
            {
                bMarketPrice = true;
            }
            else
            {
                bMarketPrice = false;
            }
 
            element = values[0] as UIElement;

            if (!bool.Parse(parameter as string))
            {
                // Example: price "0.00" and market price "12" give bPrice true and bMarketPrice
                // false, so with parameter "False" the element is Visible and with "True" it is
                // Collapsed.
                if (bPrice && bMarketPrice)
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (bool.Parse(parameter as string) == bParameter)
                {
                    if (bPrice && bMarketPrice)
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        element.Visibility = Visibility.Collapsed;
                    }
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 多条件时value转换处理，Button
    /// </summary>
    public class DetailMultiButtonStatusConverter : IMultiValueConverter
    {
        /// <summary>
        /// Detail-page counterpart of MultiButtonStatusConverter with six inputs: [0] the Button,
        /// [2] the installed flag deciding Buy versus Get, [3] the compatibility flag, [5] the
        /// free-trial flag.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool bFlag = false;
            //处理绑定的数据为空，退出
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            bool bRet = false;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                bRet = false;
            }
            else
            {
                bool.TryParse(((System.Xml.XmlElement)values[1]).InnerText, out bRet);
            }
            bool bInstalled = false;
            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                bInstalled = false;
            }
            else
            {
                bool.TryParse(((System.Xml.XmlElement)values[2]).InnerText, out bInstalled);
            }
            // Unlike MultiButtonStatusConverter, compatibility here does not consult the phone:
            // any delivered values[3] whose text is not "true" marks the button incompatible,
            // while a missing one sets no flag and so no incompatible styling.
            bool bIsCompatible = false;
            if (values[3] == DependencyProperty.UnsetValue || values[3] == null)
            {
                bIsCompatible = false;
            }
            else
            {
                bFlag = true;
                bool.TryParse((values[3] as XmlElement).InnerText, out bIsCompatible);
            }
            bool bRuning = false;
            if (values[4] == DependencyProperty.UnsetValue || values[4] == null)
            {
                bRuning = false;
            }
            else
            {
                bool.TryParse((values[4] as XmlElement).InnerText, out bRuning);
            }
            bool bFreeTrail = false;
            if (values[5] == DependencyProperty.UnsetValue || values[5] == null)
            {
                bFreeTrail = false;
            }
            else
            {
                bool.TryParse((values[5] as XmlElement).InnerText, out bFreeTrail);
            }

            Button button = values[0] as Button;

            switch (parameter as string)
            {
                case "Buy":
                    // A Buy button stays collapsed until the installed state is known, then shows
                    // only when not installed.
                    if (values[2]!=null&&values[2]!= DependencyProperty.UnsetValue)
                    {
                        button.Visibility = bInstalled ? Visibility.Collapsed : Visibility.Visible;
                    }
                    else
                    {
                        button.Visibility = Visibility.Collapsed;
                    }
                    break;
                case "Get":
                    // A missing installed flag counts as not installed, which collapses the Get
                    // button.
                    button.Visibility = bInstalled ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "FreeTrial":
                    button.Visibility = bFreeTrail ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "Cart":
                    break;
                default:
                    break;
            }

            //Compatible MSG Bind
            if (!bIsCompatible && bFlag && (string)parameter != "Cart")
            {
                // Uses the same attached save slot as MultiButtonStatusConverter, so a command
                // saved by either converter is restored by either; the button is used without a
                // null check, so values[0] must be a Button unless parameter is "Cart".
                MultiButtonStatusConverter.SaveCommand(button);
                //设置实际处理命令为空
                button.Command = null;
                button.CommandParameter = null;

                //设置显示按钮
                button.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreButtons.xaml", UriKind.Relative));
                // Same theme dictionary and disabled-looking style key as the list converter, so
                // both pages show incompatible buttons alike.
                button.Style = button.FindResource("ui_stlEnabledSubBuy") as System.Windows.Style;

                //绑定ToolTip
                AStoreToolTip tooltips = new AStoreToolTip();
                tooltips.HasTitle = false;
                Binding b = new Binding();
                b.Mode = BindingMode.Default;
                b.Source = StringResources.StringDataProvider;
                b.XPath = "stringRes/inCompatibleMsg";
                button.SetBinding(Button.ToolTipProperty, b);
            }
            else
            {
                if ((string)parameter != "Cart")
                {
                    // Restores any command saved by an earlier incompatible pass before swapping
                    // the normal style back in.
                    MultiButtonStatusConverter.RestoreCommand(button);
                    button.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreButtons.xaml", UriKind.Relative));
                    button.Style = button.FindResource("ui_stlSubBuy") as System.Windows.Style;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
