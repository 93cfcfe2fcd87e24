/*
 * Handles the image viewer's keyboard, mouse, resize, settings and context-menu events by sending
 * them to existing viewer actions. Key presses become zoom, thumbnail navigation, open, print,
 * select-all, remove and minimize calls, each run through the dispatcher at Input priority. The
 * settings button shows a settings frame, and if the user confirms, it re-reads the view type from
 * the registry. It then resizes ui_imgMainView against ui_grdImageView and centres it through its
 * margin, resetting _imageMovingPoint. Resizing the grid re-scales the image with ScaleOption, and
 * opening the context menu hides the background-image item for WBMP files.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Widget.ImageViewer;
using CalleVex.UI.Controls;
using System.IO;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using CalleVex.UI.Events;

namespace CalleVex.Widget
{
    /// <summary>
    /// 이미지 뷰어 메인 윈도우 
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl
    {
        #region

        public void MainSubFrame_SubFrameKeyDown(object sender, KeyEventArgs e)
        {
            // Add and Subtract are handled before the repeat check, so holding + or - keeps
            // zooming by a step of 10 on each auto-repeat, while all other keys ignore repeats.
            switch (e.Key)
            {
                case Key.Add:
                    this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => DoZoomInOut(10)));
                    break;

                case Key.Subtract:
                    this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => DoZoomInOut(-10)));
                    break;

                default:
                    // Returns rather than breaks, so a held navigation key steps through
                    // thumbnails only once per press.
                    if (e.IsRepeat)
                        return;
                    // A key that is not in the Down state leaves the switch with no action.
                    if (!e.KeyStates.HasFlag(KeyStates.Down))
                        break;
                    switch(e.Key)
                    {
				        // Right, Down, Space and Enter go to the next thumbnail, and Left, Up and
				        // Back go to the previous one, reusing the button click handlers with the
				        // original sender and null event args.
				        case Key.Right:
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailNext_Click(sender, null)));
					        break;
				        case Key.Left:
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailPrev_Click(sender, null)));
					        break;
				        case Key.Down:
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailNext_Click(sender, null)));
					        break;
				        case Key.Up:
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailPrev_Click(sender, null)));
					        break;
				        // Home, End, PageUp and PageDown only move keyboard focus to the thumbnail
				        // list and do no navigation in this handler.
				        case Key.End:
				        case Key.Home:
					        this.ui_lsvImageThumbnail.Focus();
					        break;
				        case Key.PageDown:
				        case Key.PageUp:
					        this.ui_lsvImageThumbnail.Focus();
					        break;
                        case Key.Space:
                            this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailNext_Click(sender, null)));
                            break;
                        case Key.Enter:
                            this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailNext_Click(sender, null)));
                            break;

                        case Key.Back:
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnImageThumbnailPrev_Click(sender, null)));
					        break;
				        case Key.Escape:
					        // Escape minimizes the parent's sub-frame, passing false.
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => this._parent.MainSubFrame.Minimize(false)));
					        break;

				        case Key.O:
                            // The Ctrl state is read from the live keyboard, so O, P and A without
                            // either Ctrl key held do nothing here.
                            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
							    this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => menuItem_TitieOpen_Click(sender, null)));
						    break;

				        case Key.P:
				            if (Keyboard.IsKeyDown(Key.LeftCtrl)|| Keyboard.IsKeyDown(Key.RightCtrl))
						        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => MenuItem_Click_Print(sender, null)));
					        break;

                        case Key.A:
				            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
						        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => MenuItem_Click_SelectAll(sender, null)));
					        break;

				        case Key.Delete:
					        // Delete calls the remove-from-album handler directly, and this
					        // handler asks for no confirmation first.
					        this.Dispatcher.Invoke(DispatcherPriority.Input, new Action(() => ui_btnSubfromAlbum_Click(sender, null)));
					        break;
				
                      }
                    break;
            }
        }

        #endregion

        #region 화상설정 버튼 클릭 (임시)
        /// <summary>
        /// 화상설정 버튼 클릭시 호출
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_btnTempSetting_Click(object sender, RoutedEventArgs e)
        {
            // The settings view is wrapped in a message-box frame titled with the common settings
            // string.
            ViewerSetting viewerSetVer = new ViewerSetting();
            SubFrame setSubframe = new MessageBoxFrame(viewerSetVer, Res.CMN_Setting);
            // The frame is passed back to the view so the view can refer to the frame that hosts
            // it.
            viewerSetVer.SubFrameInstance = setSubframe;

            // IsOK is read as soon as this call returns.
            WidgetEventAgent.PopupSubFrame(this, setSubframe, true);

            if (viewerSetVer != null && viewerSetVer.IsOK)
            {
                // The view type comes from the registry under _lastOpenPathRegistryKey rather than
                // from the dialog object, so whatever the dialog stored there is what gets
                // applied.
                RegistryManager.ImageViewerViewType viewType = RegistryManager.GetImageViewType(_lastOpenPathRegistryKey);
                switch (viewType)
                {
                    // Fit acts only when the displayed image is currently larger than the grid in
                    // either dimension, and smaller images keep their current size.
                    case RegistryManager.ImageViewerViewType.View_Fit:
                        if (ui_imgMainView.Source is BitmapSource && ( ui_imgMainView.ActualHeight > ui_grdImageView.ActualHeight || ui_imgMainView.ActualWidth > ui_grdImageView.ActualWidth))
                        {
                            // 실제 화면에 Fit 하는 경우
                            if (((BitmapSource)ui_imgMainView.Source).PixelWidth > ((BitmapSource)ui_imgMainView.Source).PixelHeight)
                            {
                                ui_imgMainView.Stretch = System.Windows.Media.Stretch.Fill;
                                ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight * (ui_grdImageView.ActualWidth / ((BitmapSource)ui_imgMainView.Source).PixelWidth);
                                ui_imgMainView.Width = ui_grdImageView.ActualWidth; 
                            }
                            else
                            {
                                ui_imgMainView.Stretch = System.Windows.Media.Stretch.Fill;
                                ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth * (ui_grdImageView.ActualHeight / ((BitmapSource)ui_imgMainView.Source).PixelHeight);
                                ui_imgMainView.Height = ui_grdImageView.ActualHeight; 

                            }

                            // A second pass shrinks the image if the first pass overflowed the
                            // other dimension. For example, 1200x1000 in an 800x400 grid first
                            // becomes 800x666.67, then 480x400.
                            if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                            {
                                ui_imgMainView.Height *= (ui_grdImageView.ActualWidth / ui_imgMainView.Width);
                                ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                            }
                            if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                            {
                                ui_imgMainView.Width *= (ui_grdImageView.ActualHeight / ui_imgMainView.Height);
                                ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                            }

                            // Clearing the pan offset matches the recentring below, so no earlier
                            // drag position survives the change of view type.
                            _imageMovingPoint = new Point(0, 0);
                            // Equal margins on both sides centre the image. In the 480x400 case
                            // the margins are 160 left and right and 0 top and bottom.
                            ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2,
                                (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
                        }
                        break;
                    // Fill uses the same aspect-preserving math as Fit but without the size
                    // condition, so small images are also enlarged to touch the grid edges.
                    case RegistryManager.ImageViewerViewType.View_Fill:
                        if (ui_imgMainView.Source is BitmapSource)
                        {
                            if (((BitmapSource)ui_imgMainView.Source).PixelWidth > ((BitmapSource)ui_imgMainView.Source).PixelHeight)
                            {
                                ui_imgMainView.Stretch = System.Windows.Media.Stretch.Fill;
                                ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight * (ui_grdImageView.ActualWidth / ((BitmapSource)ui_imgMainView.Source).PixelWidth);
                                ui_imgMainView.Width = ui_grdImageView.ActualWidth; 
                            }
                            else
                            {
                                ui_imgMainView.Stretch = System.Windows.Media.Stretch.Fill;
                                ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth * (ui_grdImageView.ActualHeight / ((BitmapSource)ui_imgMainView.Source).PixelHeight);
                                ui_imgMainView.Height = ui_grdImageView.ActualHeight; 
                            }

                            if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                            {
                                ui_imgMainView.Height *= (ui_grdImageView.ActualWidth / ui_imgMainView.Width);
                                ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                            }
                            if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                            {
                                ui_imgMainView.Width *= (ui_grdImageView.ActualHeight / ui_imgMainView.Height);
                                ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                            }
                            _imageMovingPoint = new Point(0, 0);
                            ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2, (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
                        }
                        break;
                    // Center shows the image at its pixel size. When the image is larger than the
                    // grid, the centring margins come out negative.
                    case RegistryManager.ImageViewerViewType.View_Center:
                        if (ui_imgMainView.Source is BitmapSource)
                        {
                            
                            ui_imgMainView.Stretch = System.Windows.Media.Stretch.Fill;
                            ui_imgMainView.Height = (double)((BitmapSource)ui_imgMainView.Source).PixelHeight;
                            ui_imgMainView.Width = (double)((BitmapSource)ui_imgMainView.Source).PixelWidth;
 
                            _imageMovingPoint = new Point(0, 0);
                            ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2, (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
                        }
                        break;
                }
            }

        }
        #endregion

        #region

        private void ui_grdImageView_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With no sender there is no menu to position.
            if (sender == null)
                return;

            // The context menu is taken from the grid that raised the event.
            ContextMenu cm = (sender as Grid).ContextMenu;
            // Both points are in screen coordinates: the grid's top-left corner and the current
            // mouse position. They are passed with 2 to ContextMenuPositionCtrl.PositionCtrl.
            Point topLeft = this.ui_grdImageView.PointToScreen(new Point(0, 0));
            Point bottomRight = this.PointToScreen(Mouse.GetPosition(this));

            ContextMenuPositionCtrl cmp = new ContextMenuPositionCtrl();
            cmp.PositionCtrl(cm, topLeft, bottomRight, 2);
            cmp = null;
        }

        #endregion

        #region OnResize
        /// <summary>
        /// 윈도우 Resize 이벤트 발생시 호출됨
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_grdImageView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each grid size change recomputes the image size with the current ScaleOption, so the
            // chosen view mode keeps holding as the window is resized.
            ScaleImage(ScaleOption);
        }

        #endregion

        #region
        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            OnOpenEasyGuide();
        }

        /// <summary>
        /// 이지 가이드 호출
        /// </summary>
        public void OnOpenEasyGuide()
        {
            // Runs synchronously on the application's dispatcher at Normal priority, so the event
            // is raised on the UI thread whichever thread calls this.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                PopupEasyGuideArgs easyGuideArgs = new PopupEasyGuideArgs();
                // The widget is identified by the simple name of the assembly that defines this
                // control's runtime type.
                easyGuideArgs.WidgetNamespace = System.Reflection.Assembly.GetAssembly(GetType()).GetName().Name;
                easyGuideArgs.EventName = WidgetEventName.PopupEasyGuide;
                // Raises the easy-guide popup event with Self as its destination.
                easyGuideArgs.Destination = WidgetEventDestination.Self;
                WidgetEventAgent.CallEvent(this, easyGuideArgs);
            }));
        }

        #region Context Menu (Validation For wbmp)
        private void ui_ctxMnuMain_Opened(object sender, RoutedEventArgs e)
        {
            // With no thumbnail selected, the menu item keeps whatever visibility it had last.
            if (ui_lsvImageThumbnail.SelectedItem == null)
                return;
            string targetFile = ((CustomDataRow)ui_lsvImageThumbnail.SelectedItem).FilePath;
            // Upper-casing the extension makes the match case-insensitive, so "photo.wbmp" hides
            // the item. A path with no extension yields an empty string and leaves the item
            // visible.
            bool isWbmp = System.IO.Path.GetExtension(targetFile).ToUpper().Equals(".WBMP");
            if (isWbmp)
            {
                this.ui_ctxMnuSetBackImage.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Visibility is reset on every opening, so the item reappears after a WBMP was
                // selected earlier.
                this.ui_ctxMnuSetBackImage.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion

        #endregion
    }
}
