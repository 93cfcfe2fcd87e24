/*
 * A WPF control that edits a ConvertSetItem's video conversion settings and shows a live preview
 * of a sample picture. The constructor calls SetVariable first to choose the DTV or common value
 * tables, then stores the item and format list, and then InitCtrl fills every combo from the item
 * and, for a named target model, trims the lists to that model's limits. The selection handlers
 * keep the dependent combos and the preview in step. OK validates the size, writes the choices
 * back into the shared item, saves the codec to the registry and closes SubFrameInstance. The
 * caller then reads GetDlgResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Res = CalleVex.Common.Resources.Res;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// SettingWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingWindow : UserControl

    {
        
        /// <summary>
        /// Returns the same ConvertSetItem the constructor received. The ratio and caption-size
        /// handlers write _stretchMode and _captionSize into it as soon as they change, so those
        /// two values persist even when the user cancels.
        /// </summary>
        public ConvertSetItem SetItems
        {
            get { return _setItem; }
        }

        private ConvertSetItem _setItem = null;
        /// <summary>
        /// Must be assigned by the host before OK or Cancel is clicked, because both handlers call
        /// Close on it.
        /// </summary>
        public CalleVex.UI.Controls.SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// bitrates holds the values shown in the combo, and bitrates_mir holds the matching values
        /// by position. OK reads bitrates_mir using the bitrate combo's SelectedIndex, so the two
        /// arrays and the combo order must stay aligned.
        /// </summary>
        private string[] bitrates;
        private string[] bitrates_mir;
        private string[] resolution;

        /// <summary>
        /// Ten entries, matched one to one with bitrates_mir_common. For example, the shown "1024"
        /// pairs with "1048576".
        /// </summary>
        private string[] bitrates_common = { "120", "150", "200", "250", "300", "400", "500", "700", "1024", "1500" };
        private string[] bitrates_mir_common = { "128000", "204800", "220000", "250000", "300000", "409600", "512000", "716800", "1048576", "1572864" };
        /// <summary>
        /// Nine DTV entries, matched by position with bitrates_mir_dtv. For example, "2000" pairs
        /// with "2097152".
        /// </summary>
        private string[] bitrates_dtv = { "2000", "5000", "10000", "15000", "20000", "22000", "23000", "24000", "25000" };
        private string[] bitrates_mir_dtv = { "2097152", "5242880", "10485760", "15728640", "20971520", "23068672", "24117248", "25165824", "26214400" };
        /// <summary>
        /// The item stores frame rates in hundredths, so "30" corresponds to nFrames 3000.
        /// </summary>
        private string[] frames = { "15", "24", "25", "30" };
        private string[] resolution_common = { "128x128", "144x128", "160x128", "208x176", "320x240", "480x272", "640x480", "800x600" };
        /// <summary>
        /// The last DTV entry is the custom choice, which empties and unlocks the width and height
        /// boxes for typed values.
        /// </summary>
        private string[] resolution_dtv = { "720x480", "1280x720", "1920x1080", Res.VCW_Setting_Custom };
        /// <summary>
        /// Index order matches _captionSize values 1 to 3 (big, normal, small) through index + 1.
        /// </summary>
        private string[] captionSize = { Res.VCW_FONT_BIG, Res.VCW_CPU_NORMAL, Res.VCW_FONT_SMALL };
        private bool _isDTVMode;
        /// <summary>
        /// Must run before InitCombo, which reads the arrays filled here. The codec combo is shown
        /// only in DTV mode.
        /// </summary>
        public void SetVariable(bool isDTVMode)
        {
            _isDTVMode = isDTVMode;
            int i;
            if (isDTVMode)
            {
                resolution = new string[resolution_dtv.Length];
                for(i=0; i<resolution_dtv.Length; i++)
                    resolution[i] = resolution_dtv[i];

                bitrates = new string[bitrates_dtv.Length];
                for(i=0; i<bitrates_dtv.Length; i++)
                    bitrates[i] = bitrates_dtv[i];

                bitrates_mir = new string[bitrates_mir_dtv.Length];
                for(i=0; i<bitrates_mir_dtv.Length; i++)
                    bitrates_mir[i] = bitrates_mir_dtv[i];
                ui_combo_codec.Visibility = Visibility.Visible;
            }
            else
            {
                resolution = new string[resolution_common.Length];
                for(i=0; i<resolution_common.Length; i++)
                    resolution[i] = resolution_common[i];

                bitrates = new string[bitrates_common.Length];
                for(i=0; i<bitrates_common.Length; i++)
                    bitrates[i] = bitrates_common[i];

                bitrates_mir = new string[bitrates_mir_common.Length];
                for(i=0; i<bitrates_mir_common.Length; i++)
                    bitrates_mir[i] = bitrates_mir_common[i];
                ui_combo_codec.Visibility = Visibility.Hidden;
                
            }
        }

        /// <summary>
        /// JPEG bytes of the sample picture, encoded once in InitCtrl and decoded again for every
        /// preview rebuild.
        /// </summary>
        private byte[] _ImageBuffer = null;
        /// <summary>
        /// Set to true only after OK passes size validation.
        /// </summary>
        private bool _bResult = false;

        private string[] _SupportFormat;
        private int _SelectFormatIndex;
        /// <summary>
        /// Copies the caller's format entries as strings. Entries that are not strings become null.
        /// The stored index is selected in ui_combo_format by InitCombo.
        /// </summary>
        public void SetSupportFormat(ComboBox formatCombo, int selectFormat)
        {
            _SupportFormat = new string[formatCombo.Items.Count];
            for (int i = 0; i < formatCombo.Items.Count; i++)
                _SupportFormat[i] = formatCombo.Items[i] as string;
            _SelectFormatIndex = selectFormat;
        }
        /// <summary>
        /// _setItem and the format list must be in place before InitCtrl, because InitCombo reads
        /// both of them.
        /// </summary>
        public SettingWindow(ConvertSetItem setitem, ComboBox formatCombo, int selectIndex, bool isDTVMode)
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SettingWindow_Loaded);
            SetVariable(isDTVMode);
            _setItem = setitem;
            SetSupportFormat(formatCombo, selectIndex);
            InitCtrl();
        }

        /// <summary>
        /// ActualWidth and ActualHeight are known only after layout, so the vertical flip for a
        /// checked "convert video" box is applied here rather than in the constructor.
        /// </summary>
        void SettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (ui_chkConvertVideo.IsChecked == true)
            {
                ScaleTransform transform = new ScaleTransform(1, -1, ui_ImageBox.ActualWidth / 2, ui_ImageBox.ActualHeight / 2);
                ui_ImageBox.RenderTransform = transform;	
            }
        }

        /// <summary>
        /// Fills the bitrate, frame, caption, resolution, ratio, format and codec combos from
        /// _setItem. Outside DTV mode, when the target model name is not "N/A", the bitrate, frame
        /// and resolution lists are cut off at the model's maximums.
        /// </summary>
        private void InitCombo()
        {
            int j = 0;
            foreach (string item in bitrates)
            {
                ui_combo_bitrate.Items.Add(item);
                //Mir Bitrate setting
                if (!_isDTVMode && _setItem._targetModelName != "N/A")
                {
                    // Stops at the first bitrates_mir value at or above _maxBitrate, keeping that
                    // entry only if it is equal. With "300000" there are five items, ending at
                    // "300". With "260000" the entry "300" is added and removed, leaving four. The
                    // first item is never removed.
                    if (int.Parse(bitrates_mir[j]) >= int.Parse(_setItem._maxBitrate))
                    {
                        if (int.Parse(bitrates_mir[j]) > int.Parse(_setItem._maxBitrate) && ui_combo_bitrate.Items.Count > 1)
                        {
                            ui_combo_bitrate.Items.Remove(item);
                        }
                        break;
                    }
                }
                j++;
            }
            //SetFPS
            foreach (string item in frames)
            {
                ui_combo_frame.Items.Add(item);
                // nFrames 2500 selects "25". The list ends at the entry equal to _maxFrame / 100,
                // so "2400" gives 15 and 24. If nothing matches, all four are added.
                if (int.Parse(item) * 100 == _setItem._physicalInfo.nFrames)
                    ui_combo_frame.SelectedItem = item;

                if (!_isDTVMode && _setItem._targetModelName != "N/A" && item == (int.Parse(_setItem._maxFrame) / 100).ToString())
                {
                    break;
                }

            }
            // Falls back to the first frame rate when the stored rate is not in the list.
            if (ui_combo_frame.SelectedIndex == -1)
            {
                ui_combo_frame.SelectedIndex = 0;
            }
            foreach (string item in captionSize)
            {
                ui_combo_CaptionSize.Items.Add(item);
            }
            // Maps _captionSize 1 to 3 onto indexes 0 to 2.
            ui_combo_CaptionSize.SelectedIndex = _setItem._captionSize-1;
            //setResolution
            foreach (string item in resolution)
            {
                ui_combo_resolution.Items.Add(item);
                //Mir resolution setting

                if (!_isDTVMode && _setItem._targetModelName != "N/A")
                {
                    // Only widths are compared. The first entry wider than the maximum is removed
                    // and the loop stops. With a maximum of "320x240", "480x272" is added and
                    // dropped, so the list ends at "320x240".
                    String[] res1 = item.ToString().Split('x');
                    String[] res2 = _setItem._maxResolution.ToString().Split('x');
                    if (int.Parse(res1[0]) > int.Parse(res2[0]))
                    {
                        ui_combo_resolution.Items.Remove(item);
                        break;
                    }
                }
            }
            //Bitrate Default Setting
            int nLocation = 0;
            // Selects the last bitrates_mir value that does not exceed nBitrate. For example,
            // nBitrate 300000 passes 128000 through 300000 and selects index 4, which is "300". A
            // value below 128000 selects nothing, so index 0 is used.
            foreach (string item in bitrates_mir)
            {
                if (int.Parse(item) > _setItem._physicalInfo.nBitrate)
                {
                    break;
                }
                ui_combo_bitrate.SelectedIndex = nLocation;
                nLocation++;
            }
            if (ui_combo_bitrate.SelectedIndex == -1)
            {
                ui_combo_bitrate.SelectedIndex = 0;
            }
            //Ratio Setting
            ui_combo_Ratio.Items.Add(Res.VCW_TITLE_STRETCH);
            ui_combo_Ratio.Items.Add(Res.VCW_TITLE_FIT);
            ui_combo_Ratio.Items.Add(Res.VCW_TITLE_CROP);
            ui_combo_Ratio.SelectedIndex = (int)_setItem._stretchMode;

            // The device size is matched as text in "WxH" form, for example "320x240".
            string strResolution = string.Format("{0}x{1}", _setItem._physicalInfo.nLCDWidth, _setItem._physicalInfo.nLCDHeight);
            ui_combo_resolution.SelectedItem = strResolution;
            // A device size that is not in the list is appended so it can still be selected. A
            // height of 0 means no size is known, so the last size entry is taken and written back into
            // _physicalInfo.
            if (ui_combo_resolution.SelectedItem == null && _setItem._physicalInfo.nLCDHeight != 0)
            {
                ui_combo_resolution.Items.Add(strResolution);
                ui_combo_resolution.SelectedItem = strResolution;
            }
            else if (_setItem._physicalInfo.nLCDHeight == 0)
            {
                // Skips the custom entry so that the chosen last entry is always a real "WxH" size
                // that can be parsed.
                int lastIndex = ui_combo_resolution.Items.Count - 1;
                if (ui_combo_resolution.Items[lastIndex] as string == Res.VCW_Setting_Custom)
                    lastIndex--;
                ui_combo_resolution.SelectedIndex = lastIndex;
                String[] Str = ui_combo_resolution.SelectedValue.ToString().Split('x');
                _setItem._physicalInfo.nLCDWidth = int.Parse(Str[0].ToString());
                _setItem._physicalInfo.nLCDHeight = int.Parse(Str[1].ToString());
            }
           
            // OK reads the final size back from these boxes rather than from the combo.
            ui_txtWidth.Text = _setItem._physicalInfo.nLCDWidth.ToString();
            ui_txtHeight.Text = _setItem._physicalInfo.nLCDHeight.ToString();

            foreach (string format in _SupportFormat)
                ui_combo_format.Items.Add(format);

           
            ui_combo_format.SelectedIndex = _SelectFormatIndex;
            // WMV offers WMV9 and VC-1, and every other format offers Xvid and H.264. A saved
            // codec that is not in the current list leaves the index at -1, which the check below
            // resets to 0.
            if (ui_combo_format.SelectedValue.ToString().Equals("WMV"))
            {
                ui_combo_codec.Items.Add("WMV9");
                ui_combo_codec.Items.Add("VC-1");
            }
            else
            {
                ui_combo_codec.Items.Add("Xvid");
                ui_combo_codec.Items.Add("H.264");
            }
            string key = @"\ConvertInfo";
            string savedCodec = CalleVex.Common.Util.RegistryManager.GetDataEx(key, "TargetCodec", null) as string;
            if (savedCodec!=null)
                ui_combo_codec.SelectedItem = savedCodec;
            else
                ui_combo_codec.SelectedIndex = 0;
            if (ui_combo_codec.SelectedIndex < 0)
                ui_combo_codec.SelectedIndex = 0;

        }

        /// <summary>
        /// Encodes the sample picture once. The preview is built last, because GetFrameImage reads
        /// the caption checkbox and _stretchMode, which are set before it.
        /// </summary>
        private void InitCtrl()
        {
            BitmapImage sample = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.VideoConverter;component/Images/Sample.jpg"));
            _ImageBuffer = ConvertImageToByteArray(sample);
            
            InitCombo();
            
            ui_chkConvertVideo.IsChecked = _setItem._convertMovie;
            ui_chkUseCaption.IsChecked = _setItem._useCaption;
            // The caption size combo is usable only while captions are on.
            if(ui_chkUseCaption.IsChecked==false)
                ui_combo_CaptionSize.IsEnabled = false;
            ui_ImageBox.Source = MakeImageWithFrame(_ImageBuffer, (int)ui_ImageBox.Width, (int)ui_ImageBox.Height, 0, _setItem._stretchMode);
        }
        /// <summary>
        /// Decodes the JPEG bytes into a BitmapImage that ignores embedded colour profiles. Null
        /// bytes give a preview frame with no picture.
        /// </summary>
        private ImageSource MakeImageWithFrame(byte[] rawData, int frameWidth, int frameHeight, int borderThickness, int stretchMode)
        {
            BitmapImage bmImage = null;
            if (rawData != null)
            {
                bmImage = new BitmapImage();
                System.IO.MemoryStream memStream = new System.IO.MemoryStream(rawData);
                bmImage.BeginInit();
                bmImage.StreamSource = memStream;
                bmImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bmImage.EndInit();
            }
            
            return GetFrameImage(bmImage, frameWidth, frameHeight, borderThickness, stretchMode);
        }

        /// <summary>
        /// Renders a frameWidth × frameHeight bitmap with a black fill, a silver outline, the
        /// picture placed according to stretchMode, and an optional sample caption. With a null
        /// image the sizes are 0 and imgRect is computed but not drawn.
        /// </summary>
        private ImageSource GetFrameImage(ImageSource imgSrc, int frameWidth, int frameHeight, int borderThickness, int stretchMode)
        {
            double imageWidth;
            double imageHeight;
            if(imgSrc == null)
            {
                imageWidth = 0;
                imageHeight = 0;
            }
            else
            {
                imageWidth = imgSrc.Width;
                imageHeight = imgSrc.Height;
            }

            double newWidth;
            double newHeight;

            Rect imgRect;
            if (stretchMode == 0)//stretch
            {
                newWidth = frameWidth;
                newHeight = frameHeight;
                imgRect = new Rect(0, 0, newWidth, newHeight);
            }
            else if (stretchMode == 1)//fit
            {
                // Fit with a 320x240 frame: a 640x480 image becomes 320x240 at y 0. A 480x640
                // image becomes 180x240 at x 160 - 90 = 70. Note that frameWidth / 2 and
                // frameHeight / 2 are integer divisions.
                if (imageWidth >= imageHeight)
                {
                    newWidth = frameWidth;
                    newHeight = frameWidth*imageHeight/imageWidth;
                    imgRect = new Rect(borderThickness, (frameHeight / 2 - newHeight / 2), (newWidth - 2 * borderThickness), (newHeight - 2 * borderThickness));
                }
                else
                {
                    newHeight = frameHeight;
                    newWidth = frameHeight * imageWidth / imageHeight;
                    imgRect = new Rect((frameWidth / 2 - newWidth / 2), borderThickness, (newWidth - 2 * borderThickness), (newHeight - 2 * borderThickness));
                }
            }
            else//Crop
            {
                // Crop fills the short side. With a 320x240 frame, an 800x480 image becomes
                // 400x240 drawn from x 0, so the 80 units beyond the right edge fall outside the
                // bitmap. A portrait image is scaled to the frame width and overflows at the
                // bottom.
                if (imageWidth >= imageHeight)
                {
                    newWidth = ((frameHeight / imageHeight) * imageWidth);
                    newHeight = frameHeight;
                    imgRect = new Rect(borderThickness, (frameHeight / 2 - newHeight / 2), (newWidth - 2 * borderThickness), (newHeight - 2 * borderThickness));
                }
                else
                {
                    newWidth = frameWidth;
                    newHeight = frameWidth/imageWidth*imageHeight;
                    imgRect = new Rect((frameWidth / 2 - newWidth / 2), borderThickness, (newWidth - 2 * borderThickness), (newHeight - 2 * borderThickness));
                }
            }

            // At 96 DPI, pixel size equals WPF units, so the bitmap matches the frame size.
            RenderTargetBitmap renderTarget = new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);

            DrawingVisual dv = new DrawingVisual();
            DrawingContext ctx = dv.RenderOpen();
            ctx.DrawRectangle(Brushes.Black, new Pen(Brushes.Silver, 1.0), new Rect(new System.Windows.Size(frameWidth, frameHeight)));
            if(imgSrc != null)
                ctx.DrawImage(imgSrc, imgRect);

            // Caption size 1 gives font size 25, 2 gives 20 and 3 gives 15, and any other value
            // keeps 20. The text is centred horizontally and sits 4 units above the bottom edge.
            if (ui_chkUseCaption.IsChecked == true)
            {
                SolidColorBrush captionBrush = Brushes.White;
                double captionFont = 20;
                // 1:big, 2:default, 3:small
                if (_setItem._captionSize == 1)
                    captionFont = 25;
                else if (_setItem._captionSize == 2)
                    captionFont = 20;
                else if (_setItem._captionSize == 3)
                    captionFont = 15;

                FormattedText text = new FormattedText("Sample Caption", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial Narrow"), captionFont, captionBrush);
                int x = (int)((frameWidth - text.Width) / 2);
                int y = (int)(frameHeight - text.Height - 4);
                ctx.DrawText(text, new Point(x, y));
            }
            ctx.Close();

            renderTarget.Render(dv);

            return renderTarget;
        }

        /// <summary>
        /// Encodes the bitmap as JPEG. A null input returns null, and encoder errors pass to the
        /// caller unchanged.
        /// </summary>
        public byte[] ConvertImageToByteArray(BitmapSource imageToConvert)
        {
            if (imageToConvert == null) return null;


            try
            {
                using (MemoryStream stream = new MemoryStream())
                {

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();

                    encoder.Frames.Add(BitmapFrame.Create(imageToConvert));

                    encoder.Save(stream);


                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The combo index is stored directly as the stretch mode and the preview is redrawn.
        /// </summary>
        private void ui_combo_Ratio_SelectionChanged(object sender, RoutedEventArgs e)
        {
            _setItem._stretchMode = ui_combo_Ratio.SelectedIndex;
            ui_ImageBox.Source = MakeImageWithFrame(_ImageBuffer, (int)ui_ImageBox.Width, (int)ui_ImageBox.Height, 0, _setItem._stretchMode);
        }
        
        /// <summary>
        /// The codec list is rebuilt only when its first item belongs to the other family, so
        /// moving between two non-WMV formats keeps the current codec. The count check makes this
        /// do nothing while the codec list is still empty.
        /// </summary>
        private void ui_combo_format_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_combo_codec.Items.Count > 0)
            {
                if(ui_combo_format.SelectedValue.ToString().Equals("WMV"))
                {
                    if (ui_combo_codec.Items[0].ToString().Equals("Xvid"))
                    {
                        ui_combo_codec.Items.Clear();
                        ui_combo_codec.Items.Add("WMV9");
                        ui_combo_codec.Items.Add("VC-1");
                        ui_combo_codec.SelectedIndex = 0;
                    }
                }
                else
                {
                    if (ui_combo_codec.Items[0].ToString().Equals("WMV9"))
                    {
                        ui_combo_codec.Items.Clear();
                        ui_combo_codec.Items.Add("Xvid");
                        ui_combo_codec.Items.Add("H.264");
                        ui_combo_codec.SelectedIndex = 0;
                    }
                    
                }
            }
        }

        /// <summary>
        /// VC-1 replaces the bitrates with 10000 and 20000, which OK stores as they are, removes
        /// the custom resolution and fixes the frame rate at 30. Leaving VC-1 is detected by a
        /// first bitrate of "10000", which restores the lists with the custom entry appended at the
        /// end.
        /// </summary>
        private void ui_combo_codec_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_combo_codec.Items.Count > 0)
            {
                if (ui_combo_codec.SelectedItem.ToString().Equals("VC-1"))
                {
                    ui_combo_bitrate.Items.Clear();
                    ui_combo_bitrate.Items.Add("10000");
                    ui_combo_bitrate.Items.Add("20000");
                    ui_combo_bitrate.SelectedIndex = 0;
                    ui_combo_resolution.Items.Remove(Res.VCW_Setting_Custom);
                    ui_combo_frame.Items.Clear();
                    ui_combo_frame.Items.Add("30");
                    ui_combo_frame.SelectedIndex = 0;
                }
                else
                {
                    if (ui_combo_bitrate.Items[0].ToString().Equals("10000"))
                    {
                        ui_combo_bitrate.Items.Clear();
                        foreach (string item in bitrates)
                        {
                            ui_combo_bitrate.Items.Add(item);
                        }
                        ui_combo_resolution.Items.Add(Res.VCW_Setting_Custom);
                        ui_combo_bitrate.SelectedIndex = 0;
                        ui_combo_frame.Items.Clear();
                        foreach (string item in frames)
                        {
                            ui_combo_frame.Items.Add(item);
                        }
                        ui_combo_frame.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The custom entry clears and unlocks the boxes for typing. A "WxH" entry splits into the
        /// boxes and locks them. A null selection, which can follow clearing or removing items,
        /// leaves the boxes unchanged.
        /// </summary>
        private void ui_combo_resolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            String str = ui_combo_resolution.SelectedValue as string;
            if (str == Res.VCW_Setting_Custom)
            {
                ui_txtWidth.Text = "";
                ui_txtHeight.Text = "";
                ui_txtWidth.IsEnabled = true;
                ui_txtHeight.IsEnabled = true;
                ui_txtWidth.Focus();
            }
            else if (str != null)
            {
                ui_txtWidth.IsEnabled = false;
                ui_txtHeight.IsEnabled = false;
                String[] wh = str.Split('x');
                ui_txtWidth.Text = wh[0];
                ui_txtHeight.Text = wh[1];
            }
        }

        /// <summary>
        /// Height is checked first, then width. A value that fails to parse or is not positive
        /// shows the error, clears and focuses that box, and returns without closing. The height is
        /// written before the width is checked, so a bad width leaves the new height in _setItem.
        /// </summary>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            string strError = Res.VCW_ERROR_VALUE;

            int newHeight;
            try
            {
                newHeight = int.Parse(ui_txtHeight.Text);
                if (newHeight <= 0)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, strError, Res.CMN_Ok, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                    ui_txtHeight.Text = string.Empty;
                    ui_txtHeight.Focus();
                    return;
                }
                _setItem._physicalInfo.nLCDHeight = newHeight;
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, strError, Res.CMN_Ok, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                ui_txtHeight.Text = string.Empty;
                ui_txtHeight.Focus();
                return;
            }

            int newWidth;
            try
            {
                newWidth = int.Parse(ui_txtWidth.Text);
                if (newWidth <= 0)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, strError, Res.CMN_Ok, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                    ui_txtWidth.Text = string.Empty;
                    ui_txtWidth.Focus();
                    return;
                }
                
                _setItem._physicalInfo.nLCDWidth = newWidth;
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
                CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, strError, Res.CMN_Ok, CalleVex.UI.Dialogs.MessageBoxOption.OK);
                ui_txtWidth.Text = string.Empty;
                ui_txtWidth.Focus();
                return;
            }
            string key = @"\ConvertInfo";
            CalleVex.Common.Util.RegistryManager.SetValue(key, "TargetCodec", ui_combo_codec.SelectedItem.ToString());
            // VC-1 stores the shown bitrate directly. Other codecs store the bitrates_mir value at
            // the same index, so index 8 in common mode gives 1048576.
            if (ui_combo_codec.SelectedItem.ToString().Equals("VC-1"))
                _setItem._physicalInfo.nBitrate   = int.Parse(ui_combo_bitrate.SelectedItem.ToString());
            else
                _setItem._physicalInfo.nBitrate   = int.Parse(bitrates_mir[ui_combo_bitrate.SelectedIndex]);

            // Converts back to hundredths, so "30" becomes 3000.
            _setItem._physicalInfo.nFrames = int.Parse(ui_combo_frame.SelectedValue.ToString()) * 100;

            _setItem._useCaption = ui_chkUseCaption.IsChecked == true;
            _setItem._convertMovie = ui_chkConvertVideo.IsChecked == true;
            _bResult = true;
            SubFrameInstance.Close();
        }

        /// <summary>
        /// Leaves the result false. Values already written by the ratio and caption-size handlers
        /// stay in _setItem.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _bResult = false;
            SubFrameInstance.Close();
        }

        private void ui_chkUseCaption_Clicked(object sender, RoutedEventArgs e)
        {
            ui_ImageBox.Source = MakeImageWithFrame(_ImageBuffer, (int)ui_ImageBox.Width, (int)ui_ImageBox.Height, 0, _setItem._stretchMode);
            ui_combo_CaptionSize.IsEnabled = ui_chkUseCaption.IsChecked == true;
        }

        private void ui_combo_CaptionSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _setItem._captionSize = ui_combo_CaptionSize.SelectedIndex + 1;
            ui_ImageBox.Source = MakeImageWithFrame(_ImageBuffer, (int)ui_ImageBox.Width, (int)ui_ImageBox.Height, 0, _setItem._stretchMode);
            
        }

        /// <summary>
        /// True only if OK completed validation and closed the frame.
        /// </summary>
        public bool GetDlgResult()
        {
            return _bResult;
        }

        /// <summary>
        /// The preview is redrawn, then mirrored vertically about its centre while the box is
        /// checked, and reset to scale 1, 1 when it is unchecked.
        /// </summary>
        private void ui_chkConvertVideo_Clicked(object sender, RoutedEventArgs e)
        {
            ui_ImageBox.Source = MakeImageWithFrame(_ImageBuffer, (int)ui_ImageBox.Width, (int)ui_ImageBox.Height, 0, _setItem._stretchMode);
            CheckBox chk = sender as CheckBox;
            if (chk.IsChecked == true)
            {
                ScaleTransform transform = new ScaleTransform(1, -1, ui_ImageBox.ActualWidth / 2, ui_ImageBox.ActualHeight / 2);
                ui_ImageBox.RenderTransform = transform;
            }
            else
            {
                ScaleTransform transform = new ScaleTransform(1, 1, ui_ImageBox.ActualWidth / 2, ui_ImageBox.ActualHeight / 2);
                ui_ImageBox.RenderTransform = transform;
            }
            
        }
    }
}
