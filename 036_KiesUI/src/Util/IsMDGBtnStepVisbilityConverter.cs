/*
 * Maps a wizard step and a button name to that button's visibility, so each step shows only its
 * own buttons. Convert turns the string parameter into a button kind through GetBtnKind, unboxes
 * the bound value into a step, and asks StepBtnVisbility for the result. ConvertBack always
 * returns Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Kies.UI.Util
{
    public class IsMDGBtnStepVisbilityConverter : IValueConverter
    {
        private enum MDGBtnKind
        {
            FirstBtn,
            CompleteBtn,
            NextBtn,
            PrevBtn,
            CancelBtn,
            TransferBtn
        }

        /// <summary>
        /// The bound value is unboxed into these ordinals 0 to 4, so the source must use the same
        /// order. A number outside that range matches no case and collapses every button.
        /// </summary>
        enum MDGStepState
        {
            Step1,
            Step2,
            Step3,
            Step4,
            StepCancel
        }

        /// <summary>
        /// Unmatched or empty names fall back to CancelBtn. As a result, a misspelled parameter
        /// behaves like the cancel button and is visible in steps 1 to 3.
        /// </summary>
        private MDGBtnKind GetBtnKind(string parameter)
        {
            MDGBtnKind kind = MDGBtnKind.CancelBtn;
            if (string.IsNullOrEmpty(parameter))
                return kind;

            if (parameter.CompareTo("FirstBtn") == 0)
                kind = MDGBtnKind.FirstBtn;
            else if (parameter.CompareTo("CompleteBtn") == 0)
                kind = MDGBtnKind.CompleteBtn;
            else if (parameter.CompareTo("NextBtn") == 0)
                kind = MDGBtnKind.NextBtn;
            else if (parameter.CompareTo("PrevBtn") == 0)
                kind = MDGBtnKind.PrevBtn;
            else if (parameter.CompareTo("CancelBtn") == 0)
                kind = MDGBtnKind.CancelBtn;
            else if (parameter.CompareTo("TransferBtn") == 0)
                kind = MDGBtnKind.TransferBtn;

            return kind;
        }

        /// <summary>
        /// Lists the visible buttons for each step and collapses everything else. Example: Step2
        /// shows PrevBtn, TransferBtn and CancelBtn; Step3 shows only CancelBtn; StepCancel shows
        /// FirstBtn and CompleteBtn.
        /// </summary>
        private Visibility StepBtnVisbility(MDGBtnKind kind, MDGStepState step)
        {
            switch (step)
            {
                case MDGStepState.Step1:
                    if (kind == MDGBtnKind.NextBtn) return Visibility.Visible;
                    if (kind == MDGBtnKind.CancelBtn) return Visibility.Visible;
                    break;

                case MDGStepState.Step2:
                    if (kind == MDGBtnKind.PrevBtn) return Visibility.Visible;
                    if (kind == MDGBtnKind.TransferBtn) return Visibility.Visible;
                    if (kind == MDGBtnKind.CancelBtn) return Visibility.Visible;
                    break;

                case MDGStepState.Step3:
                    if (kind == MDGBtnKind.CancelBtn) return Visibility.Visible;
                    break;

                case MDGStepState.Step4:
                    if (kind == MDGBtnKind.CompleteBtn) return Visibility.Visible;
                    break;

                case MDGStepState.StepCancel:
                    if (kind == MDGBtnKind.FirstBtn) return Visibility.Visible;
                    if (kind == MDGBtnKind.CompleteBtn) return Visibility.Visible;
                    break;
            }

            return Visibility.Collapsed;
        }


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //버튼 값 parse
            string param = parameter as string;
            // A null or non-string parameter becomes null through the 'as' cast and so maps to
            // CancelBtn.
            MDGBtnKind btnKind = GetBtnKind(param);

            //현재 step 값 parse
            MDGStepState stepState = (MDGStepState)value;

            //step에 따른 btn visbility 변경
            Visibility visiblity = StepBtnVisbility(btnKind, stepState);

            return visiblity;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return Visibility.Collapsed;
        }
    }
}
