/*
 * Decides the Visibility of an install or run button in a list item from an installed flag, the
 * item's ListBoxItem container and a list of selected items. If the converter parameter is
 * "false", the outcome is inverted. The container's parent ListBox maps the container back to its
 * data item, which is then looked up in the selection list. When more than one item is selected
 * and this item is among them, the base result is Collapsed; otherwise it follows the installed
 * flag. Unlike the other converters here, it returns the Visibility instead of setting it on an
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Shell;
using System.Xml;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Threading;
using AStoreUI.Common;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace AStoreUI.Converters
{
    /// <summary>
    /// 프로그램 상세 화면에서 해당 상품의 이미 설치된 유/무 및 멀티 다운로드에 따라 화면에 보여줄 Visibility를 설정합니다.
    /// </summary>
    public class InstallBtnConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool installedYn = false;
            bool partChecked = false;

            string strLink = string.Empty;

            ListBoxItem lbi;
            ListBox lb;

            Visibility hide = Visibility.Visible;

            //InstalledYn
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            if (values[1] is XmlElement)
            {
                strLink = ((XmlElement)values[1]).InnerText;
            }
            else
            {
                strLink = values[1] as string;
            }
            
            // Non-boolean text leaves installedYn false, so the product is treated as not
            // installed.
            bool.TryParse(strLink, out installedYn);

            if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                return null;
            }
            lbi = values[2] as ListBoxItem;
            // Walks up the visual tree from the container; if no ListBox is found, partChecked
            // stays false below.
            lb = VisualTreeSearch.FindParentControlOfType(lbi, typeof(ListBox)) as ListBox;

            if (values[3] == DependencyProperty.UnsetValue || values[3] == null)
            {
                return null;
            }

            try
            {
                if (lb != null)
                {
                    // ItemFromContainer turns the container back into its bound data item so it
                    // can be matched against the selection list; any exception here is swallowed,
                    // leaving partChecked false.
                    partChecked = (values[3] as IList<object>).Contains(lb.ItemContainerGenerator.ItemFromContainer(lbi));
                }
                else
                {
                    partChecked = false;
                }
            }
            catch
            { 
                
            }
            
            // With two or more selected items, a selected item gives Collapsed; for example, three
            // selected with this one among them gives Collapsed whatever installedYn is.
            if ((values[3] as IList<object>).Count > 1)
            {
                if (partChecked)
                {
                    hide = Visibility.Collapsed;
                }
                else
                {
                    if (installedYn)
                    {
                        hide = Visibility.Visible;
                    }
                    else
                    {
                        hide = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                if (installedYn)
                {
                    hide = Visibility.Visible;
                }
                else
                {
                    hide = Visibility.Collapsed;
                }
            }

            //버튼 노출 될것으로 판단된 조건에서
            if (hide == Visibility.Visible)
            {   //parameter가 "false" 면 Visibility를 반대로 변경
                //(실행 버튼은 parameter에 "true"를 전달)
                if (!bool.Parse(parameter as string))
                {
                    // Trace: one item selected and installed "True" gives a base of Visible, which
                    // becomes Collapsed here for parameter "false" and stays Visible for "true".
                    hide = Visibility.Collapsed;
                }
            }
            else if (hide == Visibility.Collapsed)
            {
                //(설치 버튼은 parameter에 "false"를 전달)
                if (!bool.Parse(parameter as string))
                {
                    // For the same inputs, parameters "true" and "false" always give opposite
                    // results, so a run button and an install button bound this way never show
                    // together.
                    hide = Visibility.Visible;
                }
            }

            // The parameter must be "true" or "false" in any case; bool.Parse throws on null or
            // any other text.
            return hide;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
