/*
 * Drives an image editor's crop panel: width and height spinners, a preset combo and OK/Cancel
 * buttons that act on the crop adorner and image canvas reached through the parent
 * ModifyMenuView's MainUI. Expanding the panel rebuilds the preset list; picking a preset asks the
 * detail canvas to load a fixed-size or ratio-locked adorner and writes the size it applied back
 * into the spinners through RefreshSizeInfo. Spinner edits resize the adorner live and enable
 * OK/Cancel only while the chosen size differs from the canvas size. OK crops the image and
 * records an undo step, while Cancel restores image data and resets the adorner to the full
 * canvas. Each method that reaches the canvas first checks that Parent is a ModifyMenuView and
 * returns otherwise.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using CalleVex.Common;
using CalleVex.Common.Resources;
namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// Interaction logic for ModifyCropView.xaml
    /// </summary>
    public partial class ModifyCropView :  IApplyCancel
    {
        #region Member Variable
        /// <summary>
        /// Preset entries bound to CroppresetCombo; created on the first expand, refilled on every
        /// expand, and emptied and set to null by ReleaseEvent.
        /// </summary>
        private ObservableCollection<ComboBoxItemData> _itemList;       
        private bool bedited = false;
        /// <summary>
        /// Setting this also enables or disables both OK and Cancel to match, so it has the same
        /// effect on the buttons as EnableButton with that value.
        /// </summary>
        public bool bEdited
        {
            get
            {
                return bedited;
            }

            set
            {
                bedited = value;
                this.okBtn.IsEnabled = bedited;
                this.cancelBtn.IsEnabled = bedited;
            }
        }
        /// <summary>
        /// While false, both spinner ValueChanged handlers ignore changes; RefreshSizeInfo clears
        /// it around its own writes so programmatic updates are not sent back to the adorner.
        /// </summary>
        private bool IsAllowChangedEvent { get; set; }

        #endregion

        #region Control Event Methord
        /// <summary>
        /// Enables or disables OK and Cancel together without touching the bEdited flag.
        /// </summary>
        public void EnableButton(bool flag)
        {
            this.okBtn.IsEnabled = flag;
            this.cancelBtn.IsEnabled = flag;
        }
        public ModifyCropView()
        {
            InitializeComponent();

            this.ItemText.Text = Res.IEW_CROP;

            this.CropWidSpin.Minimum = Convert.ToDecimal(1);
            this.CropHeightSpin.Minimum = Convert.ToDecimal(1);

            // Handlers are allowed to act before they are attached, and OK and Cancel start
            // disabled until a spinner value differs from the canvas size.
            IsAllowChangedEvent = true;

            CropWidSpin.ValueChanged += new RoutedPropertyChangedEventHandler<decimal>(CropWidSpin_ValueChanged);
            CropHeightSpin.ValueChanged += new RoutedPropertyChangedEventHandler<decimal>(CropHeightSpin_ValueChanged);
            Expanded += new RoutedEventHandler(ModifyCropView_Expanded);

            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
        }

        public void ReleaseEvent()
        {
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method; besides undoing the constructor's subscriptions, this also
            // detaches the combo and both button Click handlers.
            CropWidSpin.ValueChanged -= new RoutedPropertyChangedEventHandler<decimal>(CropWidSpin_ValueChanged);
            CropHeightSpin.ValueChanged -= new RoutedPropertyChangedEventHandler<decimal>(CropHeightSpin_ValueChanged);
            Expanded -= new RoutedEventHandler(ModifyCropView_Expanded);
            CroppresetCombo.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(CroppresetCombo_SelectionChanged);
            this.okBtn.Click -= new System.Windows.RoutedEventHandler(this.okBtn_Click);
            this.cancelBtn.Click -= new System.Windows.RoutedEventHandler(this.cancelBtn_Click);

            if (_itemList != null)
            {
                // Walks backwards so each removal leaves the lower indices in place; Clear then
                // empties anything left, and nulling the field makes the next expand build a new
                // collection.
                for (int i = (_itemList.Count - 1); i >= 0; i--)
                {
                    ComboBoxItemData temp = _itemList[i];
                    _itemList.Remove(temp);
                    temp = null;
                }
                _itemList.Clear();
                _itemList = null;
            }
        }

        private void ModifyCropView_Expanded(object sender, RoutedEventArgs e)
        {
            if (_itemList == null)
            {
                _itemList = new ObservableCollection<ComboBoxItemData>();
            }
            // ItemsSource is detached before Clear and the adds so the combo does not follow each
            // change during the rebuild, and it is reattached once the list is complete.
            CroppresetCombo.ItemsSource = null;
            _itemList.Clear();

            // Index 0 is the free-size entry; entries typed NONE act as group headings that the
            // selection handler ignores.
            ComboBoxItemData item1 = new ComboBoxItemData(Res.IEW_RESIZEFIRSTCOLUMN, SIZETYPE.FREE);
            _itemList.Add(item1);

            ComboBoxItemData item2 = new ComboBoxItemData(Res.IEW_DEVICESIZE, SIZETYPE.NONE);
            _itemList.Add(item2);

            
            // Device entries go between the device heading and the monitor heading; their text is
            // later cut at the first '|' and split at 'x' by the selection handler.
            DeviceInfoHelper.AddDeviceListOption(_itemList);           

            ComboBoxItemData item3 = new ComboBoxItemData(Res.IEW_MONITORSIZE, SIZETYPE.NONE);
            _itemList.Add(item3);

            ComboBoxItemData item4 = new ComboBoxItemData("320 x 240", SIZETYPE.MONITOR);
            _itemList.Add(item4);
            ComboBoxItemData item5 = new ComboBoxItemData("640 x 480", SIZETYPE.MONITOR);
            _itemList.Add(item5);
            ComboBoxItemData item6 = new ComboBoxItemData("1280 x 960", SIZETYPE.MONITOR);
            _itemList.Add(item6);
            ComboBoxItemData item7 = new ComboBoxItemData("1600 x 1200", SIZETYPE.MONITOR);
            _itemList.Add(item7);

            ComboBoxItemData item8 = new ComboBoxItemData(Res.IEW_PRINTSIZE, SIZETYPE.NONE);
            _itemList.Add(item8);
            // Print entries describe a ratio rather than a pixel size; the selection handler fits
            // that ratio to the image.
            ComboBoxItemData item9 = new ComboBoxItemData("2 x 3", SIZETYPE.PRINT);
            _itemList.Add(item9);
            ComboBoxItemData item10 = new ComboBoxItemData("3 x 5", SIZETYPE.PRINT);
            _itemList.Add(item10);
            ComboBoxItemData item11 = new ComboBoxItemData("5 x 7", SIZETYPE.PRINT);
            _itemList.Add(item11);
            ComboBoxItemData item12 = new ComboBoxItemData("8 x 10", SIZETYPE.PRINT);
            _itemList.Add(item12);


            CroppresetCombo.ItemsSource = _itemList;
            // Selecting index 0 puts the combo back on the free-size entry each time the panel
            // opens.
            CroppresetCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Height slider value change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CropHeightSpin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (IsAllowChangedEvent)
            {
                ModifyMenuView menuview = this.Parent as ModifyMenuView;
                if (menuview == null)
                {
                    return;
                }
                // The height handler passes 1 with the new value, where the width handler passes
                // 0.
                menuview.MainUI.detailCanvas.RefreshCropAdorner(1, e.NewValue);
                // OK/Cancel turn on only while either dimension, truncated to int, differs from
                // the canvas's actual size; e.g. a canvas of 800.7 x 600 with spinners at 800 x
                // 600 compares equal, so both buttons go off.
                if ((int)menuview.MainUI.detailCanvas.ActualHeight != (int)e.NewValue ||
                   (int)menuview.MainUI.detailCanvas.ActualWidth != (int)CropWidSpin.Value)
                {
                    this.okBtn.IsEnabled = true;
                    this.cancelBtn.IsEnabled = true;
                }
                else
                {
                    this.okBtn.IsEnabled = false;
                    this.cancelBtn.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Width slider value change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CropWidSpin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (IsAllowChangedEvent)
            {
                ModifyMenuView menuview = this.Parent as ModifyMenuView;
                if (menuview == null)
                {
                    return;
                }
                // Mirrors the height handler: the new width is compared with the canvas width and
                // the height spinner's current value with the canvas height.
                menuview.MainUI.detailCanvas.RefreshCropAdorner(0, e.NewValue);
                if ((int)menuview.MainUI.detailCanvas.ActualWidth != (int)e.NewValue ||
                    (int)menuview.MainUI.detailCanvas.ActualHeight != (int)CropHeightSpin.Value)
                {
                    this.okBtn.IsEnabled = true;
                    this.cancelBtn.IsEnabled = true;
                }
                else
                {
                    this.okBtn.IsEnabled = false;
                    this.cancelBtn.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Writes an adorner size into the spinners without feedback: IsAllowChangedEvent and each
        /// spinner's bRaiseValueChangeEvent are cleared during the writes and restored afterwards.
        /// Values are truncated toward zero, so 639.9 becomes 639.
        /// </summary>
        public void RefreshSizeInfo(double wid,double height)
        {
            this.IsAllowChangedEvent = false;
            ModifyMenuView menuview = this.Parent as ModifyMenuView;
            if (menuview == null)
            {
                return;
            }
            CropWidSpin.bRaiseValueChangeEvent = false;
            CropHeightSpin.bRaiseValueChangeEvent = false;
              
            CropWidSpin.Value = Convert.ToDecimal((int)wid);
            CropHeightSpin.Value = Convert.ToDecimal((int)height);
            CropWidSpin.bRaiseValueChangeEvent = true;
            CropHeightSpin.bRaiseValueChangeEvent = true;
              
            this.okBtn.IsEnabled = true;
            // Applies the same enable rule as the spinner handlers to the values just written.
            if ((int)menuview.MainUI.detailCanvas.ActualWidth != (int)CropWidSpin.Value ||
                (int)menuview.MainUI.detailCanvas.ActualHeight != (int)CropHeightSpin.Value)
            {
                this.okBtn.IsEnabled = true;
                this.cancelBtn.IsEnabled = true;
            }
            else
            {
                this.okBtn.IsEnabled = false;
                this.cancelBtn.IsEnabled = false;
            }


            IsAllowChangedEvent = true;
        }
        /// <summary>
        /// OK Button ClickEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView menuview = this.Parent as ModifyMenuView;
            if (menuview == null)
            {
                return;
            }
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;

            // The image is cut to the adorner's ClippingRectangle first; the undo step is then
            // added and labelled with the crop text, and MakeLastImageData is called on the
            // cropped result before the menu reloads its options.
            menuview.MainUI.ImageCanvas.CutImage(menuview.MainUI.detailCanvas.TrackingAdorner.ClippingRectangle);
            menuview.MainUI.ImageCanvas.AddUndo(true);
            menuview.MainUI.ImageCanvas.LastUndoString = Res.IEW_CROP;
            menuview.MainUI.ImageCanvas.MakeLastImageData();
            
            menuview.LoadOption();
            // The buttons are disabled again after LoadOption, so they end up disabled whatever
            // that call did.
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            ModifyMenuView menuview = this.Parent as ModifyMenuView;
            if (menuview == null)
            {
                return;
            }
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
            // Canvas image data is restored first, and only then does ReturntoBegining reset the
            // controls and the adorner to the canvas size.
            menuview.MainUI.ImageCanvas.ReturntoLastImageData();
            
            ReturntoBegining();
            this.okBtn.IsEnabled = false;
            this.cancelBtn.IsEnabled = false;
        }

        /// <summary>
        /// Resets the panel: the preset goes back to index 0, the spinners take the canvas's
        /// truncated ActualWidth and ActualHeight with their change events off, and the current
        /// crop is removed before an adorner as large as the canvas is loaded with the current fix
        /// flags.
        /// </summary>
        private void ReturntoBegining()
        {
            ModifyMenuView menuview = this.Parent as ModifyMenuView;
            if (menuview == null)
            {
                return;
            }
            CroppresetCombo.SelectedIndex = 0;
            CropWidSpin.bRaiseValueChangeEvent = false;
            CropHeightSpin.bRaiseValueChangeEvent = false;
            CropWidSpin.Value = Convert.ToDecimal((int)menuview.MainUI.detailCanvas.ActualWidth);
            CropHeightSpin.Value = Convert.ToDecimal((int)menuview.MainUI.detailCanvas.ActualHeight);
            CropWidSpin.bRaiseValueChangeEvent = true;
            CropHeightSpin.bRaiseValueChangeEvent = true;
            menuview.MainUI.detailCanvas.RemoveCropFromCur();
            menuview.MainUI.detailCanvas.LoadCutAdornor(menuview.MainUI.detailCanvas.ActualWidth, menuview.MainUI.detailCanvas.ActualHeight, IsFixAdornerSize, IsFixAdornerSizeRatio);
        }
        /// <summary>
        /// Flags passed to LoadCutAdornor: size fixed for device and monitor presets, ratio fixed
        /// for print presets, and both off for the free preset.
        /// </summary>
        private bool IsFixAdornerSize { get; set; }
        private bool IsFixAdornerSizeRatio { get; set; }

        /// <summary>
        /// Crop Predefined change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CroppresetCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ModifyMenuView menuview = this.Parent as ModifyMenuView;
            if (menuview == null)
            {
                return;
            }
            ComboBoxItemData item = CroppresetCombo.SelectedItem as ComboBoxItemData;
            if (item == null)
            {
                return;
            }
            string childstring = item.itemString;
            string tempstring;
            double wid = 0;
            double height = 0;
            // Heading entries change nothing.
            if (item.itemType == SIZETYPE.NONE)
            {
                return;
            }

            if (item.itemType == SIZETYPE.FREE)
            {
                // The free preset resets the existing adorners and clears both flags; no size is
                // computed and the spinners are not refreshed here.
                Adorner[] adorner = menuview.MainUI.detailCanvas.GetAdorners();

                menuview.MainUI.detailCanvas.ResetAdorners(adorner);

                IsFixAdornerSize = false;
                IsFixAdornerSizeRatio = false;
            }
            else
            {
                if (item.itemType == SIZETYPE.DEVICE)
                {                 
                    int index = childstring.IndexOf('|');
                    tempstring = childstring.Substring(0, index);
                    int pos = tempstring.IndexOf('x');
                    wid = Convert.ToDouble(tempstring.Substring(0, pos));
                    height = Convert.ToDouble(tempstring.Substring(pos + 1));
                    IsFixAdornerSize = true;
                    IsFixAdornerSizeRatio = false;
                }
                else if (item.itemType == SIZETYPE.MONITOR)
                {
                    // E.g. "1280 x 960" splits into "1280 " and " 960", giving wid 1280 and height
                    // 960.
                    tempstring = item.itemString;
                    int pos = tempstring.IndexOf('x');
                    wid = Convert.ToDouble(tempstring.Substring(0, pos));
                    height = Convert.ToDouble(tempstring.Substring(pos + 1));
                    IsFixAdornerSize = true;
                    IsFixAdornerSizeRatio = false;
                }
                else if (item.itemType == SIZETYPE.PRINT)
                {
                    int pos = childstring.IndexOf('x');
                    Size imageRatio = new Size();
                    Size imageSize = new Size();
                    imageSize.Width = menuview.MainUI.ImageCanvas.OpenImageData.Width;
                    imageSize.Height = menuview.MainUI.ImageCanvas.OpenImageData.Height;
                    // When FrameInfo.framenumber is not -1, the frame canvas size replaces the
                    // opened image size as the area the ratio must fit.
                    if (menuview.MainUI.detailCanvas.FrameInfo.framenumber != -1)
                    {
                        imageSize.Width = menuview.MainUI.framecanvas.Width;
                        imageSize.Height = menuview.MainUI.framecanvas.Height;
                    }
                    int tempwid = Convert.ToInt32(childstring.Substring(0, pos));
                    int temheight = Convert.ToInt32(childstring.Substring(pos + 1));
                    // Landscape or square: full width, height = width * first / second, and if
                    // that is too tall, full height with width = height * second / first. E.g. "5
                    // x 7" on 1000 x 600 gives a height of 714.29, more than 600, so the result is
                    // 840 x 600.
                    if (imageSize.Width >= imageSize.Height)
                    {
                        imageRatio.Width = imageSize.Width;
                        imageRatio.Height = imageRatio.Width * tempwid / temheight;
                        if (imageRatio.Height > imageSize.Height)
                        {
                            imageRatio.Height = imageSize.Height;
                            imageRatio.Width = imageRatio.Height * temheight / tempwid;
                        }

                    }
                    else
                    {
                        // Portrait: full height, width = height * first / second, clamped the same
                        // way; e.g. "2 x 3" on 600 x 1000 gives a width of 666.67, more than 600,
                        // so the result is 600 x 900.
                        imageRatio.Height = imageSize.Height;
                        imageRatio.Width = imageRatio.Height * tempwid / temheight;
                        if (imageRatio.Width > imageSize.Width)
                        {
                            imageRatio.Width = imageSize.Width;
                            imageRatio.Height = imageRatio.Width * temheight / tempwid;
                        }
                    }
                    wid = imageRatio.Width;
                    height = imageRatio.Height;
                    IsFixAdornerSize = false;
                    IsFixAdornerSizeRatio = true;
                }
                // LoadCutAdornor returns the size it actually applied, and that size, not wid and
                // height, is what goes into the spinners.
                Size rectSize = menuview.MainUI.detailCanvas.LoadCutAdornor(wid, height, IsFixAdornerSize, IsFixAdornerSizeRatio);
                RefreshSizeInfo(rectSize.Width, rectSize.Height);
            }
        }

        #endregion

        #region IApplyCancel Members

        /// <summary>
        /// Both IApplyCancel members go through PerformClick, so Apply and Cancel do nothing while
        /// the matching button is disabled.
        /// </summary>
        public void Apply()
        {
            okBtn.PerformClick();
        }

        public void Cancel()
        {
            cancelBtn.PerformClick();
        }
        #endregion
    }
}
