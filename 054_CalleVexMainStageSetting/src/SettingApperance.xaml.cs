/*
 * Drives a settings page where the user picks a text (theme) color, a background color, a
 * background image and how that image is filled, and persists those choices through
 * RegistryManager. While editing, the choices live in the controls: SaveDataToArr copies them into
 * the AppearanceData StageData object and ReadDataFromArr copies them back. ReadFromRegistry and
 * WriteToRegistry wrap those two methods around registry reads and writes. Each color choice spans
 * a recommended panel and a custom panel and is stored as one flat index that counts the
 * recommended swatches first. Most loops stop at Count - 1, leaving out the last child of each
 * color panel and the last item of the image list, and new pickers are always inserted before that
 * last item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Windows.Controls.Primitives;

using CalleVex.UI;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.Common;
using CalleVex.UI.Common;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// SettingApperance.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingApperance : Page
    {
        /// <summary>
        /// Image picker the mouse last entered. It is set in imagePicker_MouseEnter, never cleared,
        /// and read by deleteButton_Click, whose handler is only attached while a picker is
        /// hovered.
        /// </summary>
        private ImagePicker _currImageButton;

        /// <summary>
        /// Backing flag for IsModified. It is public, so writing it directly skips the Apply-button
        /// update that the property setter performs.
        /// </summary>
        public bool _isModified = false;

        /// <summary>
        /// Setting true enables the Apply button of the ancestor SettingMainWindow, found by
        /// walking up the visual tree. Setting false only clears the flag and leaves the button as
        /// it is. If the page is not inside such a window, the flag still changes and no button is
        /// touched.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value == true)
                {
                    // The search starts at this page, so nothing is enabled until the page has
                    // been placed in the window's visual tree.
                    SettingMainWindow win = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (win != null)
                    {
                        win.ui_btnApply.IsEnabled = true;
                    }
                }
                _isModified = value;
            }
        }

        /// <summary>
        /// Shared page instance. Instance creates it lazily, and every run of the constructor
        /// overwrites it, so the most recently built page wins.
        /// </summary>
        private static SettingApperance _instance;

        public static SettingApperance Instance
        {
            get
            {
                // A page created here runs the full constructor, which has already assigned
                // _instance to the same object by the time this line stores it.
                if (_instance == null)
                    _instance = new SettingApperance();
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// In-memory copy of the appearance choices. SaveDataToArr fills it from the controls,
        /// ReadDataFromArr pushes it back to them, and the registry methods read and write it.
        /// </summary>
        private StageData AppearanceData = new StageData();

        /// <summary>
        /// Attaches hover, delete and check handlers to the image pickers declared in the list and
        /// fills the fill-type combo. It then clears every swatch and picker except the last child
        /// of each panel and list, hooks up the two add-color buttons and registers itself as the
        /// shared instance. Registry values are not loaded here; ReadFromRegistry does that.
        /// </summary>
        public SettingApperance()
            : base()
        {
            this.InitializeComponent();

            // Only items that are ImagePicker get handlers, so a trailing item of another type is
            // passed over. Pickers added later get the same three handlers in CreateImagePicker
            // and ReadFromRegistry.
            foreach (object o in ui_lstImageBackground.Items)
            {
                if (o is ImagePicker)
                {
                    (o as ImagePicker).MouseEnter += new System.Windows.Input.MouseEventHandler(imagePicker_MouseEnter);
                    (o as ImagePicker).MouseLeave += new System.Windows.Input.MouseEventHandler(imagePicker_MouseLeave);
                    (o as ImagePicker).Checked += new RoutedEventHandler(imagePicker_Checked);
                }
            }

            //Init Image Fill Type ComboBox
            ui_cbbImageFill.Items.Add(new ImageFillOption(Res.SET_APPEARANCE_Form1, RegistryManager.SettingImageFillType.Stretch));
            ui_cbbImageFill.Items.Add(new ImageFillOption(Res.SET_APPEARANCE_Form2, RegistryManager.SettingImageFillType.UniformToFill));
            ui_cbbImageFill.Items.Add(new ImageFillOption(Res.SET_APPEARANCE_Form3, RegistryManager.SettingImageFillType.Tile));
            // Index 0 is the Stretch option because it was added first; ResetUI selects the same
            // index.
            ui_cbbImageFill.SelectedIndex = 0;

            //Init toggle button checked value false
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                // Each of these loops stops one short of Count, so the last child of every panel
                // and the last item of the image list are never touched. The as-casts require
                // every earlier child to be a ColorPickButton or ImagePicker, otherwise the next
                // line throws a NullReferenceException.
                ColorPickButton colorPickButton = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker imagePicker = ui_lstImageBackground.Items[i] as ImagePicker;
                imagePicker.IsChecked = false;
            }

            ui_bdrColorPlus.Click += new RoutedEventHandler(ui_bdrColorPlus_Click);
            ui_bdrBackColorPlus.Click += new RoutedEventHandler(ui_bdrBackColorPlus_Click);

            // Makes Instance return this page even when it was built directly instead of through
            // the Instance getter.
            _instance = this;
        }
        /// <summary>
        /// Runs whenever any image picker becomes checked, including pickers checked by code in
        /// ReadDataFromArr and after files are added, so selecting an image also turns the
        /// background-image option on.
        /// </summary>
        public void imagePicker_Checked(object sender, RoutedEventArgs e)
        {
            ui_cbxBackgroundImage.IsChecked = true;
            IsModified = true;
        }

        /// <summary>
        /// Copies the current control state into AppearanceData. Each color index is flattened over
        /// the two panels: with 6 children in the recommended panel (5 usable), custom swatch 2 is
        /// stored as 2 + 6 - 1 = 7. If both panels have a checked swatch, the custom one wins
        /// because its loop runs second and overwrites the index. A value of -1 means nothing is
        /// checked.
        /// </summary>
        public void SaveDataToArr()
        {
            // If nothing is selected in the combo, the previous ImageFillType is kept.
            ImageFillOption selected = ui_cbbImageFill.SelectedItem as ImageFillOption;
            if (selected != null)
            {
                AppearanceData.ImageFillType = selected.FillType;
            }

            AppearanceData.SelectedColorIndex = -1;
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked.Value)
                {
                    AppearanceData.SelectedColorIndex = i;
                    break;
                }
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColor.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked.Value)
                {
                    AppearanceData.SelectedColorIndex = i + ui_spnThemeColorRecommended.Children.Count - 1;
                    break;
                }
            }
            AppearanceData.SelectedBackColorIndex = -1;
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked.Value)
                {
                    AppearanceData.SelectedBackColorIndex = i;
                    break;
                }
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColor.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked.Value)
                {
                    AppearanceData.SelectedBackColorIndex = i + ui_spnBackColorRecommended.Children.Count - 1;
                    break;
                }
            }
            // A checked picker counts only if its Content is non-null. The first such picker gives
            // the index, and -1 remains if none qualifies.
            AppearanceData.SelectedImageIndex = -1;
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker imagePicker = ui_lstImageBackground.Items[i] as ImagePicker;
                if (imagePicker.IsChecked.Value)
                {
                    if (imagePicker.Content != null)
                    {
                        AppearanceData.SelectedImageIndex = i;
                        break;
                    }
                }
            }
            // The three enable flags are stored apart from the indices, so a selection can be kept
            // while its option is switched off.
            AppearanceData.UseBackImage = ui_cbxBackgroundImage.IsChecked.Value;
            AppearanceData.UseFontColor = ui_cbxThemeColor.IsChecked.Value;
            AppearanceData.UseBackColor = ui_cbxBackColor.IsChecked.Value;
        }

        /// <summary>
        /// Pushes AppearanceData onto the controls, the reverse of SaveDataToArr. It only ever
        /// checks items: swatches and pickers that are already checked stay checked, so callers
        /// that need a clean state must clear them first or afterwards. Checking a picker here
        /// raises imagePicker_Checked.
        /// </summary>
        public void ReadDataFromArr()
        {
            // Selects the combo item whose FillType matches. With no match, the current selection
            // stays.
            foreach (object o in ui_cbbImageFill.Items)
            {
                ImageFillOption option = o as ImageFillOption;
                if (option != null && option.FillType == AppearanceData.ImageFillType)
                {
                    ui_cbbImageFill.SelectedItem = o;
                    break;
                }
            }
            // A value of -1 means no font color. A flat index at or beyond the usable recommended
            // count maps into the custom panel: with 5 usable recommended swatches, index 7
            // selects custom swatch 7 - 5 = 2, while index 3 selects recommended swatch 3.
            if (AppearanceData.SelectedColorIndex != -1)
            {
                if (AppearanceData.SelectedColorIndex >= ui_spnThemeColorRecommended.Children.Count - 1)
                {
                    (ui_spnThemeColor.Children[AppearanceData.SelectedColorIndex - (ui_spnThemeColorRecommended.Children.Count - 1)] as ColorPickButton).IsChecked = true;
                }
                else
                {
                    (ui_spnThemeColorRecommended.Children[AppearanceData.SelectedColorIndex] as ColorPickButton).IsChecked = true;
                }
            }
            // Uses the same mapping as the font color, applied to the two background-color panels.
            if (AppearanceData.SelectedBackColorIndex != -1)
            {
                if (AppearanceData.SelectedBackColorIndex >= ui_spnBackColorRecommended.Children.Count - 1)
                {
                    (ui_spnBackColor.Children[AppearanceData.SelectedBackColorIndex - (ui_spnBackColorRecommended.Children.Count - 1)] as ColorPickButton).IsChecked = true;
                }
                else
                {
                    (ui_spnBackColorRecommended.Children[AppearanceData.SelectedBackColorIndex] as ColorPickButton).IsChecked = true;
                }
            }
            ImagePicker pick;
            // The image index is applied only when at least one picker exists and the index lies
            // between 0 and Count - 2. A stored index beyond the pickers now loaded leaves every
            // picker unchanged.
            if (ui_lstImageBackground.Items.Count - 1 > 0 &&
                AppearanceData.SelectedImageIndex > -1 &&
                AppearanceData.SelectedImageIndex < ui_lstImageBackground.Items.Count - 1 &&
                (pick = ui_lstImageBackground.Items[AppearanceData.SelectedImageIndex] as ImagePicker) != null)
            {
                pick.IsChecked = true;
            }

            ui_cbxBackgroundImage.IsChecked = AppearanceData.UseBackImage;
            ui_cbxThemeColor.IsChecked = AppearanceData.UseFontColor;
            ui_cbxBackColor.IsChecked = AppearanceData.UseBackColor;
        }


        /// <summary>
        /// Opens a color picker that starts at white inside a message-box frame. When the user
        /// confirms, the new color is pushed onto the front of the custom font-color swatches and
        /// the color in the last usable slot is dropped. For example, with 4 usable swatches (Count
        /// 5) the loop copies slot 2 to 3, 1 to 2 and 0 to 1, then slot 0 takes the new color. Only
        /// Background values move, not checked states, before slot 0 is checked.
        /// </summary>
        void ui_bdrColorPlus_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker cp = new ColorPicker(Colors.White);
            SubFrame sf = new MessageBoxFrame(cp, Res.SET_SelectColor);
            cp.SubFrameInstance = sf;
            WidgetEventAgent.PopupSubFrame(this, sf, true);

            // IsOK and IsCurrentColor are read right after PopupSubFrame returns, so the result is
            // whatever the picker held when that call came back.
            if (cp != null && cp.IsOK)
            {
                //Move Color Items from 0 position to 1
                for (int i = ui_spnThemeColor.Children.Count - 2; i > 0; i--)
                {
                    ColorPickButton from = ui_spnThemeColor.Children[i] as ColorPickButton;
                    ColorPickButton to = ui_spnThemeColor.Children[i - 1] as ColorPickButton;
                    from.Background = to.Background;
                }

                ColorPickButton target = ui_spnThemeColor.Children[0] as ColorPickButton;
                target.Background = new SolidColorBrush(cp.IsCurrentColor);
                ui_cbxThemeColor.IsChecked = true;
                target.IsChecked = true;

                IsModified = true;
            }
        }
        /// <summary>
        /// Background-color twin of ui_bdrColorPlus_Click. It applies the same shift to the custom
        /// back-color swatches, puts the new color at slot 0, checks that swatch and turns the
        /// background-color option on.
        /// </summary>
        void ui_bdrBackColorPlus_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker cp = new ColorPicker(Colors.White);
            SubFrame sf = new MessageBoxFrame(cp, Res.SET_SelectColor);
            cp.SubFrameInstance = sf;
            WidgetEventAgent.PopupSubFrame(this, sf, true);

            if (cp != null && cp.IsOK)
            {
                //Move Color Items from 0 position to 1
                for (int i = ui_spnBackColor.Children.Count - 2; i > 0; i--)
                {
                    ColorPickButton from = ui_spnBackColor.Children[i] as ColorPickButton;
                    ColorPickButton to = ui_spnBackColor.Children[i - 1] as ColorPickButton;
                    from.Background = to.Background;
                }

                ColorPickButton target = ui_spnBackColor.Children[0] as ColorPickButton;
                target.Background = new SolidColorBrush(cp.IsCurrentColor);
                ui_cbxBackColor.IsChecked = true;
                target.IsChecked = true;

                IsModified = true;
            }
        }

        /// <summary>
        /// Records the hovered picker for deleteButton_Click and attaches the delete handler to its
        /// descendant named ui_btnDelete. MouseLeave removes the handler again, so the delete
        /// button acts only while its picker is hovered and handlers do not pile up across hovers.
        /// A picker without such a descendant gets no delete action.
        /// </summary>
        public void imagePicker_MouseEnter(object sender, MouseEventArgs e)
        {
            _currImageButton = sender as ImagePicker;

            btnImgHandler btn = VisualTreeSearch.GetDescendantByName(sender as ImagePicker, "ui_btnDelete") as btnImgHandler;
            if (btn != null)
            {
                btn.Click += new RoutedEventHandler(deleteButton_Click);
            }
        }

        /// <summary>
        /// Removal through a new delegate works because delegates to the same method on the same
        /// target compare equal.
        /// </summary>
        public void imagePicker_MouseLeave(object sender, MouseEventArgs e)
        {
            btnImgHandler btn = VisualTreeSearch.GetDescendantByName(sender as ImagePicker, "ui_btnDelete") as btnImgHandler;
            if (btn != null)
            {
                btn.Click -= new RoutedEventHandler(deleteButton_Click);
            }
        }

        /// <summary>
        /// Removes the hovered picker from the list. If no remaining picker is checked afterwards,
        /// for example after the selected image was deleted, the background-image option is turned
        /// off. The check loop again stops before the last item.
        /// </summary>
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            ui_lstImageBackground.Items.Remove(_currImageButton);
            IsModified = true;

            // Clear Checked
            bool isChecked = false;
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker imagePicker = ui_lstImageBackground.Items[i] as ImagePicker;
                if (imagePicker.IsChecked.Value)
                {
                    isChecked = true;
                    break;
                }
            }

            if (!isChecked)
            {
                IsModified = true;
                ui_cbxBackgroundImage.IsChecked = false;
            }
        }

        /// <summary>
        /// Lets the user add image files. The dialog starts in the folder of the picker just before
        /// the last item if that file exists, and otherwise in the user's Pictures folder. Each
        /// chosen file must exist and sit on a fixed drive; the first file that fails ends the
        /// loop, so any files after it are not added. Paths already in the list are skipped, and
        /// each new picker is checked as it is added.
        /// </summary>
        private void ui_bdrBackgroundImagePlus_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lstImageBackground.Items.Count > 1 &&
                File.Exists(((ImagePicker)ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 2]).ImageFullPath))
            {
                FileInfo fileInfo = new FileInfo(((ImagePicker)ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 2]).ImageFullPath);
                if (fileInfo.Exists)
                {
                    FileWindow.InitialDirectory = fileInfo.DirectoryName;
                }
            }
            else
            {
                string myPictureDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (Directory.Exists(myPictureDirectory))
                {
                    FileWindow.InitialDirectory = myPictureDirectory;
                }
            }

            OpenFileWindow window = new OpenFileWindow();
            window.MultiSelect = true;

            string filter = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref filter, EMediaType.IMAGE, EMediaType.NONE);
            // The last character of the built filter string is dropped before use. The string must
            // therefore be non-empty, because Substring with a length of -1 throws.
            window.Filter = filter.Substring(0, filter.Length - 1);
            window.FolderSelectable = false;
            window.ThumbnailViewMode = true;

            MessageBoxFrame messageboxFrame = new MessageBoxFrame(window, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, messageboxFrame, true);
            // Files are processed only when the frame closed with OK and at least one file name
            // came back.
            if (messageboxFrame.ReturnMessageBoxResult == MessageBoxResult.OK &&
                window.FileNames != null && window.FileNames.Length > 0)
            {
                foreach (string fileName in window.FileNames)
                {
                    if (!File.Exists(fileName))
                        break;

                    // Any drive whose type is not Fixed is rejected with an error message, and no
                    // further files are processed.
                    DriveInfo drv = new DriveInfo(fileName);
                    if (drv != null && drv.DriveType != DriveType.Fixed)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Failure, Res.SET_NotLocalFile, Res.CMN_Error);

                        break;
                    }

                    bool isContain = false;
                    // The duplicate check compares full paths as exact strings, so the same file
                    // written with different case or form counts as a new file.
                    for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
                    {
                        ImagePicker imagePicker = ui_lstImageBackground.Items[i] as ImagePicker;
                        if (imagePicker.ImageFullPath == fileName)
                        {
                            isContain = true;
                            break;
                        }
                    }

                    if (isContain == false)
                    {
                        // After insertion the new picker sits at Count - 2, which is why that
                        // index is checked next.
                        if (CreateImagePicker(fileName))
                        {
                            ui_cbxBackgroundImage.IsChecked = true;
                            (ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 2] as ImagePicker).IsChecked = true;

                            IsModified = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the page to its defaults: all options off, fill set to Stretch, and custom
        /// swatches and image pickers unchecked. It loads default values into AppearanceData and
        /// applies them through ReadDataFromArr. It then unchecks the checkboxes, the custom
        /// swatches and every picker explicitly, because ReadDataFromArr only ever checks items.
        /// </summary>
        public void ResetUI()
        {
            // The page is marked modified first, so the Apply button is enabled even if nothing
            // visibly changes.
            IsModified = true;

            AppearanceData.SelectedColorIndex = 0;
            AppearanceData.SelectedBackColorIndex = 0;
            // Index 0 for all three selections makes ReadDataFromArr check the first recommended
            // font and background swatches and the first image picker before the clears below run.
            AppearanceData.SelectedImageIndex = 0;
            AppearanceData.UseBackImage = false;
            AppearanceData.UseFontColor = false;
            AppearanceData.UseBackColor = false;
            AppearanceData.ImageFillType = RegistryManager.SettingImageFillType.Stretch;
            ReadDataFromArr();

            ui_cbxBackgroundImage.IsChecked = false;
            ui_cbxThemeColor.IsChecked = false;
            ui_cbxBackColor.IsChecked = false;
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker imagePicker = ui_lstImageBackground.Items[i] as ImagePicker;
                imagePicker.IsChecked = false;
            }
            ui_cbbImageFill.SelectedIndex = 0;
        }

        #region Theme Color & Image

        /// <summary>
        /// Makes the font-color selection exclusive across both panels by clearing every swatch and
        /// then re-checking the sender. The handler detaches itself first so that re-checking the
        /// sender does not re-enter it; unchecking the other swatches raises no Checked event. It
        /// also switches the font-color option on.
        /// </summary>
        void ColorPickButton_Checked(object sender, RoutedEventArgs e)
        {
            //Do not save now
            IsModified = true;

            ((ColorPickButton)sender).Checked -= new RoutedEventHandler(ColorPickButton_Checked);
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            ((ColorPickButton)sender).IsChecked = true;

            ui_cbxThemeColor.IsChecked = true;
            ((ColorPickButton)sender).Checked += new RoutedEventHandler(ColorPickButton_Checked);
        }

        /// <summary>
        /// If the font-color option is turned on while no swatch is selected, the first recommended
        /// swatch is checked so the enabled option has a color.
        /// </summary>
        private void ui_cbxThemeColor_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            bool bCheckSetting = false;

            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked == true)
                {
                    bCheckSetting = true;
                    break;
                }
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColor.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked.Value)
                {
                    bCheckSetting = true;
                    break;
                }
            }
            if (!bCheckSetting)
            {
                (ui_spnThemeColorRecommended.Children[0] as ColorPickButton).IsChecked = true;
            }
        }

        /// <summary>
        /// Returns the first checked picker, scanning every item except the last, or null when none
        /// is checked.
        /// </summary>
        public ImagePicker FindSelectedImagePicker()
        {
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                ImagePicker imageButton = ui_lstImageBackground.Items[i] as ImagePicker;
                if (imageButton.IsChecked.Value)
                {
                    return imageButton;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts a picker for imagePath at insertIndex, which may be at most Count - 1 so the
        /// last item stays last; a larger index returns false. A picker whose Content is null could
        /// not show the file: an error is displayed, a garbage collection is forced and false is
        /// returned. Accepted pickers get the same hover and check handlers as pickers built
        /// elsewhere.
        /// </summary>
        public bool CreateImagePicker(string imagePath, int insertIndex)
        {
            if (ui_lstImageBackground.Items.Count - 1 < insertIndex)
                return false;

            ImagePicker imageButton = new ImagePicker(imagePath);
            if (imageButton.Content == null)		// Wrong image.
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Failure, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);

                GC.Collect();

                return false;
            }
            imageButton.MouseEnter += new System.Windows.Input.MouseEventHandler(imagePicker_MouseEnter);
            imageButton.MouseLeave += new System.Windows.Input.MouseEventHandler(imagePicker_MouseLeave);
            imageButton.Checked += new RoutedEventHandler(imagePicker_Checked);

            ui_lstImageBackground.Items.Insert(insertIndex, imageButton);
            return true;
        }
        /// <summary>
        /// Works like the two-argument overload but always inserts just before the last item. For
        /// example, with three pickers plus the last item (Count 4), the picker goes to index 3 and
        /// ends up at Count - 2.
        /// </summary>
        public bool CreateImagePicker(string imagePath)
        {
            ImagePicker imageButton = new ImagePicker(imagePath);
            if (imageButton.Content == null)		// Wrong image.
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Failure, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);

                GC.Collect();

                return false;
            }
            imageButton.MouseEnter += new System.Windows.Input.MouseEventHandler(imagePicker_MouseEnter);
            imageButton.MouseLeave += new System.Windows.Input.MouseEventHandler(imagePicker_MouseLeave);
            imageButton.Checked += new RoutedEventHandler(imagePicker_Checked);

            ui_lstImageBackground.Items.Insert(ui_lstImageBackground.Items.Count - 1, imageButton);
            return true;
        }
        /// <summary>
        /// When the background-image option is turned on while the list holds no picker (only the
        /// last item), opens the file dialog so there is an image to use. A cancel, a missing file,
        /// a non-fixed drive or a duplicate turns the option back off. When pickers already exist
        /// and none is checked, the first one is checked. ReadFromRegistry detaches this handler
        /// while restoring, so loading settings never opens the dialog.
        /// </summary>
        public void ui_cbxBackgroundImage_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            // Looked up before any file is added, so it only matters in the branch where pickers
            // already exist.
            ImagePicker pick = FindSelectedImagePicker();

            if (ui_lstImageBackground.Items.Count <= 1)
            {
                OpenFileWindow window = new OpenFileWindow();
                window.MultiSelect = true;

                string filter = string.Empty;
                FileFormat.Instance.SetFileDialogDefExt(ref filter, EMediaType.IMAGE, EMediaType.NONE);
                window.Filter = filter.Substring(0, filter.Length - 1);
                window.FolderSelectable = false;
                window.ThumbnailViewMode = true;

                MessageBoxFrame messageboxFrame = new MessageBoxFrame(window, Res.CMN_OpenFile);
                WidgetEventAgent.PopupSubFrame(this, messageboxFrame, true);
                if (messageboxFrame.ReturnMessageBoxResult == MessageBoxResult.OK &&
                    window.FileNames != null && window.FileNames.Length > 0)
                {
                    foreach (string fileName in window.FileNames)
                    {
                        // Here a failure returns at once and turns the option off, unlike the
                        // add-image button, which only stops its loop.
                        if (!File.Exists(fileName))
                        {
                            ui_cbxBackgroundImage.IsChecked = false;
                            return;
                        }

                        DriveInfo drv = new DriveInfo(fileName);
                        if (drv != null && drv.DriveType != DriveType.Fixed)
                        {
                            ui_cbxBackgroundImage.IsChecked = false;
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Failure, Res.SET_NotLocalFile, Res.CMN_Error);

                            return;
                        }

                        bool isContain = false;
                        for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
                        {
                            ImagePicker imagePicker = ui_lstImageBackground.Items[i] as ImagePicker;
                            if (imagePicker.ImageFullPath == fileName)
                            {
                                isContain = true;
                                break;
                            }
                        }
                        if (isContain)
                        {
                            ui_cbxBackgroundImage.IsChecked = false;
                        }
                        else
                        {
                            if (CreateImagePicker(fileName))
                            {
                                ui_cbxBackgroundImage.IsChecked = true;
                                (ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 2] as ImagePicker).IsChecked = true;
                                IsModified = true;
                            }
                        }
                    }
                }
                else
                {
                    ui_cbxBackgroundImage.IsChecked = false;
                    return;
                }
            }
            else
            {
                if (pick == null)
                {
                    (ui_lstImageBackground.Items[0] as ImagePicker).IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Turning the option off unchecks only the first checked picker found; the picker list
        /// itself is left as it is.
        /// </summary>
        private void ui_cbxBackgroundImage_Unchecked(object sender, RoutedEventArgs e)
        {
            ImagePicker pick = FindSelectedImagePicker();
            if (pick != null)
            {
                pick.IsChecked = false;
            }
        }

        private void ui_cbbImageFill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// The Click handlers only mark the page modified; the Checked and Unchecked handlers
        /// change the selections.
        /// </summary>
        private void ui_cbxThemeColor_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        private void ui_cbxBackgroundImage_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Turning the font-color option off unchecks every usable swatch in both panels, while
        /// their colors stay.
        /// </summary>
        private void ui_cbxThemeColor_Unchecked(object sender, RoutedEventArgs e)
        {
            IsModified = true;

            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColorRecommended.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnThemeColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
        }
        #endregion
        #region Back Color
        /// <summary>
        /// Background-color counterpart of ui_cbxThemeColor_Checked. If no swatch is selected, the
        /// first recommended background swatch is checked.
        /// </summary>
        private void ui_cbxBackColor_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            bool bCheckSetting = false;

            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked == true)
                {
                    bCheckSetting = true;
                    break;
                }
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColor.Children[i] as ColorPickButton;
                if (colorPickButton.IsChecked.Value)
                {
                    bCheckSetting = true;
                    break;
                }
            }
            if (!bCheckSetting)
            {
                (ui_spnBackColorRecommended.Children[0] as ColorPickButton).IsChecked = true;
            }
        }

        /// <summary>
        /// Turning the background-color option off clears every background swatch selection and
        /// keeps the colors.
        /// </summary>
        private void ui_cbxBackColor_Unchecked(object sender, RoutedEventArgs e)
        {
            IsModified = true;

            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
        }

        private void ui_cbxBackColor_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Background-color counterpart of ColorPickButton_Checked. It uses the same self-detach so
        /// that re-checking the sender does not recurse.
        /// </summary>
        void BackColorPickButton_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;

            //Do not save now
            ((ColorPickButton)sender).Checked -= new RoutedEventHandler(BackColorPickButton_Checked);
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColorRecommended.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                ColorPickButton colorPickButton = ui_spnBackColor.Children[i] as ColorPickButton;
                colorPickButton.IsChecked = false;
            }
            ((ColorPickButton)sender).IsChecked = true;

            ui_cbxBackColor.IsChecked = true;
            ((ColorPickButton)sender).Checked += new RoutedEventHandler(BackColorPickButton_Checked);
        }

        #endregion
        #region Public Method
        /// <summary>
        /// Rebuilds the image list and AppearanceData from the registry, then shows them. When any
        /// images were stored, every item except the last is cleared first. A stored count of 1 to
        /// 4 is replaced by the four built-in pack resource images tagged Default. A count of 0
        /// inserts those images in front of whatever the list already holds. A larger count loads
        /// each stored path in order, keeping pack URIs and existing files and skipping missing
        /// files, so later images move up.
        /// </summary>
        public void ReadFromRegistry()
        {
            //register에 이전에 스테이지에 저장된 이미지의 개수를 읽어온다.
            int readBackImageCount = 0;
            readBackImageCount = RegistryManager.GetAppearanceBackImageCount();
            if (readBackImageCount != 0)
            {
                // The last item is held across the clear and added back, so it stays at the end of
                // the list.
                object defaultImagePicker = ui_lstImageBackground.Items[ui_lstImageBackground.Items.Count - 1];
                ui_lstImageBackground.Items.Clear();
                ui_lstImageBackground.Items.Add(defaultImagePicker);
            }

            //registry에 기본 이미지 정보가 없는 경우 기본으로 지정한 이미지를 추가한다.
            string main = "pack://application:,,,/Images/Background/KiesBG0.png";
            string under = "pack://application:,,,/Images/Background/KiesBG1.png";
            string list = "pack://application:,,,/Images/Background/KiesBG2.png";
            string player = "pack://application:,,,/Images/Background/KiesBG3.jpg";

            string[] defaultImages = new string[] { main, under, list, player };
            // In this branch no stored paths are read; the built-in set is used as is.
            if (readBackImageCount <= defaultImages.Length)
            {
                for (int count = 0; count < defaultImages.Length; count++)
                {
                    string imagePath = defaultImages[count];
                    ImagePicker imageButton = new ImagePicker(imagePath);
                    imageButton.MouseEnter += new System.Windows.Input.MouseEventHandler(imagePicker_MouseEnter);
                    imageButton.MouseLeave += new System.Windows.Input.MouseEventHandler(imagePicker_MouseLeave);
                    imageButton.Checked += new RoutedEventHandler(imagePicker_Checked);

                    imageButton.Tag = "Default";
                    ui_lstImageBackground.Items.Insert(count, imageButton);
                }
            }
            else //사용자가 스테이지에 이미지를 추가 하였을 경우 외부 경로 이미지를 읽어온다.
            {
                bool exist = false;
                int imageIndex = 0;
                // imageIndex advances only for images that are loaded, so a skipped path leaves no
                // gap. For example, with 6 stored paths and the third one missing, five pickers
                // fill indices 0 to 4.
                for (int count = 0; count < readBackImageCount; count++)
                {
                    string imagePath = RegistryManager.GetAppearanceBackImagePath(count);
                    if (imagePath.ToLower().Contains("pack://")) // Object Resource Image.
                    {
                        exist = true;
                    }
                    else
                    {
                        exist = File.Exists(imagePath);
                    }
                    if (exist)
                    {
                        ImagePicker imageButton = new ImagePicker(imagePath);
                        imageButton.MouseEnter += new System.Windows.Input.MouseEventHandler(imagePicker_MouseEnter);
                        imageButton.MouseLeave += new System.Windows.Input.MouseEventHandler(imagePicker_MouseLeave);
                        imageButton.Checked += new RoutedEventHandler(imagePicker_Checked);
                        // Tagging follows the stored position, not the final list index: the first
                        // four stored entries are tagged Default wherever they end up.
                        if (count < defaultImages.Length)
                        {
                            imageButton.Tag = "Default";
                        }
                        ui_lstImageBackground.Items.Insert(imageIndex, imageButton);
                        imageIndex++;
                    }
                }
            }

            //읽어온 스테이지 정보를 메모리에 저장한다.
            AppearanceData.SelectedColorIndex = RegistryManager.GetAppearanceSelectedFontColorIndex();
            AppearanceData.SelectedBackColorIndex = RegistryManager.GetAppearanceSelectedBackgroundColorIndex();
            AppearanceData.SelectedImageIndex = RegistryManager.GetAppearanceSelectedBackgroundImageIndex();
            AppearanceData.ImageFillType = RegistryManager.GetAppearanceSelectedBackgroundImageFilltype();
            AppearanceData.UseFontColor = RegistryManager.IsAppearanceUseFontColor();
            AppearanceData.UseBackColor = RegistryManager.IsAppearanceUseBackColor();
            AppearanceData.UseBackImage = RegistryManager.IsAppearanceUseBackImage();

            // The background-image checkbox handler is detached while the stored state is applied,
            // so restoring UseBackImage = true neither opens the file dialog nor auto-checks the
            // first picker. It is reattached right afterwards.
            ui_cbxBackgroundImage.Checked -= this.ui_cbxBackgroundImage_Checked;
            ReadDataFromArr();
            ui_cbxBackgroundImage.Checked += this.ui_cbxBackgroundImage_Checked;
        }

        /// <summary>
        /// Writes the palette, the image list and the current selection to the registry. Colors use
        /// the same flat numbering as SaveDataToArr: with 6 recommended and 9 custom children the
        /// count is 5 + 8 = 13, recommended colors go to indices 0 to 4 and custom colors to 5 to
        /// 12. Every usable swatch Background must be a SolidColorBrush, or the cast throws.
        /// SaveDataToArr runs before the selection is written, so the stored indices match the
        /// controls at this moment.
        /// </summary>
        public void WriteToRegistry()
        {
            RegistryManager.SetAppearanceStageCount(1);
            RegistryManager.SetAppearanceFontColorCount(ui_spnThemeColor.Children.Count - 1 + ui_spnThemeColorRecommended.Children.Count - 1);
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceFontColor(i, ((SolidColorBrush)(ui_spnThemeColorRecommended.Children[i] as ColorPickButton).Background).Color);
            }
            for (int i = ui_spnThemeColorRecommended.Children.Count - 1; i < ui_spnThemeColor.Children.Count - 1 + ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceFontColor(i, ((SolidColorBrush)(ui_spnThemeColor.Children[i - (ui_spnThemeColorRecommended.Children.Count - 1)] as ColorPickButton).Background).Color);
            }
            RegistryManager.SetAppearanceBackColorCount(ui_spnBackColor.Children.Count - 1 + ui_spnBackColorRecommended.Children.Count - 1);
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceBackColor(i, ((SolidColorBrush)(ui_spnBackColorRecommended.Children[i] as ColorPickButton).Background).Color);
            }
            for (int i = ui_spnBackColorRecommended.Children.Count - 1; i < ui_spnBackColor.Children.Count - 1 + ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                RegistryManager.SetAppearanceBackColor(i, ((SolidColorBrush)(ui_spnBackColor.Children[i - (ui_spnBackColorRecommended.Children.Count - 1)] as ColorPickButton).Background).Color);
            }

            // Every picker is written, excluding the last list item. ReadFromRegistry treats a
            // count of 4 or less as the built-in set and ignores these paths.
            RegistryManager.SetAppearanceBackImageCount(ui_lstImageBackground.Items.Count - 1);
            for (int i = 0; i < ui_lstImageBackground.Items.Count - 1; i++)
            {
                RegistryManager.SetAppearanceBackImagePath(i, (ui_lstImageBackground.Items[i] as ImagePicker).ImageFullPath);
            }
	        SaveDataToArr();
            RegistryManager.SetAppearanceSelectedFontColorIndex(AppearanceData.SelectedColorIndex);
            RegistryManager.SetAppearanceSelectedBackgroundColorIndex(AppearanceData.SelectedBackColorIndex);
            RegistryManager.SetAppearanceSelectedBackgroundImageIndex(AppearanceData.SelectedImageIndex);
            RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(AppearanceData.ImageFillType);
            RegistryManager.SetAppearanceUseFontColor(AppearanceData.UseFontColor);
            RegistryManager.SetAppearanceUseBackColor(AppearanceData.UseBackColor);
            RegistryManager.SetAppearanceUseBackImage(AppearanceData.UseBackImage);
        }


        #endregion

        #region Button events

        /// <summary>
        /// Clears the font-color choice: the option is turned off, no swatch is checked and all
        /// custom swatches are painted white. Recommended swatches keep their colors.
        /// </summary>
        private void ui_btnResetFontColor_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;

            ui_cbxThemeColor.IsChecked = false;
            for (int i = 0; i < ui_spnThemeColorRecommended.Children.Count - 1; i++)
            {
                (ui_spnThemeColorRecommended.Children[i] as ColorPickButton).IsChecked = false;
            }
            for (int i = 0; i < ui_spnThemeColor.Children.Count - 1; i++)
            {
                (ui_spnThemeColor.Children[i] as ColorPickButton).Background = Brushes.White;
                (ui_spnThemeColor.Children[i] as ColorPickButton).IsChecked = false;
            }
        }

        /// <summary>
        /// Background-color counterpart of ui_btnResetFontColor_Click. The custom swatches become
        /// white, which is also what WriteToRegistry will store for them.
        /// </summary>
        private void ui_btnResetBackColor_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;

            ui_cbxBackColor.IsChecked = false;
            for (int i = 0; i < ui_spnBackColorRecommended.Children.Count - 1; i++)
            {
                (ui_spnBackColorRecommended.Children[i] as ColorPickButton).IsChecked = false;
            }
            for (int i = 0; i < ui_spnBackColor.Children.Count - 1; i++)
            {
                (ui_spnBackColor.Children[i] as ColorPickButton).Background = Brushes.White;
                (ui_spnBackColor.Children[i] as ColorPickButton).IsChecked = false;
            }
        }
        
	    #endregion

        /// <summary>
        /// Combo-box item that pairs a display string with a fill type. ToString supplies the text
        /// the combo box shows, and ReadDataFromArr matches items by FillType.
        /// </summary>
        internal class ImageFillOption
        {
            private string _text;
            public string Text { get { return _text; } }
            private RegistryManager.SettingImageFillType _fillType;
            public RegistryManager.SettingImageFillType FillType { get { return _fillType; } }

            public ImageFillOption(string text, RegistryManager.SettingImageFillType fillType)
            {
                _text = text;
                _fillType = fillType;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}
