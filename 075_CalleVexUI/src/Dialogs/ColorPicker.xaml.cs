using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Colour chooser shown in a MessageBoxFrame: red, green and blue sliders with a preview.
    /// The caller reads IsOK and IsCurrentColor once the frame has closed.
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// The frame this picker is shown in; OK and Cancel close it.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// True once the user has confirmed with OK.
        /// </summary>
        public bool IsOK { get; private set; }

        /// <summary>
        /// The colour that the sliders make.
        /// </summary>
        public Color IsCurrentColor
        {
            get { return Color.FromRgb((byte)ui_sldRed.Value, (byte)ui_sldGreen.Value, (byte)ui_sldBlue.Value); }
        }

        public ColorPicker(Color initColor)
        {
            InitializeComponent();
            ui_btnOK.Content = Res.CMN_Ok;
            ui_btnCancel.Content = Res.CMN_Cancel;
            ui_sldRed.Value = initColor.R;
            ui_sldGreen.Value = initColor.G;
            ui_sldBlue.Value = initColor.B;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Can be raised while InitializeComponent builds the sliders, before the preview exists.
            if (ui_bdrPreview != null)
                ui_bdrPreview.Background = new SolidColorBrush(IsCurrentColor);
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            IsOK = true;
            if (SubFrameInstance != null)
                SubFrameInstance.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (SubFrameInstance != null)
                SubFrameInstance.Close();
        }
    }
}
