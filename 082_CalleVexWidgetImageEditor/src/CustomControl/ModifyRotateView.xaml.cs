/*
 * Provides the code-behind for an expander panel that rotates the edited image through the
 * canvases of its parent ModifyMenuView. A slider and a text box both edit the angle within -180
 * to 180. Each handler previews the angle on the detail canvas and mirrors it into the other
 * control. It enables OK and Cancel only when the angle differs from the last saved rotation. The
 * shared bRaiseEvent flag skips exactly one handler run caused by a programmatic update, so the
 * two controls do not feed each other. OK commits the rotation, and Cancel restores the previous
 * angle.
 */
using CalleVex.Widget.ImageEditor.CustomControl.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// ModifyRotateView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModifyRotateView : Expander, IApplyCancel
    {
        private bool bedited = false;

        /// <summary>
        /// Setting this also keeps both buttons' enabled state in step with the flag.
        /// </summary>
        public bool bEdited
        {
            get { return bedited; }
            set
            {
                bedited = value;
                okBtn.IsEnabled = bedited;
                cancelBtn.IsEnabled = bedited;
            }
        }

        /// <summary>
        /// Setting this to false makes the next slider or text handler reset it to true and return
        /// without acting.
        /// </summary>
        public bool bRaiseEvent = true;

        public ModifyRotateView()
        {
            InitializeComponent();

            // Set Text.
            ItemText.Text = CalleVex.Common.Resources.Res.IEW_ROTATE;

            MoveThumbSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(MoveThumbSlider_ValueChanged);
            ValueInputText.TextChanged += new TextChangedEventHandler(ValueInputText_TextChanged);

            okBtn.IsEnabled = false;
            cancelBtn.IsEnabled = false;

            bRaiseEvent = true;
        }

        private void autoCutSpaceCheck_Checked(object sender, RoutedEventArgs e)
        {

        }

        public void ReleaseEvent()
        {
            MoveThumbSlider.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(MoveThumbSlider_ValueChanged);
            ValueInputText.TextChanged -= new TextChangedEventHandler(ValueInputText_TextChanged);

            okBtn.Click -= new RoutedEventHandler(okBtn_Click);
            cancelBtn.Click -= new RoutedEventHandler(cancelBtn_Click);
        }

        void ValueInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This run was triggered by code setting the text, so consume the suppression and
            // stop.
            if (bRaiseEvent == false)
            {
                bRaiseEvent = true;
                return;
            }

            int angleval = 0;
            TextBox isText = sender as TextBox;

            if (isText != null)
            {
                if (int.TryParse(isText.Text, out angleval))
                {
                    angleval = Convert.ToInt32(isText.Text);

                    // Clamps out-of-range input. For example, typing "250" rewrites the text to
                    // "180" and uses 180. That rewrite re-enters this handler, which consumes the
                    // false flag.
                    if (angleval < -180)
                    {
                        bRaiseEvent = false;
                        ValueInputText.Text = "-180";
                        angleval = -180;
                    }
                    else if (angleval > 180)
                    {
                        bRaiseEvent = false;
                        ValueInputText.Text = "180";
                        angleval = 180;
                    }

                    ModifyMenuView parentView = Parent as ModifyMenuView;
                    parentView.MainUI.detailCanvas.RefreshImageAngle(angleval);

                    // The flag is restored right after setting the slider, because no ValueChanged
                    // event fires if the slider already holds this value and the flag would
                    // otherwise stay false.
                    bRaiseEvent = false;
                    MoveThumbSlider.Value = angleval;
                    bRaiseEvent = true;


                    // For example, with a saved rotation of 90, typing 90 disables OK and Cancel
                    // again.
                    if (parentView.MainUI.ImageCanvas.LastSavingImageData.rotateval != angleval)
                    {
                        okBtn.IsEnabled = true;
                        cancelBtn.IsEnabled = true;
                    }
                    else
                    {
                        okBtn.IsEnabled = false;
                        cancelBtn.IsEnabled = false;
                    }
                }
            }
        }

        void MoveThumbSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ModifyMenuView parent = this.Parent as ModifyMenuView;
            if (parent == null) return;

            if (bRaiseEvent == false)
            {
                bRaiseEvent = true;
                return;
            }

            // Convert.ToInt32 rounds to the nearest whole angle (45.6 becomes 46), so the slider
            // reports whole degrees.
            double angleval = Convert.ToInt32(e.NewValue);

            parent.MainUI.detailCanvas.RefreshImageAngle(angleval);


            bRaiseEvent = false;
            ValueInputText.Text = Convert.ToString(angleval);
            bRaiseEvent = true;
            

            if (parent.MainUI.ImageCanvas.LastSavingImageData.rotateval != angleval)
            {
                okBtn.IsEnabled = true;
                cancelBtn.IsEnabled = true;
            }
            else
            {
                okBtn.IsEnabled = false;
                cancelBtn.IsEnabled = false;
            }
        }

        public void SetRotateAngleText(double angle, bool bonlytext)
        {
            ModifyMenuView parent = this.Parent as ModifyMenuView;
            if (parent == null) return;

            // Normalises negative input into 0–360, so -30 becomes 330.
            if (angle < 0) angle += 360.0;

            if (bonlytext == false)
            {
                // Pushes the 0–360 angle into the image canvas instead of updating the controls.
                parent.MainUI.ImageCanvas.ImageAngleValue = angle;
            }
            else
            {
                // Maps the angle back into the controls' -180 to 180 range, so 330 becomes -30.
                // The text shows the angle rounded to an integer.
                if (angle > 180) angle -= 360;
                bRaiseEvent = false;
                ValueInputText.Text = Convert.ToString(Convert.ToInt32(angle));

                // The flag is set again before the slider update because the text update may
                // already have consumed it. It is then reset to true in case no slider event
                // fires.
                bRaiseEvent = false;
                MoveThumbSlider.Value = angle;
                bRaiseEvent = true;
            }
        }

        void okBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView parent = Parent as ModifyMenuView;
            if (parent == null) return;

            // Records an undo step labelled with the rotate text, then calls MakeLastImageData and
            // reloads the parent's options, so this angle becomes the new reference point for
            // later edits.
            parent.MainUI.ImageCanvas.AddUndo(true);
            parent.MainUI.ImageCanvas.LastUndoString = CalleVex.Common.Resources.Res.IEW_ROTATE;
            parent.MainUI.ImageCanvas.MakeLastImageData();
            parent.LoadOption();

            okBtn.IsEnabled = false;
            cancelBtn.IsEnabled = false;
        }

        void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView parent = Parent as ModifyMenuView;
            if (parent == null) return;

            parent.MainUI.detailCanvas.CancelRotate();

            double angle = parent.MainUI.detailCanvas.PrevAngle;
            // The previous angle is brought into the slider range, so 270 becomes -90.
            if (angle > 180) angle -= 360;

            bRaiseEvent = false;
            MoveThumbSlider.Value = angle;

            bRaiseEvent = false;
            ValueInputText.Text = Convert.ToString(angle);


            // Restores the image canvas to its last saved data and makes the stripe canvas visible
            // again.
            parent.MainUI.ImageCanvas.ReturntoLastImageData();

            okBtn.IsEnabled = false;
            cancelBtn.IsEnabled = false;
            parent.MainUI.stripecanvas.Visibility = System.Windows.Visibility.Visible;

            bRaiseEvent = true;
        }

        private void MoveThumbSlider_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            SliderExtension.ProcessKey(this.MoveThumbSlider, e);
        }

        public void Apply()
        {
            // Apply and Cancel implement IApplyCancel by clicking the buttons programmatically, so
            // they run the same path as a user click.
            ButtonExtension.PerformClick(this.okBtn);
        }

        public void Cancel()
        {
            ButtonExtension.PerformClick(cancelBtn);
        }
    }
}
