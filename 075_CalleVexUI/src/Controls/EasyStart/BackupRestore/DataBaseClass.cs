/*
 * Value converters for the backup and restore wizard that turn a bound TransferStep, RestoreState,
 * collection or string into a Visibility. Each step converter reads the current step from the
 * binding value and, where it uses one, the converter parameter as the name of a button or page.
 * It returns Visible only for the pairs it lists and Collapsed otherwise. Every ConvertBack
 * returns an empty string or throws, so the bindings are meant to be one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Forms;

using System.Security.Cryptography;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    /// <summary>
    /// Binding함수 중 BooleanToVisibilityConverter.Convert 함수 오버라이드
    /// </summary>
    public class VisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Unboxes the value as bool, so it must be a non-null bool; false maps to Collapsed rather
        /// than Hidden, so the element takes no layout space.
        /// </summary>
        public object Convert(object value, Type targetType, object param
                , CultureInfo culture)
        {
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 현재단계 Step1,Step2,Step3,Step4에 따른 버튼 visibility
    /// </summary>
    public class ButtonVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Visible buttons per step: Step1 shows Next and Cancel, Step2 shows Prev, Start and
        /// Cancel, Step3 shows only Cancel, and Step4 shows BackFirst and Complete. Any other step
        /// or parameter gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            TransferStep step = (TransferStep)value;
            // param.ToString throws on a null parameter, so each binding must pass the button
            // name.
            string buttonParam = param.ToString();

            Visibility visibility = Visibility.Collapsed;
            switch (step)
            {
                case TransferStep.Step1:
                    // Equals on the parameter object matches only when the parameter is that exact
                    // string, such as a ConverterParameter written in XAML.
                    if (param.Equals("Next"))
                        visibility = Visibility.Visible;
                    else if (param.Equals("Cancel"))
                        visibility = Visibility.Visible;
                    break;
                case TransferStep.Step2:
                    if (param.Equals("Prev"))
                        visibility = Visibility.Visible;
                    else if (param.Equals("Start"))
                        visibility = Visibility.Visible;
                    else if (param.Equals("Cancel"))
                        visibility = Visibility.Visible;
                    break;
                case TransferStep.Step3:
                    if (param.Equals("Cancel"))
                        visibility = Visibility.Visible;


                    break;
                case TransferStep.Step4:
                    if (param.Equals("BackFirst"))
                        visibility = Visibility.Visible;
                    else if (param.Equals("Complete"))
                        visibility = Visibility.Visible;
                    break;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 페이지별 단계에 따른 visibility
    /// </summary>
    public class StepVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Shows a page only when the parameter names the current step, e.g. step Step2 with
        /// parameter "Step2"; the comparison is case-sensitive.
        /// </summary>
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            TransferStep step = (TransferStep)value;
            string p = param.ToString();

            Visibility visibility = Visibility.Collapsed;

            if (step == TransferStep.Step1 && p.Equals("Step1"))
                visibility = Visibility.Visible;
            else if (step == TransferStep.Step2 && p.Equals("Step2"))
                visibility = Visibility.Visible;
            else if (step == TransferStep.Step3 && p.Equals("Step3"))
                visibility = Visibility.Visible;
            else if (step == TransferStep.Step4 && p.Equals("Step4"))
                visibility = Visibility.Visible;


            return visibility;

        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    public class StepMainVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            TransferStep step = (TransferStep)value;

            Visibility visibility = Visibility.Collapsed;

            // Without a parameter the element shows on every step except Step1; with one, it shows
            // only on Step1 and only if the parameter is "Step1".
            if (param == null)
            {
                //paramter값 없으면 step1 아닌 모든 페이지에서 visible
                if (step != TransferStep.Step1)
                    visibility = Visibility.Visible;
            }
            else
            {
                //paramter값 있으면 step1에서만 visible
                if (step == TransferStep.Step1 && param.ToString().Equals("Step1"))
                    visibility = Visibility.Visible;

            }

            return visibility;

        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 결과페이지 확인용 화살표
    /// </summary>
    public class ResultVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            TransferStep step = (TransferStep)value;

            Visibility visibility = Visibility.Collapsed;

            // Visible on the last two steps, Step3 and Step4, and collapsed on Step1 and Step2.
            if (step == TransferStep.Step3 || step == TransferStep.Step4)
                visibility = Visibility.Visible;

            return visibility;

        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    public class ISBoolRestoreFileConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object param
                , CultureInfo culture)
        {
            // A value that is not an ObservableCollection<RestoreFile> becomes null here.
            System.Collections.ObjectModel.ObservableCollection<RestoreFile> restore
                = value as System.Collections.ObjectModel.ObservableCollection<RestoreFile>;

            // Visible only for a collection that exists and is empty; a null value or a collection
            // with any items gives Collapsed.
            if (restore == null)
                return Visibility.Collapsed;
            else if (restore.Count == 0)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    public class IsBoolTextBoxVisibilityConverterRestore : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object param
                , CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;


            // Visible for every listed state except Restoring; a value outside the listed cases
            // keeps the initial Collapsed. The unboxing cast throws if the value is not a
            // RestoreState.
            switch ((RestoreState)value)
            {
                case RestoreState.Ready:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Restoring:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Failed:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.ItemOverFlow:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.DiscFull:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Success:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Cancel:
                    visible = Visibility.Visible;
                    break;
            }


            return visible;
        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    public class IsBoolControlVisibilityConverterRestore : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object param
                , CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;

            // The inverse of the converter above for listed states: only Restoring is Visible, and
            // the default branch collapses anything else.
            switch ((RestoreState)value)
            {
                case RestoreState.Ready:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Restoring:
                    visible = Visibility.Visible;
                    break;
                case RestoreState.Failed:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.ItemOverFlow:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.DiscFull:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Success:
                    visible = Visibility.Collapsed;
                    break;
                case RestoreState.Cancel:
                    visible = Visibility.Collapsed;
                    break;
                default:
                    visible = Visibility.Collapsed;
                    break;
            }


            return visible;
        }

        public object ConvertBack(object value, Type targetType, object param
                , CultureInfo culture)
        {
            return "";
        }
    }

    public class PhoneNumberVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType
        , object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility returnValue = Visibility.Collapsed;

            // A non-string value becomes null, so only a non-empty string shows the element; null,
            // empty or other types give Collapsed.
            string str = value as string;

            if (!string.IsNullOrEmpty(str))
                returnValue = Visibility.Visible;

            return returnValue;
        }
        public object ConvertBack(object value, Type targetType
                , object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws, unlike the converters above which return an empty string.
            throw new NotImplementedException();
        }
    }
}
