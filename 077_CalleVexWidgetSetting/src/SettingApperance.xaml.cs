/*
 * Backs a settings page that edits appearance for an "All" entry plus three stages: a text color,
 * a background color and a background image, each with its own on/off checkbox. Text and
 * background colors each come from two panels, a recommended one and a custom one that the plus
 * buttons refill from a color picker. Their choices are stored as one combined index where
 * recommended slots come first. The stage combo box swaps per-stage values between the controls
 * and arrStageData through SaveDataToArr and ReadDataFromArr. Every edit raises IsModified, which
 * enables the Apply button. ReadFromRegistry loads the color slots, image list and per-stage data,
 * and WriteToRegistry writes them back.
 */
namespace CalleVex.Widget.Setting
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Media;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using System.Collections.ObjectModel;

    #endregion

    /// <summary>
    /// SettingApperance.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingApperance : Page
    {
        #region Members

        /// <summary>
        /// Holds one StageData per stage combo item, matched by position: the constructor adds
        /// four, for "All" and Stage1 to Stage3. Only the stage currently shown in the combo box
        /// can be out of date here, because its live values sit in the controls until SaveDataToArr
        /// copies them.
        /// </summary>
        public ObservableCollection<StageData> arrStageData = new ObservableCollection<StageData>();
        /// <summary>
        /// The image picker under the mouse, set on MouseEnter; the delete handler removes this
        /// item, so it must point at the picker whose delete button was clicked.
        /// </summary>
        private ImagePicker _currImageButton = null;

        /// <summary>
        /// 수정 여부
        /// Setting 윈도우 종료시 값이 true이면 Setting 값을 Registry에 저장
        /// 변경없을 때 Widget외 Media Reload시킴(false라면 Widget만 Reload)
        /// </summary>
        public bool _isModified = false;
        /// <summary>
        /// Setting true looks up the enclosing SettingMainWindow in the visual tree and enables its
        /// Apply button. Setting false only clears the flag and leaves the button as it is. If the
        /// page is not yet inside a SettingMainWindow, the lookup returns null and only the flag
        /// changes.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value == true)
                {
                    SettingMainWindow settingMainWindow = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (settingMainWindow != null)
                        settingMainWindow.ui_btnApply.IsEnabled = true;
                }
                _isModified = value;
            }
        }
        /// <summary>
        /// Backing field for Instance; the constructor also assigns it, so the most recently
        /// constructed page wins.
        /// </summary>
        private static SettingApperance _instance;
        /// <summary>
        /// Lazily creates a page on first read when none exists. Because the constructor stores
        /// itself here too, reading Instance after a page was built elsewhere returns that page
        /// rather than a new one.
        /// </summary>
        public static SettingApperance Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new SettingApperance();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: the stage items must exist before arrStageData is sized from their
        /// count, and the pickers already declared in the markup need the same three handlers that
        /// CreateImagePicker attaches to new ones.
        /// </summary>
        public SettingApperance()
        {
            this.InitializeComponent();

            // ComboBox -> StageChangeCombobox Item Addition
                this.ui_cbbStageChange.Items.Add("All");
                this.ui_cbbStageChange.Items.Add("Stage1");
                this.ui_cbbStageChange.Items.Add("Stage2");
                this.ui_cbbStageChange.Items.Add("Stage3");
            
            // One StageData per combo item, so index n in the combo box and index n in
            // arrStageData describe the same stage.
            for (int n = 0; n < ui_cbbStageChange.Items.Count; n++)
            {
                StageData data = new StageData();
                arrStageData.Add(data);
            }

            // Pickers declared in the markup get the hover and check handlers here; pickers added
            // later get them in CreateImagePicker or ReadFromRegistry.
            foreach (var item in this.ui_lstImageBackground.Items)
            {
                ImagePicker picker = item as ImagePicker;
                if (picker != null)
                {
                    picker.MouseEnter += new MouseEventHandler(imagePicker_MouseEnter);
                    picker.MouseLeave += new MouseEventHandler(imagePicker_MouseLeave);
                    picker.Checked += new RoutedEventHandler(imagePicker_Checked);
                }
            }

            // The order of these four items defines ImageFillType 0 to 3, which the registry code
            // maps to Tile, Fill, Uniform and Center in that order, so Form4 sits at index 2 and
            // Form3 at index 3.
            this.ui_cbbImageFill.Items.Add(Res.SET_APPEARANCE_Form1);
            this.ui_cbbImageFill.Items.Add(Res.SET_APPEARANCE_Form2);
            this.ui_cbbImageFill.Items.Add(Res.SET_APPEARANCE_Form4);
            this.ui_cbbImageFill.Items.Add(Res.SET_APPEARANCE_Form3);
            // With nothing selected before, selecting index 0 reports "All" as added and nothing
            // as removed, so only a read of stage 0 can follow.
            this.ui_cbbStageChange.SelectedIndex = 0;
            this.ui_cbbImageFill.SelectedIndex = 0;

            // Each of these loops stops at Count - 1, so the last child of every panel and list is
            // never treated as a color or image choice. The same bound is used throughout the
            // file.
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColor.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColor.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                temp.IsChecked = false;
            }

            // Register EventHandler
            this.ui_bdrColorPlus.Click += new RoutedEventHandler(this.ui_bdrColorPlus_Click);
            this.ui_bdrBackColorPlus.Click += new RoutedEventHandler(this.ui_bdrBackColorPlus_Click);
            // Makes this instance the one returned by Instance even when it was created with new
            // elsewhere.
            _instance = this; 
        }

        #endregion

        #region Methods

        #region Controls

        /// <summary>
        /// Picking any image switches the background image option on, so a chosen image is always
        /// saved as in use.
        /// </summary>
        public void imagePicker_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_cbxBackgroundImage.IsChecked = true;

            this.IsModified = true;
        }

        /// <summary>
        /// Copies the controls' current state into arrStageData[nChangeIndex]. Colors are stored as
        /// one combined index: recommended slot i stays i, and custom slot j becomes j plus the
        /// number of recommended slots. For example, with a recommended panel of 9 children, 8
        /// slots count and custom slot 2 becomes 10. Each index is -1 when nothing is checked.
        /// </summary>
        public void SaveDataToArr(int nChangeIndex)
        {
            // 이미지 fill
            this.arrStageData[nChangeIndex].ImageFillType = this.ui_cbbImageFill.SelectedIndex;

            // 전경색
            this.arrStageData[nChangeIndex].SelectedColorIndex = -1;
            // The recommended loop stops at the first checked button, but the custom loop below
            // still runs, so a checked custom button overrides a recommended one.
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                if (temp.IsChecked.Value)
                {
                    this.arrStageData[nChangeIndex].SelectedColorIndex = i;
                    break;
                }
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColor.Children[i] as ColorPickButton;
                if (temp.IsChecked.Value)
                {
                    // Offset by the recommended slot count (Children.Count - 1) so custom indices
                    // follow the recommended ones; ReadDataFromArr and ReadFromRegistry undo this
                    // split.
                    this.arrStageData[nChangeIndex].SelectedColorIndex = i + ui_spnThemeColorRecommended.Children.Count - 1;
                    break;
                }
            }

            // 배경색
            this.arrStageData[nChangeIndex].SelectedBackColorIndex = -1;
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                if (temp.IsChecked.Value)
                {
                    this.arrStageData[nChangeIndex].SelectedBackColorIndex = i;
                    break;
                }
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColor.Children[i] as ColorPickButton;
                if (temp.IsChecked.Value)
                {
                    this.arrStageData[nChangeIndex].SelectedBackColorIndex = i + ui_spnBackColorRecommended.Children.Count - 1;
                    break;
                }
            }

            // 이미지
            this.arrStageData[nChangeIndex].SelectedImageIndex = -1;
            // Only a checked picker that actually loaded content counts as the selected image.
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                if (temp.IsChecked.Value && temp.Content != null)
                {
                    this.arrStageData[nChangeIndex].SelectedImageIndex = i;
                    break;
                }
            }

            // The three on/off flags are stored separately from the indices, so a stage can keep a
            // selected color while the color is switched off.
            this.arrStageData[nChangeIndex].UseBackImage = ui_cbxBackgroundImage.IsChecked.Value;
            this.arrStageData[nChangeIndex].UseFontColor = ui_cbxThemeColor.IsChecked.Value;
            this.arrStageData[nChangeIndex].UseBackColor = ui_cbxBackColor.IsChecked.Value;
        }
        /// <summary>
        /// Restores a stage's saved values into the controls. A combined color index below the
        /// recommended slot count selects a recommended button; anything higher has that count
        /// subtracted to address the custom panel. For example, with 8 recommended slots, index 10
        /// checks custom slot 2. An index of -1 leaves that group's buttons as they are, because
        /// this method only checks buttons and never unchecks them.
        /// </summary>
        public void ReadDataFromArr(int nChangeIndex)
        {
            // 이미지 fill
            this.ui_cbbImageFill.SelectedIndex = this.arrStageData[nChangeIndex].ImageFillType;

            // 전경색
            if (this.arrStageData[nChangeIndex].SelectedColorIndex != -1)
            {
                // Same split as in SaveDataToArr: compare against the number of recommended slots,
                // which is Children.Count - 1.
                if (this.arrStageData[nChangeIndex].SelectedColorIndex < ui_spnThemeColorRecommended.Children.Count - 1)
                    (this.ui_spnThemeColorRecommended.Children[this.arrStageData[nChangeIndex].SelectedColorIndex] as ColorPickButton).IsChecked = true;
                else
                    (this.ui_spnThemeColor.Children[this.arrStageData[nChangeIndex].SelectedColorIndex - (ui_spnThemeColorRecommended.Children.Count - 1)] as ColorPickButton).IsChecked = true;
            }

            // 배경색
            if (this.arrStageData[nChangeIndex].SelectedBackColorIndex != -1)
            {
                if (this.arrStageData[nChangeIndex].SelectedBackColorIndex < ui_spnBackColorRecommended.Children.Count - 1)
                    (this.ui_spnBackColorRecommended.Children[this.arrStageData[nChangeIndex].SelectedBackColorIndex] as ColorPickButton).IsChecked = true;
                else
                    (this.ui_spnBackColor.Children[this.arrStageData[nChangeIndex].SelectedBackColorIndex - (ui_spnBackColorRecommended.Children.Count - 1)] as ColorPickButton).IsChecked = true;
            }

            // 이미지
            if ((this.ui_lstImageBackground.Items.Count - 1 > 0) && (this.arrStageData[nChangeIndex].SelectedImageIndex != -1) && (this.arrStageData[nChangeIndex].SelectedImageIndex < this.ui_lstImageBackground.Items.Count - 1))
                (ui_lstImageBackground.Items[arrStageData[nChangeIndex].SelectedImageIndex] as ImagePicker).IsChecked = true;

            // The checkboxes are set last, after the buttons and pickers have been checked.
            this.ui_cbxBackgroundImage.IsChecked = this.arrStageData[nChangeIndex].UseBackImage;
            this.ui_cbxThemeColor.IsChecked = this.arrStageData[nChangeIndex].UseFontColor;
            this.ui_cbxBackColor.IsChecked = this.arrStageData[nChangeIndex].UseBackColor;
        }

        /// <summary>
        /// A stage change first saves the stage being left, then loads the stage being entered.
        /// Both are found by looking up the item's position in the combo box, which is also its
        /// index in arrStageData. Swapping the order would overwrite the new stage's data with the
        /// old stage's controls.
        /// </summary>
        private void ui_cbbStageChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsModified = true;

            // Empty on the first selection, when no stage was shown before, so nothing is saved
            // then.
            if (e.RemovedItems.Count != 0)
            {
                this.SaveDataToArr(ui_cbbStageChange.Items.IndexOf(e.RemovedItems[0]));
            }
            if (e.AddedItems.Count != 0)
            {
                this.ReadDataFromArr(ui_cbbStageChange.Items.IndexOf(e.AddedItems[0]));
            }
        }

        #endregion

        #region 전경색

        /// <summary>
        /// Opens a color picker starting at white, then pushes the chosen color into the front of
        /// the custom text color panel.
        /// </summary>
        private void ui_bdrColorPlus_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker colorPicker = new ColorPicker(Colors.White);
            SubFrame subFrame = new MessageBoxFrame(colorPicker, CalleVex.Common.Resources.Res.SET_SelectColor);
            colorPicker.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            // IsOK is read straight after PopupSubFrame returns; if the dialog was cancelled, the
            // panels stay untouched.
            if (colorPicker != null && colorPicker.IsOK)
            {
                // Shifts the custom colors one slot toward the end, newest first, and the oldest
                // color falls off. For example, with 6 children there are 5 slots: 4 gets 3, 3
                // gets 2, 2 gets 1, 1 gets 0, and slot 0 then takes the new color. The loop starts
                // at Count - 2 so the last child is left alone.
                for (int i = ui_spnThemeColor.Children.Count - 2; i > 0; i--)
                {
                    ColorPickButton first = ui_spnThemeColor.Children[i] as ColorPickButton;
                    ColorPickButton second = ui_spnThemeColor.Children[i - 1] as ColorPickButton;
                    first.Background = second.Background;
                }
                // Slot 0 now holds the new color and is checked, so the fresh color becomes the
                // current choice.
                ColorPickButton temp = ui_spnThemeColor.Children[0] as ColorPickButton;
                temp.Background = new SolidColorBrush(colorPicker.IsCurrentColor);

                // The text color option is switched on together with the new color so that it is
                // saved as in use.
                this.ui_cbxThemeColor.IsChecked = true;
                // 스택패널 끝에 있는 더하기 버튼(먼저 삭제해야됨...)의 포지션때문에 인덱스가 달라짐
                temp.IsChecked = true;

                IsModified = true;
            }
        }

        /// <summary>
        /// Makes the text color buttons act as one exclusive group across both panels.
        /// </summary>
        private void ColorPickButton_Checked(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself first because the loops below also uncheck the sender,
            // and re-checking it would raise Checked again and re-enter this method. It reattaches
            // at the end.
            this.IsModified = true;
            (sender as ColorPickButton).Checked -= new RoutedEventHandler(ColorPickButton_Checked);
            // 라디오 버튼이 아니라서 
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColor.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            (sender as ColorPickButton).IsChecked = true;
            // Choosing a color switches the text color option on.
            this.ui_cbxThemeColor.IsChecked = true;

            (sender as ColorPickButton).Checked += new RoutedEventHandler(ColorPickButton_Checked);
        }
        /// <summary>
        /// Turning the option on guarantees a selection: if no button in either panel is checked,
        /// the first recommended color is checked.
        /// </summary>
        private void ui_cbxThemeColor_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            bool checkedColor = false;
            
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                if (temp.IsChecked.Value)
                {
                    checkedColor = true;
                    break;
                }
            }
            if (!checkedColor)
            {
                for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
                {
                    ColorPickButton temp = ui_spnThemeColor.Children[i] as ColorPickButton;
                    if (temp.IsChecked.Value)
                    {
                        checkedColor = true;
                        break;
                    }
                }
            }
            // Requires the recommended panel to hold at least one child.
            if (!checkedColor)
                (ui_spnThemeColorRecommended.Children[0] as ColorPickButton).IsChecked = true;
        }
        #endregion

        #region 배경이미지
        
        /// <summary>
        /// Returns the first checked picker, excluding the list's last item, or null when none is
        /// checked.
        /// </summary>
        public ImagePicker FindSelectedImagePicker()
        {
            for (int i = 0; i < this.ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                if (temp.IsChecked.Value == true)
                {
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts a new picker at insertIndex. Indices above Count - 1 are refused so that the
        /// list's last item stays last. For example, with Count 4, indices 0 to 3 are accepted, and
        /// 3 places the picker just before the last item. Returns false when the index is out of
        /// range or the file yields no content.
        /// </summary>
        public bool CreateImagePicker(string imagePath, int insertIndex)
        {
            if (this.ui_lstImageBackground.Items.Count - 1 < insertIndex)
                return false;

            ImagePicker imagePicker = new ImagePicker(imagePath);

            // A picker whose Content is null could not show the file. The user is told the format
            // is unsupported, GC.Collect runs, and nothing is added to the list.
            if (imagePicker.Content == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);
                GC.Collect();
                return false;
            }

            imagePicker.MouseEnter += new MouseEventHandler(imagePicker_MouseEnter);
            imagePicker.MouseLeave += new MouseEventHandler(imagePicker_MouseLeave);
            imagePicker.Checked += new RoutedEventHandler(imagePicker_Checked);

            // The handlers are attached before insertion, so the new picker behaves like the ones
            // from the markup.
            this.ui_lstImageBackground.Items.Insert(insertIndex, imagePicker);
            return true;
        }

        /// <summary>
        /// 가장 끝에 add
        /// </summary>
        /// <param name="imagePath"></param>
        public bool CreateImagePicker(string imagePath)
        {
            // Same as the indexed overload, but always inserts just before the list's last item,
            // so after a successful call the new picker is Items[Count - 2].
            ImagePicker imagePicker = new ImagePicker(imagePath);

            if (imagePicker.Content == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);
                GC.Collect();
                return false;
            }

            imagePicker.MouseEnter += new MouseEventHandler(imagePicker_MouseEnter);
            imagePicker.MouseLeave += new MouseEventHandler(imagePicker_MouseLeave);
            imagePicker.Checked += new RoutedEventHandler(imagePicker_Checked);

            // Inserting at Count - 1 keeps the last item last.
            this.ui_lstImageBackground.Items.Insert(this.ui_lstImageBackground.Items.Count - 1, imagePicker);
            return true;
        }

        /// <summary>
        /// When at least one picker exists besides the last item, turning the option on selects the
        /// first picker unless one is already selected. When none exists, the user is asked for
        /// image files instead, and the option is turned back off if nothing usable gets added.
        /// </summary>
        public void ui_cbxBackgroundImage_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            // Count > 1 means there is at least one picker besides the list's last item.
            if (this.ui_lstImageBackground.Items.Count > 1)
            {
                ImagePicker tempPicker = FindSelectedImagePicker();
                if (tempPicker == null)
                {
                    (ui_lstImageBackground.Items[0] as ImagePicker).IsChecked = true;
                }
            }
            else
            {
                // 이미지 추가 하는 윈도우 사용하기
                OpenFileWindow fileWindow = new OpenFileWindow();
                fileWindow.MultiSelect = true;

                // The filter string is built by SetFileDialogDefExt and its final character is
                // dropped before use.
                string extName = string.Empty;
                FileFormat.Instance.SetFileDialogDefExt(ref extName, EMediaType.Image);
                fileWindow.Filter = extName.Substring(0, extName.Length - 1);
                fileWindow.FolderSelectable = false;
                fileWindow.ThumbnailViewMode = true;

                MessageBoxFrame msgFrame = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
                WidgetEventAgent.PopupSubFrame(this, msgFrame, true);

                // Cancel, a null list or an empty selection all turn the option back off.
                if (msgFrame.ReturnMessageBoxResult == MessageBoxResult.OK && fileWindow.FileNames != null && fileWindow.FileNames.Length > 0)
                {
                    foreach (string filePath in fileWindow.FileNames)
                    {
                        // A missing file turns the option off and stops processing the remaining
                        // files.
                        if (!File.Exists(filePath))
                        {
                            this.ui_cbxBackgroundImage.IsChecked = false;
                            return;
                        }

                        // Only files on fixed drives are accepted; the first file on any other
                        // kind of drive shows a message and ends processing of the remaining
                        // files.
                        DriveInfo di = new DriveInfo(filePath);

                        if (di != null && 
                            di.DriveType != DriveType.Fixed)
                        {
                            this.ui_cbxBackgroundImage.IsChecked = false;
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.SET_NotLocalFile, Res.CMN_Error);
                            return;
                        }

                        // A duplicate is an exact string match on the full path against every
                        // existing picker.
                        bool nameDuplicated = false;
                        for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
                        {
                            ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                            if (temp.ImageFullPath == filePath)
                            {
                                nameDuplicated = true;
                                break;
                            }
                        }

                        // A duplicate turns the option off but does not stop the loop, so a later
                        // new file can turn it back on.
                        if (nameDuplicated)
                        {
                            this.ui_cbxBackgroundImage.IsChecked = false;
                        }
                        else
                        {
                            // A successful add leaves the new picker at Count - 2, which is
                            // checked here, so the last file added ends up selected.
                            if (CreateImagePicker(filePath))
                            {
                                this.ui_cbxBackgroundImage.IsChecked = true;
                                (ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 2] as ImagePicker).IsChecked = true;
                                IsModified = true;
                            }
                        }
                    }
                }
                else
                    this.ui_cbxBackgroundImage.IsChecked = false;
            }
        }
        /// <summary>
        /// Switching the option off unchecks only the first selected picker, which is enough when a
        /// single picker is checked at a time.
        /// </summary>
        private void ui_cbxBackgroundImage_Unchecked(object sender, RoutedEventArgs e)
        {
            ImagePicker tempPicker = FindSelectedImagePicker();
            if (tempPicker != null)
                tempPicker.IsChecked = false;
        }

        /// <summary>
        /// Changing the fill mode only marks the page modified; the value is copied into
        /// arrStageData by SaveDataToArr.
        /// </summary>
        private void ui_cbbImageFill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsModified = true;
        }
        private void ui_cbxThemeColor_Click(object sender, RoutedEventArgs e)
        {
            this.IsModified = true;
        }
        private void ui_cbxBackgroundImage_Click(object sender, RoutedEventArgs e)
        {
            this.IsModified = true;
        }
        /// <summary>
        /// Turning the text color option off clears every button in both text color panels, so
        /// SaveDataToArr then records index -1.
        /// </summary>
        private void ui_cbxThemeColor_Unchecked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnThemeColor.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
        }

        #endregion

        #region 배경색

        /// <summary>
        /// Background counterpart of ui_cbxThemeColor_Checked: if no background button is checked
        /// in either panel, the first recommended one is checked.
        /// </summary>
        private void ui_cbxBackColor_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            bool checkedColor = false;
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                if (temp.IsChecked.Value)
                {
                    checkedColor = true;
                    break;
                }
            }
            if (!checkedColor)
            {
                for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
                {
                    ColorPickButton temp = ui_spnBackColor.Children[i] as ColorPickButton;
                    if (temp.IsChecked.Value)
                    {
                        checkedColor = true;
                        break;
                    }
                }
            }
            if (!checkedColor)
                (ui_spnBackColorRecommended.Children[0] as ColorPickButton).IsChecked = true;
        }
        /// <summary>
        /// Clears every background color button in both panels when the option is switched off.
        /// </summary>
        private void ui_cbxBackColor_Unchecked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColor.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
        }

        private void ui_cbxBackColor_Click(object sender, RoutedEventArgs e)
        {
            this.IsModified = true;
        }
        /// <summary>
        /// Makes the background buttons exclusive across both panels. It detaches itself for the
        /// same reason as ColorPickButton_Checked: re-checking the sender after the loops uncheck
        /// it would raise Checked again.
        /// </summary>
        private void BackColorPickButton_Checked(object sender, RoutedEventArgs e)
        {
            this.IsModified = true;
            (sender as ColorPickButton).Checked -= new RoutedEventHandler(BackColorPickButton_Checked);
            // 라디오 버튼이 아니라서 
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton temp = ui_spnBackColor.Children[i] as ColorPickButton;
                temp.IsChecked = false;
            }
            (sender as ColorPickButton).IsChecked = true;
            this.ui_cbxBackColor.IsChecked = true;

            (sender as ColorPickButton).Checked += new RoutedEventHandler(BackColorPickButton_Checked);
        }

        /// <summary>
        /// Background counterpart of ui_bdrColorPlus_Click: the chosen color enters custom slot 0,
        /// older colors shift one slot toward the end, and the oldest is dropped.
        /// </summary>
        private void ui_bdrBackColorPlus_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker colorPicker = new ColorPicker(Colors.White);
            SubFrame subFrame = new MessageBoxFrame(colorPicker, CalleVex.Common.Resources.Res.SET_SelectColor);
            colorPicker.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            if (colorPicker != null && colorPicker.IsOK)
            {
                // Shifts from the end down to slot 1, so each slot copies its neighbor before that
                // neighbor is overwritten.
                for (int i = ui_spnBackColor.Children.Count - 2; i > 0; i--)
                {
                    ColorPickButton first = ui_spnBackColor.Children[i] as ColorPickButton;
                    ColorPickButton second = ui_spnBackColor.Children[i - 1] as ColorPickButton;
                    first.Background = second.Background;
                }
                ColorPickButton temp = ui_spnBackColor.Children[0] as ColorPickButton;
                temp.Background = new SolidColorBrush(colorPicker.IsCurrentColor);

                this.ui_cbxBackColor.IsChecked = true;
                // 스택패널 끝에 있는 더하기 버튼(먼저 삭제해야됨...)의 포지션때문에 인덱스가 달라짐
                temp.IsChecked = true;

                IsModified = true;
            }
        }
        #endregion

        #region 초기화
        #region (전경색)

        /// <summary>
        /// Switches text color off and resets the panels position by position: each visited custom
        /// slot is painted white and unchecked, along with the recommended slot at the same
        /// position. The recommended panel's Children.Count - 1 sets how many positions are
        /// visited.
        /// </summary>
        private void ui_btnResetFontColor_Click(object sender, RoutedEventArgs e)
        {
            this.IsModified = true;
            this.ui_cbxThemeColor.IsChecked = false;
            // The bound comes from the recommended panel, while the index is also used on the
            // custom panel.
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                (ui_spnThemeColor.Children[i] as ColorPickButton).Background = Brushes.White;
                (ui_spnThemeColor.Children[i] as ColorPickButton).IsChecked = false;
                (ui_spnThemeColorRecommended.Children[i] as ColorPickButton).IsChecked = false;
            }
        }
        #endregion

        #region (배경색)
        /// <summary>
        /// Background counterpart of ui_btnResetFontColor_Click, also bounded by the recommended
        /// panel's child count.
        /// </summary>
        private void ui_btnResetBackColor_Click(object sender, RoutedEventArgs e)
        {
            this.IsModified = true;
            this.ui_cbxBackColor.IsChecked = false;
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                (this.ui_spnBackColor.Children[i] as ColorPickButton).Background = Brushes.White;
                (this.ui_spnBackColor.Children[i] as ColorPickButton).IsChecked = false;
                (this.ui_spnBackColorRecommended.Children[i] as ColorPickButton).IsChecked = false;
            }
        }
        #endregion
        #endregion
        #region 이미지 사이트 삭제
        /// <summary>
        /// Wires the hovered picker's child named "ui_btnDelete" to deleteButton_Click. MouseLeave
        /// removes the handler, so only the picker currently under the mouse can be deleted, and it
        /// is the one remembered in _currImageButton.
        /// </summary>
        public void imagePicker_MouseEnter(object sender, MouseEventArgs e)
        {
            // 딜리트 버튼 검색
            _currImageButton = sender as ImagePicker;

            // Assumes every picker has a descendant named "ui_btnDelete" that is a Button.
            Button delButton = (VisualTreeSearch.GetDescendantByName(sender as ImagePicker, "ui_btnDelete") as Button);
            delButton.Click += new RoutedEventHandler(deleteButton_Click);
        }
        /// <summary>
        /// Detaches the handler attached on MouseEnter, so repeated hovering does not stack several
        /// handlers on one button.
        /// </summary>
        public void imagePicker_MouseLeave(object sender, MouseEventArgs e)
        {
            Button delButton = (VisualTreeSearch.GetDescendantByName(sender as ImagePicker, "ui_btnDelete") as Button);
            delButton.Click -= new RoutedEventHandler(deleteButton_Click);
        }
        /// <summary>
        /// Removes the hovered picker. If no remaining picker is checked, the background image
        /// option is switched off so it never stays on without an image.
        /// </summary>
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Remove on an item that is no longer in the list does nothing.
            this.ui_lstImageBackground.Items.Remove(_currImageButton);
            IsModified = true;
            bool someImagePickerChecked = false;

            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                if (temp.IsChecked.Value == true)
                {
                    someImagePickerChecked = true;
                    break;
                }
            }
            // This covers deleting the selected image as well as deleting from a list where
            // nothing was selected.
            if (!someImagePickerChecked)
            {
                IsModified = true;
                this.ui_cbxBackgroundImage.IsChecked = false;
            }
        }

        #endregion

        #region 배경이미지 플러스 버튼, 추가

        /// <summary>
        /// Adds images chosen in a file dialog. It starts in the folder of the last added picker
        /// when that file still exists. Unlike the checkbox path, it never turns the option off:
        /// duplicates are skipped silently, and each successful add selects the new picker.
        /// </summary>
        private void ui_bdrBackgroundImagePlus_Click(object sender, RoutedEventArgs e)
        {
            // Items[Count - 2] is the most recently appended picker, because new pickers go just
            // before the last item.
            if (this.ui_lstImageBackground.Items.Count > 1)
            {
                string lastImagePath = ((ImagePicker)this.ui_lstImageBackground.Items[this.ui_lstImageBackground.Items.Count - 2]).ImageFullPath;
                if (File.Exists(lastImagePath))
                {
                    FileInfo fi = new FileInfo(lastImagePath);
                    if (fi.Exists)
                        FileWindow.InitialDirectory = fi.DirectoryName;
                }
            }

            // 이미지 추가 하는 윈도우 사용하기
            OpenFileWindow fileWindow = new OpenFileWindow();
            fileWindow.MultiSelect = true;

            string extName = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref extName, EMediaType.Image);
            fileWindow.Filter = extName.Substring(0, extName.Length - 1);
            fileWindow.FolderSelectable = false;
            fileWindow.ThumbnailViewMode = true;

            MessageBoxFrame msgFrame = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, msgFrame, true);

            // Nothing happens on cancel or on an empty selection.
            if (msgFrame.ReturnMessageBoxResult == MessageBoxResult.OK && fileWindow.FileNames != null && fileWindow.FileNames.Length > 0)
            {
                foreach (string filePath in fileWindow.FileNames)
                {
                    // The first missing file stops processing of all remaining files without a
                    // message.
                    if (!File.Exists(filePath))
                        return;

                    DriveInfo di = new DriveInfo(filePath);

                    if (di != null &&
                        di.DriveType != DriveType.Fixed)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.SET_NotLocalFile, Res.CMN_Error);
                        return;
                    }

                    // Duplicates are found by exact full-path match and are skipped while the loop
                    // goes on.
                    bool nameDuplicated = false;
                    for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
                    {
                        ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                        if (temp.ImageFullPath == filePath)
                        {
                            nameDuplicated = true;
                            break;
                        }
                    }

                    // CreateImagePicker runs only for new paths, and its false result already
                    // showed the unsupported-format message.
                    if (!nameDuplicated && CreateImagePicker(filePath))
                    {
                        this.ui_cbxBackgroundImage.IsChecked = true;
                        (ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 2] as ImagePicker).IsChecked = true;
                        IsModified = true;
                    }
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Resets every stage to index 0 with all options off and fill type 0. Each stage is then
        /// pushed through ReadDataFromArr, which checks the first recommended text and background
        /// buttons and the first image if one exists. After that, the checkboxes, custom buttons
        /// and pickers are cleared, and the first stage is shown.
        /// </summary>
        public void ResetUI()
        {
            IsModified = true;

            // Bounded by the combo item count, so arrStageData must hold at least that many
            // entries.
            for (int i = 0; i < ui_cbbStageChange.Items.Count; i++)
            {
                // Reset uses 0, not -1, so each stage points at the first recommended color and
                // the first image.
                arrStageData[i].SelectedColorIndex = 0;
                arrStageData[i].SelectedBackColorIndex = 0;
                arrStageData[i].SelectedImageIndex = 0;
                arrStageData[i].UseBackImage = false;
                arrStageData[i].UseFontColor = false;
                arrStageData[i].UseBackColor = false;
                // ReadDataFromArr(i) follows, checking index 0 in each group; the stage loop
                // therefore ends with those buttons checked and all three checkboxes off.
                arrStageData[i].ImageFillType = 0;

                // 클리어 시 각 스테이지별 UI 및 처리
                ReadDataFromArr(i);
            }

            // 전경색 해제
            this.ui_cbxBackgroundImage.IsChecked = false;
            // All three options end up off regardless of what the stage loop left checked.
            this.ui_cbxThemeColor.IsChecked = false;
            this.ui_cbxBackColor.IsChecked = false;

            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                (ui_spnThemeColor.Children[i] as ColorPickButton).IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                (ui_spnBackColor.Children[i] as ColorPickButton).IsChecked = false;
            }
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker temp = ui_lstImageBackground.Items[i] as ImagePicker;
                temp.IsChecked = false;
            }
            // If stage 0 was already selected, this raises no selection change, so arrStageData is
            // not saved over.
            this.ui_cbbStageChange.SelectedIndex = 0;
            this.ui_cbbImageFill.SelectedIndex = 0;
        }

        #region Registry I/O

        /// <summary>
        /// Loads everything WriteToRegistry saves. A stored stage count of 0 keeps the existing
        /// arrStageData; otherwise it is rebuilt with fresh entries. Colors fill the recommended
        /// slots first and the custom slots after. The image list is rebuilt only when images were
        /// stored. Finally the current stage is shown.
        /// </summary>
        public void ReadFromRegistry()
        {
            int StageCount = 0;
            int fontColorCount = 0;
            int backColorCount = 0;
            int backImageCount = 0;
            StageCount = RegistryManager.GetAppearanceStageCount();
            // With a stored count of 0 the existing entries stay, and the per-stage loop below
            // does nothing.
            if (StageCount != 0)
                this.arrStageData.Clear();

            for(int i = 0; i < StageCount; i++)
                arrStageData.Add(new StageData());
    
            // 전경색 카운트
            fontColorCount = RegistryManager.GetAppearanceFontColorCount();
            backColorCount = RegistryManager.GetAppearanceBackColorCount();

            // Stored index i goes to recommended slot i while i is below the recommended slot
            // count, and to custom slot i minus that count afterwards. For example, with 8
            // recommended slots, index 8 lands in custom slot 0.
            for (int i = 0; i < fontColorCount; i++)
            {
                // A stored count larger than both panels together would index past the custom
                // panel.
                if(i < ui_spnThemeColorRecommended.Children.Count - 1)
                    (this.ui_spnThemeColorRecommended.Children[i] as ColorPickButton).Background = new SolidColorBrush(RegistryManager.GetAppearanceFontColor(i));
                else
                    (this.ui_spnThemeColor.Children[i-(ui_spnThemeColorRecommended.Children.Count - 1)] as ColorPickButton).Background = new SolidColorBrush(RegistryManager.GetAppearanceFontColor(i));
            }
            for (int i = 0; i < backColorCount; i++)
            {
                if (i < ui_spnBackColorRecommended.Children.Count - 1)
                    (this.ui_spnBackColorRecommended.Children[i] as ColorPickButton).Background = new SolidColorBrush(RegistryManager.GetAppearanceBackColor(i));
                else
                {
                    (this.ui_spnBackColor.Children[i-(ui_spnBackColorRecommended.Children.Count - 1)] as ColorPickButton).Background = new SolidColorBrush(RegistryManager.GetAppearanceBackColor(i));
                }
            }

            backImageCount = RegistryManager.GetAppearanceBackImageCount();
            // Keeps only the list's last item, then inserts the stored pickers before it in order.
            if(backImageCount != 0)
            {
                // Saves the last item before Clear so it can be added back as the only entry.
                object tempItem = ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count-1];
                ui_lstImageBackground.Items.Clear();
                ui_lstImageBackground.Items.Add(tempItem);
            }

            // Unlike CreateImagePicker, these pickers are added without checking Content, so a
            // file that no longer loads still appears in the list.
            for (int i = 0; i < backImageCount; i++)
            {
                string imagePath = RegistryManager.GetAppearanceBackImagePath(i);
                ImagePicker imagePicker = new ImagePicker(imagePath);

                imagePicker.MouseEnter += new MouseEventHandler(imagePicker_MouseEnter);
                imagePicker.MouseLeave += new MouseEventHandler(imagePicker_MouseLeave);
                imagePicker.Checked += new RoutedEventHandler(imagePicker_Checked);

                // Inserting at i keeps the stored order and leaves the saved last item after them.
                this.ui_lstImageBackground.Items.Insert(i, imagePicker);
            }

            for (int i = 0; i < StageCount; i++)
            {
                arrStageData[i].SelectedColorIndex = RegistryManager.GetAppearanceSelectedFontColorIndex(i);
                arrStageData[i].SelectedBackColorIndex = RegistryManager.GetAppearanceSelectedBackgroundColorIndex(i);
                arrStageData[i].SelectedImageIndex = RegistryManager.GetAppearanceSelectedBackgroundImageIndex(i);

                // Maps the stored fill type to the combo index: Tile 0, Fill 1, Uniform 2, Center
                // 3. Any other value leaves ImageFillType at what the new StageData holds.
                switch (RegistryManager.GetAppearanceSelectedBackgroundImageFilltype(i))
                {
                    case RegistryManager.SettingImageFillType.Tile:
                        arrStageData[i].ImageFillType = 0; break;
                    case RegistryManager.SettingImageFillType.Fill:
                        arrStageData[i].ImageFillType = 1; break;
                    case RegistryManager.SettingImageFillType.Uniform:
                        arrStageData[i].ImageFillType = 2; break;
                    case RegistryManager.SettingImageFillType.Center:
                        arrStageData[i].ImageFillType = 3; break;
                }

                arrStageData[i].UseFontColor = RegistryManager.IsAppearanceUseFontColor(i);
                arrStageData[i].UseBackColor = RegistryManager.IsAppearanceUseBackColor(i);
                arrStageData[i].UseBackImage = RegistryManager.IsAppearanceUseBackImage(i);
            }

            // The background image Checked handler is detached while the stage is shown, so
            // restoring UseBackImage = true cannot select a default picker or open the file
            // dialog. It is reattached right after.
            this.ui_cbxBackgroundImage.Checked -= new RoutedEventHandler(ui_cbxBackgroundImage_Checked);
            this.ReadDataFromArr(this.ui_cbbStageChange.SelectedIndex);
            this.ui_cbxBackgroundImage.Checked += new RoutedEventHandler(ui_cbxBackgroundImage_Checked);
        }

        /// <summary>
        /// Writes both color panels as one list, with recommended slots first and custom slots
        /// after, then writes the image paths and every stage's values. Each color button's
        /// Background is read as a SolidColorBrush.
        /// </summary>
        public void WriteToRegistry()
        {
            RegistryManager.SetAppearanceStageCount(this.ui_cbbStageChange.Items.Count);
            // The color count is the sum of both panels' slot counts, each panel's last child
            // excluded.
            RegistryManager.SetAppearanceFontColorCount(ui_spnThemeColor.Children.Count - 1 + ui_spnThemeColorRecommended.Children.Count - 1);
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceFontColor(i, ((((ColorPickButton)ui_spnThemeColorRecommended.Children[i]).Background) as SolidColorBrush).Color);
            }
            // Custom slots are written at indices starting after the recommended slots, the same
            // layout ReadFromRegistry splits back apart.
            for (int i = ui_spnThemeColorRecommended.Children.Count - 1; i < ui_spnThemeColor.Children.Count - 1 + ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceFontColor(i, ((((ColorPickButton)ui_spnThemeColor.Children[i - (ui_spnThemeColorRecommended.Children.Count - 1)]).Background) as SolidColorBrush).Color);
            }

            RegistryManager.SetAppearanceBackColorCount(ui_spnBackColor.Children.Count - 1 + ui_spnBackColorRecommended.Children.Count - 1);
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceBackColor(i, ((((ColorPickButton)ui_spnBackColorRecommended.Children[i]).Background) as SolidColorBrush).Color);
            }
            for (int i = ui_spnBackColorRecommended.Children.Count - 1; i < ui_spnBackColor.Children.Count - 1 + ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceBackColor(i, ((((ColorPickButton)ui_spnBackColor.Children[i - (ui_spnBackColorRecommended.Children.Count - 1)]).Background) as SolidColorBrush).Color);
            }
            // The image count excludes the list's last item.
            RegistryManager.SetAppearanceBackImageCount(this.ui_lstImageBackground.Items.Count - 1);
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                RegistryManager.SetAppearanceBackImagePath(i, (this.ui_lstImageBackground.Items[i] as ImagePicker).ImageFullPath);
            }

            // The stage currently on screen is copied into arrStageData first; otherwise its
            // on-screen edits would be written with the values it had when last selected.
            this.SaveDataToArr(this.ui_cbbStageChange.SelectedIndex);

            for (int i = 0; i < this.ui_cbbStageChange.Items.Count; i++)
            {
                RegistryManager.SetAppearanceSelectedFontColorIndex(i, this.arrStageData[i].SelectedColorIndex);
                RegistryManager.SetAppearanceSelectedBackgroundColorIndex(i, this.arrStageData[i].SelectedBackColorIndex);
                RegistryManager.SetAppearanceSelectedBackgroundImageIndex(i, this.arrStageData[i].SelectedImageIndex);

                // Reverse of the mapping in ReadFromRegistry; a fill type outside 0 to 3 writes no
                // fill type for that stage.
                if (arrStageData[i].ImageFillType == 0)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(i, RegistryManager.SettingImageFillType.Tile);
                else if (arrStageData[i].ImageFillType == 1)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(i, RegistryManager.SettingImageFillType.Fill);
                else if (arrStageData[i].ImageFillType == 2)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(i, RegistryManager.SettingImageFillType.Uniform);
                else if (arrStageData[i].ImageFillType == 3)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(i, RegistryManager.SettingImageFillType.Center);

                // The three options are written after the indices for the same stage.
                RegistryManager.SetAppearanceUseFontColor(i, this.arrStageData[i].UseFontColor);
                RegistryManager.SetAppearanceUseBackColor(i, this.arrStageData[i].UseBackColor);
                RegistryManager.SetAppearanceUseBackImage(i, this.arrStageData[i].UseBackImage);
            }
        }

        #endregion
    }
}
