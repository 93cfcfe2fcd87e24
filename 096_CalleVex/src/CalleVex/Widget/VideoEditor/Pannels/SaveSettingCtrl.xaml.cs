/*
 * Shows and edits video export settings in a panel that starts hidden. ShowWindow fills the combo
 * boxes, flip check box, duration controls and size text boxes from a SettingData. Each selection
 * handler writes its change back into the shared settingData and refreshes the summary line
 * through Output. Ok and Apply read the durations, check any custom width and height against
 * 200–1600 by 150–1200, and hand settingData to the owner's SettingProcess; Ok then closes through
 * SubFrameInstance, while Apply stays open and reports completion. A rejected size is rolled back
 * to the text held in m_strPreWidth and m_strPreHeight.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Common.Resources;
using Microsoft.Win32;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Interaction logic for SaveSettingCtrl.xaml
    /// </summary>
    public partial class SaveSettingCtrl : UserControl
    {
        #region Members

        /// <summary>
        /// Frame hosting this panel; the X, Cancel and Ok buttons all call its Close, so it must be
        /// set before any of them is clicked.
        /// </summary>
        public SubFrame SubFrameInstance { set; get; }
        /// <summary>
        /// Set when the left button is pressed over the stack panel and cleared on release;
        /// together with CanvasPoint it lets a drag of the panel be followed.
        /// </summary>
        public bool bLbuttonDown = false;

        // Setting을 하는 곳의 정보를 담는 파라미터
        private MovieBase _owner;  
        /// <summary>
        /// Element that pointer positions are measured against when a drag starts; it can be set
        /// only through the write-only Main property.
        /// </summary>
        private UserPopUpCtrl main = null;
        /// <summary>
        /// Width and height text last taken as valid, captured whenever custom size entry becomes
        /// active; Ok, Apply and the text input handlers put these back when typed values are
        /// rejected.
        /// </summary>
        private string m_strPreWidth;
        private string m_strPreHeight;
        #endregion

        #region Constructor

        /// <summary>
        /// The parameterless form chains to the main constructor with a null owner.
        /// </summary>
        public SaveSettingCtrl() : this(null) { }
        
        /// <summary>
        /// The field initializer makes this true before the constructor body runs, so selection
        /// events raised during InitializeComponent reach Output and return early; the constructor
        /// clears it once the XAML is loaded.
        /// </summary>
        public bool bStart = true;
        /// <summary>
        /// Offset of the pointer from the panel's canvas Left and Top at the moment a drag started.
        /// </summary>
        public Point CanvasPoint = new Point();
        /// <summary>
        /// Working copy of the settings, edited by the selection handlers and passed whole to the
        /// owner on Ok or Apply.
        /// </summary>
        public SettingData settingData = new SettingData();

        /// <summary>
        /// Setting창을 초기화 한다.
        /// 기본은 화면에 보이지 않으며 초기화가 완료된 후 사용자가 setting 버튼을 누르면 보인다.
        /// </summary>
        /// <param name="owner">
        /// Setting을 실행한 Movie정보를 가지고있는 MovieBase객체
        /// this -> 처음에 생성자의 Parameter로 넘어온 MovieBase객체
        /// </param> 
        public SaveSettingCtrl(MovieBase owner)
        {
            InitializeComponent();

            _owner = owner; //parameter
            bStart = false;                            
            this.Visibility = Visibility.Hidden;  // 생성자에서는 보이지 않도록 hidden 처리
            
           
        }
        #endregion
        #region Properties

        /// <summary>
        /// Write-only; supplies the element in whose coordinates drag positions are taken.
        /// </summary>
        public UserPopUpCtrl Main
        {
            set { this.main = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// X 닫기버튼을 누르면 동작하며 Setting창을 숨겨주는 역할을한다.
        /// </summary>
        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            // 자식Contorol이 가지고 있는 부모창을 SubFrame에서 숨겨 달라고 요청한다.
            this.SubFrameInstance.Close();
        }

        /// <summary>
        /// 설정창에서 Ok버튼을 누르면 Setting정보를 저장을 하고
        /// Setting창을 화면에서 숨겨준다.
        /// </summary>
        /// <param name="e">입력되는 정보를 가져온다.</param>
        private void Button_Click_Ok(object sender, RoutedEventArgs e)
        {
            // The casts drop any fractional part of the duration controls' values, so 2.7 becomes
            // 2.
            settingData.lPictureDuration = (long)Picture_sec.Value;
            settingData.lTransitionDuration = (long)Transition_sec.Value;

            // 0 means the custom size passed. 1 and 2 flag a width above 1600 or below 200, and 3
            // and 4 flag a height above 1200 or below 150. The height check runs second and
            // overwrites the width code, but any nonzero value leads to the same rollback.
            int nTemp = 0;
            if (settingData.bCustom)
            {
                // 입력된 값들이 전부 숫자인지 확인하고 아니라면 preString을 보여준다.
                string szTemp = ui_txtWidth.Text;
                int nLen = szTemp.Length;
                // Empty text fails because bOk starts from nLen > 0; any non-digit character then
                // clears it.
                bool bOk = nLen > 0;
                for (int i = 0; i < nLen; i++)
                {
                    char cAscii = szTemp[i];

                    bOk &= Char.IsDigit(cAscii);
                }
                if (!bOk)
                {
                    // Non-numeric width is replaced by the previous text and not range-checked;
                    // that restored text is what gets converted further down.
                    ui_txtWidth.Text = m_strPreWidth;
                }
                else
                {
                    // Digit strings longer than int can hold, for example 99999999999, count as
                    // too large.
                    int nW;
                    if (!Int32.TryParse(ui_txtWidth.Text, out nW) || nW > 1600)
                    {
                        // Example: width 1920 sets 1; width 150 falls to the else branch and sets
                        // 2.
                        nTemp = 1;
                    }
                    else if (nW < 200)
                    {
                        nTemp = 2;
                    }
                }

                szTemp = ui_txtHeight.Text;
                nLen = szTemp.Length;
                bOk = nLen > 0;
                for (int i = 0; i < nLen; i++)
                {
                    char cAscii = szTemp[i];

                    bOk &= Char.IsDigit(cAscii);
                }
                if (!bOk)
                {
                    ui_txtHeight.Text = m_strPreHeight;
                }
                else
                {
                    int nH;
                    // Same checks for height: 1300, or a digit string too large for int, sets 3,
                    // and 100 sets 4.
                    if (!Int32.TryParse(ui_txtHeight.Text, out nH) || nH > 1200)
                    {
                        nTemp = 3;
                    }
                    else if (nH < 150)
                    {
                        nTemp = 4;
                    }
                }

                // Example: width 2000 and height 100 end with nTemp 4. Both boxes revert to their
                // saved text, the limit message shows, and nothing reaches the owner, so the panel
                // stays open.
                if (nTemp > 0)
                {
                    ui_txtWidth.Text = m_strPreWidth;
                    ui_txtHeight.Text = m_strPreHeight;

                    // The two placeholders receive the smallest and largest allowed sizes.
                    string szMsg = String.Format(Res.VEW_FRAMESIZE_LIMIT, "200*150", "1600*1200");
                    WidgetEventAgent.MessageBoxPopup(this, szMsg);

                    return;
                }

                // Only a passed check lands here; the typed size replaces whatever size the frame
                // size list had stored.
                settingData.nOutWidth = Convert.ToInt32(ui_txtWidth.Text);
                settingData.nOutHeight = Convert.ToInt32(ui_txtHeight.Text);

            }

            // Non-custom settings skip validation, because their size was already stored when the
            // frame size list changed.
            _owner.SettingProcess(settingData);   //Viewer나 Store에 Setting정보 저장하기                        
            // Closes through the same path as the X button.
            Button_Click_Close(sender, e);

        }
        /// <summary>
        /// Cancel버튼을 누르면 Setting창을 숨겨주는 역할을한다.
        /// </summary>
        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {

            // 자식Contorol이 가지고 있는 부모창을 SubFrame에서 숨겨 달라고 요청한다.
            Button_Click_Close(sender, e);

        }
        /// <summary>
        /// Ok버튼과 동일하게 동작하나 숨겨주지 않는다.
        /// </summary>
        /// <param name="e">입력되는 정보를가져온다.</param>
        private void Button_Click_Apply(object sender, RoutedEventArgs e)
        {   
            // The sender must be a Button or the cast throws; focus moves to it before any field
            // is read.
            Button b = (Button)sender;
            b.Focus();
                        
            settingData.lPictureDuration = (long)Picture_sec.Value;
            settingData.lTransitionDuration = (long)Transition_sec.Value;

            // Unlike Ok, one flag covers every range failure and no limit message is shown, so the
            // rollback is silent.
            bool bErr = false;
            if (settingData.bCustom)
            {
                // 입력된 값들이 전부 숫자인지 확인하고 아니라면 preString을 보여준다.
                string szTemp = ui_txtWidth.Text;
                int nLen = szTemp.Length;
                bool bOk = nLen > 0;
                for (int i = 0; i < nLen; i++)
                {
                    char cAscii = szTemp[i];

                    bOk &= Char.IsDigit(cAscii);
                }
                if (!bOk)
                {
                    ui_txtWidth.Text = m_strPreWidth;
                }
                else
                {
                    int nW;
                    // Example: 180 fails the lower bound, while 200 and 1600 pass, since both
                    // bounds are inclusive.
                    if (!Int32.TryParse(ui_txtWidth.Text, out nW) || nW > 1600 || nW < 200)
                    {
                        bErr =  true;
                    }
                }

                szTemp = ui_txtHeight.Text;
                nLen = szTemp.Length;
                bOk = nLen > 0;
                for (int i = 0; i < nLen; i++)
                {
                    char cAscii = szTemp[i];

                    bOk &= Char.IsDigit(cAscii);
                }
                if (!bOk)
                {
                    ui_txtHeight.Text = m_strPreHeight;
                }
                else
                {
                    int nH;
                    if (!Int32.TryParse(ui_txtHeight.Text, out nH) || nH > 1200 || nH < 150)
                    {
                        bErr = true;
                    }
                }

                // On failure both boxes revert and the method returns before SettingProcess, so
                // neither the owner call nor the completion message happens.
                if (bErr)
                {
                    ui_txtWidth.Text = m_strPreWidth;
                    ui_txtHeight.Text = m_strPreHeight;

                    return;
                }

                settingData.nOutWidth = Convert.ToInt32(ui_txtWidth.Text);
                settingData.nOutHeight = Convert.ToInt32(ui_txtHeight.Text);

            }
            
            // The panel stays open after applying; only a confirmation message is shown.
            _owner.SettingProcess(settingData);   //Viewer나 Store에 Setting정보 저장하기    
    
            string szComplete = Res.VEW_APPLY_COMPLETE;
            WidgetEventAgent.MessageBoxPopup(this, szComplete);

        }

        /// <summary>
        /// 설정창의 comboBox에 원하는 항목이 있는지 확인한다.
        /// </summary>
        /// <param name="combo">설정창에 초기화 되는 comboBox의 항목</param>
        /// <param name="text">찾고자하는 항목의 값</param>
        /// <returns>검색한 값을 찾았는지 여부를 알려준다.</returns>
        private bool CheckComboBoxItem(ComboBox combo, String text)
        {
            //comboBox에 원하는 text가 존재하는지 찾는다.
            int nCount = combo.Items.Count;

            // Linear scan that returns at the first item whose content equals text. The comparison
            // is exact and case-sensitive, so "1024 kbps" does not match "1024 Kbps".
            for (int i = 0; i < nCount; i++)
            {
                ComboBoxItem item = combo.Items[i] as ComboBoxItem;

                // text가 있는 경우
                if (item.Content.Equals(text))
                {
                    return true;
                }
            }
            //text가 없는경우
            return false;
        }
        #endregion 

        /// <summary>
        /// Stores the arguments in settingData first, then mirrors them into the controls. For
        /// format, bitrate, frame rate and frame size, a matching item is appended when the list
        /// lacks one, so a value outside the XAML list still appears. For example, lBPS 768 becomes
        /// a new "768 kbps" item before it is chosen by text.
        /// </summary>
        public void ShowWindow(int nRat, int nQual, bool bVFlip, long lPDuration, long lTDuration, string strFormat, long lBPS, long lFrameRate, bool bCustom,
                                int nWidth, int nHeight)
        {
            settingData.SetData(nRat, nQual, bVFlip, lPDuration, lTDuration, strFormat, lBPS, lFrameRate, bCustom, nWidth, nHeight);
            
            ComboBox_Ratio.SelectedIndex = nRat;
            CheckFlip.IsChecked = bVFlip;
            Picture_sec.Value    = lPDuration;
            Transition_sec.Value = lTDuration;

            //format을 원하는 파일이면 comboBox에 추가해 준다.
            if (!CheckComboBoxItem(ComboBox_Format, strFormat))
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = strFormat;
                ComboBox_Format.Items.Add(item);
            }
            ComboBox_Format.Text = strFormat;

            //preset을 원하는 파일아면 comboBox에 추가해 준다.
            string strTemp = lBPS.ToString() + " kbps";
            if (!CheckComboBoxItem(ComboBox_Preset, strTemp))
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = strTemp;
                ComboBox_Preset.Items.Add(item);
            }
            ComboBox_Preset.Text = strTemp;
            
            //framerate을 원하는 파일이면 comboBox에 추가해 준다.
            strTemp = lFrameRate.ToString() + " fps";
            if (!CheckComboBoxItem(ComboBox_Framerate, strTemp))
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = strTemp;
                ComboBox_Framerate.Items.Add(item);
            }
            ComboBox_Framerate.Text = strTemp;

            //framerate의 크기을 원하는 파일이면 comboBox에 추가해 준다.
            strTemp = nWidth.ToString() + " X " + nHeight.ToString();
            if (!CheckComboBoxItem(ComboBox_FrameSize, strTemp))
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = strTemp;
                ComboBox_FrameSize.Items.Add(item);
            }
            ComboBox_FrameSize.Text = strTemp;

            // Custom size picks the custom label in the frame size list, enables the text boxes
            // and records their text as the fallback used by Ok and Apply.
            if (bCustom)
            {
                strTemp = Res.VCW_Setting_Custom;
                if (!CheckComboBoxItem(ComboBox_FrameSize, strTemp))
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = strTemp;
                    ComboBox_FrameSize.Items.Add(item);
                }
                ComboBox_FrameSize.Text = strTemp;

                ui_txtWidth.Text = nWidth.ToString();
                ui_txtWidth.IsEnabled = true;
                ui_txtHeight.Text = nHeight.ToString();
                ui_txtHeight.IsEnabled = true;
                m_strPreWidth = ui_txtWidth.Text;
                m_strPreHeight = ui_txtHeight.Text;
            }
            else
            {
                // For a listed size the boxes only display the values and stay disabled; the
                // fallback text is left unchanged.
                strTemp = nWidth.ToString() + " X " + nHeight.ToString();
                if (!CheckComboBoxItem(ComboBox_FrameSize, strTemp))
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = strTemp;
                    ComboBox_FrameSize.Items.Add(item);
                }
                ComboBox_FrameSize.Text = strTemp;
                ui_txtWidth.Text = nWidth.ToString();
                ui_txtWidth.IsEnabled = false;
                ui_txtHeight.Text = nHeight.ToString();
                ui_txtHeight.IsEnabled = false;
            }

            // Refreshes the summary; this does nothing while bStart is still true.
            Output();
        }
        /// <summary>
        /// Redisplays the values already held in settingData; unlike the other overload it adds no
        /// list items.
        /// </summary>
        public void ShowWindow()
        {
            ComboBox_Ratio.SelectedIndex = settingData.nRatio;
            ComboBox_Quality.SelectedIndex = settingData.nQuality;
            CheckFlip.IsChecked = settingData.bFlipVertical;
            Picture_sec.Value = settingData.lPictureDuration;
            Transition_sec.Value = settingData.lTransitionDuration;
            // lPreset is read before SelectedIndex is set to 0, because that change can raise the
            // preset handler, which overwrites settingData.lPreset with the first item's value;
            // the saved copy then drives the text.
            var lPreset = settingData.lPreset;
            ComboBox_Preset.SelectedIndex = 0;
            ComboBox_Format.Text = settingData.strOutFormat;

            String szText;

            szText = String.Format("{0} fps", settingData.lFPS);
            ComboBox_Framerate.Text = szText;
            szText = String.Format("{0} kbps", lPreset);
            ComboBox_Preset.Text = szText;

            if (settingData.bCustom)
            {
                ComboBox_FrameSize.Text = Res.VCW_Setting_Custom;
                ui_txtWidth.Text = settingData.nOutWidth.ToString();
                ui_txtWidth.IsEnabled = true;
                ui_txtHeight.Text = settingData.nOutHeight.ToString();
                ui_txtHeight.IsEnabled = true;
                m_strPreWidth = ui_txtWidth.Text;
                m_strPreHeight = ui_txtHeight.Text;
            }
            else
            {
                szText = settingData.nOutWidth.ToString() + " X " + settingData.nOutHeight.ToString();
                ComboBox_FrameSize.Text = szText;
                ui_txtWidth.Text = settingData.nOutWidth.ToString();
                ui_txtWidth.IsEnabled = false;
                ui_txtHeight.Text = settingData.nOutHeight.ToString();
                ui_txtHeight.IsEnabled = false;
            }

            Output();
        }
             
        /// <summary>
        /// Example: the pointer at (150, 80) in main's coordinates with the panel at Left 100, Top
        /// 50 gives CanvasPoint (50, 30), the offset kept while dragging.
        /// </summary>
        private void StackPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //마우스 창이동
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point CurruntPoint = e.GetPosition(main);

                this.CanvasPoint.X = CurruntPoint.X - Canvas.GetLeft(this);
                this.CanvasPoint.Y = CurruntPoint.Y - Canvas.GetTop(this);

                this.bLbuttonDown = true;
            }

        }

        private void StackPanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            this.bLbuttonDown = false;
        }

        #region 비율, preset, avi, framerate, 크기, 품질 Combobox선택시 조정

        private void ComboBox_Ratio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeRatioSample();
        }

        /// <summary>
        /// Stores the index as nRatio, then shows the normal sample with exactly one of the fill,
        /// actual or full overlays for indices 0, 1 and 2; any other index leaves all three hidden.
        /// </summary>
        private void ChangeRatioSample()
        {
            settingData.nRatio = ComboBox_Ratio.SelectedIndex;

            // The wide sample is always hidden here.
            Wide.Visibility = Visibility.Hidden;
            Normal.Visibility = Visibility.Hidden;

            Normal.Visibility = Visibility.Visible;

            NormalFull.Visibility = Visibility.Hidden;
            NormalFill.Visibility = Visibility.Hidden;
            NormalActual.Visibility = Visibility.Hidden;

            switch (ComboBox_Ratio.SelectedIndex)
            {
                case 0:
                    NormalFill.Visibility = Visibility.Visible;
                    break;
                case 1:
                    NormalActual.Visibility = Visibility.Visible;
                    break;
                case 2:
                    NormalFull.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void ComboBox_Format_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change that only removes items adds none and is ignored; otherwise the last added
            // item is used.
            int nItemCount = e.AddedItems.Count;
            if (nItemCount == 0)
            {
                return;
            }

            ComboBoxItem cbi = e.AddedItems[nItemCount - 1] as ComboBoxItem;
            settingData.strOutFormat = (string)cbi.Content;
            Output();
        }

        private void ComboBox_Preset_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nItemCount = e.AddedItems.Count;
            if (nItemCount == 0)
            {
                return;
            }

            ComboBoxItem cbi = e.AddedItems[nItemCount - 1] as ComboBoxItem;
            string szTemp = (string)cbi.Content;
            // Item text has the form "number unit": "1024 kbps" splits to "1024", which is stored
            // as 1024.
            string[] szArray = szTemp.Split(new char[] { ' ' });
            settingData.lPreset = Convert.ToInt64(szArray[0]);
            Output();
        }

        private void ComboBox_Framerate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nItemCount = e.AddedItems.Count;
            if (nItemCount == 0)
            {
                return;
            }

            ComboBoxItem cbi = e.AddedItems[nItemCount - 1] as ComboBoxItem;
            string szTemp = (string)cbi.Content;
            // "30 fps" splits to "30", which is stored as 30.
            string[] szArray = szTemp.Split(new char[] { ' ' });
            settingData.lFPS = Convert.ToInt64(szArray[0]);
            Output();
        }

        private void ComboBox_FrameSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            //comboBoxItem이 있는지 확인한다.
            int nItemCount = e.AddedItems.Count;
            if (nItemCount == 0)
            {
                return;
            }
            ComboBoxItem cbi = e.AddedItems[nItemCount - 1] as ComboBoxItem;
            
            // Position 3 in the list is taken as the custom entry whatever its text; it enables
            // the boxes and keeps their current text as the fallback.
            if (cb.SelectedIndex == 3)
            {
                settingData.bCustom = true;
                ui_txtWidth.IsEnabled = true;
                ui_txtHeight.IsEnabled = true;
                m_strPreWidth = ui_txtWidth.Text;
                m_strPreHeight = ui_txtHeight.Text;
            }
            else
            {
                settingData.bCustom = false;
                string szTemp = (string)cbi.Content;
                // Text such as "640 X 480" splits on 'X' into "640 " and " 480"; Convert.ToInt32
                // accepts the surrounding spaces and gives 640 and 480.
                string[] szArray = szTemp.Split(new char[] { 'X' });
                settingData.nOutWidth = Convert.ToInt32(szArray[0]);
                settingData.nOutHeight = Convert.ToInt32(szArray[1]);

                // settingData changes either way; the boxes are updated only once they have been
                // assigned.
                if (ui_txtWidth != null)
                {
                    ui_txtWidth.Text = settingData.nOutWidth.ToString();
                    ui_txtWidth.IsEnabled = false;
                    ui_txtHeight.Text = settingData.nOutHeight.ToString();
                    ui_txtHeight.IsEnabled = false;
                }
            }
            Output();
        }

        private void ComboBox_Quality_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            //comboBoxItem이 있는지 확인한다.
            int nItemCount = e.AddedItems.Count;
            if (nItemCount == 0)
            {
                return;
            }

            // Quality is stored as the list position, not as the item text.
            settingData.nQuality = cb.SelectedIndex;
            Output();
        }
        #endregion

        #region 출력 summary

        /// <summary>
        /// Builds a line such as "AVI, CBR 400 X 300 pixel, 30 fps" from the format, size and frame
        /// rate in settingData.
        /// </summary>
        private void Output()
        {
            if (bStart) return;
            string szFormat = settingData.strOutFormat;
            string szSize = string.Format("{0} X {1}", settingData.nOutWidth, settingData.nOutHeight);
            string szFramerate = string.Format("{0} fps", settingData.lFPS);
            string szOutput = szFormat + ", CBR " + szSize + " pixel, " + szFramerate;
            this.Summary_Output.Text = szOutput;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        #region flip checkBox

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Records the flip, then swaps the current ratio's sample for its flipped counterpart;
            // only ratio indices 0 to 2 have one. Samples are collapsed here, whereas
            // ChangeRatioSample uses Hidden.
            settingData.bFlipVertical = true;
            switch (ComboBox_Ratio.SelectedIndex)
            {
                case 0:
                    NormalFill.Visibility = Visibility.Collapsed;
                    NormalFill_Reverse.Visibility = Visibility.Visible;
                    break;
                case 1:
                    NormalActual.Visibility = Visibility.Collapsed;
                    NormalActual_Reverse.Visibility = Visibility.Visible;
                    break;
                case 2:
                    NormalFull.Visibility = Visibility.Collapsed;
                    NormalFull_Reverse.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the flip and swaps back from the flipped sample to the normal one for the
            // same ratio index.
            settingData.bFlipVertical = false;
            switch (ComboBox_Ratio.SelectedIndex)
            {
                case 0:
                    NormalFill.Visibility = Visibility.Visible;
                    NormalFill_Reverse.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    NormalActual.Visibility = Visibility.Visible;
                    NormalActual_Reverse.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    NormalFull.Visibility = Visibility.Visible;
                    NormalFull_Reverse.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Blocks typed input unless every character is a digit; setting Handled stops the text
        /// from reaching the box. For example, "7" passes and "a" or "-" is dropped. Empty input is
        /// blocked and the box is reset to the saved width.
        /// </summary>
        private void ui_txtWidth_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox Width = (TextBox)sender;
            string szInCh = e.Text;
            bool bOk = true;

            int nlen = szInCh.Length;
            if (nlen == 0)
            {
                e.Handled = true;
                Width.Text = m_strPreWidth;
                return;
            }

            for (int i = 0; i < nlen; i++)
            {
                char cAscii = szInCh[i];

                bOk &= Char.IsDigit(cAscii);
            }

            if (bOk)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same filter for the height box, falling back to the saved height.
        /// </summary>
        private void ui_txtHeight_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox Height = (TextBox)sender;
            string szInCh = e.Text;
            bool bOk = true;

            int nlen = szInCh.Length;
            if (nlen == 0)
            {
                e.Handled = true;
                Height.Text = m_strPreHeight;
                return;
            }

            for (int i = 0; i < nlen; i++)
            {
                char cAscii = szInCh[i];

                bOk &= Char.IsDigit(cAscii);
            }

            if (bOk)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
