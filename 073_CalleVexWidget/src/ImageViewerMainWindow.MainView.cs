/*
 * Shows and manages the single image in the main view. It reloads or clears that image when the
 * watched file on disk is overwritten or deleted. After every layout pass it derives the zoom
 * readout and the navigator thumbnail, and clamps the image margins and the pan offset
 * `_imageMovingPoint`. Mouse handlers pan the image by rewriting its Margin. A drag needs
 * MouseLeftButtonDown first, to record `_imageMouseFirstPoint` and `_imageSourceMargin`, which
 * MouseMove and MouseLeave read; release then folds the drag offset into `_imageMovingPoint`.
 * OnPreviewClose may ask to keep unsaved edits, then detaches events and releases watcher, streams
 * and thumbnail rows.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using CalleVex.UI;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;

using CalleVex.Services;
using CalleVex.Services.FileServiceImpl;

using CalleVex.Media;
using ImageViewer = CalleVex.Widget.ImageViewer;

namespace CalleVex.Widget
{
    /// <summary>
    /// ImageViewerMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageViewerMainWindow : System.Windows.Controls.UserControl
    {
       #region [Member Functions]

        /// <summary>
        /// FileSystemWatcher raises its events off the UI thread, so each branch does its UI and
        /// database work through Dispatcher.BeginInvoke. Only Changed and Deleted are handled;
        /// other change types are ignored.
        /// </summary>
        private void _loadedFileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // The watcher is disposed before the reload is queued, so that further Changed events,
            // for example from a file written in several steps, do not queue more reloads from
            // this watcher.
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                if (_loadedFileWatcher != null)
                {
                    _loadedFileWatcher.Dispose();
                    _loadedFileWatcher = null;
                }

                // ContextIdle runs below Background priority, so the reload waits until pending
                // input, render and background work has finished.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    // 파일 overwrite의 경우
                    string path = _strOpenedFilePath;
                    // The path is copied into a local before BlankMainView runs, so the reload
                    // uses the file that was open when the change arrived, whatever BlankMainView
                    // does to the view state.
                    BlankMainView();
                    LoadImageToMainView(path);
                }));
            }
            else if (e.ChangeType == WatcherChangeTypes.Deleted)
            {
                if (_loadedFileWatcher != null)
                {
                    _loadedFileWatcher.Dispose();
                    _loadedFileWatcher = null;
                }

                // Deletion is handled at Normal priority: the database record for the file is
                // removed if one exists, then the view is cleared.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // GetNID looks up the record id of the deleted path in the PHOTO table; a
                    // positive id means the file had a database entry.
                    int temp = (int)_dbManager.GetNID(e.FullPath, DBManager._tableEnum.PHOTO);
                    // file delete of file system
                    if (temp > 0)
                    {
                        // After the photo row is deleted, both the PHOTO and LIBRARY_ITEM tables
                        // are refreshed, because library items can still refer to the removed
                        // photo.
                        _dbManager.DeletePhoto(temp);
                        _dbManager.UpdateTable(DBManager._tableEnum.PHOTO);
                        _dbManager.UpdateTable(DBManager._tableEnum.LIBRARY_ITEM); // for delete file 

                        // UpdateTempList gets false when a database record was removed and true
                        // when none was found.
                        UpdateTempList(false);
                    }
                    else
                    {
                        UpdateTempList(true);
                    }

                    // The view is blanked in both branches, so a deleted file never stays on
                    // screen.
                    BlankMainView();
                }));
            }
        }

        /// <summary>
        /// MainView크기가 변경될 때마다 실행되는 이벤트
        /// 시각적으로 보이는 Zoom 비율을 계산하여 TextOut함.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_imgMainView_LayoutUpdated(object sender, EventArgs e)
        {
            // Thickness.ToString writes "Auto" for a NaN side. The handler leaves early while
            // either image has an unset margin or is not loaded yet, because every calculation
            // below needs real numbers.
            if (ui_imgMainView.Margin.ToString().Contains("Auto") || !ui_imgMainView.IsLoaded)
            {
                return;
            }
            if (ui_imgCurrViewNavigator.Margin.ToString().Contains("Auto") || !ui_imgCurrViewNavigator.IsLoaded)
            {
                return;
            }
            // With no image, all eight edge thumbs are disabled and the navigator and percent
            // readout are hidden. Nothing else is recalculated.
            if (ui_imgMainView.Source == null)
            {
                ui_tbMainImgEdgeN.IsEnabled = false;
                ui_tbMainImgEdgeW.IsEnabled = false;
                ui_tbMainImgEdgeS.IsEnabled = false;
                ui_tbMainImgEdgeE.IsEnabled = false;
                ui_tbMainImgEdgeNW.IsEnabled = false;
                ui_tbMainImgEdgeNE.IsEnabled = false;
                ui_tbMainImgEdgeSW.IsEnabled = false;
                ui_tbMainImgEdgeSE.IsEnabled = false;

                ui_spnMainImgNavi.Visibility = Visibility.Hidden;

                ui_tbPercent.Visibility = Visibility.Hidden;
                return;
            }
            ui_tbPercent.Visibility = Visibility.Visible;
            // The ratio compares displayed area with pixel area, not width with width. Example: a
            // 2000×1000 bitmap shown at 1000×500 gives 500000 / 2000000 = 0.25, shown as 25%.
            double rateForText = (ui_imgMainView.ActualWidth * ui_imgMainView.ActualHeight) /
                (((System.Windows.Media.Imaging.BitmapSource)ui_imgMainView.Source).PixelWidth * ((System.Windows.Media.Imaging.BitmapSource)ui_imgMainView.Source).PixelHeight);
            // The percent is cut to an int below, so adding 0.01 when its fraction is over one
            // half rounds it up instead. Example: 0.2567 → 25.67, fraction 0.67 → 0.2667 → shown
            // as 26%.
            if ((rateForText * 100) % 1 > 0.5)
            {
                rateForText += 0.01;
            }

            // The readout is the width left-aligned and the height right-aligned, each in five
            // characters, then the percent. Sizes are clamped to 0..99999 and the percent to
            // 0..999999, so an Infinity ratio from a zero pixel count still formats.
            ui_tbPercent.Text = string.Format("{0,-5:#####0}×{1,5:#####0} |{2,5:#####0}%",
                                                    Math.Min(Math.Max((int)ui_imgMainView.ActualWidth, 0), 99999),
                                                    Math.Min(Math.Max((int)ui_imgMainView.ActualHeight, 0), 99999),
                                                    (int)Math.Min(Math.Max((100 * rateForText), 0), 999999));

            // The navigator is shown only when the image overflows the grid in either direction,
            // `_bIsShowNavi` is set and the scale option is not AUTO. When the option is AUTO and
            // `_bIsShowNavi` is set, the current visibility is left as it is.
            if (ui_imgMainView.ActualHeight > ui_grdMainView.ActualHeight || ui_imgMainView.ActualWidth > ui_grdMainView.ActualWidth)
            {
                if (_bIsShowNavi)
                {
                    if (this.ScaleOption != RegistryManager.ImageViewerViewType.AUTO)
                    {
                        ui_spnMainImgNavi.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    ui_spnMainImgNavi.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                ui_spnMainImgNavi.Visibility = Visibility.Hidden;
            }

            // The navigator thumbnail fits a 100×100 box with its long side at 100 and is centred
            // by equal margins. Example: an 800×400 display gives 100×50 with 25 above and below.
            if (ui_imgMainView.ActualHeight > ui_imgMainView.ActualWidth)
            {
                ui_imgCurrViewNavigator.Height = 100;
                ui_imgCurrViewNavigator.Width = 100 * ui_imgMainView.ActualWidth / ui_imgMainView.ActualHeight;
                ui_imgCurrViewNavigator.Margin = new Thickness((100 - ui_imgCurrViewNavigator.Width) / 2, 0, (100 - ui_imgCurrViewNavigator.Width) / 2, 0);
            }
            else
            {
                ui_imgCurrViewNavigator.Width = 100;
                ui_imgCurrViewNavigator.Height = 100 * ui_imgMainView.ActualHeight / ui_imgMainView.ActualWidth;
                ui_imgCurrViewNavigator.Margin = new Thickness(0, (100 - ui_imgCurrViewNavigator.Height) / 2, 0, (100 - ui_imgCurrViewNavigator.Height) / 2);
            }

            // The viewport rectangle starts at the thumbnail's own margins. To each side it adds
            // the part of the main image pushed out of view (a negative margin), scaled to
            // thumbnail size. Example: left margin −200 on an 800-wide image with a 100-wide
            // thumbnail adds 25 on the left.
            ui_rcCurrViewNavigatorRect.Margin = new Thickness(ui_imgCurrViewNavigator.Margin.Left + Math.Abs(Math.Min(ui_imgMainView.Margin.Left, 0)) * ui_imgCurrViewNavigator.Width / ui_imgMainView.ActualWidth,
                                                              ui_imgCurrViewNavigator.Margin.Top + Math.Abs(Math.Min(ui_imgMainView.Margin.Top, 0)) * ui_imgCurrViewNavigator.Height / ui_imgMainView.ActualHeight,
                                                              ui_imgCurrViewNavigator.Margin.Right + Math.Abs(Math.Min(ui_imgMainView.Margin.Right, 0)) * ui_imgCurrViewNavigator.Width / ui_imgMainView.ActualWidth,
                                                              ui_imgCurrViewNavigator.Margin.Bottom + Math.Abs(Math.Min(ui_imgMainView.Margin.Bottom, 0)) * ui_imgCurrViewNavigator.Height / ui_imgMainView.ActualHeight);

            // The rectangle's size is the navigator grid minus both margins, and Math.Min keeps it
            // from going negative.
            ui_rcCurrViewNavigatorRect.Height = ui_grdMainImgNavi.ActualHeight - Math.Min((ui_rcCurrViewNavigatorRect.Margin.Top + ui_rcCurrViewNavigatorRect.Margin.Bottom), ui_grdMainImgNavi.ActualHeight);
            ui_rcCurrViewNavigatorRect.Width = ui_grdMainImgNavi.ActualWidth - Math.Min((ui_rcCurrViewNavigatorRect.Margin.Left + ui_rcCurrViewNavigatorRect.Margin.Right), ui_grdMainImgNavi.ActualWidth);
            // uiCurrViewNavigator의 이미지 추가
            ui_imgCurrViewNavigator.Source = ui_imgMainView.Source;

            // When the image is narrower than the grid, neither horizontal margin may exceed the
            // free space, so the image stays fully visible. When it is wider, that limit is
            // negative and neither margin may fall below it, so no gap opens at an edge. Each
            // correction moves the excess to the opposite side, which keeps Left + Right constant.
            // Example: grid 1000, image 1200, limit −200; Left −250 becomes −200 and Right drops
            // by 50.
            if (ui_grdImageView.ActualWidth >= ui_imgMainView.ActualWidth)
            {
                if (ui_imgMainView.Margin.Left > ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)
                {
                    ui_imgMainView.Margin = new Thickness(ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth,
                                                          ui_imgMainView.Margin.Top,
                                                          ui_imgMainView.Margin.Right + (ui_imgMainView.Margin.Left - (ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)),
                                                          ui_imgMainView.Margin.Bottom);
                }
                if (ui_imgMainView.Margin.Right > ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)
                {
                    ui_imgMainView.Margin = new Thickness(ui_imgMainView.Margin.Left + (ui_imgMainView.Margin.Right - (ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)),
                                                          ui_imgMainView.Margin.Top,
                                                          ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth,
                                                          ui_imgMainView.Margin.Bottom);
                }
            }
            else
            {
                if (ui_imgMainView.Margin.Left < ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)
                {
                    ui_imgMainView.Margin = new Thickness(ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth,
                                                          ui_imgMainView.Margin.Top,
                                                          ui_imgMainView.Margin.Right + (ui_imgMainView.Margin.Left - (ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)),
                                                          ui_imgMainView.Margin.Bottom);
                }
                if (ui_imgMainView.Margin.Right < ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)
                {
                    ui_imgMainView.Margin = new Thickness(ui_imgMainView.Margin.Left + (ui_imgMainView.Margin.Right - (ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth)),
                                                          ui_imgMainView.Margin.Top,
                                                          ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth,
                                                          ui_imgMainView.Margin.Bottom);
                }
            }

            // The same clamping as the horizontal case, applied to Top and Bottom with the grid
            // and image heights.
            if (ui_grdImageView.ActualHeight >= ui_imgMainView.ActualHeight)
            {
                if (ui_imgMainView.Margin.Top > ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)
                {
                    ui_imgMainView.Margin = new Thickness(ui_imgMainView.Margin.Left,
                                                          ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight,
                                                          ui_imgMainView.Margin.Right,
                                                          ui_imgMainView.Margin.Bottom + (ui_imgMainView.Margin.Top - (ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)));
                }
                if (ui_imgMainView.Margin.Bottom > ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)
                {
                    ui_imgMainView.Margin = new Thickness(ui_imgMainView.Margin.Left,
                                                          ui_imgMainView.Margin.Top + (ui_imgMainView.Margin.Bottom - (ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)),
                                                          ui_imgMainView.Margin.Right,
                                                          ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight);
                }
            }
            else
            {
                if (ui_imgMainView.Margin.Top < ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)
                {
                    ui_imgMainView.Margin = new Thickness(ui_imgMainView.Margin.Left,
                                                          ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight,
                                                          ui_imgMainView.Margin.Right,
                                                          ui_imgMainView.Margin.Bottom + (ui_imgMainView.Margin.Top - (ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)));
                }
                if (ui_imgMainView.Margin.Bottom < ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)
                {
                    ui_imgMainView.Margin = new Thickness(ui_imgMainView.Margin.Left,
                                                          ui_imgMainView.Margin.Top + (ui_imgMainView.Margin.Bottom - (ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight)),
                                                          ui_imgMainView.Margin.Right,
                                                          ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight);
                }
            }


            // 이미지가 GridImageView에 좌우에 꽉찰 때 조절하는 부분
            if (ui_grdImageView.ActualWidth > ui_imgMainView.ActualWidth)
            {
                // `(grid/2 − image + image/2)` equals half the size difference, so both branches
                // hold `_imageMovingPoint.X` within ± |grid − image| / 2. Example: grid 1000 and
                // image 600 allow −200..200. This keeps the stored pan offset within the range the
                // clamped margins allow.
                if (_imageMovingPoint.X < ((ui_grdImageView.ActualWidth / 2) - ui_imgMainView.ActualWidth + (ui_imgMainView.ActualWidth / 2)) * -1)
                {
                    _imageMovingPoint.X = ((ui_grdImageView.ActualWidth / 2) - ui_imgMainView.ActualWidth + (ui_imgMainView.ActualWidth / 2)) * -1;
                }
                if (_imageMovingPoint.X > (ui_grdImageView.ActualWidth / 2) - ui_imgMainView.ActualWidth + (ui_imgMainView.ActualWidth / 2))
                {
                    _imageMovingPoint.X = (ui_grdImageView.ActualWidth / 2) - ui_imgMainView.ActualWidth + (ui_imgMainView.ActualWidth / 2);
                }
            }
            else
            {
                if (_imageMovingPoint.X > (ui_imgMainView.ActualWidth / 2) - (ui_grdImageView.ActualWidth / 2))
                {
                    _imageMovingPoint.X = (ui_imgMainView.ActualWidth / 2) - (ui_grdImageView.ActualWidth / 2);
                }
                if (_imageMovingPoint.X < ((ui_imgMainView.ActualWidth / 2) * -1) + ui_grdImageView.ActualWidth / 2)
                {
                    _imageMovingPoint.X = ((ui_imgMainView.ActualWidth / 2) * -1) + ui_grdImageView.ActualWidth / 2;
                }
            }

            // 이미지가 GridImageView에 상하에 꽉찰 때 조절하는 부분
            if (ui_grdImageView.ActualHeight > ui_imgMainView.ActualHeight)
            {
                // The vertical offset is clamped the same way, to ± |grid height − image height| /
                // 2.
                if (_imageMovingPoint.Y < ((ui_grdImageView.ActualHeight / 2) - ui_imgMainView.ActualHeight + (ui_imgMainView.ActualHeight / 2)) * -1)
                {
                    _imageMovingPoint.Y = ((ui_grdImageView.ActualHeight / 2) - ui_imgMainView.ActualHeight + (ui_imgMainView.ActualHeight / 2)) * -1;
                }
                if (_imageMovingPoint.Y > (ui_grdImageView.ActualHeight / 2) - ui_imgMainView.ActualHeight + (ui_imgMainView.ActualHeight / 2))
                {
                    _imageMovingPoint.Y = (ui_grdImageView.ActualHeight / 2) - ui_imgMainView.ActualHeight + (ui_imgMainView.ActualHeight / 2);
                }
            }
            else
            {
                if (_imageMovingPoint.Y > (ui_imgMainView.ActualHeight / 2) - (ui_grdImageView.ActualHeight / 2))
                {
                    _imageMovingPoint.Y = (ui_imgMainView.ActualHeight / 2) - (ui_grdImageView.ActualHeight / 2);
                }
                if (_imageMovingPoint.Y < ((ui_imgMainView.ActualHeight / 2) * -1) + ui_grdImageView.ActualHeight / 2)
                {
                    _imageMovingPoint.Y = ((ui_imgMainView.ActualHeight / 2) * -1) + ui_grdImageView.ActualHeight / 2;
                }
            }
        }

        #endregion

        /// <summary>
        /// A pan starts only when no edge thumb holds the mouse capture and the pointer is not over
        /// the thumbnail strip or the navigator. The start point and current margin are stored for
        /// MouseMove. The grid then captures the mouse, so moves outside it still arrive.
        /// </summary>
        private void ui_grdMainView_MouseLeftButtonDown(object obj, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.Captured != ui_tbMainImgEdgeN &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeS &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeW &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeE &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeNE &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeNW &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeSE &&
                e.MouseDevice.Captured != ui_tbMainImgEdgeSW && !ui_grdImageThumbnail.IsMouseOver && !ui_spnMainImgNavi.IsMouseOver)
            {
                _imageMouseFirstPoint = e.GetPosition(this);
                _imageSourceMargin = ui_imgMainView.Margin;
                DoFadeOutAnimation(ui_spnEditTool, 0.3, 1);
                ui_grdMainView.Cursor = _curDrag;
                e.MouseDevice.Capture(ui_grdMainView);
            }
        }

        /// <summary>
        /// Each move is measured from the stored start point and margin, not from the previous
        /// move, so offsets do not build up between events.
        /// </summary>
        private void ui_grdMainView_MouseMove(object obj, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == ui_grdMainView && e.LeftButton == MouseButtonState.Pressed)
            {
                // movingPoint is start minus current, so it is positive when the pointer moves
                // left or up.
                movingPoint.X = _imageMouseFirstPoint.X - e.GetPosition(this).X;
                movingPoint.Y = _imageMouseFirstPoint.Y - e.GetPosition(this).Y;

                // Left/Top and Right/Bottom change by opposite amounts, so the image keeps its
                // size and only shifts. Example: the pointer moves 30 right, movingPoint.X = −30,
                // Left grows by 30 and Right shrinks by 30.
                ui_imgMainView.Margin = new Thickness(_imageSourceMargin.Left - movingPoint.X,
                                                      _imageSourceMargin.Top - movingPoint.Y,
                                                      _imageSourceMargin.Right + movingPoint.X,
                                                      _imageSourceMargin.Bottom + movingPoint.Y);
            }
        }
        /// <summary>
        /// Leaving the grid with the button held puts back the margin from the drag start and
        /// zeroes the drag offset, so nothing from this drag is added to `_imageMovingPoint` on
        /// release.
        /// </summary>
        private void ui_grdMainView_MouseLeave(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ui_imgMainView.Margin = _imageSourceMargin;
                movingPoint.X = 0;
                movingPoint.Y = 0;
            }
        }

        /// <summary>
        /// On release the finished drag offset is added to the running pan offset
        /// `_imageMovingPoint`, which LayoutUpdated clamps later. The mouse capture is released in
        /// every case.
        /// </summary>
        private void ui_grdMainView_MouseLeftButtonUp(object obj, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.Captured == ui_grdMainView)
            {
                _imageMovingPoint.X += movingPoint.X;
                _imageMovingPoint.Y += movingPoint.Y;

                movingPoint.X = 0;
                movingPoint.Y = 0;
                ui_grdMainView.Cursor = Cursors.Hand;
            }
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Wheel zoom is ignored while any element holds the mouse capture, such as during a drag
        /// or an edge resize.
        /// </summary>
        private void ui_grdMainView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.MouseDevice.Captured != null)
            {
                return;
            }

            double rateForText = ui_imgMainView.Source == null ? 0 : (ui_imgMainView.ActualWidth * ui_imgMainView.ActualHeight) /
                                 (((System.Windows.Media.Imaging.BitmapSource)ui_imgMainView.Source).PixelWidth * ((System.Windows.Media.Imaging.BitmapSource)ui_imgMainView.Source).PixelHeight);

            // Holding Left Shift gives larger zoom steps. Example: one 120 wheel notch passes 360
            // with Shift and, by integer division, 24 without it.
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                DoZoomInOut(e.Delta * 3);
            }
            else
            {
                DoZoomInOut(e.Delta / 5);
            }
        }

        /// <summary>
        /// Half of the amount by which image plus margins exceeds the grid is taken from each side,
        /// so the total again matches the grid and the image stays centred. Example: image 1200
        /// with zero margins in a 1000 grid gives −100 on both sides.
        /// </summary>
        private void ui_grdMainView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ui_imgMainView.Margin =
                new Thickness(ui_imgMainView.Margin.Left - ((ui_imgMainView.ActualWidth + ui_imgMainView.Margin.Left + ui_imgMainView.Margin.Right - ui_grdMainView.ActualWidth) / 2),
                              ui_imgMainView.Margin.Top - ((ui_imgMainView.ActualHeight + ui_imgMainView.Margin.Top + ui_imgMainView.Margin.Bottom - ui_grdMainView.ActualHeight) / 2),
                              ui_imgMainView.Margin.Right - ((ui_imgMainView.ActualWidth + ui_imgMainView.Margin.Left + ui_imgMainView.Margin.Right - ui_grdMainView.ActualWidth) / 2),
                              ui_imgMainView.Margin.Bottom - ((ui_imgMainView.ActualHeight + ui_imgMainView.Margin.Top + ui_imgMainView.Margin.Bottom - ui_grdMainView.ActualHeight) / 2));

            // The navigator panel keeps its relative position by scaling its Left and Top by the
            // change in grid size. Example: Left 100 with width 800 → 1200 becomes 150. A previous
            // size of zero, as on the first layout, keeps the old value and avoids division by
            // zero.
            double newLeft, newTop;
            if (e.PreviousSize.Width != 0)
            {
                newLeft = ui_spnMainImgNavi.Margin.Left * e.NewSize.Width / e.PreviousSize.Width;
            }
            else
            {
                newLeft = ui_spnMainImgNavi.Margin.Left;
            }

            // Within 10 of the near edge the panel snaps flush to it. Past the far edge minus 10
            // it snaps flush to the far side.
            if (newLeft < 10)
            {
                newLeft = 0;
            }
            else if (newLeft > ui_grdMainView.ActualWidth - ui_spnMainImgNavi.ActualWidth - 10)
            {
                newLeft = ui_grdMainView.ActualWidth - ui_spnMainImgNavi.ActualWidth;
            }

            if (e.PreviousSize.Height != 0)
            {
                newTop = ui_spnMainImgNavi.Margin.Top * e.NewSize.Height / e.PreviousSize.Height;
            }
            else
            {
                newTop = ui_spnMainImgNavi.Margin.Top;
            }

            if (newTop < 10)
            {
                newTop = 0;
            }
            else if (newTop > ui_grdMainView.ActualHeight - ui_spnMainImgNavi.ActualHeight - 10)
            {
                newTop = ui_grdMainView.ActualHeight - ui_spnMainImgNavi.ActualHeight;
            }

            // Only Left and Top place the panel; Right and Bottom stay zero.
            ui_spnMainImgNavi.Margin = new Thickness(
                newLeft,
                newTop,
                0, 0);
        }

        #region ADD/DEL Events
        /// <summary>
        /// Runs before the hosting frame closes. Setting args.ContinueEvent to false tells the
        /// caller to stop. The add and delete dialogs are closed before the unsaved-change prompt,
        /// so they are gone even when the close is cancelled.
        /// </summary>
        public void OnPreviewClose(object obj, FeedbackEventArgs args)
        {
            try
            {
                if (_uploadItems != null)
                {
                    _uploadItems.Clear();
                    _uploadItems = null;
                }

                if (_addWnd != null)
                {
                    // 내부에서 메모리 정리가 되지 않는걸 처리하기 위해서 연결이 되었던 부분을 강제로 메모리로부터 해제해준다
                    _addWnd.SubFrameInstance.Closed -= OnClosedAddDialog;
                    // Both dialogs' callback delegates are cleared and their field is nulled
                    // before their frame is closed. Both dialogs unsubscribe OnClosedAddDialog
                    // from their frame's Closed event.
                    _addWnd.AddMediaFileMethod = null;
                    _addWnd.AddMediaFileToAlbumMethod = null;
                    SubFrame sf = _addWnd.SubFrameInstance;
                    _addWnd = null;
                    sf.Close();
                }

                if (_delWnd != null)
                {
                    // 내부에서 메모리 정리가 되지 않는걸 처리하기 위해서 연결이 되었던 부분을 강제로 메모리로부터 해제해준다
                    _delWnd.SubFrameInstance.Closed -= OnClosedAddDialog;
                    _delWnd.DeleteMediaFileMethod = null;
                    _delWnd.DeleteMediaFileByNIDMethod = null;
                    SubFrame sf = _delWnd.SubFrameInstance;
                    _delWnd = null;
                    sf.Close();
                }
                // If edits can be undone, the user chooses. Yes clears the undo list, then saves
                // and blanks the view. No clears it, blanks the view and closes both open file
                // streams. Any other result sets ContinueEvent to false and returns before any
                // teardown below.
                if (this.undoImage.CanUndo())
                {
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this,
                                                                               TypedMessagePanel.MessageType.Question,
                                                                               Res.CTM_ConfirmApplyChange,
                                                                               Res.CMN_Question,
                                                                               MessageBoxOption.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        this.undoImage.UndoListClear();
                        SaveMainviewToImageFile(false, false);
                        BlankMainView();
                    }
                    else if (result == MessageBoxResult.No)
                    {
                        this.undoImage.UndoListClear();
                        BlankMainView();
                        if (_fsOpenedFile != null)
                        {
                            _fsOpenedFile.Close();
                            _fsOpenedFile.Dispose();
                            _fsOpenedFile = null;
                        }
                        if (_fsOpenedFileSmall != null)
                        {
                            _fsOpenedFileSmall.Close();
                            _fsOpenedFileSmall.Dispose();
                            _fsOpenedFileSmall = null;
                        }
                        GC.Collect();
                    }
                    else
                    {
                        args.ContinueEvent = false;
                        return;
                    }
                }


                // Teardown starts only after the prompt, so a cancelled close leaves the grids,
                // the stack control and the thumbnails in place.
                this.deInitMainGrid();
                this.deInitMainView();
                this.deInitStackControl();
                this.deInitThumbnail();

                // WidgetEventAgent.WidgetEventCalled is a static event. Unsubscribing, together
                // with removing the handlers on the parent frame, stops them from calling into
                // this closed view.
                WidgetEventAgent.WidgetEventCalled -= this._widgetEventHandler;
                this._parent.MainSubFrame.PreviewClose -= OnPreviewClose;
                this._parent.MainSubFrame.SubFrameKeyDown -= MainSubFrame_SubFrameKeyDown;

                // The watcher is disposed so that changes to the file no longer reach the closed
                // view.
                if (_loadedFileWatcher != null)
                {
                    _loadedFileWatcher.Dispose();
                    _loadedFileWatcher = null;
                }

                // The streams are closed again here because the Yes path and the no-undo path have
                // not closed them yet. After the No path they are already null, so nothing
                // happens.
                if (_fsOpenedFile != null)
                {
                    _fsOpenedFile.Close();
                    _fsOpenedFile.Dispose();
                    _fsOpenedFile = null;
                }
                if (_fsOpenedFileSmall != null)
                {
                    _fsOpenedFileSmall.Close();
                    _fsOpenedFileSmall.Dispose();
                    _fsOpenedFileSmall = null;
                }

                // Each thumbnail row is disposed before the DataContext is cleared, so the rows
                // release their resources before the list lets go of them.
                if (ui_lsvImageThumbnail.DataContext is ObservableCollection<CustomDataRow>)
                {
                    ObservableCollection<CustomDataRow> dataList = ui_lsvImageThumbnail.DataContext as ObservableCollection<CustomDataRow>;
                    foreach (CustomDataRow temp in dataList)
                    {
                        temp.Dispose();
                    }
                    dataList = null;
                    ui_lsvImageThumbnail.DataContext = null;
                }

                // With the undo history, streams and rows dropped, GC.Collect reclaims them now.
                // Any exception during teardown is caught and ignored.
                this.undoImage = null;
                GC.Collect();
            }
            catch
            {
                
            }
        }
        #endregion
    }
}
