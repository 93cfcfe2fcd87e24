/*
 * An expander panel lets the user choose a target size for the open image, as a free size, a
 * device preset, a monitor preset or a print ratio, and drives a resize adorner on the host's
 * detail canvas. It reaches its host by casting Parent to ModifyMenuView, and each handler that
 * needs the host returns early when that cast fails. Expanding rebuilds the size list, and a later
 * selection calls MakeNewResizeImage, which works out a size, shows it in the spinners through
 * RefreshSizeInfo and loads the adorner. Editing a spinner asks the canvas to recompute the other
 * side. OK commits a resize with undo, and Cancel removes the adorner and restores the last image
 * data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;


namespace CalleVex.Widget.ImageEditor.CustomControl
{
	/// <summary>
	/// ModifyResizeView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ModifyResizeView : Expander, IApplyCancel
	{
		/// <summary>
		/// Set by the keep-ratio checkbox handlers. It is passed to RefreshTrackerAdorner on each
		/// spinner edit and becomes bUserSize for the FREE entry.
		/// </summary>
		private bool _IsKeepResizeRatio=false;

		/// <summary>
		/// Setting this enables or disables both OK and Cancel together.
		/// </summary>
		public bool bEdited
		{
			set
			{
				bedited = value;
				okBtn.IsEnabled = bedited;
				cancelBtn.IsEnabled = bedited;
			}

			get { return bedited; }
		}


        /// <summary>
        /// bUpdateImage makes the first SelectionChanged after an expand do nothing but set it.
        /// bSizeApplied records that a size was already loaded, so the next selection reverts it
        /// first.
        /// </summary>
        private bool bUpdateImage = false;
        private bool bSizeApplied = false;
		private ObservableCollection<ComboBoxItemData> _itemList;
        private bool bedited = false;

		/// <summary>
		/// Both spinner handlers act only while this is true.
		/// </summary>
		private bool _IsAllowValueChangedEvent=true;

		public ModifyResizeView()
		{
			this.InitializeComponent();

            // ReleaseEvent removes these with new delegate instances, which works because C#
            // delegates compare equal by target and method.
            this.ResizeWidSpin.ValueChanged += new RoutedPropertyChangedEventHandler<decimal>(this.ResizeWidSpin_ValueChanged);
            this.ResizeHeightSpin.ValueChanged += new RoutedPropertyChangedEventHandler<decimal>(this.ResizeHeightSpin_ValueChanged);
			this.ItemText.Text = Res.IEW_RESIZE;

			this.Expanded += new RoutedEventHandler(ResizeExpander_Expanded);
            // A minimum of 1 keeps the spinners from requesting a zero or negative size.
            ResizeWidSpin.Minimum = Convert.ToDecimal(1);
            ResizeHeightSpin.Minimum = Convert.ToDecimal(1);
		}

		/// <summary>
		/// Detaches the constructor's handlers, the combo handler and the button handlers, then
		/// empties and drops the item list.
		/// </summary>
		public void ReleaseEvent()
		{
			this.ResizeWidSpin.ValueChanged -= new RoutedPropertyChangedEventHandler<decimal>(this.ResizeWidSpin_ValueChanged);
			this.ResizeHeightSpin.ValueChanged -= new RoutedPropertyChangedEventHandler<decimal>(this.ResizeHeightSpin_ValueChanged);
			this.Expanded -= new RoutedEventHandler(ResizeExpander_Expanded);
			SizeValCombo.SelectionChanged -= new SelectionChangedEventHandler(SizeValCombo_SelectionChanged_1);
			okBtn.Click -= new RoutedEventHandler(okBtn_Click);
			cancelBtn.Click -= new RoutedEventHandler(cancelBtn_Click);

			if (_itemList != null)
			{
				// Removing from the back keeps the remaining indices valid while the list shrinks.
				for (int i = _itemList.Count-1; i >=0; i--)
				{
					var item = _itemList[i];

					_itemList.Remove(item);
					item = null;
				}

				_itemList = null;
			}
		}

		/// <summary>
		/// Argument 1 asks the canvas to treat height as the edited side. It returns the adjusted
		/// size, and the width is rounded into the other spinner, so a returned width of 533.6
		/// shows as 534.
		/// </summary>
		void ResizeHeightSpin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
		{

	        if (_IsAllowValueChangedEvent)
	        {
		        var parent = this.Parent as ModifyMenuView;

		        if (parent == null)
			        return;


		        var resizesize = parent.MainUI.detailCanvas.RefreshTrackerAdorner(1, e.NewValue, _IsKeepResizeRatio);
		        this.ResizeWidSpin.Value = (decimal)Math.Round(resizesize.Width);


		        // Buttons enable only if the truncated request differs from the canvas's actual
		        // size. For example, an 800 x 600 canvas with 800 x 600 requested leaves them
		        // disabled.
		        if (((int)parent.MainUI.detailCanvas.ActualHeight != (int)e.NewValue) ||
		            ((int)parent.MainUI.detailCanvas.ActualWidth != (int)ResizeWidSpin.Value))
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

		/// <summary>
		/// Mirrors the height handler: argument 0 marks width as the edited side, and the returned
		/// height is rounded into the height spinner.
		/// </summary>
		void ResizeWidSpin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
		{
	        if (_IsAllowValueChangedEvent)
	        {
		        var parent = this.Parent as ModifyMenuView;

		        if (parent == null)
			        return;
		        var resizesize = parent.MainUI.detailCanvas.RefreshTrackerAdorner(0, e.NewValue, _IsKeepResizeRatio);
		        this.ResizeHeightSpin.Value = (decimal)Math.Round(resizesize.Height);


		        if (((int)parent.MainUI.detailCanvas.ActualWidth != (int)e.NewValue) ||
		            ((int)parent.MainUI.detailCanvas.ActualHeight != (int)ResizeHeightSpin.Value))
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

		/// <summary>
		/// Expects a ComboBoxItemData to be selected, since the cast result is dereferenced
		/// directly.
		/// </summary>
		SIZETYPE GetSelectedItemType()
		{
			var item = SizeValCombo.SelectedItem as ComboBoxItemData;
			return item.itemType;
		}

        /// <summary>
        /// bAlreadyselected tells this method to undo the previous resize options before applying
        /// the new ones. It does nothing unless a host, an open image and a ComboBoxItemData
        /// selection all exist.
        /// </summary>
        public void MakeNewResizeImage(bool bAlreadyselected)
        {
	        var parent = this.Parent as ModifyMenuView;

	        if (parent == null)
		        return;

            if (parent.MainUI.ImageCanvas.OpenImageData == null)
                return;

            var data = SizeValCombo.SelectedItem as ComboBoxItemData;
            if (data == null)
                return;

            string str = data.itemString;
			bool bFixedRatio = false;
	        bool bUserSize = false;  

			((UIElement)this.ResizeWidSpin).IsEnabled = true;
			((UIElement)this.ResizeHeightSpin).IsEnabled = true;

            string strsize;
	        double newwidth = 0d;
	        double newheight = 0d;

			// Only the FREE entry re-enables the keep-ratio checkbox; every other case leaves it
			// disabled.
			chkKeepResize.IsEnabled = false;

            // size
            if (data.itemType == SIZETYPE.FREE)
            {
				
                // FREE starts from the image's own size, and the user's keep-ratio choice drives
                // bUserSize.
                newwidth = parent.MainUI.ImageCanvas.OpenImageData.Width;
                newheight = parent.MainUI.ImageCanvas.OpenImageData.Height;
                bFixedRatio = false;
				bUserSize = _IsKeepResizeRatio;
				chkKeepResize.IsEnabled = true;
				
            }

			else if(data.itemType==SIZETYPE.NONE)
			{
				((UIElement)this.ResizeWidSpin).IsEnabled = false;
				((UIElement)this.ResizeHeightSpin).IsEnabled = false;
				// Header entries disable the spinners and leave without touching the adorner or
				// bSizeApplied.
				return;
			}
            else if (data.itemType == SIZETYPE.DEVICE)
            {
                // Device strings take the text before the first "|" as the size, then split it at
                // "x" into width and height.
                int sep = str.IndexOf("|");
                strsize = str.Substring(0, sep);
                int i = strsize.IndexOf("x");
                newwidth = Convert.ToDouble(strsize.Substring(0, i));
                newheight = Convert.ToDouble(strsize.Substring(i + 1));
                bFixedRatio = true;
	            bUserSize = false;

				((UIElement)this.ResizeWidSpin).IsEnabled = false;
				((UIElement)this.ResizeHeightSpin).IsEnabled = false;

            }
            else if (data.itemType == SIZETYPE.MONITOR)
            {
                strsize = data.itemString;
                int i = strsize.IndexOf("x");
                newwidth = Convert.ToDouble(strsize.Substring(0, i));
                newheight = Convert.ToDouble(strsize.Substring(i + 1));
                bFixedRatio = true;
				bUserSize =false;
				((UIElement)this.ResizeWidSpin).IsEnabled = false;
				((UIElement)this.ResizeHeightSpin).IsEnabled = false;

            }
            else if (data.itemType == SIZETYPE.PRINT)
            {
                int i = str.IndexOf("x");

                Size SizeOriginal = new System.Windows.Size();
                Size SizeNew = new System.Windows.Size();
                // The base size is the image size truncated to whole pixels, replaced by the frame
                // canvas size when a frame is set (framenumber not -1).
                SizeNew.Width = (int)parent.MainUI.ImageCanvas.OpenImageData.Width;
                SizeNew.Height = (int)parent.MainUI.ImageCanvas.OpenImageData.Height;

                if (parent.MainUI.detailCanvas.FrameInfo.framenumber != -1)
                {
                    SizeNew.Width = parent.MainUI.framecanvas.Width;
                    SizeNew.Height = parent.MainUI.framecanvas.Height;
                }

                int val1 = Convert.ToInt32(str.Substring(0, i));
                int val2 = Convert.ToInt32(str.Substring(i + 1));

				// The longer side is kept and the other is scaled by val1/val2. For "5 x 7", a
				// 1400 x 1000 base gives 1400 x 1000, and a 700 x 1000 base gives a width of
				// 1000*5/7 = 714.28.
				if (SizeNew.Width >= SizeNew.Height)
				{
					SizeOriginal.Width = SizeNew.Width;
					SizeOriginal.Height = (SizeOriginal.Width * val1) / val2;
				}
				else
				{
					SizeOriginal.Height = SizeNew.Height;
					SizeOriginal.Width = (SizeOriginal.Height * val1) / val2;
				}
                newwidth = SizeOriginal.Width;
                newheight = SizeOriginal.Height;
	            bFixedRatio = false;
		        bUserSize = true;
            }

            // Only when a size was already applied are the previous resize option and graphics
            // restored, so presets do not stack.
            if (bAlreadyselected == true)
            {
                parent.MainUI.ImageCanvas.ReturntoPrevResizeopt();
                parent.MainUI.detailCanvas.ReturnToGraphics();
            }

            data = null;
            // Spinners are updated first, then the adorner is loaded at the new size, then the
            // graphics are scaled from the canvas's current actual size to the new one.
            RefreshSizeInfo(newwidth, newheight);
            parent.MainUI.detailCanvas.LoadResizeAdornor(newwidth, newheight, bFixedRatio, bUserSize);
            parent.MainUI.detailCanvas.ResizeGraphics(new Size(newwidth, newheight), new Size(parent.MainUI.detailCanvas.ActualWidth, parent.MainUI.detailCanvas.ActualHeight));
            this.bSizeApplied = true;
        }

        /// <summary>
        /// Truncates both values to whole pixels for the spinners, then refreshes the OK and Cancel
        /// state.
        /// </summary>
        public void RefreshSizeInfo(double wid, double height)
        {
	        var parent = this.Parent as ModifyMenuView;

	        if (parent == null)
		        return;

            // Change events are switched off while writing, so setting the spinners does not feed
            // back into RefreshTrackerAdorner.
            this.ResizeWidSpin.bRaiseValueChangeEvent = false;
            this.ResizeHeightSpin.bRaiseValueChangeEvent = false;
            this.ResizeWidSpin.Value = Convert.ToDecimal((int)wid);
            this.ResizeHeightSpin.Value = Convert.ToDecimal((int)height);
            this.ResizeWidSpin.bRaiseValueChangeEvent = true;
            this.ResizeHeightSpin.bRaiseValueChangeEvent = true;

			//이미지가 1x1로 표시되는 버그 때문에 (ActualWidth가 1로 잡혀있음)
			if ((int)parent.MainUI.detailCanvas.ActualWidth > 50 && (int)parent.MainUI.detailCanvas.ActualHeight > 50)
			{
				// Same rule as the spinner handlers: enabled only when a truncated dimension
				// differs from the canvas.
				if (((int)parent.MainUI.detailCanvas.ActualWidth != (int)ResizeWidSpin.Value) ||
				((int)parent.MainUI.detailCanvas.ActualHeight != (int)ResizeHeightSpin.Value))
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

		/// <summary>
		/// Rebuilds the whole list on each expand: FREE first, then each header (NONE) followed by
		/// its device, monitor or print entries.
		/// </summary>
		void ResizeExpander_Expanded(object sender, RoutedEventArgs e)
		{
			if (_itemList == null)
				_itemList = new ObservableCollection<ComboBoxItemData>();


			// ItemsSource is detached before Clear so the combo does not track the list while it
			// is emptied.
			SizeValCombo.ItemsSource = null;
			_itemList.Clear();


			var item = new ComboBoxItemData(Res.IEW_RESIZEFIRSTCOLUMN, SIZETYPE.FREE); //기본
			_itemList.Add(item);

			item = new ComboBoxItemData(Res.IEW_DEVICESIZE, SIZETYPE.NONE);
			_itemList.Add(item);

			DeviceInfoHelper.AddDeviceListOption(_itemList);


            item = null;
			item = new ComboBoxItemData(Res.IEW_MONITORSIZE, SIZETYPE.NONE); 
            _itemList.Add(item);
			item = new ComboBoxItemData("320 x 240", SIZETYPE.MONITOR);
            _itemList.Add(item);
			item = new ComboBoxItemData("640 x 480", SIZETYPE.MONITOR);
            _itemList.Add(item);
			item = new ComboBoxItemData("1280 x 960", SIZETYPE.MONITOR);
            _itemList.Add(item);
            item = new ComboBoxItemData("1600 x 1200", SIZETYPE.MONITOR);
            _itemList.Add(item);

			item = new ComboBoxItemData(Res.IEW_PRINTSIZE, SIZETYPE.NONE); //"Print Size"
            _itemList.Add(item);
			item = new ComboBoxItemData("2 x 3", SIZETYPE.PRINT);
            _itemList.Add(item);
			item = new ComboBoxItemData("3 x 5", SIZETYPE.PRINT);
            _itemList.Add(item);
			item = new ComboBoxItemData("5 x 7", SIZETYPE.PRINT);
            _itemList.Add(item);
	        item = new ComboBoxItemData("8 x 10", SIZETYPE.PRINT);
            _itemList.Add(item);


	        SizeValCombo.ItemsSource = _itemList;
            // Cause Twice for Update image on Combobox
            this.bUpdateImage = false;
            this.bSizeApplied = false;
            // Index 0 is the FREE entry. Because bUpdateImage was just reset, the next
            // SelectionChanged only sets the flag and returns.
            SizeValCombo.SelectedIndex = 0;		
		}


		/// <summary>
		/// The committed size comes from the preview image's DesiredSize, not the spinner values.
		/// Undo is recorded with its label before the last image data is snapshotted, and the host
		/// then reloads its options.
		/// </summary>
		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
			var parent = this.Parent as ModifyMenuView;

			if (parent == null)
				return;

			double neww, newh;
			var panel = parent.MainUI.previewImage;
			Size sizeDesired = panel.DesiredSize;
			neww = sizeDesired.Width;
			newh = parent.MainUI.previewImage.DesiredSize.Height;

			parent.MainUI.ImageCanvas.MakeNewResizingImage(neww, newh);
			parent.MainUI.ImageCanvas.AddUndo(true);
			parent.MainUI.ImageCanvas.LastUndoString = Res.IEW_RESIZE;
			parent.MainUI.ImageCanvas.MakeLastImageData();
			parent.LoadOption();
		}

		/// <summary>
		/// Drops the adorner and restores the image saved as the last image data.
		/// </summary>
		private void cancelBtn_Click(object sender, RoutedEventArgs e)
		{
			var parent = this.Parent as ModifyMenuView;

			if (parent == null)
				return;

			parent.MainUI.detailCanvas.RemoveResizeAdorner();
			parent.MainUI.ImageCanvas.ReturntoLastImageData();

		}

        /// <summary>
        /// Passing bSizeApplied lets MakeNewResizeImage revert an earlier preset before applying
        /// the new one.
        /// </summary>
        private void SizeValCombo_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
	        var parent = this.Parent as ModifyMenuView;

	        if (parent == null)
		        return;

	        if (!this.bUpdateImage)
	        {
		        this.bUpdateImage = true;
		        return;
	        }

	        if (this.SizeValCombo.SelectedItem == null)
		        return;

	        MakeNewResizeImage(this.bSizeApplied);
        }

		#region Implementation of IApplyCancel

		public void Apply()
		{
			okBtn.PerformClick();
		}

		public void Cancel()
		{
			cancelBtn.PerformClick();
		}

		#endregion

		/// <summary>
		/// The flag is kept for later spinner edits and FREE selections, and the live adorner is
		/// switched to a fixed ratio at once.
		/// </summary>
		private void chkKeepRatio_Checked(object sender, RoutedEventArgs e)
		{
			_IsKeepResizeRatio = true;

			var parent = this.Parent as ModifyMenuView;

			if (parent != null)
				parent.MainUI.detailCanvas.SetResizeAdornorFixedRatio(true);
		}

		/// <summary>
		/// Clears the flag and frees the adorner's ratio, if a host exists.
		/// </summary>
		private void chkKeepResize_Unchecked(object sender, RoutedEventArgs e)
		{
			_IsKeepResizeRatio = false;
			var parent = this.Parent as ModifyMenuView;

			if (parent != null)
				parent.MainUI.detailCanvas.SetResizeAdornorFixedRatio(false);
		}


	}
}
