/*
 * Lets the user resize the main image by dragging any of its four corner handles, and runs the
 * zoom buttons, the reload of the temporary photo list and the slide show window. Each corner
 * handler recomputes size and margin from the fixed base values ptEdgeMoveBefore, sizeOrigImage
 * and marginOrigImage, which these handlers read but never change, so each move starts from that
 * base instead of adding up small steps. The slide show shares one timer, timerSShow, and the
 * slideScreen field. Show_Click opens the window and starts the timer, the full-screen buttons
 * stop, restart or step it, and SlideScreen_Closing detaches the tick handler and clears the
 * field.
 */
namespace CalleVex.Widget
{
    #region Using
    using Microsoft.Win32;

    using CalleVex.Common;
    using CalleVex.Common.Util;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Data;
    using CalleVex.Media;
    using CalleVex.Services.FileServiceImpl;

    using CalleVex.UI;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;

    using CalleVex.Widget.ImageViewer;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using System.CodeDom.Compiler;
    using System;
    using System.Printing;
    using System.Collections.ObjectModel;
    #endregion

    /// <summary>
    /// ImageViewerMainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl
    {
        #region Event Handler
        /// <summary>
        /// Drags the top-left handle. dx and dy are start minus current, so dragging up or left
        /// gives positive values that enlarge the image. Example: from a 400x300 (WxH) start,
        /// moving the pointer 40 left and 60 up gives dx 40 and dy 60. Without Shift the image
        /// becomes 440x360, and the left and top margins each drop by those amounts, so the
        /// bottom-right corner keeps its place.
        /// </summary>
        private void Ui_tbMainImgEdgeNW_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored unless this handle holds mouse capture, so resizing only happens
            // during a drag that captured it.
            if (e.MouseDevice.Captured != sender)
                return;

            // Measured relative to ui_grdMainView. Both deltas are differences from
            // ptEdgeMoveBefore, not from the previous move event.
            ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
            double dx = ptEdgeMoveBefore.X - ptEdgeMoveAfter.X;
            double dy = ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y;

            // Height is held to 2..20000 by rewriting dy rather than the size, so the margin math
            // below shifts the edge by exactly the clamped amount. Example: a start height of 300
            // with dy -350 becomes dy = 2 - 300 = -298, which leaves height 2.
            if (2 > sizeOrigImage.Height + dy || 20000 < sizeOrigImage.Height + dy)
            {
                if (2 > sizeOrigImage.Height + dy)
                    dy = 2 - sizeOrigImage.Height;
                else
                    dy = 20000 - sizeOrigImage.Height;
            }
            // Same clamp on width; for this corner, width grows with dx.
            if (2 > sizeOrigImage.Width + dx || 20000 < sizeOrigImage.Width + dx)
            {
                if (2 > sizeOrigImage.Width + dx)
                    dx = 2 - sizeOrigImage.Width;
                else
                    dx = 20000 - sizeOrigImage.Width;
            }

            // Holding left Shift keeps the starting aspect ratio; only Key.LeftShift is tested.
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                ui_imgMainView.Height = sizeOrigImage.Height + dy;
                ui_imgMainView.Width = sizeOrigImage.Width + dx;

                // Compares the new height/width ratio with the starting one. If the drag made the
                // shape relatively taller, height wins and width is derived from it; otherwise
                // width wins. Example: a 400x300 start with dx 40 and dy 60 gives 440x360. Since
                // 360/440 ≈ 0.82 is above 0.75, width becomes 360*400/300 = 480.
                if (ui_imgMainView.Height / ui_imgMainView.Width > sizeOrigImage.Height / sizeOrigImage.Width)
                {
                    ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    // The left margin moves by the derived width change (80 in the example), not
                    // by dx, so the right edge stays where it was.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Top - dy,
                        marginOrigImage.Right,
                        marginOrigImage.Bottom);
                }
                else
                {
                    // Width wins here. Height follows width, and the top margin moves by the
                    // derived height change so the bottom edge stays put.
                    ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - dx,
                        marginOrigImage.Top - (ui_imgMainView.Height - sizeOrigImage.Height),
                        marginOrigImage.Right,
                        marginOrigImage.Bottom);
                }

                // The derived side can pass the limits even after the earlier clamps, so both
                // sides are checked again. On overflow, the longer starting side is pinned to
                // 20000 and the other is scaled. Example: a start of 400 wide by 300 high ends at
                // 20000x15000.
                if (ui_imgMainView.Height >= 20000 || ui_imgMainView.Width >= 20000)
                {
                    if (sizeOrigImage.Height > sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 20000;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 20000;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    // Margins are rebuilt from the final clamped size so the anchored corner does
                    // not drift after the re-clamp.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Top - (ui_imgMainView.Height - sizeOrigImage.Height),
                        marginOrigImage.Right,
                        marginOrigImage.Bottom);
                }
                else if(ui_imgMainView.Height <= 2 || ui_imgMainView.Width <= 2)
                {
                    // On underflow, the shorter starting side is pinned to 2 and the longer is
                    // scaled. Example: 100 wide by 50 high ends at 4x2.
                    if (sizeOrigImage.Height < sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 2;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 2;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Top - (ui_imgMainView.Height - sizeOrigImage.Height),
                        marginOrigImage.Right,
                        marginOrigImage.Bottom);
                }
            }
            else
            {
                // Free resize: each side changes on its own by its clamped delta, and the left and
                // top margins move by the same deltas.
                ui_imgMainView.Height = sizeOrigImage.Height + dy;
                ui_imgMainView.Width = sizeOrigImage.Width + dx;
                ui_imgMainView.Margin = new Thickness(                
                    marginOrigImage.Left - dx,
                    marginOrigImage.Top - dy,
                    marginOrigImage.Right,
                    marginOrigImage.Bottom);
            }

            // _imageMovingPoint is rebuilt from the new margins as minus half the difference of
            // opposing margins. Example: Left -80 and Right 0 give X = 40; equal Top and Bottom
            // give Y = 0.
            _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;
            _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
        }
        /// <summary>
        /// Drags the top-right handle. Dragging right makes dx negative, so width is start width
        /// minus dx and the right margin gets +dx. Height behaves as in the top-left case, and the
        /// left and bottom edges stay anchored.
        /// </summary>
        private void Ui_tbMainImgEdgeNE_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured != sender)
                return;

            ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
            double dx = ptEdgeMoveBefore.X - ptEdgeMoveAfter.X;
            double dy = ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y;

            // Height clamp, identical to the top-left case because height still grows with dy.
            if (2 > sizeOrigImage.Height + dy || 20000 < sizeOrigImage.Height + dy)
            {
                if (2 > sizeOrigImage.Height + dy)
                    dy = 2 - sizeOrigImage.Height;
                else
                    dy = 20000 - sizeOrigImage.Height;
            }
            // Width clamp, mirrored: dx = Width - 2 makes Width - dx equal 2, and dx = Width -
            // 20000 makes it equal 20000.
            if (2 > sizeOrigImage.Width - dx || 20000 < sizeOrigImage.Width - dx)
            {
                if (2 > sizeOrigImage.Width - dx)
                    dx = sizeOrigImage.Width - 2;
                else
                    dx = sizeOrigImage.Width - 20000;
            }

            // Left Shift keeps the starting aspect ratio, as in the other corners.
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                ui_imgMainView.Height = sizeOrigImage.Height + dy;
                ui_imgMainView.Width = sizeOrigImage.Width - dx;

                // If the drag is relatively taller than the start, width is derived from height;
                // otherwise height is derived from width.
                if (ui_imgMainView.Height / ui_imgMainView.Width > sizeOrigImage.Height / sizeOrigImage.Width)
                {
                    ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    // The right margin, not the left, absorbs the derived width change, keeping
                    // the left edge fixed.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top - dy,
                        marginOrigImage.Right - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Bottom);
                }
                else
                {
                    ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    // The top margin takes the derived height change and the right margin takes
                    // dx, so the bottom-left corner holds.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top - (ui_imgMainView.Height - sizeOrigImage.Height),
                        marginOrigImage.Right + dx,
                        marginOrigImage.Bottom);
                }

                // Re-clamp, as for the other corners. Only the top and right margins are
                // recomputed, since those are the edges this handle moves.
                if (ui_imgMainView.Height >= 20000 || ui_imgMainView.Width >= 20000)
                {
                    if (sizeOrigImage.Height > sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 20000;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 20000;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top - (ui_imgMainView.Height - sizeOrigImage.Height),
                        marginOrigImage.Right - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Bottom);
                }
                else if (ui_imgMainView.Height <= 2 || ui_imgMainView.Width <= 2)
                {
                    // Underflow pins the shorter starting side to 2 and scales the other.
                    if (sizeOrigImage.Height < sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 2;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 2;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top - (ui_imgMainView.Height - sizeOrigImage.Height),
                        marginOrigImage.Right - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Bottom);
                }
            }
            else
            {
                // Free resize: height grows with dy, width shrinks with dx, and the top and right
                // margins follow.
                ui_imgMainView.Height = sizeOrigImage.Height + dy;
                ui_imgMainView.Width = sizeOrigImage.Width - dx;
                ui_imgMainView.Margin = new Thickness(
                    marginOrigImage.Left,
                    marginOrigImage.Top - dy,
                    marginOrigImage.Right + dx,
                    marginOrigImage.Bottom);
            }
            // Keeps _imageMovingPoint in step with the margins just set.
            _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;
            _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
        }

        /// <summary>
        /// Drags the bottom-left handle. Dy is subtracted here, so dragging down (negative dy)
        /// increases height and adds dy to the bottom margin. Width behaves as in the top-left
        /// case, and the top and right edges stay anchored.
        /// </summary>
        private void Ui_tbMainImgEdgeSW_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured != sender)
                return;

            ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
            double dx = ptEdgeMoveBefore.X - ptEdgeMoveAfter.X;
            double dy = ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y;

            // Height clamp, mirrored for subtraction. Example: start height 300 with dy 350 gives
            // dy = 298, which leaves height 2.
            if (2 > sizeOrigImage.Height - dy || 20000 < sizeOrigImage.Height - dy)
            {
                if (2 > sizeOrigImage.Height - dy)
                    dy = sizeOrigImage.Height - 2;
                else
                    dy = sizeOrigImage.Height - 20000;
            }
            // Width clamp, identical to the top-left case.
            if (2 > sizeOrigImage.Width + dx || 20000 < sizeOrigImage.Width + dx)
            {
                if (2 > sizeOrigImage.Width + dx)
                    dx = 2 - sizeOrigImage.Width;
                else
                    dx = 20000 - sizeOrigImage.Width;
            }

            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                ui_imgMainView.Height = sizeOrigImage.Height - dy;
                ui_imgMainView.Width = sizeOrigImage.Width + dx;

                // Height wins when the drag made the shape relatively taller; width is then
                // derived from it.
                if (ui_imgMainView.Height / ui_imgMainView.Width > sizeOrigImage.Height / sizeOrigImage.Width)
                {
                    ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    // The left margin takes the derived width change and the bottom margin takes
                    // dy, so the top-right corner holds.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Top,
                        marginOrigImage.Right,
                        marginOrigImage.Bottom + dy);
                }
                else
                {
                    ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    // Width wins. The bottom margin moves by the derived height change instead of
                    // dy.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - dx,
                        marginOrigImage.Top,
                        marginOrigImage.Right,
                        marginOrigImage.Bottom - (ui_imgMainView.Height - sizeOrigImage.Height));
                }

                // Re-clamp after the aspect step. Only the left and bottom margins move.
                if (ui_imgMainView.Height >= 20000 || ui_imgMainView.Width >= 20000)
                {
                    if (sizeOrigImage.Height > sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 20000;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 20000;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Top,
                        marginOrigImage.Right,
                        marginOrigImage.Bottom - (ui_imgMainView.Height - sizeOrigImage.Height));
                }
                else if (ui_imgMainView.Height <= 2 || ui_imgMainView.Width <= 2)
                {
                    // Underflow pins the shorter starting side to 2 and scales the other.
                    if (sizeOrigImage.Height < sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 2;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 2;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Top,
                        marginOrigImage.Right,
                        marginOrigImage.Bottom - (ui_imgMainView.Height - sizeOrigImage.Height));
                }
            }
            else
            {
                // Free resize: the left margin follows dx and the bottom margin follows dy.
                ui_imgMainView.Height = sizeOrigImage.Height - dy;
                ui_imgMainView.Width = sizeOrigImage.Width + dx;
                ui_imgMainView.Margin = new Thickness(
                    marginOrigImage.Left - dx,
                    marginOrigImage.Top,
                    marginOrigImage.Right,
                    marginOrigImage.Bottom + dy);
            }
            // Keeps _imageMovingPoint in step with the margins just set.
            _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;
            _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
        }

        /// <summary>
        /// Drags the bottom-right handle. Both deltas are subtracted from the start size and added
        /// to the right and bottom margins, so only the top-left corner stays anchored. Example:
        /// dragging 30 right and 20 down gives dx -30 and dy -20, so a 400x300 start becomes
        /// 430x320.
        /// </summary>
        private void Ui_tbMainImgEdgeSE_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured != sender)
                return;

            ptEdgeMoveAfter = e.GetPosition(ui_grdMainView);
            double dx = ptEdgeMoveBefore.X - ptEdgeMoveAfter.X;
            double dy = ptEdgeMoveBefore.Y - ptEdgeMoveAfter.Y;

            // Height clamp for the subtracted dy.
            if (2 > sizeOrigImage.Height - dy || 20000 < sizeOrigImage.Height - dy)
            {
                if (2 > sizeOrigImage.Height - dy)
                    dy = sizeOrigImage.Height - 2;
                else
                    dy = sizeOrigImage.Height - 20000;
            }
            // Width clamp for the subtracted dx.
            if (2 > sizeOrigImage.Width - dx || 20000 < sizeOrigImage.Width - dx)
            {
                if (2 > sizeOrigImage.Width - dx)
                    dx = sizeOrigImage.Width - 2;
                else
                    dx = sizeOrigImage.Width - 20000;
            }

            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                ui_imgMainView.Height = sizeOrigImage.Height - dy;
                ui_imgMainView.Width = sizeOrigImage.Width - dx;

                // Chooses the winning side by comparing the new ratio with the starting one.
                if (ui_imgMainView.Height / ui_imgMainView.Width > sizeOrigImage.Height / sizeOrigImage.Width)
                {
                    ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    // The right margin takes the derived width change and the bottom margin takes
                    // dy.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top,
                        marginOrigImage.Right - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Bottom + dy);
                }
                else
                {
                    ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    // The right margin takes dx and the bottom margin takes the derived height
                    // change.
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top,
                        marginOrigImage.Right + dx,
                        marginOrigImage.Bottom - (ui_imgMainView.Height - sizeOrigImage.Height));
                }

                // Re-clamp after the aspect step. Only the right and bottom margins move.
                if (ui_imgMainView.Height >= 20000 || ui_imgMainView.Width >= 20000)
                {
                    if (sizeOrigImage.Height > sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 20000;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 20000;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top,
                        marginOrigImage.Right - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Bottom - (ui_imgMainView.Height - sizeOrigImage.Height));
                }
                else if (ui_imgMainView.Height <= 2 || ui_imgMainView.Width <= 2)
                {
                    // Underflow pins the shorter starting side to 2 and scales the other.
                    if (sizeOrigImage.Height < sizeOrigImage.Width)
                    {
                        ui_imgMainView.Height = 2;
                        ui_imgMainView.Width = ui_imgMainView.Height * sizeOrigImage.Width / sizeOrigImage.Height;
                    }
                    else
                    {
                        ui_imgMainView.Width = 2;
                        ui_imgMainView.Height = ui_imgMainView.Width * sizeOrigImage.Height / sizeOrigImage.Width;
                    }
                    ui_imgMainView.Margin = new Thickness(
                        marginOrigImage.Left,
                        marginOrigImage.Top,
                        marginOrigImage.Right - (ui_imgMainView.Width - sizeOrigImage.Width),
                        marginOrigImage.Bottom - (ui_imgMainView.Height - sizeOrigImage.Height));
                }
            }
            else
            {
                // Free resize: the right and bottom margins follow the deltas directly.
                ui_imgMainView.Height = sizeOrigImage.Height - dy;
                ui_imgMainView.Width = sizeOrigImage.Width - dx;
                ui_imgMainView.Margin = new Thickness(
                    marginOrigImage.Left,
                    marginOrigImage.Top,
                    marginOrigImage.Right + dx,
                    marginOrigImage.Bottom + dy);
            }
            // Keeps _imageMovingPoint in step with the margins just set.
            _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;
            _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
        }

        /// <summary>
        /// Reloads the temporary photo list from the database and rebinds the thumbnail list, the
        /// position counter and the start guide. Each row is wrapped in a CustomDataRow that is
        /// given this control, and the raw table is kept in PhotoTable.
        /// </summary>
        private void UpdateTempList(bool bIsAnimation = true)
        {
            // The query arguments 2L, PLAYLIST_UNIT and "PhotoTempList" are passed unchanged to
            // _dbManager.
            DataTable dt = _dbManager.GetPlayListItemsTable(2L, DBManager._tableEnum.PLAYLIST_UNIT, "PhotoTempList");
            ObservableCollection<CustomDataRow> collection = new ObservableCollection<CustomDataRow>();

            foreach (DataRow row in dt.Rows)
            {
                collection.Add(new CustomDataRow(row, this));
            };

            // A new collection replaces the whole bound list rather than editing the existing one.
            ui_lsvImageThumbnail.DataContext = collection;
            PhotoTable = dt;

            // The counter reads as position/total and is read after the new collection is
            // assigned. Example: "3/10" when the third of ten items is selected. With no
            // selection, the first part is the Res.IVW_NoAlbumSelect text.
            string nowindex = ui_lsvImageThumbnail.SelectedIndex < 0 ? Res.IVW_NoAlbumSelect : Math.Max(ui_lsvImageThumbnail.SelectedIndex + 1, 0).ToString();
            ui_tbThumbnailNum.Text = String.Format("{0}/{1}", nowindex, Math.Max(ui_lsvImageThumbnail.Items.Count, 0));

            // The start guide is visible only when the table has no rows.
            if (dt.Rows.Count == 0)
            {
                ui_grdStartGuide.Visibility = Visibility.Visible;
            }
            else
            {
                ui_grdStartGuide.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Zoom-in starts from the current scale: the displayed area divided by the bitmap's pixel
        /// area, times 100, plus 15. Example: a 1000x800 bitmap shown at 500x400 gives 0.25, so
        /// DoZoomInOutByPercent receives 40.
        /// </summary>
        private void BtnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Without a source there is no pixel size to divide by.
            if (ui_imgMainView.Source == null)
                return;
            // The handler unhooks itself for the duration and rehooks at the end. If either call
            // in between throws, it stays unhooked.
            ui_btnZoomIn.Click -= BtnZoomIn_Click;

            // The cast requires Source to be a BitmapSource; any other ImageSource type throws
            // InvalidCastException.
            double scale = (ui_imgMainView.ActualWidth * ui_imgMainView.ActualHeight) / ((((BitmapSource)ui_imgMainView.Source).PixelWidth) * (((BitmapSource)ui_imgMainView.Source).PixelHeight));

            DoZoomInOutByPercent(scale * 100 + 15);
            showThumbnailprocessing(" " + Res.IEW_ZOOM_IN);
            ui_btnZoomIn.Click += BtnZoomIn_Click;
        }

        /// <summary>
        /// Same scale as zoom-in but minus 15, floored at 0. Example: a scale of 0.1 gives -5,
        /// which is passed on as 0.
        /// </summary>
        private void BtnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source == null)
                return;
            // Unhooked and rehooked around the work, as in zoom-in.
            ui_btnZoomOut.Click -= BtnZoomOut_Click;

            double scale = (ui_imgMainView.ActualWidth * ui_imgMainView.ActualHeight) / ((((BitmapSource)ui_imgMainView.Source).PixelWidth) * (((BitmapSource)ui_imgMainView.Source).PixelHeight));

            DoZoomInOutByPercent(Math.Max(scale * 100 - 15, 0));
            showThumbnailprocessing(" " + Res.IEW_ZOOM_OUT);
            ui_btnZoomOut.Click += BtnZoomOut_Click;
        }

        /// <summary>
        /// Opens the slide show window, or closes it when the timer is running. With an empty
        /// thumbnail list it does nothing.
        /// </summary>
        public void Show_Click(object sender, RoutedEventArgs e)
        {
            if (ui_lsvImageThumbnail.Items.Count == 0)
                return;

            // Toggle branch: while the timer runs, the call closes the open slide window instead
            // of opening another.
            if (timerSShow.IsEnabled)
            {
                if(slideScreen!=null)
                    slideScreen.Close();
            }
            else
            {
                // The selection is saved, cleared with UnselectAll, then restored (or set to the
                // first thumbnail when none was selected), so SelectedItem names the image the
                // slide show opens on.
                int selectedIndex = ui_lsvImageThumbnail.SelectedIndex;
                this.BlankMainView();
                this.ui_lsvImageThumbnail.UnselectAll();
                
                if (selectedIndex == -1)
                    ui_lsvImageThumbnail.SelectedIndex = 0;
                else
                    ui_lsvImageThumbnail.SelectedIndex = selectedIndex;                
                CustomDataRow asistEntity = ui_lsvImageThumbnail.SelectedItem as CustomDataRow;
                
                // The window opens on that file. Its buttons are wired to the handlers below,
                // which drive the same timer and the thumbnail selection.
                slideScreen = new SlideFullScreen(asistEntity.FilePath);
                slideScreen.ui_btnFullPlay.Click += ui_btnFullPlay_Click;
                slideScreen.ui_btnFullStop.Click += ui_btnFullStop_Click;
                slideScreen.ui_btnFullPrev.Click += ui_btnFullPrev_Click;
                slideScreen.ui_btnFullNext.Click += ui_btnFullNext_Click;
                slideScreen.ui_btnFullSetting.Click += ui_btnFullSetting_Click;

                // The slide window is wrapped in a frame that cannot be moved. Its Closed event
                // runs SlideScreen_Closing, which undoes the timer setup done here.
                SubFrame subSlide = new MessageBoxFrame(slideScreen, Res.IVW_SlideShow);
                subSlide.IsMovable = false;
                slideScreen.SubFrameInstance = subSlide;
                slideScreen.SubFrameInstance.Closed += SlideScreen_Closing;

                //timer start
                timerSShow.Tick += TimerSShow_Tick;

                // The interval comes from the registry under _lastOpenPathRegistryKey: FAST 2s,
                // SLOW 5s, VERY_SLOW 10s, and any other value 3s. The setting is read again for
                // each comparison.
                if (RegistryManager.GetSlideShowAnimInterval(_lastOpenPathRegistryKey) == RegistryManager.SlideShowAnimInterval.FAST)
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(2);
                }
                else if (RegistryManager.GetSlideShowAnimInterval(_lastOpenPathRegistryKey) == RegistryManager.SlideShowAnimInterval.SLOW)
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(5);
                }
                else if (RegistryManager.GetSlideShowAnimInterval(_lastOpenPathRegistryKey) == RegistryManager.SlideShowAnimInterval.VERY_SLOW)
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(10);
                }
                else
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(3);
                }
                // The timer starts before the frame is popped up.
                timerSShow.Start();


                WidgetEventAgent.PopupSubFrame(this, subSlide, false);
            }
        }

        /// <summary>
        /// A running show is stopped with an on-screen notice, then the settings view opens over
        /// the slide window on its tab at index 1. The timer is not restarted here; the play button
        /// resumes it.
        /// </summary>
        private void ui_btnFullSetting_Click(object sender, RoutedEventArgs e)
        {
            if (timerSShow.IsEnabled)
            {
                // FadeTextBlock puts a bottom-aligned notice on the slide window. Each stop adds a
                // new child to ui_grdSlideMain.
                FadeTextBlock animText = new FadeTextBlock();
                animText.Text = " " + Res.IVW_SlideshowStop;
                animText.VerticalAlignment = VerticalAlignment.Bottom;
                slideScreen.ui_grdSlideMain.Children.Add(animText);
                timerSShow.Stop();
            }

            // The settings view gets its own frame, and the frame is stored on the view through
            // SubFrameInstance.
            ViewerSetting vs = new ViewerSetting();
            SubFrame sf = new MessageBoxFrame(vs, Res.CMN_Setting);
            vs.SubFrameInstance = sf;
            vs.ui_spnTopPanel.SelectedIndex = 1;
            WidgetEventAgent.PopupSubFrame(slideScreen, sf, true);

        }

        /// <summary>
        /// A manual step first stops auto-advance, then moves the selection forward with
        /// wrap-around. Example: with 5 items, index 4 goes to 0.
        /// </summary>
        private void ui_btnFullNext_Click(object sender, RoutedEventArgs e)
        {
            if (timerSShow.IsEnabled)
            {
                FadeTextBlock animText = new FadeTextBlock();
                animText.Text = " " + Res.IVW_SlideshowStop;
                animText.VerticalAlignment = VerticalAlignment.Bottom;
                slideScreen.ui_grdSlideMain.Children.Add(animText);
                timerSShow.Stop();
            }

            if (ui_lsvImageThumbnail.SelectedIndex + 1 >= ui_lsvImageThumbnail.Items.Count)
                ui_lsvImageThumbnail.SelectedIndex = 0;
            else
                ui_lsvImageThumbnail.SelectedIndex += 1;

            // The selection drives the slide window: the newly selected row's FilePath is loaded
            // into it.
            CustomDataRow asistEntity = ui_lsvImageThumbnail.SelectedItem as CustomDataRow;
            slideScreen.LoadToMain(asistEntity.FilePath);
        }

        /// <summary>
        /// Like next, but steps backward. Index 0 wraps to Count - 1.
        /// </summary>
        private void ui_btnFullPrev_Click(object sender, RoutedEventArgs e)
        {
            if (timerSShow.IsEnabled)
            {
                FadeTextBlock animText = new FadeTextBlock();
                animText.Text = " " + Res.IVW_SlideshowStop;
                animText.VerticalAlignment = VerticalAlignment.Bottom;
                slideScreen.ui_grdSlideMain.Children.Add(animText);
                timerSShow.Stop();
            }

            if (ui_lsvImageThumbnail.SelectedIndex - 1 < 0)
                ui_lsvImageThumbnail.SelectedIndex = ui_lsvImageThumbnail.Items.Count - 1;
            else
                ui_lsvImageThumbnail.SelectedIndex -= 1;

            // Loads the newly selected row's file into the slide window.
            CustomDataRow asistEntity = ui_lsvImageThumbnail.SelectedItem as CustomDataRow;
            slideScreen.LoadToMain(asistEntity.FilePath);
        }


        /// <summary>
        /// Stops auto-advance and shows the stop notice. It does nothing when the timer is already
        /// stopped.
        /// </summary>
        private void ui_btnFullStop_Click(object sender, RoutedEventArgs e)
        {
            if (timerSShow.IsEnabled)
            {
                FadeTextBlock animText = new FadeTextBlock();
                animText.Text = " " + Res.IVW_SlideshowStop;
                animText.VerticalAlignment = VerticalAlignment.Bottom;
                slideScreen.ui_grdSlideMain.Children.Add(animText);
                timerSShow.Stop();
            }
        }

        /// <summary>
        /// Resumes auto-advance only when stopped. The interval is read from the registry again, so
        /// a speed changed in settings takes effect on resume.
        /// </summary>
        private void ui_btnFullPlay_Click(object sender, RoutedEventArgs e)
        {
            if (!timerSShow.IsEnabled)
            {
                FadeTextBlock animText = new FadeTextBlock();
                animText.Text = " " + Res.IVW_SlideshowStart;
                animText.VerticalAlignment = VerticalAlignment.Bottom;
                slideScreen.ui_grdSlideMain.Children.Add(animText);
                if (RegistryManager.GetSlideShowAnimInterval(_lastOpenPathRegistryKey) == RegistryManager.SlideShowAnimInterval.FAST)
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(2);
                }
                else if (RegistryManager.GetSlideShowAnimInterval(_lastOpenPathRegistryKey) == RegistryManager.SlideShowAnimInterval.SLOW)
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(5);
                }
                else if (RegistryManager.GetSlideShowAnimInterval(_lastOpenPathRegistryKey) == RegistryManager.SlideShowAnimInterval.VERY_SLOW)
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(10);
                }
                else
                {
                    timerSShow.Interval = TimeSpan.FromSeconds(3);
                }
                timerSShow.Start();
            }
        }

        /// <summary>
        /// Runs when the slide frame closes. It detaches Tick (undoing the subscription made in
        /// Show_Click), stops the timer, clears slideScreen and forces a garbage collection.
        /// </summary>
        private void SlideScreen_Closing(object sender, SubFrameCloseEventArgs e)
        {
            timerSShow.Tick -= TimerSShow_Tick;
            if (timerSShow.IsEnabled)
            {
                timerSShow.Stop();
            }
            
            slideScreen = null;
            GC.Collect();

            // Only _ui_bdrSeparator is null-checked; when it is set, both it and _ui_bdrWidget are
            // made visible again.
            if (_ui_bdrSeparator != null)
            {
                _ui_bdrSeparator.Visibility = Visibility.Visible;
                _ui_bdrWidget.Visibility = Visibility.Visible;
            }
        }

        #endregion
    }
}
