/*
 * A WPF user control for editing subtitle appearance (color, font family, font size, bold) and a
 * screen ratio. Each user change is stored in a private field, exposed through a read-only
 * property, and announced with a bubbling routed event; a host handles the event and reads the
 * matching property. The settings constructor fills the font list, font size and ratio from its
 * arguments. The Loaded handler sets the bold box, prepares the shared custom colors and only then
 * attaches the change handlers, so the initial selections raise no events. Confirm keeps the
 * custom swatches for later instances; Cancel and Reset push restored values out through the reset
 * event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.VideoPlayer
{
    public partial class VideoSettingWindow : UserControl
    {
        /// <summary>
        /// Values read by the host through the properties below. Only the change handlers, Reset
        /// and Cancel write them; the constructor does not copy the current setting into them.
        /// </summary>
        private Color _subTitleColor;
        private FontFamily _subTitleFontFamily;
        private int _subTitleFontSize;
        private bool _subTitleFontBold;
        /// <summary>
        /// Setting that Reset restores on the subtitle tab.
        /// </summary>
        private SubTitleSetting _defaultSetting;
        /// <summary>
        /// Setting in force when the window opened; Cancel, the back-color reset and Loaded read
        /// from it.
        /// </summary>
        private SubTitleSetting _currentSetting;
        private ScreenRatio _screenRatio;
        /// <summary>
        /// Ratio combo index passed to the constructor, restored by Reset on the ratio tab and by
        /// Cancel.
        /// </summary>
        private int _defaultScreenRatio;
        /// <summary>
        /// Static, so it is shared by every instance: eleven brushes, one per custom swatch in
        /// order. It is created on the first Loaded of any instance, written by Confirm and copied
        /// back into the swatches on each Loaded.
        /// </summary>
        static private SolidColorBrush[] customColorBrush;
        /// <summary>
        /// Frame hosting this control; Confirm and Cancel call Close on it, so the host must set it
        /// before either button can be used.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        #region properties

        public Color SubTitleColor
        {
            get { return _subTitleColor; }
        }

        public FontFamily SubTitleFontFamily
        {
            get { return _subTitleFontFamily; }
        }

        public int SubTitleFontSize
        {
            get { return _subTitleFontSize; }
        }

        public bool SubTitleBold
        {
            get { return _subTitleFontBold; }
        }

        /// <summary>
        /// Set from the ratio combo index in CbxScreenRatio_SelectionChanged.
        /// </summary>
        public ScreenRatio ScreenRatio
        {
            get { return _screenRatio; }
        }

        #endregion properties

        /// <summary>
        /// None of these events carries a value; handlers read the matching property of this
        /// control after the event is raised. Bubbling lets any ancestor listen.
        /// </summary>
        public static readonly RoutedEvent SubtitleColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SubtitleColorChangedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoSettingWindow));

        public event RoutedEventHandler SubtitleColorChanged
        {
            add { AddHandler(SubtitleColorChangedEvent, value); }
            remove { RemoveHandler(SubtitleColorChangedEvent, value); }
        }

        public static readonly RoutedEvent SubtitleFontFamilyChangedEvent = EventManager.RegisterRoutedEvent(
            "SubtitleFontFamilyChangedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoSettingWindow));

        public event RoutedEventHandler SubtitleFontFamilyChanged
        {
            add { AddHandler(SubtitleFontFamilyChangedEvent, value); }
            remove { RemoveHandler(SubtitleFontFamilyChangedEvent, value); }
        }

        public static readonly RoutedEvent SubtitleFontSizeChangedEvent = EventManager.RegisterRoutedEvent(
            "SubtitleFontSizeChangedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoSettingWindow));

        public event RoutedEventHandler SubtitleFontSizeChanged
        {
            add { AddHandler(SubtitleFontSizeChangedEvent, value); }
            remove { RemoveHandler(SubtitleFontSizeChangedEvent, value); }
        }

        public static readonly RoutedEvent SubtitleBoldFontChangedEvent = EventManager.RegisterRoutedEvent(
            "SubtitleBoldFontChangedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoSettingWindow));

        public event RoutedEventHandler SubtitleBoldFontChanged
        {
            add { AddHandler(SubtitleBoldFontChangedEvent, value); }
            remove { RemoveHandler(SubtitleBoldFontChangedEvent, value); }
        }

        /// <summary>
        /// Raised when all four subtitle values change together, by Reset on the subtitle tab and
        /// by Cancel.
        /// </summary>
        public static readonly RoutedEvent SubtitleResetEvent = EventManager.RegisterRoutedEvent(
            "SubtitleResetEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoSettingWindow));

        public event RoutedEventHandler SubtitleReset
        {
            add { AddHandler(SubtitleResetEvent, value); }
            remove { RemoveHandler(SubtitleResetEvent, value); }
        }

        /// <summary>
        /// Raised after _screenRatio is updated from the combo.
        /// </summary>
        public static readonly RoutedEvent ScreenRatioEvent = EventManager.RegisterRoutedEvent(
            "ScreenRatioEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoSettingWindow));

        public event RoutedEventHandler ScreenRatioChanged
        {
            add { AddHandler(ScreenRatioEvent, value); }
            remove { RemoveHandler(ScreenRatioEvent, value); }
        }
        
        /// <summary>
        /// Builds the XAML only. The font list, size range and ratio are left unfilled and no
        /// settings are stored, yet Loaded still runs.
        /// </summary>
        public VideoSettingWindow()
        {
            this.InitializeComponent();

            this.Loaded += VideoSettingWindow_Loaded;
        }

        /// <summary>
        /// screenMode is used directly as an index into the ratio combo: 0 default, 1 normal, 2
        /// wide, matching CbxScreenRatio_SelectionChanged.
        /// </summary>
        public VideoSettingWindow(SubTitleSetting defaultSetting, SubTitleSetting currentSetting, int screenMode)
        {
            this.InitializeComponent();
            _defaultSetting = defaultSetting;
            _currentSetting = currentSetting;
            // Items are the Source strings, so font selection below works by string comparison.
            foreach (System.Windows.Media.FontFamily font in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                ui_cbxFontFamily.Items.Add(font.Source);
            }
            // If the Source string is not an item, SelectedItem stays null, and the fallback below
            // tries the family's localized names. The first name that matches an item wins.
            ui_cbxFontFamily.SelectedItem = currentSetting.fontFamily.Source;

            if (ui_cbxFontFamily.SelectedItem == null)
            {
                foreach (string name in currentSetting.fontFamily.FamilyNames.Values)
                {
                    ui_cbxFontFamily.SelectedItem = name;
                    if (ui_cbxFontFamily.SelectedItem != null)
                        break;
                }
            }

            // The spin box allows sizes from 0 to 48.
            ui_sbtFontSize.Minimum = 0;
            ui_sbtFontSize.Maximum = 48;
            ui_sbtFontSize.Value = currentSetting.fontSize;

            _defaultScreenRatio = screenMode;
            ui_cbxScreenRatio.SelectedIndex = screenMode;

            // Change handlers are attached in Loaded, after the selections above, so setting these
            // initial values raises no events.
            this.Loaded += VideoSettingWindow_Loaded;
        }

        void VideoSettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a weight equal to Bold checks the box; every other weight leaves it unchecked.
            if (_currentSetting.fontBold == System.Windows.FontWeights.Bold)
            {
                ui_chxBoldFont.IsChecked = true;
            }
            else
            {
                ui_chxBoldFont.IsChecked = false;
            }

            // The first instance to load creates eleven white brushes. Later instances find the
            // array already set and show the fills saved by the last Confirm.
            if (customColorBrush == null)
            {
                customColorBrush = new SolidColorBrush[11];
                for (int i = 0; i < 11; i++)
                {
                    customColorBrush[i]  = new SolidColorBrush(Colors.White);
                }
            }

            // Attached here rather than in the constructor so the startup values do not fire
            // change events.
            ui_cbxFontFamily.SelectionChanged += new SelectionChangedEventHandler(CbxFontFamily_SelectionChanged);
            ui_sbtFontSize.SpinButtonTextChanged += new EventHandler(FontSize_SpinButtonTextChanged);
            ui_chxBoldFont.Click += new RoutedEventHandler(ChxBoldFont_Checked);
            ui_cbxScreenRatio.SelectionChanged += new SelectionChangedEventHandler(CbxScreenRatio_SelectionChanged);
            // Needs customColorBrush, which is created just above.
            LoadCustomColor();
        }

        /// <summary>
        /// Maps the combo index to a ratio: 1 gives ScreenNormal, 2 gives ScreenWide, and 0 or any
        /// other index gives ScreenDefault. Example: picking the third entry (index 2) stores
        /// ScreenWide and raises ScreenRatioEvent. An index of -1 (no selection) changes nothing
        /// and raises nothing.
        /// </summary>
        void CbxScreenRatio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_cbxScreenRatio.SelectedIndex >= 0)
            {
                switch (ui_cbxScreenRatio.SelectedIndex)
                {
                    case 1:
                        _screenRatio = ScreenRatio.ScreenNormal;
                        break;
                    case 2:
                        _screenRatio = ScreenRatio.ScreenWide;
                        break;
                    case 0:
                    default:
                        _screenRatio = ScreenRatio.ScreenDefault;
                        break;
                }
                RaiseEvent(new RoutedEventArgs(ScreenRatioEvent));
            }
        }

        /// <summary>
        /// SelectedValue is the item string, because items are plain Source names. It is null when
        /// Reset clears the selection, and that case is skipped, so only the follow-up selection
        /// raises the event.
        /// </summary>
        void CbxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_cbxFontFamily.SelectedValue != null)
            {
                _subTitleFontFamily = new FontFamily(ui_cbxFontFamily.SelectedValue as string);
                RaiseEvent(new RoutedEventArgs(SubtitleFontFamilyChangedEvent));
            }
        }

        /// <summary>
        /// Casts the spin value to int before storing it and raises the size event on each text
        /// change.
        /// </summary>
        void FontSize_SpinButtonTextChanged(object sender, EventArgs e)
        {
            _subTitleFontSize = (int)ui_sbtFontSize.Value;
            RaiseEvent(new RoutedEventArgs(SubtitleFontSizeChangedEvent));
        }

        /// <summary>
        /// Hooked to Click, so the IsChecked assignments made in Loaded and Reset do not raise this
        /// event; only a user toggle does.
        /// </summary>
        void ChxBoldFont_Checked(object sender, RoutedEventArgs e)
        {
            _subTitleFontBold = ui_chxBoldFont.IsChecked.Value;
            RaiseEvent(new RoutedEventArgs(SubtitleBoldFontChangedEvent));
        }

        /// <summary>
        /// Clears the highlight on both rows of swatches, then marks the clicked swatch with a
        /// 2-pixel stroke. The color is taken from its Fill only when that is a SolidColorBrush;
        /// otherwise the previous color is kept, but the event is still raised.
        /// </summary>
        private void SelectRecommendedColor_Click(object sender, MouseEventArgs e)
        {
            ResetCustomColor();
            ResetRecommendedColor();
            Rectangle rtgColor = sender as Rectangle;
            rtgColor.Stroke = new SolidColorBrush(Color.FromRgb(56, 118, 182));
            rtgColor.StrokeThickness = 2;
            SolidColorBrush solidBrush = rtgColor.Fill as SolidColorBrush;
            if(solidBrush != null)
                _subTitleColor = solidBrush.Color;
            RaiseEvent(new RoutedEventArgs(SubtitleColorChangedEvent));
        }

        /// <summary>
        /// Clears only the recommended row, records which custom slot was clicked, and highlights
        /// it the same way a recommended swatch is highlighted. The color is read from the swatch's
        /// Fill.
        /// </summary>
        private void SelectCustomColor_Click(object sender, MouseEventArgs e)
        {
            ResetRecommendedColor();
            Rectangle rtgColor = sender as Rectangle;
            SetCustomColorSelect(rtgColor);
            rtgColor.Stroke = new SolidColorBrush(Color.FromRgb(56, 118, 182));
            rtgColor.StrokeThickness = 2;
            SolidColorBrush solidBrush = rtgColor.Fill as SolidColorBrush;
            if(solidBrush != null)
                _subTitleColor = solidBrush.Color;
            RaiseEvent(new RoutedEventArgs(SubtitleColorChangedEvent));
        }

        /// <summary>
        /// Acts on the visible tab: index 0 restores the subtitle defaults, and index 1 restores
        /// the starting screen ratio. Any other tab index does nothing.
        /// </summary>
        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            if (ui_tctSettingTable.SelectedIndex == 0)
            {
                _subTitleColor = _defaultSetting.fontColor;
            
                // IsChecked is set directly, which does not raise Click, so bold is published only
                // through the reset event below.
                if (_defaultSetting.fontBold == System.Windows.FontWeights.Bold)
                {
                    _subTitleFontBold = true;
                    ui_chxBoldFont.IsChecked = true;
                }
                else
                {
                    _subTitleFontBold = false;
                    ui_chxBoldFont.IsChecked = false;
                }

                _subTitleFontFamily = _defaultSetting.fontFamily;
                _subTitleFontSize = (int)_defaultSetting.fontSize;
        
                // Both rows lose their highlight because the restored color may not match any
                // swatch.
                ResetCustomColor();
                ResetRecommendedColor();

                ui_sbtFontSize.Value = _subTitleFontSize;
                // Clearing the selection first makes the next assignment a real change even when
                // the default font is already selected, so SelectionChanged fires and raises the
                // font family event.
                ui_cbxFontFamily.SelectedItem = null;
                ui_cbxFontFamily.SelectedItem = _defaultSetting.fontFamily.Source;

                // Same Source-then-localized-name lookup as in the constructor.
                if (ui_cbxFontFamily.SelectedItem == null)
                {
                    foreach (string name in _defaultSetting.fontFamily.FamilyNames.Values)
                    {
                        ui_cbxFontFamily.SelectedItem = name;
                        if (ui_cbxFontFamily.SelectedItem != null)
                            break;
                    }
                }

                // Raised last, after every field and control holds the default values.
                RaiseEvent(new RoutedEventArgs(SubtitleResetEvent));
            }
            else if (ui_tctSettingTable.SelectedIndex == 1)
            {
                // Raises ScreenRatioEvent through the combo handler only if the index actually
                // changes.
                ui_cbxScreenRatio.SelectedIndex = _defaultScreenRatio;
            }
        }

        /// <summary>
        /// Restores the color from the current setting rather than the default, and clears every
        /// swatch highlight.
        /// </summary>
        private void BtnResetBackColor_Click(object sender, RoutedEventArgs e)
        {
            ResetCustomColor();
            ResetRecommendedColor();
            _subTitleColor = _currentSetting.fontColor;
            RaiseEvent(new RoutedEventArgs(SubtitleColorChangedEvent));
        }

        /// <summary>
        /// Changes have already been sent to the host through events, so Confirm only keeps the
        /// custom swatch fills for later instances and closes the frame.
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            SaveCustomColor();
            SubFrameInstance.Close();
        }

        /// <summary>
        /// Restores all four fields from the setting the window opened with before raising the
        /// reset event, so listeners read the restored values. Custom swatch fills are not saved,
        /// so edits to them since the last Confirm are not kept.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            _subTitleColor = _currentSetting.fontColor;

            if (_currentSetting.fontBold == System.Windows.FontWeights.Bold)
            {
                _subTitleFontBold = true;
            }
            else
            {
                _subTitleFontBold = false;
            }
            _subTitleFontFamily = _currentSetting.fontFamily;
            _subTitleFontSize = (int)_currentSetting.fontSize;
            // Runs before the reset event; the combo handler raises ScreenRatioEvent if the index
            // changes.
            ui_cbxScreenRatio.SelectedIndex = _defaultScreenRatio;
            RaiseEvent(new RoutedEventArgs(SubtitleResetEvent));
            SubFrameInstance.Close();
        }

        /// <summary>
        /// Opens a color picker in a message frame, starting from white. If the user accepts, the
        /// custom row shifts one place and the new color takes the first slot.
        /// </summary>
        private void BtnCustomColor_Click(object sender, RoutedEventArgs e)
        {
            ColorPickerPopup colorPickerPopup = new ColorPickerPopup(Colors.White);
            SubFrame messageSubFrame = new MessageBoxFrame(colorPickerPopup, Res.SET_SelectColor);
            colorPickerPopup.SubFrameInstance = messageSubFrame;
            WidgetEventAgent.PopupSubFrame(this, messageSubFrame, true);
            // bIsOK is read as soon as PopupSubFrame returns.
            if (colorPickerPopup.bIsOK == true)
            {
                // Walks downward so each child takes its left neighbor's fill before that neighbor
                // is overwritten; walking upward would copy child 0 everywhere. The last child
                // (Count - 1) is never written. Example with 12 children: i runs from 10 to 1,
                // child 10 takes child 9's fill and so on to child 1 taking child 0's fill, so
                // child 10's old color is dropped. Children that are not Rectangles are skipped.
                for(int i=( ui_stpCustomColor.Children.Count - 2); i>0 ; i--)
                {
                    Rectangle rectTarget = ui_stpCustomColor.Children[i] as Rectangle;
                    Rectangle rectSource = ui_stpCustomColor.Children[i-1] as Rectangle;
                    if (rectTarget != null && rectSource != null)
                    {
                        rectTarget.Fill = rectSource.Fill;
                    }
                }
                Rectangle rectFirst = ui_stpCustomColor.Children[0] as Rectangle;
                if (rectFirst != null)
                    rectFirst.Fill = colorPickerPopup.ui_bdrColorPreview.Background;
            }
        }

        /// <summary>
        /// Returns every recommended swatch to a 1-pixel stroke in its own fixed color, which
        /// removes the 2-pixel selection highlight.
        /// </summary>
        private void ResetRecommendedColor()
        {
            SolidColorBrush brush1 = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            ui_rtgRecommenedColor1.Stroke = brush1;
            ui_rtgRecommenedColor1.StrokeThickness = 1;

            SolidColorBrush brush2 = new SolidColorBrush(Color.FromRgb(205, 129, 78));
            ui_rtgRecommenedColor2.Stroke = brush2;
            ui_rtgRecommenedColor2.StrokeThickness = 1;

            SolidColorBrush brush3 = new SolidColorBrush(Color.FromRgb(202, 152, 93));
            ui_rtgRecommenedColor3.Stroke = brush3;
            ui_rtgRecommenedColor3.StrokeThickness = 1;

            SolidColorBrush brush4 = new SolidColorBrush(Color.FromRgb(196, 187, 93));
            ui_rtgRecommenedColor4.Stroke = brush4;
            ui_rtgRecommenedColor4.StrokeThickness = 1;

            SolidColorBrush brush5 = new SolidColorBrush(Color.FromRgb(151, 182, 118));
            ui_rtgRecommenedColor5.Stroke = brush5;
            ui_rtgRecommenedColor5.StrokeThickness = 1;

            SolidColorBrush brush6 = new SolidColorBrush(Color.FromRgb(117, 161, 137));
            ui_rtgRecommenedColor6.Stroke = brush6;
            ui_rtgRecommenedColor6.StrokeThickness = 1;

            SolidColorBrush brush7 = new SolidColorBrush(Color.FromRgb(117, 159, 156));
            ui_rtgRecommenedColor7.Stroke = brush7;
            ui_rtgRecommenedColor7.StrokeThickness = 1;

            SolidColorBrush brush8 = new SolidColorBrush(Color.FromRgb(78, 166, 198));
            ui_rtgRecommenedColor8.Stroke = brush8;
            ui_rtgRecommenedColor8.StrokeThickness = 1;

            SolidColorBrush brush9 = new SolidColorBrush(Color.FromRgb(78, 134, 174));
            ui_rtgRecommenedColor9.Stroke = brush9;
            ui_rtgRecommenedColor9.StrokeThickness = 1;

            SolidColorBrush brush10 = new SolidColorBrush(Color.FromRgb(78, 120, 161));
            ui_rtgRecommenedColor10.Stroke = brush10;
            ui_rtgRecommenedColor10.StrokeThickness = 1;

            SolidColorBrush brush11 = new SolidColorBrush(Color.FromRgb(101, 103, 151));
            ui_rtgRecommenedColor11.Stroke = brush11;
            ui_rtgRecommenedColor11.StrokeThickness = 1;
        }

        /// <summary>
        /// Clears the custom selection highlight; the custom fills are kept.
        /// </summary>
        private void ResetCustomColor()
        {
            // One grey brush is shared by all eleven strokes.
            SolidColorBrush borderBackColor = new SolidColorBrush(Color.FromRgb(178, 178, 178));
            ui_rtgCustomColor1.Stroke = borderBackColor;
            ui_rtgCustomColor1.StrokeThickness = 1;
            ui_rtgCustomColor2.Stroke = borderBackColor;
            ui_rtgCustomColor2.StrokeThickness = 1;
            ui_rtgCustomColor3.Stroke = borderBackColor;
            ui_rtgCustomColor3.StrokeThickness = 1;
            ui_rtgCustomColor4.Stroke = borderBackColor;
            ui_rtgCustomColor4.StrokeThickness = 1;
            ui_rtgCustomColor5.Stroke = borderBackColor;
            ui_rtgCustomColor5.StrokeThickness = 1;
            ui_rtgCustomColor6.Stroke = borderBackColor;
            ui_rtgCustomColor6.StrokeThickness = 1;
            ui_rtgCustomColor7.Stroke = borderBackColor;
            ui_rtgCustomColor7.StrokeThickness = 1;
            ui_rtgCustomColor8.Stroke = borderBackColor;
            ui_rtgCustomColor8.StrokeThickness = 1;
            ui_rtgCustomColor9.Stroke = borderBackColor;
            ui_rtgCustomColor9.StrokeThickness = 1;
            ui_rtgCustomColor10.Stroke = borderBackColor;
            ui_rtgCustomColor10.StrokeThickness = 1;
            ui_rtgCustomColor11.Stroke = borderBackColor;
            ui_rtgCustomColor11.StrokeThickness = 1;
            
        }

        /// <summary>
        /// Slot k of the static array takes the fill of custom swatch k+1. A fill that is not a
        /// SolidColorBrush is stored as null.
        /// </summary>
        private void SaveCustomColor()
        {
            customColorBrush[0] = ui_rtgCustomColor1.Fill as SolidColorBrush;
            customColorBrush[1] = ui_rtgCustomColor2.Fill as SolidColorBrush;
            customColorBrush[2] = ui_rtgCustomColor3.Fill as SolidColorBrush;
            customColorBrush[3] = ui_rtgCustomColor4.Fill as SolidColorBrush;
            customColorBrush[4] = ui_rtgCustomColor5.Fill as SolidColorBrush;
            customColorBrush[5] = ui_rtgCustomColor6.Fill as SolidColorBrush;
            customColorBrush[6] = ui_rtgCustomColor7.Fill as SolidColorBrush;
            customColorBrush[7] = ui_rtgCustomColor8.Fill as SolidColorBrush;
            customColorBrush[8] = ui_rtgCustomColor9.Fill as SolidColorBrush;
            customColorBrush[9] = ui_rtgCustomColor10.Fill as SolidColorBrush;
            customColorBrush[10] = ui_rtgCustomColor11.Fill as SolidColorBrush;
        }

        /// <summary>
        /// Reverse of SaveCustomColor. A null entry leaves that swatch with no fill.
        /// </summary>
        private void LoadCustomColor()
        {
            ui_rtgCustomColor1.Fill = customColorBrush[0];
            ui_rtgCustomColor2.Fill = customColorBrush[1];
            ui_rtgCustomColor3.Fill = customColorBrush[2];
            ui_rtgCustomColor4.Fill = customColorBrush[3];
            ui_rtgCustomColor5.Fill = customColorBrush[4];
            ui_rtgCustomColor6.Fill = customColorBrush[5];
            ui_rtgCustomColor7.Fill = customColorBrush[6];
            ui_rtgCustomColor8.Fill = customColorBrush[7];
            ui_rtgCustomColor9.Fill = customColorBrush[8];
            ui_rtgCustomColor10.Fill = customColorBrush[9];
            ui_rtgCustomColor11.Fill = customColorBrush[10];
        }

/// <summary>
/// Slot number, from 1 to 11, of the last clicked custom swatch; -1 means none. The value 0 is
/// never used.
/// </summary>
private int _customSelectedItem = -1;

        /// <summary>
        /// Matches by element Name. A null item clears the slot to -1, and a name that matches no
        /// swatch leaves the previous slot in place.
        /// </summary>
        private void SetCustomColorSelect(Rectangle item)
        {
            if (item == null)
            {
                _customSelectedItem = -1;
                return;
            }
            if (item.Name == ui_rtgCustomColor1.Name)
            {
                _customSelectedItem = 1;
            }
            else if (item.Name == ui_rtgCustomColor2.Name)
            {
                _customSelectedItem = 2;
            }
            else if (item.Name == ui_rtgCustomColor3.Name)
            {
                _customSelectedItem = 3;
            }
            else if (item.Name == ui_rtgCustomColor4.Name)
            {
                _customSelectedItem = 4;
            }
            else if (item.Name == ui_rtgCustomColor5.Name)
            {
                _customSelectedItem = 5;
            }
            else if (item.Name == ui_rtgCustomColor6.Name)
            {
                _customSelectedItem = 6;
            }
            else if (item.Name == ui_rtgCustomColor7.Name)
            {
                _customSelectedItem = 7;
            }
            else if (item.Name == ui_rtgCustomColor8.Name)
            {
                _customSelectedItem = 8;
            }
            else if (item.Name == ui_rtgCustomColor9.Name)
            {
                _customSelectedItem = 9;
            }
            else if (item.Name == ui_rtgCustomColor10.Name)
            {
                _customSelectedItem = 10;
            }
            else if (item.Name == ui_rtgCustomColor11.Name)
            {
                _customSelectedItem = 11;
            }
        }

        /// <summary>
        /// Gives the recorded slot a new solid fill. When the slot is -1 or any value outside 1 to
        /// 11, nothing changes.
        /// </summary>
        private void SetSelectedCustromColor(Color itemColor)
        {
            SolidColorBrush targetBrush = new SolidColorBrush(itemColor);
            if (_customSelectedItem == 1)
            {
                ui_rtgCustomColor1.Fill = targetBrush;
            }
            else if(_customSelectedItem == 2)
            {
                ui_rtgCustomColor2.Fill = targetBrush;
            }
            else if(_customSelectedItem == 3)
            {
                ui_rtgCustomColor3.Fill = targetBrush;
            }
            else if (_customSelectedItem == 4)
            {
                ui_rtgCustomColor4.Fill = targetBrush;
            }
            else if (_customSelectedItem == 5)
            {
                ui_rtgCustomColor5.Fill = targetBrush;
            }
            else if (_customSelectedItem == 6)
            {
                ui_rtgCustomColor6.Fill = targetBrush;
            }
            else if (_customSelectedItem == 7)
            {
                ui_rtgCustomColor7.Fill = targetBrush;
            }
            else if (_customSelectedItem == 8)
            {
                ui_rtgCustomColor8.Fill = targetBrush;
            }
            else if (_customSelectedItem == 9)
            {
                ui_rtgCustomColor9.Fill = targetBrush;
            }
            else if (_customSelectedItem == 10)
            {
                ui_rtgCustomColor10.Fill = targetBrush;
            }
            else if (_customSelectedItem == 11)
            {
                ui_rtgCustomColor11.Fill = targetBrush;
            }
        }

        /// <summary>
        /// Returns the color of the recorded slot. It falls back to white when no slot is recorded
        /// or the fill is not a SolidColorBrush.
        /// </summary>
        private Color GetSelectedCustomColor()
        {
            Color itemColor = Colors.White;
            
            if (_customSelectedItem == 1)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor1.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 2)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor2.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 3)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor3.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 4)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor4.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 5)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor5.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 6)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor6.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 7)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor7.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 8)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor8.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 9)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor9.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 10)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor10.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            else if (_customSelectedItem == 11)
            {
                SolidColorBrush targetBrush = ui_rtgCustomColor11.Fill as SolidColorBrush;
                if (targetBrush != null)
                {
                    itemColor = targetBrush.Color;
                }
            }
            return itemColor;
        }
    }
}
