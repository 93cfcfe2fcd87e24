/*
 * Sets up the disc-ripping widget for its host. The constructor fills in the title, description,
 * icons and a fixed start-up size. InitializeSubFrame later builds a CDRipMainWindow inside a
 * BigSubFrame locked to that size. The window is kept in a static field so other code can reach it
 * through GetMainView, which returns null until InitializeSubFrame has run; each later call
 * replaces the shared window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.CDRip {
	/// <summary>
	/// A widget that allows users to easily access our disc database
	/// and rip discs from their drive.
	/// </summary>
	public class CDRipWidget : WidgetBase {

		#region Fields Member

		/// <summary>
		/// Shared by every CDRipWidget instance and assigned only in InitializeSubFrame.
		/// </summary>
		private static CDRipMainWindow _mainWindow;

		#endregion Fields Member

        public CDRipWidget() {
            this.Title = Res.CDR_MainTitle;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.CDRip;component/Images/widget_icon_DiscRipping.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.CDRip;component/images/widget_topIcon_DiscRipping.png";
            this.Description = Res.CDR_MainDescription;
            // The frame's border gap is added here and subtracted again when the window is sized,
            // so the window content itself stays 568 by 353.
            this.StartUpWidth = 568 + BigSubFrame.WidthGap;
            this.StartUpHeight = 353 + BigSubFrame.HeightGap;
        }


		/// <summary>
		/// Initializes the subframe.
		/// </summary>
		public override void InitializeSubFrame() {
			base.InitializeSubFrame();
			_mainWindow = new CDRipMainWindow();
            // Min, max and actual sizes all equal the start-up size, which together with
            // IsResizable off and Maximize disabled pins the frame to one size.
            MainSubFrame = new BigSubFrame(_mainWindow, this.Title, null, WidgetTopIconUri) {
                DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.CDRip;component/images/widget_topIcon_DiscRipping_dim.png")),
                SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.CDRip;component/images/widget_topIcon_DiscRipping_small.png")),
                MinWidth = StartUpWidth,
                MinHeight = StartUpHeight,
                MaxWidth = this.StartUpWidth,
                MaxHeight = this.StartUpHeight,
                Width = this.StartUpWidth,
                Height = this.StartUpHeight
            };

            _mainWindow.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            _mainWindow.Height = this.StartUpHeight - BigSubFrame.HeightGap;
           
            MainSubFrame.IsResizable = false;
            MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Maximize, false);
            if (MainSubFrame is BigSubFrame) {
                Binding b = new Binding("IsDIM");
                b.Source = MainSubFrame as BigSubFrame;
                // The settings button follows the frame's IsDIM state, so it dims together with
                // the frame.
                _mainWindow.ui_btnRippingSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, b);
            }
 		}

		/// <summary>
		/// Get the main view for this widget.
		/// </summary>
		public static CDRipMainWindow GetMainView() {
			return _mainWindow;
		}
	}
}
