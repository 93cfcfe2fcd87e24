/*
 * WPF binding converters for XML-bound views. The single-value converters unwrap XmlElement or
 * XmlAttribute text, turn a price string into a visibility word, or build a BitmapImage from a
 * URI. The multi-value converters take a target element in values[0] and a data value in
 * values[1]. They act by side effect: they set Visibility on the element they are handed, or load
 * an image onto it through BitmapFactory, and return null to the binding. When values[0] is null
 * or DependencyProperty.UnsetValue, every multi-value converter returns without touching anything.
 * ConvertBack throws NotSupportedException, returns null, or, in PriceVisibilityConverter, passes
 * the value through.
 */
using CalleVex.Widget.AStore.Controllers.Commons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    #region multi binding for Control
    /// <summary>
    /// Shows or hides the Button in values[0] from a flag in values[1], with the string parameter
    /// choosing which sense applies.
    /// </summary>
    public class MultiButtonStatusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without the button there is nothing to change, so the binding just gets null.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null) return null;

            bool result = false;
            // A missing flag counts as false, so with "buy" the button is shown and with "get" it
            // is hidden.
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                result = false;
            }
            else
            {
                // The flag is read through its text, so a bool true ("True") or the string "true"
                // parses; other text such as "yes" leaves result false, because TryParse sets it
                // to false on failure.
                Boolean.TryParse(values[1].ToString(), out result);
            }

            Button btnObject = (Button)values[0];
            // The parameter must be a string and is matched case-insensitively; any value other
            // than "buy" or "get" leaves Visibility as it was.
            switch (((string)parameter).ToLower())
            {
                case "buy": btnObject.Visibility = !result ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "get": btnObject.Visibility = result ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }

            // The binding's own result is always null; the only visible effect is the Visibility
            // set above.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Same rule as MultiButtonStatusConverter, applied to a MenuItem so that a context-menu entry
    /// follows the same buy/get flag.
    /// </summary>
    public class MultiContextMenuStatusConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null) return null;

            bool result = false;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                result = false;
            }
            else
            {
                Boolean.TryParse(values[1].ToString(), out result);
            }

            // values[0] must be a MenuItem; the cast throws for any other element type.
            MenuItem ViewDetailsItem = (MenuItem)values[0];
            switch (((string)parameter).ToLower())
            {
                case "buy": ViewDetailsItem.Visibility = !result ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "get": ViewDetailsItem.Visibility = result ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    #endregion



    /// <summary>
    /// Unwraps an XmlElement to its InnerText, which joins the text of all its descendants; any
    /// other value, null included, passes through unchanged.
    /// </summary>
    [ValueConversion(typeof(XmlElement), typeof(String))]
    public class XmlElementConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is XmlElement)
            {
                return (value as XmlElement).InnerText;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }



        #endregion
    }

    /// <summary>
    /// Attribute counterpart of XmlElementConverter: an XmlAttribute becomes its InnerText, and
    /// anything else is returned as is.
    /// </summary>
    [ValueConversion(typeof(XmlAttribute), typeof(String))]
    public class XmlAttributeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is XmlAttribute)
            {
                return (value as XmlAttribute).InnerText;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }



        #endregion
    }

    /// <summary>
    /// 가격 정보 있는 경우/ 없는 경우 Element를 보이고 숨기는 역할
    /// </summary>
    [ValueConversion(typeof(String), typeof(String))]
    public class PriceVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns the words "Visible" or "Collapsed" as strings, not Visibility values. For
        /// example, "1,000" gives "Visible", while null, a non-string value, "" or "   " (blank
        /// after Trim) give "Collapsed".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string res = "Collapsed";

            string priceInfo = value as string;

            if (priceInfo != null)
            {
                if (priceInfo.Trim().Length > 0)
                {
                    res = "Visible";
                }
            }

            return res;
        }

        /// <summary>
        /// Passes the value back unchanged rather than mapping a visibility word back to a price.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }



        #endregion
    }

    /// <summary>
    /// Text가 0인 경우 숨김 또는 뒤집음
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(Object))]
    public class ZeroPriceVisibleConverter : IMultiValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// values[0] is the UIElement to show or hide and values[1] is the price text. Parameter
        /// "false" shows the element for a non-zero price; "true" shows it only for a zero price.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool REVERSE = true;
            string txt = string.Empty;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null) return null;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null) return null;

            // A string is used as is; any other value is cast to XmlElement and its InnerText is
            // used, so values[1] must be one of those two types.
            if (values[1] is String)
            {
                txt = (String)values[1];
            }

            else
            {
                txt = ((XmlElement)values[1]).InnerText;
            }

            UIElement ui = (UIElement)values[0];
            // bool.Parse accepts "true" or "false" in any letter case and throws for anything
            // else, a null parameter included.
            bool REVERT = bool.Parse(parameter as string);
            if (REVERT == false)
            {
                // Only the exact texts "0", "0.0" and "0.00" count as zero. With parameter
                // "false", "0.00" collapses the element, but "0.000" or " 0" count as non-zero and
                // show it.
                if (txt != "0" && txt != "0.0" && txt != "0.00")
                {
                    ui.Visibility = Visibility.Visible;
                }
                else
                {
                    ui.Visibility = Visibility.Collapsed;
                }

            }
            else if (REVERT == REVERSE)
            {
                if (txt == "0" || txt == "0.0" || txt == "0.00")
                {
                    ui.Visibility = Visibility.Visible;
                }
                else
                {
                    ui.Visibility = Visibility.Collapsed;
                }

            }

            return null;


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }


    /// <summary>
    /// 해상도에 맞는 이미지로 교체, xml 데이터가 너무 큰 문제로 대체됨.
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(Object))]
    public class UriToBitmapImageConverter : IMultiValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// value[0] must be an Image control and value[1] the image address as an XmlElement,
        /// XmlAttribute or string. The address and control are handed to BitmapFactory, and the
        /// binding itself gets null.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string uri = string.Empty;

            // If either value is missing (null or UnsetValue), the method stops before any loading
            // starts.
            if (Validation(value[0])) return null;
            if (Validation(value[1])) return null;

            System.Windows.Controls.Image icon = (System.Windows.Controls.Image)value[0];

            BitmapFactory factory = new BitmapFactory();

            // An empty address from any of the three sources returns without calling the factory,
            // so the control's source is left untouched.
            if (value[1] is XmlElement)
            {
                uri = (value[1] as XmlElement).InnerText;
                if (string.IsNullOrEmpty(uri))
                {
                    return null;
                }
            }
            else if (value[1] is XmlAttribute)
            {
                uri = (value[1] as XmlAttribute).InnerText;
                if (string.IsNullOrEmpty(uri))
                {
                    return null;
                }
            }
            else if (value[1] is String)
            {
                uri = (String)value[1];
                if (string.IsNullOrEmpty(uri))
                {
                    return null;
                }
            }

            // RelativeOrAbsolute lets both full URLs and relative paths through; a new
            // BitmapFactory is created for each conversion.
            factory.UriToBitmapImageApplyLoading(icon, new Uri(uri, UriKind.RelativeOrAbsolute));


            return null;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Returns true when the value is unusable, meaning null or DependencyProperty.UnsetValue.
        /// </summary>
        public bool Validation(object obj)
        {
            if (obj == DependencyProperty.UnsetValue || obj == null) return true;

            return false;

        }


        #endregion
    }

    /// <summary>
    /// 이미지 바인딩시 컨버율을 이용하여 처리
    /// 문서의 selectSingleNode참고
    /// </summary>
    [ValueConversion(typeof(Object), typeof(Object))]
    public class ImageSourceConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Builds a BitmapImage from a URI given as a string, XmlElement or XmlAttribute; values of
        /// any other type, including null, pass through unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is String) && !(value is XmlElement) && !(value is XmlAttribute))
            {
                return value;
            }

            string uri;
            if (value is XmlAttribute)
            {
                uri = (value as XmlAttribute).InnerText;
            }
            else if (value is XmlElement)
            {
                uri = (value as XmlElement).InnerText;
            }
            else
            {
                uri = (String)value;
            }

            if (!string.IsNullOrEmpty(uri))
            {
                // BitmapImage properties can only be set between BeginInit and EndInit, so the
                // cache policy, create options and source must stay inside that pair.
                System.Windows.Media.Imaging.BitmapImage imageSource = new System.Windows.Media.Imaging.BitmapImage();
                imageSource.BeginInit();
                imageSource.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default); //기본적으로 캐쉬 레벨을 정해야 한다.
                // IgnoreColorProfile makes decoding skip any embedded color profile.
                imageSource.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreColorProfile;
                imageSource.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
                imageSource.EndInit();
                return imageSource;
            }

            // A null or empty address gives null, leaving the image without a source.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }



        #endregion
    }

    /// <summary>
    /// MultiBinding을 이용해서 Visibility속성 처리
    /// </summary>
    public class ElementVisibleConverter : IMultiValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// values[0] is the UIElement and values[1] is a deleted flag. Parameter "false" shows the
        /// element unless it is deleted; "true" shows it only when it is deleted.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool REVERSE = true;
            bool isDelete = false;
            string strDelete = string.Empty;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null) return null;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null) return null;

            // The flag may arrive as an XmlElement's text, a bool or a string; any other type
            // becomes null through the as-cast.
            if (values[1] is XmlElement)
            {
                strDelete = (values[1] as XmlElement).InnerText;
            }
            else if (values[1] is bool)
            {
                if ((bool)values[1]) { strDelete = "true"; } else { strDelete = "false"; }
            }else
            {
                strDelete = values[1] as string;
            }

            // Text other than "true" or "false" (any letter case), including null, leaves isDelete
            // false. For example, an XmlElement with text "Y" counts as not deleted.
            Boolean.TryParse(strDelete, out isDelete);

            UIElement ui = (UIElement)values[0];
            // The parameter must be the string "true" or "false"; a non-string parameter throws at
            // the cast, and other text throws in bool.Parse.
            bool REVERT = bool.Parse((String)parameter);
            if (REVERT == false)
            {
                if (isDelete)
                {
                    ui.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ui.Visibility = Visibility.Visible;
                }

            }
            else if (REVERT == REVERSE)
            {
                if (isDelete)
                {
                    ui.Visibility = Visibility.Visible;
                }
                else
                {
                    ui.Visibility = Visibility.Collapsed;
                }

            }

            return null;


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Same as ElementVisibleConverter, but an GALSAREN of "450" is handled as well.
    /// </summary>
    public class ElementVisibleConverterForKorean : IMultiValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Deleted elements behave as in ElementVisibleConverter. For a non-deleted element: with
        /// GALSAREN "450" it is hidden under either parameter; with any other GALSAREN, parameter
        /// "true" shows it, the opposite of ElementVisibleConverter.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool REVERSE = true;
            bool isDelete = false;
            bool showPriceForKorean = false;
            // The GALSAREN is read from the shared AStoreStatic state on every conversion; when it
            // is null, the "450" rule is off.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                showPriceForKorean = AStoreStatic.CurrentGALSAREN.Equals("450"); 
            }            
            string strDelete = string.Empty;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null) return null;
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null) return null;

            if (values[1] is XmlElement)
            {
                strDelete = (values[1] as XmlElement).InnerText;
            }
            else if (values[1] is bool)
            {
                if ((bool)values[1]) { strDelete = "true"; } else { strDelete = "false"; }
            }
            else
            {
                strDelete = values[1] as string;
            }

            Boolean.TryParse(strDelete, out isDelete);

            UIElement ui = (UIElement)values[0];
            bool REVERT = bool.Parse((String)parameter);
            if (REVERT == false)
            {
                // With the parameter "false", GALSAREN "450" hides the element even when it is not
                // deleted.
                if (isDelete || showPriceForKorean)
                {
                    ui.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ui.Visibility = Visibility.Visible;
                }

            }
            else if (REVERT == REVERSE)
            {
                // With the parameter "true", the element is visible when deleted, or when not
                // deleted and the GALSAREN is not "450". So it is hidden only when it is not deleted
                // and the GALSAREN is "450".
                if (isDelete || (Boolean.Equals(isDelete, false) && !showPriceForKorean))
                {
                    ui.Visibility = Visibility.Visible;
                }
                else
                {
                    ui.Visibility = Visibility.Collapsed;
                }

            }

            return null;


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
