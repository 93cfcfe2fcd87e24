/*
 * Lets the user choose an RGB colour with one slider and one text box per channel, starting from
 * the colour passed to the constructor. The slider handlers redraw the preview and that channel's
 * swatch and copy the slider value into its text box. The text handlers filter typed characters,
 * then clamp the text to 0–255 and copy it back into the slider, so each slider and its text box
 * stay in step. WPF raises no change event when a value is set to what it already holds, which
 * ends this round trip. SubFrameInstance must be set before either button is clicked, because both
 * buttons close it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;

namespace CalleVex.Widget
{
    /// <summary>
    /// ColorPickerPopup.xaml에 대한 상호 작용 논리를 제공합니다.
    /// </summary>
    public partial class ColorPickerPopup : UserControl
    {
        /// <summary>
        /// Starts false and only the OK handler sets it, so closing by Cancel leaves it false.
        /// </summary>
        public bool bIsOK = false;

        /// <summary>
        /// SubFrame 인stans
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="initColor">초기 색상 값</param>
        public ColorPickerPopup(Color initColor)
        {
            InitializeComponent();
            // Each channel swatch shows only its own component, for example (200, 0, 0) for red,
            // while the preview shows all three.
            this.ui_bdrColorPreview.Background = new SolidColorBrush(initColor);
            this.ui_bdrColorR.Background = new SolidColorBrush(Color.FromRgb(initColor.R, 0, 0));
            this.ui_bdrColorG.Background = new SolidColorBrush(Color.FromRgb(0, initColor.G, 0));
            this.ui_bdrColorB.Background = new SolidColorBrush(Color.FromRgb(0, 0, initColor.B));

            this.ui_SliderR.Value = (double)initColor.R;
            this.ui_SliderG.Value = (double)initColor.G;
            this.ui_SliderB.Value = (double)initColor.B;

            this.ui_tbR.Text = initColor.R.ToString();
            this.ui_tbG.Text = initColor.G.ToString();
            this.ui_tbB.Text = initColor.B.ToString();
        }
        
        #region Color Changed
        private void ui_SliderR_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Casting to byte truncates, so a slider value of 200.7 gives channel 200 and the text
            // "200".
            this.ui_bdrColorPreview.Background = new SolidColorBrush(Color.FromRgb((byte)ui_SliderR.Value, (byte)ui_SliderG.Value, (byte)ui_SliderB.Value));
            this.ui_bdrColorR.Background = new SolidColorBrush(Color.FromRgb((byte)ui_SliderR.Value, 0, 0));
            this.ui_tbR.Text = ((int)ui_SliderR.Value).ToString();
        }

        private void ui_SliderG_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.ui_bdrColorPreview.Background = new SolidColorBrush(Color.FromRgb((byte)ui_SliderR.Value, (byte)ui_SliderG.Value, (byte)ui_SliderB.Value));
            this.ui_bdrColorG.Background = new SolidColorBrush(Color.FromRgb(0, (byte)ui_SliderG.Value, 0));
            this.ui_tbG.Text = ((int)ui_SliderG.Value).ToString();
        }

        private void ui_SliderB_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.ui_bdrColorPreview.Background = new SolidColorBrush(Color.FromRgb((byte)ui_SliderR.Value, (byte)ui_SliderG.Value, (byte)ui_SliderB.Value));
            this.ui_bdrColorB.Background = new SolidColorBrush(Color.FromRgb(0, 0, (byte)ui_SliderB.Value));
            this.ui_tbB.Text = ((int)ui_SliderB.Value).ToString();
        }
        #endregion

        #region TextBox

        private void ui_tbR_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int value;
            // Checks only the newly typed characters. For example, "5" passes, but "a" or "-"
            // fails to parse and is marked handled, which discards it. Pasted text does not come
            // through here and is caught by the TextChanged clamp.
            if (!Int32.TryParse(e.Text, out value))
            {
                e.Handled = true;
            }
        }

        private void ui_tbG_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int value;
            if (!Int32.TryParse(e.Text, out value))
            {
                e.Handled = true;
            }
        }

        private void ui_tbB_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int value;
            if (!Int32.TryParse(e.Text, out value))
            {
                e.Handled = true;
            }
        }


        private void ui_tbR_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text here raises TextChanged again, and that nested call then parses "0".
            if (string.Empty == this.ui_tbR.Text)
                this.ui_tbR.Text = 0.ToString();

            int value;
            // Parsing fails on digits too large for Int32; the current slider value is then kept.
            if (!Int32.TryParse(this.ui_tbR.Text, out value))
                value = (int)this.ui_SliderR.Value;
            // Clamps to a channel byte, for example "300" becomes 255 and the text is rewritten as
            // "255".
            this.ui_tbR.Text = Math.Max(Math.Min(value, 255), 0).ToString();
            // The text now always holds a valid integer, so Double.Parse cannot fail here.
            this.ui_SliderR.Value = Double.Parse(this.ui_tbR.Text);
        }

        private void ui_tbG_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.Empty == this.ui_tbG.Text)
                this.ui_tbG.Text = 0.ToString();

            int value;
            if (!Int32.TryParse(this.ui_tbG.Text, out value))
                value = (int)this.ui_SliderG.Value;
            this.ui_tbG.Text = Math.Max(Math.Min(value, 255), 0).ToString();
            this.ui_SliderG.Value = Double.Parse(this.ui_tbG.Text);
        }

        private void ui_tbB_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.Empty == this.ui_tbB.Text)
                this.ui_tbB.Text = 0.ToString();

            int value;
            if (!Int32.TryParse(this.ui_tbB.Text, out value))
                value = (int)this.ui_SliderB.Value;
            this.ui_tbB.Text = Math.Max(Math.Min(value, 255), 0).ToString();
            this.ui_SliderB.Value = Double.Parse(this.ui_tbB.Text);
        }
        #endregion

        #region Button Click

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons close the frame, and OK also records acceptance.
            this.SubFrameInstance.Close();
            this.bIsOK = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.SubFrameInstance.Close();
        }
        #endregion
    }
}
