/*
 * Multi-value converters that set the Visibility of the element in values[0] as a side effect and
 * return null as the binding result. Two decide from the trimmed text of values[1]. One decides
 * from a boolean read from values[1] together with the parameter. Three decide from whether
 * AStoreStatic.CurrentGALSAREN occurs in the parameter text. A null or unset values[0] makes each
 * one return without any change, and whenever a converter cannot decide, the element keeps its
 * previous Visibility.
 */
using System;
using System.Globalization;
using System.Linq;

using System.Windows;
using System.Windows.Data;
using System.Xml;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Shows the element when values[1] still has text after trimming. "" or "   " collapse it,
    /// while " 0 " shows it.
    /// </summary>
    [ValueConversion(typeof(object[]), typeof(object))]
    public class EmpthDataVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = string.Empty;
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }
            var element = (UIElement)values[0];
            // ToString means a number is judged by its string form, so 0 counts as visible text
            // here.
            var isStr = values[1].ToString().Trim();

            if (null != isStr && isStr.Length > 0)
            {
                element.Visibility = Visibility.Visible;
            }
            else
            {
                element.Visibility = Visibility.Collapsed;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

    }

    /// <summary>
    /// Collapses the element only when the trimmed text of values[1] is exactly "0". Empty text,
    /// "0.0" or "00" all show it.
    /// </summary>
    [ValueConversion(typeof(object[]), typeof(object))]
    public class ZeroDataToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = string.Empty;
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }
            var element = (UIElement)values[0];
            // Example: values[1] = 0 gives "0" and collapses the element, while " 5 " trims to "5"
            // and shows it.
            var isStr = values[1].ToString().Trim();

            if (null != isStr && isStr != "0")
            {
                element.Visibility = Visibility.Visible;
            }
            else
            {
                element.Visibility = Visibility.Collapsed;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }


    /// <summary>
    /// 컨트롤을 보여준다. 
    /// 2개의 인자 : 1개는 컨트롤 (UielEment 타입이면 다 가능) / 다른 1개는 xmlelement이든, string, bool 이든 다 가능.
    /// 3번째 parameter에 "true"면 값이 True일 때 컨트롤 보여준다. 만일 "false"면 값이 False일 때 컨트롤 보여준다.
    /// </summary>
    public class ElementVisibleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool standard_parameter = true;
            bool receive_parameter = false;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            UIElement element = (UIElement)values[0];

            // XmlElement text and strings go through Boolean.TryParse, so anything other than
            // "true" or "false" reads as false. A bool is used directly, and any other type also
            // leaves false.
            if (values[1] is System.Xml.XmlElement)
            {
                Boolean.TryParse(((XmlElement)values[1]).InnerText, out receive_parameter);
            }
            else if (values[1] is string)
            {
                Boolean.TryParse((string)values[1], out receive_parameter);
            }
            else if (values[1] is bool)
            {
                receive_parameter = (bool)values[1];
            }

            // bool.Parse throws on a null or non-boolean parameter, before any Visibility is
            // changed.
            bool final_convPar = bool.Parse((string)parameter);

            // standard_parameter is always true, so the second branch covers every "true"
            // parameter. Example: parameter "false" with values[1] "True" collapses the element,
            // and parameter "true" with the same value shows it.
            if (final_convPar == false)
            {
                if (receive_parameter == false)
                {
                    element.Visibility = Visibility.Visible;
                }
                else
                {
                    element.Visibility = Visibility.Collapsed;
                }
            }
            else if (final_convPar == standard_parameter)
            {
                if (receive_parameter == false)
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }

            return null;
        }
    
        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// The parameter is a text of country codes. The element hides when the current GALSAREN occurs in
    /// it, or whenever StoreCommon.IsGlobalFree is set.
    /// </summary>
    public class GlobalAndCountriesInvisibleItem : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isFiltered = false;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            // A non-string parameter fails this cast and throws. A null or empty one returns with
            // no change.
            if (string.IsNullOrEmpty((string)parameter))
            {
                return null;
            }

            // Only values[0] is read, so any further bound values do not affect the outcome.
            UIElement element = (UIElement)values[0];

            // A null or empty GALSAREN leaves the element's visibility as it is.
            if (!string.IsNullOrEmpty(AStoreStatic.CurrentGALSAREN))
            {
                // Contains is a plain substring test: parameter "450,510" with GALSAREN "45" also
                // matches and hides the element. StoreCommon.IsGlobalFree is read only when
                // GALSAREN is non-empty.
                isFiltered = ((string)parameter).Contains(AStoreStatic.CurrentGALSAREN);

                if (isFiltered || StoreCommon.IsGlobalFree)
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Hides the element when the current GALSAREN occurs in the parameter text and shows it otherwise.
    /// </summary>
    public class CountriesInvisibleItem : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isFiltered = false;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            // A null or empty parameter returns before the element is touched.
            if (string.IsNullOrEmpty((string)parameter))
            {
                return null;
            }

            UIElement element = (UIElement)values[0];

            // Only null skips. An empty GALSAREN is contained in every string, so it always hides the
            // element.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // This is an ordinal, case-sensitive substring match, so "452" inside the
                // parameter "4520" also counts as listed.
                isFiltered = ((string)parameter).Contains(AStoreStatic.CurrentGALSAREN);

                if (isFiltered)
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// The inverse of CountriesInvisibleItem: the element is visible only when the current GALSAREN
    /// occurs in the parameter text. An empty GALSAREN always shows it.
    /// </summary>
    public class CountriesShowItem : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isFiltered = false;

            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty((string)parameter))
            {
                return null;
            }

            UIElement element = (UIElement)values[0];

            // A null GALSAREN leaves the element unchanged, while an empty one shows it.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // Example: parameter "510,515" with GALSAREN "515" makes the element Visible, and
                // with "730" it becomes Collapsed.
                isFiltered = ((string)parameter).Contains(AStoreStatic.CurrentGALSAREN);

                if (isFiltered)
                {
                    element.Visibility = Visibility.Visible;
                }
                else
                {
                    element.Visibility = Visibility.Collapsed;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
