/*
 * Builds the colour adjustment panel from five expandable items: bright, contrast, hue, saturation
 * and colour temperature. Each item has a value slider and text box, a thumbnail list and OK and
 * Cancel buttons, and the panel forwards their values to mainui.ImageCanvas. Expanding an item
 * calls ImageCanvas.MakeLastImageData and collapses the other four items. Each value change
 * previews the effect through SetImageColorEffect and sets that item's bEdited by comparing the
 * whole-number value with LastSavingImageData. OK adds an undo entry labelled with the effect name
 * and calls MakeLastImageData again, while Cancel calls ReturntoLastImageData. Outside code pushes
 * values, thumbnails and the open item in by localized effect name through the public methods.
 */
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Widget.ImageEditor.Helper;
using CalleVex.Widget.ImageEditor.Thumbnail;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageAttributes = System.Drawing.Imaging.ImageAttributes;

namespace CalleVex.Widget.ImageEditor.CustomControl
{ 
	public partial class AdjustMenuView : System.Windows.Controls.Grid
	{
		/// <summary>
		/// Takes one integer value; AdjustMenuView_EffectEvent below has a matching signature.
		/// </summary>
		public delegate void CallImageEffect(int val);

        private const int CSIDL_PERSONAL = 0x05;// My Documents

        private const int OneItemHeight = 130;
        private const int MinimizedHeight = 32;

        /// <summary>
        /// Host editor whose ImageCanvas receives every preview, undo entry and MakeLastImageData
        /// call from this view; most handlers return at once while it is null, so MainUI must be
        /// set before the panel does anything.
        /// </summary>
        private ImageBase mainui;
        public ImageBase MainUI
        {
            get
            {
                return mainui;
            }
            set
            {
                mainui = value;
            }
        }
		/// <summary>
		/// InitializeComponent must run first, as it creates BrightItem and the other four items
		/// that the following lines wire up; each item starts collapsed, gets its localized name,
		/// description and icon, and is subscribed to its own Expanded and ValueChanged handlers.
		/// </summary>
		public AdjustMenuView()
		{
			// Required to initialize variables
			InitializeComponent();

            //Bright Item
            BrightItem.IsExpanded = false;
            // ItemText and menuName both show the same localized effect name.
            BrightItem.ItemText.Text = Res.IEW_BRIGHT;
            BrightItem.menuName.Text = Res.IEW_BRIGHT;
            BrightItem.Expanded += new RoutedEventHandler(BrightItem_Expanded);
            BrightItem.ValueChanged += new RoutedEventHandler(BrightItem_ValueChanged);            
            BrightItem.menuComment.Text = Res.IEW_COLOR_BRIGHTCONTENTS;
            // All five items share okBtn_Click, cancelBtn_Click and Item_ButtonStateChanged; these
            // handlers pick the item to act on from IsExpanded, not from sender.
            BrightItem.okBtn.Click += new RoutedEventHandler(okBtn_Click);
            BrightItem.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
            // The icon comes from an embedded GDI+ resource bitmap and is converted to a WPF
            // BitmapSource for the Image control.
            BrightItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_bright);
            BrightItem.ButtonStateChanged += new RoutedEventHandler(this.Item_ButtonStateChanged);
            // Only the bright item gets nine thumbnails and the SetupValue call with -80, 80 and 0
            // in this constructor.
            BrightItem.InsertThumbNails(9);
            BrightItem.SetupValue(-80.0, 80.0, 0.0);
      
            //Contrast Item
            ContrastItem.IsExpanded = false;
            ContrastItem.ItemText.Text = Res.IEW_CONTRAST;
            ContrastItem.menuName.Text = Res.IEW_CONTRAST;
            ContrastItem.Expanded += new RoutedEventHandler(ContrastItem_Expanded);
            ContrastItem.ValueChanged += new RoutedEventHandler(ContrastItem_ValueChanged);
            ContrastItem.menuComment.Text = Res.IEW_COLOR_CONTRASTCONTENTS;
            ContrastItem.okBtn.Click += new RoutedEventHandler(okBtn_Click);
            ContrastItem.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
            ContrastItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_contrast);
            ContrastItem.ButtonStateChanged += new RoutedEventHandler(this.Item_ButtonStateChanged);

            //Hue Item
            HueItem.IsExpanded = false;
            HueItem.ItemText.Text = Res.IEW_HUE;
            HueItem.menuName.Text = Res.IEW_HUE;
            HueItem.Expanded += new RoutedEventHandler(HueItem_Expanded);
            HueItem.ValueChanged += new RoutedEventHandler(HueItem_ValueChanged);
            HueItem.menuComment.Text = Res.IEW_COLOR_HUECONTENTS;
            HueItem.okBtn.Click += new RoutedEventHandler(okBtn_Click);
            HueItem.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
            HueItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_hue);
            HueItem.ButtonStateChanged += new RoutedEventHandler(this.Item_ButtonStateChanged);
            
            //Saturation Item
            SaturationItem.IsExpanded = false;
            SaturationItem.ItemText.Text = Res.IEW_SATURATION;
            SaturationItem.menuName.Text = Res.IEW_SATURATION;
            SaturationItem.Expanded += new RoutedEventHandler(SaturationItem_Expanded);
            SaturationItem.ValueChanged += new RoutedEventHandler(SaturationItem_ValueChanged);
            SaturationItem.menuComment.Text = Res.IEW_COLOR_SATURATIONCONTENTS;
            SaturationItem.okBtn.Click += new RoutedEventHandler(okBtn_Click);
            SaturationItem.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
            SaturationItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_saturation);
            SaturationItem.ButtonStateChanged += new RoutedEventHandler(this.Item_ButtonStateChanged);
            //Temperature Item
            TemperatureItem.IsExpanded = false;
            TemperatureItem.ItemText.Text = Res.IEW_COLORTEMPERATURE;
            TemperatureItem.menuName.Text = Res.IEW_COLORTEMPERATURE;
            TemperatureItem.Expanded += new RoutedEventHandler(TemperatureItem_Expanded);
            TemperatureItem.ValueChanged += new RoutedEventHandler(TemperatureItem_ValueChanged);
            TemperatureItem.menuComment.Text = Res.IEW_COLOR_TEMPERATURECONTENTS;
            TemperatureItem.okBtn.Click += new RoutedEventHandler(okBtn_Click);
            TemperatureItem.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
            TemperatureItem.menuthumbImage.Source = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.ImageWidgetResource.color_temperature);
            TemperatureItem.ButtonStateChanged += new RoutedEventHandler(this.Item_ButtonStateChanged);
		}
		
		/// <summary> Move slider event handler </summary>
		private void TemperatureItem_MoveItemEnd(object sender, RoutedEventArgs e)
		{
            // All five MoveItemEnd handlers follow the same steps: nothing happens until MainUI is
            // set; then the selected thumbnail is scrolled into view, the text value is previewed
            // on the canvas and bEdited is refreshed.
            if (mainui == null)
                return;
            TemperatureItem.thumbList.ScrollIntoView(TemperatureItem.thumbList.SelectedItem);
            // UpdateLayout makes the scroll take effect now instead of on the next layout pass.
            TemperatureItem.thumbList.UpdateLayout();           
            double val = Convert.ToDouble(TemperatureItem.ValueInputText.Text);
			mainui.ImageCanvas.SetImageColorEffect(Res.IEW_COLORTEMPERATURE, val, true);
            // bEdited compares the whole-number part with the saved value: 15.8 becomes 15, so
            // with temperatureval 15 the item counts as unedited.
            if (mainui.ImageCanvas.LastSavingImageData.temperatureval != (int)val)
                TemperatureItem.bEdited = true;
            else
                TemperatureItem.bEdited = false;
		}

		/// <summary> Move slider event handler </summary>
		private void SaturationItem_MoveItemEnd(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            SaturationItem.thumbList.ScrollIntoView(SaturationItem.thumbList.SelectedItem);
            SaturationItem.thumbList.UpdateLayout();            
            double val = System.Convert.ToDouble(SaturationItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_SATURATION, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.saturationval != (int)val)
                SaturationItem.bEdited = true;
            else
                SaturationItem.bEdited = false;
		}

		/// <summary> Move slider event handler </summary>
		private void HueItem_MoveItemEnd(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            HueItem.thumbList.ScrollIntoView(HueItem.thumbList.SelectedItem);
            HueItem.thumbList.UpdateLayout();                        
            double val = Convert.ToDouble(HueItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_HUE, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.hueval != (int)val)
                HueItem.bEdited = true;
            else
                HueItem.bEdited = false;
		}                  

		/// <summary> Move slider event handler </summary>
		private void ContrastItem_MoveItemEnd(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            ContrastItem.thumbList.ScrollIntoView(ContrastItem.thumbList.SelectedItem);
            ContrastItem.thumbList.UpdateLayout();            
            double val = Convert.ToDouble(ContrastItem.ValueInputText.Text);	
			mainui.ImageCanvas.SetImageColorEffect(Res.IEW_CONTRAST, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.contrastval != (int)val)
                ContrastItem.bEdited = true;
            else
                ContrastItem.bEdited = false;
		}
            
		/// <summary> Move slider event handler </summary>
		private void BrightItem_MoveItemEnd(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            BrightItem.thumbList.ScrollIntoView(BrightItem.thumbList.SelectedItem);
            BrightItem.thumbList.UpdateLayout();            
            double val = Convert.ToDouble(BrightItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_BRIGHT, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.brightval != (int)val)
                BrightItem.bEdited = true;
            else
                BrightItem.bEdited = false;
		}
		
		/////////////////////////////////////////////////////
		// Color EV Movement
		private void BrightItem_ValueChanged(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            if (BrightItem.ValueInputText.Text == "")
            {
                BrightItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                BrightItem.ValueInputText.Text = "0";
                BrightItem.changectrl = CHANGECONTROL.NONE;
            }
			// Unlike the other four ValueChanged handlers, this one does not scroll the thumbnail
			// list before previewing.
			double val = Convert.ToDouble(BrightItem.ValueInputText.Text);
            // Each value change is previewed on the canvas right away; no undo entry is made until
            // okBtn_Click.
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_BRIGHT, val, true);
            // Example: text "-20" with brightval -20 leaves bEdited false, while "-19" sets it
            // true, so moving back to the saved value clears the edited state.
            if (mainui.ImageCanvas.LastSavingImageData.brightval != (int)val)
                BrightItem.bEdited = true;
            else
                BrightItem.bEdited = false;
		}

        /// <summary>
        /// Recomputes bEdited for the first expanded item in the order bright, contrast, hue,
        /// saturation, temperature, with the same whole-number comparison as the value handlers but
        /// without previewing anything; with no item expanded it does nothing. mainui is read
        /// directly here, so MainUI must be set before any item raises ButtonStateChanged.
        /// </summary>
        private void Item_ButtonStateChanged(object sender, RoutedEventArgs e)
        {
            if (BrightItem.IsExpanded)
            {
                double val = Convert.ToDouble(BrightItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.brightval != (int)val)
                    BrightItem.bEdited = true;
                else
                    BrightItem.bEdited = false;
            }
            else if (ContrastItem.IsExpanded)
            {
                double val = Convert.ToDouble(ContrastItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.contrastval != (int)val)
                    ContrastItem.bEdited = true;
                else
                    ContrastItem.bEdited = false;
            }
            else if (HueItem.IsExpanded)
            {
                double val = Convert.ToDouble(HueItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.hueval != (int)val)
                    HueItem.bEdited = true;
                else
                    HueItem.bEdited = false;
            }
            else if (SaturationItem.IsExpanded)
            {
                double val = Convert.ToDouble(SaturationItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.saturationval != (int)val)
                    SaturationItem.bEdited = true;
                else
                    SaturationItem.bEdited = false;
            }
            else if (TemperatureItem.IsExpanded)
            {
                double val = Convert.ToDouble(TemperatureItem.ValueInputText.Text);
                if (mainui.ImageCanvas.LastSavingImageData.temperatureval != (int)val)
                    TemperatureItem.bEdited = true;
                else
                    TemperatureItem.bEdited = false;
            }
        }

		/// <summary> Cancel </summary>
		private void cancelBtn_Click(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            // Only the first expanded item in this chain has bEdited cleared; the Expanded
            // handlers collapse the other items whenever one opens.
            if (BrightItem.IsExpanded)
            {
                BrightItem.bEdited = false;
            }
            else if (ContrastItem.IsExpanded)
            {
                ContrastItem.bEdited = false;
            }
            else if (HueItem.IsExpanded)
            {
                HueItem.bEdited = false;
            }
            else if (SaturationItem.IsExpanded)
            {
                SaturationItem.bEdited = false;
            }
            else if (TemperatureItem.IsExpanded)
            {
                TemperatureItem.bEdited = false;
            }
            // Called even when no item is expanded; within this class MakeLastImageData is called
            // when an item expands and after each OK.
            mainui.ImageCanvas.ReturntoLastImageData();		
		}

		/// <summary> Apply </summary>
		private void okBtn_Click(object sender, RoutedEventArgs e)
		{
            if (mainui == null)
                return;
            // The shared OK handler acts on the first expanded item: AddUndo(true) comes first,
            // then LastUndoString is set to that effect's localized name and bEdited is cleared.
            if (BrightItem.IsExpanded)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_BRIGHT;
                BrightItem.bEdited = false;
            }
            else if (ContrastItem.IsExpanded)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_CONTRAST;
                ContrastItem.bEdited = false;
            }
            else if (HueItem.IsExpanded)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_HUE;
                HueItem.bEdited = false;
            }
            else if (SaturationItem.IsExpanded)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_SATURATION;
                SaturationItem.bEdited = false;
            }
            else if (TemperatureItem.IsExpanded)
            {
                mainui.ImageCanvas.AddUndo(true);
                mainui.ImageCanvas.LastUndoString = Res.IEW_COLORTEMPERATURE;
                TemperatureItem.bEdited = false;
            }
            // Runs after any AddUndo call and also when no item is expanded; it is the same call
            // each Expanded handler makes when an item opens.
            mainui.ImageCanvas.MakeLastImageData();
		}

        /// <summary>
        /// Removes the ValueChanged and ButtonStateChanged subscriptions made in the constructor,
        /// then lets each item release its own handlers through its ReleaseEvent. Removing a newly
        /// created delegate works because delegates with the same target and method compare equal.
        /// </summary>
        public void ReleaseEvent()
        {
            BrightItem.ValueChanged -= new RoutedEventHandler(BrightItem_ValueChanged);
            BrightItem.ButtonStateChanged -= new RoutedEventHandler(this.Item_ButtonStateChanged);
            BrightItem.ReleaseEvent();

            ContrastItem.ValueChanged -= new RoutedEventHandler(ContrastItem_ValueChanged);
            ContrastItem.ButtonStateChanged -= new RoutedEventHandler(this.Item_ButtonStateChanged);
            ContrastItem.ReleaseEvent();


            HueItem.ValueChanged -= new RoutedEventHandler(HueItem_ValueChanged);
            HueItem.ButtonStateChanged -= new RoutedEventHandler(this.Item_ButtonStateChanged);
            HueItem.ReleaseEvent();


            SaturationItem.ValueChanged -= new RoutedEventHandler(SaturationItem_ValueChanged);
            SaturationItem.ButtonStateChanged -= new RoutedEventHandler(this.Item_ButtonStateChanged);
            SaturationItem.ReleaseEvent();


            TemperatureItem.ValueChanged -= new RoutedEventHandler(TemperatureItem_ValueChanged);
            TemperatureItem.ButtonStateChanged -= new RoutedEventHandler(this.Item_ButtonStateChanged);
	        TemperatureItem.ReleaseEvent();
        }

        private void TemperatureItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // Same steps as BrightItem_ValueChanged, plus scrolling the selected thumbnail into
            // view first; the scroll happens before the empty-text reset. The saturation, hue and
            // contrast handlers below follow this same order.
            TemperatureItem.thumbList.ScrollIntoView(TemperatureItem.thumbList.SelectedItem);
            TemperatureItem.thumbList.UpdateLayout();
            if (TemperatureItem.ValueInputText.Text == "")
            {
                TemperatureItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                TemperatureItem.ValueInputText.Text = "0";
                TemperatureItem.changectrl = CHANGECONTROL.NONE;
            }
            double val = Convert.ToDouble(TemperatureItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_COLORTEMPERATURE, val, true);            
            if (mainui.ImageCanvas.LastSavingImageData.temperatureval != (int)val)
                TemperatureItem.bEdited = true;
            else
                TemperatureItem.bEdited = false;
        }

        private void SaturationItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            SaturationItem.thumbList.ScrollIntoView(SaturationItem.thumbList.SelectedItem);
            SaturationItem.thumbList.UpdateLayout();
            if (SaturationItem.ValueInputText.Text == "")
            {
                SaturationItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                SaturationItem.ValueInputText.Text = "0";
                SaturationItem.changectrl = CHANGECONTROL.NONE;
            }
            double val = Convert.ToDouble(SaturationItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_SATURATION, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.saturationval != (int)val)
                SaturationItem.bEdited = true;
            else
                SaturationItem.bEdited = false;
        }

        private void HueItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            HueItem.thumbList.ScrollIntoView(HueItem.thumbList.SelectedItem);
            HueItem.thumbList.UpdateLayout();
            if (HueItem.ValueInputText.Text == "")
            {
                HueItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                HueItem.ValueInputText.Text = "0";
                HueItem.changectrl = CHANGECONTROL.NONE;
            }
            double val = Convert.ToDouble(HueItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_HUE, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.hueval != (int)val)
                HueItem.bEdited = true;
            else
                HueItem.bEdited = false;
        }

        private void ContrastItem_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            ContrastItem.thumbList.ScrollIntoView(ContrastItem.thumbList.SelectedItem);
            ContrastItem.thumbList.UpdateLayout();
            if (ContrastItem.ValueInputText.Text == "")
            {
                ContrastItem.changectrl = CHANGECONTROL.INPUTTEXTBOX;
                ContrastItem.ValueInputText.Text = "0";
                ContrastItem.changectrl = CHANGECONTROL.NONE;
            }
            double val = Convert.ToDouble(ContrastItem.ValueInputText.Text);
            mainui.ImageCanvas.SetImageColorEffect(Res.IEW_CONTRAST, val, true);
            if (mainui.ImageCanvas.LastSavingImageData.contrastval != (int)val)
                ContrastItem.bEdited = true;
            else
                ContrastItem.bEdited = false;
        }

        private void TemperatureItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // Called before any value of this item changes; cancelBtn_Click later calls
            // ReturntoLastImageData.
            mainui.ImageCanvas.MakeLastImageData();
            // CurrentSelectedEdit is set through the type name, so it is shared beyond this view;
            // it becomes null if the sender does not implement IApplyCancel.
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            // Collapsing the other four leaves this item as the one the else-if chains in
            // okBtn_Click, cancelBtn_Click and Item_ButtonStateChanged select.
            BrightItem.IsExpanded = false;
            ContrastItem.IsExpanded = false;
            HueItem.IsExpanded = false;
            SaturationItem.IsExpanded = false;
            // A freshly opened item starts unedited.
            TemperatureItem.bEdited = false;
        }

        private void SaturationItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // Same steps as TemperatureItem_Expanded, for the saturation item.
            mainui.ImageCanvas.MakeLastImageData();
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            BrightItem.IsExpanded = false;
            ContrastItem.IsExpanded = false;
            HueItem.IsExpanded = false;
            TemperatureItem.IsExpanded = false;
            SaturationItem.bEdited = false;
        }

        private void HueItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // Same steps as TemperatureItem_Expanded, for the hue item.
            mainui.ImageCanvas.MakeLastImageData();
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            BrightItem.IsExpanded = false;
            ContrastItem.IsExpanded = false;
            TemperatureItem.IsExpanded = false;
            SaturationItem.IsExpanded = false;
            HueItem.bEdited = false;
        }

        private void ContrastItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // Same steps as TemperatureItem_Expanded, for the contrast item.
            mainui.ImageCanvas.MakeLastImageData();
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            BrightItem.IsExpanded = false;
            TemperatureItem.IsExpanded = false;
            HueItem.IsExpanded = false;
            SaturationItem.IsExpanded = false;
            ContrastItem.bEdited = false;
        }

        private void BrightItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
            // Same steps as TemperatureItem_Expanded, for the bright item.
            mainui.ImageCanvas.MakeLastImageData();
            ImageEditorCommonSettings.CurrentSelectedEdit = sender as IApplyCancel;
            TemperatureItem.IsExpanded = false;
            ContrastItem.IsExpanded = false;
            HueItem.IsExpanded = false;
            SaturationItem.IsExpanded = false;
            BrightItem.bEdited = false;
        }

        private void AdjustMenuView_EffectEvent(int val)
        {            
        }      
        
        /// <summary>
        /// Lets outside code preview a value for an effect given its localized name. The name picks
        /// that item's thumbnail list, which is scrolled to its selected entry when bMoveScroll is
        /// true, and the value goes to SetImageColorEffect. Unlike the item handlers, it touches
        /// neither bEdited nor the text box.
        /// </summary>
        public void OnReceiveSliderValue(String effectname, double val, bool bMoveScroll)
        {
            if (mainui == null)
                return;
            ListBox thumblist = null;
            if (effectname == Res.IEW_BRIGHT)
                thumblist = BrightItem.thumbList;
            else if (effectname == Res.IEW_CONTRAST)
                thumblist = ContrastItem.thumbList;
            else if (effectname == Res.IEW_HUE)
                thumblist = HueItem.thumbList;
            else if (effectname == Res.IEW_SATURATION)
                thumblist = SaturationItem.thumbList;
            else if (effectname == Res.IEW_COLORTEMPERATURE)
                thumblist = TemperatureItem.thumbList;
            // thumblist stays null for a name that matches none of the five, so bMoveScroll may
            // only be true for one of those names.
            if (bMoveScroll)
            {
                thumblist.ScrollIntoView(thumblist.SelectedItem);
                thumblist.UpdateLayout();
            }
            // Runs for any effectname, matched or not.
            mainui.ImageCanvas.SetImageColorEffect(effectname, val, true);
        }
        
        /// <summary>
        /// Loads each file path in thumbnames into the thumbnail at the same index. The list must
        /// already hold at least thumbnames.Length items, since GetItemAt throws past the end, and
        /// each item must be a ThumbnailData.
        /// </summary>
        public void SetThumbNailList(String effectname, String[] thumbnames)        
        {
            ListBox thumblist = null;
            if (effectname == Res.IEW_BRIGHT)
                thumblist = BrightItem.thumbList;
            else if (effectname == Res.IEW_CONTRAST)
                thumblist = ContrastItem.thumbList;
            else if (effectname == Res.IEW_HUE)
                thumblist = HueItem.thumbList;
            else if (effectname == Res.IEW_SATURATION)
                thumblist = SaturationItem.thumbList;
            else if (effectname == Res.IEW_COLORTEMPERATURE)
                thumblist = TemperatureItem.thumbList;
            if (thumblist == null)
                return;
            for(int i=0;i<thumbnames.Length;i++)
            {
                Object obj = thumblist.Items.GetItemAt(i);
                // The as cast gives null for an item of another type, and the next line would then
                // throw a NullReferenceException.
                ThumbnailData thmb = obj as ThumbnailData;
                thmb.ThumbPath = thumbnames[i];
                // Bitmap(path) opens the file, and disposing the Bitmap below releases that file.
                // The HBITMAP route yields a WPF BitmapSource with its own copy of the pixels, so
                // the handle and the Bitmap can be freed right after.
                Bitmap bitmap = new Bitmap(thmb.ThumbPath);
                IntPtr hBitmap = bitmap.GetHbitmap();
                BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
                                    Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // GetHbitmap creates a new GDI handle on each call that the caller must free; it
                // goes to ShellUtilities.DeleteObject once the BitmapSource has been built from
                // it.
                ShellUtilities.DeleteObject(hBitmap);
                bitmap.Dispose();
                bitmap = null;
                thmb.ImageSource = bs;
            }
        }

        /// <summary>
        /// Replaces the image of the thumbnail at indexnum with thumbBit. The old ImageSource is
        /// first converted by CommonMethods.BitmapSourceToBitmap and that Bitmap is disposed at
        /// once. thumbBit itself is not disposed here, so the caller keeps it.
        /// </summary>
        public void SetNewOneThumbnail(String effectname, int indexnum, Bitmap thumbBit)
        {
            ListBox thumblist = null;
            if (effectname == Res.IEW_BRIGHT)
                thumblist = BrightItem.thumbList;
            else if (effectname == Res.IEW_CONTRAST)
                thumblist = ContrastItem.thumbList;
            else if (effectname == Res.IEW_HUE)
                thumblist = HueItem.thumbList;
            else if (effectname == Res.IEW_SATURATION)
                thumblist = SaturationItem.thumbList;
            else if (effectname == Res.IEW_COLORTEMPERATURE)
                thumblist = TemperatureItem.thumbList;
            if (thumblist == null)
                return;
            Object obj = thumblist.Items.GetItemAt(indexnum);
            ThumbnailData thmb = obj as ThumbnailData;
            Bitmap bb = CommonMethods.BitmapSourceToBitmap(thmb.ImageSource);
            bb.Dispose();
            IntPtr hBitmap = thumbBit.GetHbitmap();
            BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            thmb.ImageSource = bs;
            // The handle is deleted only after the BitmapSource has been created and assigned.
            ShellUtilities.DeleteObject(hBitmap);
        }

        /// <summary>
        /// Fills every thumbnail in the list from thumbdata by index, so thumbdata needs at least
        /// Items.Count entries. Each Bitmap is disposed and its array slot set to null once
        /// converted, so this method takes ownership and the caller's array holds nulls afterwards.
        /// </summary>
        public void SetThumbNailList(String effectname, Bitmap[] thumbdata)
        {
            ListBox thumblist = null;
            if (effectname == Res.IEW_BRIGHT)
                thumblist = BrightItem.thumbList;
            else if (effectname == Res.IEW_CONTRAST)
                thumblist = ContrastItem.thumbList;
            else if (effectname == Res.IEW_HUE)
                thumblist = HueItem.thumbList;
            else if (effectname == Res.IEW_SATURATION)
                thumblist = SaturationItem.thumbList;
            else if (effectname == Res.IEW_COLORTEMPERATURE)
                thumblist = TemperatureItem.thumbList;
            if (thumblist == null)
                return;
            for (int i = 0; i < thumblist.Items.Count; i++)
            {
                Object obj = thumblist.Items.GetItemAt(i);
                ThumbnailData thmb = obj as ThumbnailData;
                // A fresh GDI handle per bitmap, released right after conversion as in the string
                // overload.
                IntPtr hBitmap = thumbdata[i].GetHbitmap();
                BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
                                    Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                ShellUtilities.DeleteObject(hBitmap);
                thmb.ImageSource = bs;
                thumbdata[i].Dispose();
                thumbdata[i] = null;
            }

        }           
            
        /// <summary>
        /// Walks the items from last to first and, for each ThumbnailData that has an ImageSource,
        /// converts that image into a Bitmap and disposes it straight away. The items and their
        /// ImageSource values stay as they are. With an unknown name or an empty list, nothing
        /// happens.
        /// </summary>
        public void RemoveAllThumbs(String effectname)        
        {
            ListBox thumblist = null;
            if (effectname == Res.IEW_BRIGHT)
                thumblist = BrightItem.thumbList;
            else if (effectname == Res.IEW_CONTRAST)
                thumblist = ContrastItem.thumbList;
            else if (effectname == Res.IEW_HUE)
                thumblist = HueItem.thumbList;
            else if (effectname == Res.IEW_SATURATION)
                thumblist = SaturationItem.thumbList;
            else if (effectname == Res.IEW_COLORTEMPERATURE)
                thumblist = TemperatureItem.thumbList;
            if (thumblist == null)
                return;

            int nCount = thumblist.Items.Count;
            // Counting down from Count - 1 visits each index once; with 9 items it runs from 8 to
            // 0.
            for (int i = nCount - 1; i >= 0; i--)
            {
                Object obj = thumblist.Items.GetItemAt(i);
                ThumbnailData thmb = obj as ThumbnailData;
                if (thmb.ImageSource != null)
                {
                    Bitmap bitmap = CommonMethods.BitmapSourceToBitmap(thmb.ImageSource);
                    bitmap.Dispose();
                    bitmap = null;
                }
            }

        }

        /// <summary>
        /// Maps a step index to an effect value. With bposterize, 0 to 9 become ten times the
        /// index, so 7 gives 70; otherwise 1 to 10 become (index - 4) * 25, so 1 gives -75, 4 gives
        /// 0 and 10 gives 150. Any other input is returned unchanged: 0 without bposterize stays 0,
        /// and 12 with it stays 12.
        /// </summary>
        private int ConvertValue(int value, bool bposterize)
        {
            if (bposterize)
            {
                switch (value)
                {
                    case 0:
                        value = 0;
                        break;
                    case 1:
                        value = 10;
                        break;
                    case 2:
                        value = 20;
                        break;
                    case 3:
                        value = 30;
                        break;
                    case 4:
                        value = 40;
                        break;
                    case 5:
                        value = 50;
                        break;
                    case 6:
                        value = 60;
                        break;
                    case 7:
                        value = 70;
                        break;
                    case 8:
                        value = 80;
                        break;
                    case 9:
                        value = 90;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (value)
                {
                    case 1:
                        value = -75;
                        break;
                    case 2:
                        value = -50;
                        break;
                    case 3:
                        value = -25;
                        break;
                    case 4:
                        value = 0;
                        break;
                    case 5:
                        value = 25;
                        break;
                    case 6:
                        value = 50;
                        break;
                    case 7:
                        value = 75;
                        break;
                    case 8:
                        value = 100;
                        break;
                    case 9:
                        value = 125;
                        break;
                    case 10:
                        value = 150;
                        break;
                    default:
                        break;
                }
            }
            return value;
        }

        public void SetEffectItemsValue(String effectname, int value)
        {
            // Despite the name, thumblist here is the whole MenuOneItemView chosen by effect name,
            // not its ListBox; an unknown name returns before any control is touched.
            MenuOneItemView thumblist = null;
            if (effectname == Res.IEW_BRIGHT)
                thumblist = BrightItem;
            else if (effectname == Res.IEW_CONTRAST)
                thumblist = ContrastItem;
            else if (effectname == Res.IEW_HUE)
                thumblist = HueItem;
            else if (effectname == Res.IEW_SATURATION)
                thumblist = SaturationItem;
            else if (effectname == Res.IEW_COLORTEMPERATURE)
                thumblist = TemperatureItem;
            if (thumblist == null)
                return;
            // The incoming value is first passed through the item's GetNewEffectValue, and its
            // result is what every control below receives.
            value = thumblist.GetNewEffectValue(value);
            // Before each write, changectrl is set to the control being written (slider, then text
            // box, then thumbnail list); it is left at THUMBLIST when the method ends, not reset
            // to NONE.
            thumblist.changectrl = CHANGECONTROL.VALUESILDER;
            thumblist.MoveThumbSlider.Value = value;
            thumblist.changectrl = CHANGECONTROL.INPUTTEXTBOX;
            thumblist.ValueInputText.Text = value.ToString();
            // prevtextvalue is kept equal to the text just written.
            thumblist.prevtextvalue = thumblist.ValueInputText.Text;
            thumblist.ValueText.Text = value.ToString();
            // retvalue keeps the effect value because value is overwritten by ConvertValueToIndex
            // on the next line, and both panel moves below take retvalue.
            int retvalue = value;
            value = thumblist.ConvertValueToIndex(false, value);
            thumblist.changectrl = CHANGECONTROL.THUMBLIST;
            // bStartZero chooses between the two panel moves; both get the thumbnail list's
            // current SelectedIndex and the effect value.
            if (thumblist.bStartZero)
                thumblist.Movepanel3DbyoffsetinPosterize(thumblist.thumbList.SelectedIndex, retvalue);
            else
                thumblist.Movepanel3Dbyoffset(thumblist.thumbList.SelectedIndex, retvalue);            
        }
        
        public void SetActivateExpander(long num)
        {
            // Opens one item by number and collapses the rest: 0 bright, 1 contrast, 2 saturation,
            // 3 hue, 4 temperature, so 2 and 3 run in the opposite order to the constructor. Any
            // other number leaves every item as it is.
            switch (num)
            {
                case 0:
                    BrightItem.IsExpanded = true;
                    ContrastItem.IsExpanded = false;
                    HueItem.IsExpanded = false;
                    SaturationItem.IsExpanded = false;
                    TemperatureItem.IsExpanded = false;
                    break;
                case 1:
                    BrightItem.IsExpanded = false;
                    ContrastItem.IsExpanded = true;
                    HueItem.IsExpanded = false;
                    SaturationItem.IsExpanded = false;
                    TemperatureItem.IsExpanded = false;
                    break;
                case 2:
                    BrightItem.IsExpanded = false;
                    ContrastItem.IsExpanded = false;
                    HueItem.IsExpanded = false;
                    SaturationItem.IsExpanded = true;
                    TemperatureItem.IsExpanded = false;
                    break;
                case 3:
                    BrightItem.IsExpanded = false;
                    ContrastItem.IsExpanded = false;
                    HueItem.IsExpanded = true;
                    SaturationItem.IsExpanded = false;
                    TemperatureItem.IsExpanded = false;
                    break;
                case 4:
                    BrightItem.IsExpanded = false;
                    ContrastItem.IsExpanded = false;
                    HueItem.IsExpanded = false;
                    SaturationItem.IsExpanded = false;
                    TemperatureItem.IsExpanded = true;
                    break;
            }
        }
	}
}
