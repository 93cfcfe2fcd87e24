/*
 * Lets the user choose a crop region of the image at ImagePath. On load the bitmap is shown, and
 * once layout settles the capture box is centred over it. Dragging ui_CaptureArea moves the box,
 * and corner thumbs whose Tag holds a Direction resize it with equal width and height changes.
 * After each change the box is kept inside the displayed image and copied into rectGeometry.
 * Registering scales that rectangle to original pixels, sets DialogResult and closes. The rotate
 * buttons turn rotateTrans and track RotationCount, which also picks the resize cursors.
 */
namespace Phonebook.Popup
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Kies.UI.Dialogs;
    using Point = System.Windows.Point;
    using Rect = System.Windows.Rect;
    using Size = System.Windows.Size;
    using Vector = System.Windows.Vector;

    /// <summary>
    /// Image crop popup
    /// </summary>
    public partial class PhonebookImageCropPopUp : UserControl, IPopupFrame
    {
        /// <summary>
        /// Image original size
        /// </summary>
        private double originalImageWitdh = 0;
        private double originalImageHeight = 0;
        /// <summary>
        /// True while the pointer is over a corner thumb (set on enter, cleared on leave); it stops
        /// a left-button press from switching to the move cursor during a resize.
        /// </summary>
        private bool IsResizing = false;
        /// <summary>
        /// Accumulated rotation in degrees, never wrapped: five left clicks leave it at 450.
        /// </summary>
        private double currentAngle = 0;

        /// <summary>
        /// Read in the Loaded handler through new Uri(string), so it must be set before the control
        /// loads and must be an absolute path or URI; a null or relative value throws there.
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// Quarter-turns derived from currentAngle, keeping the sign because C# % does: one left
        /// click gives 1, one right click gives -1, two right clicks give -2.
        /// </summary>
        public int RotationCount { get; set; }
        /// <summary>
        /// XPoint, YPoint and CropSizeLength are written only by the register handler, in pixels of
        /// the original bitmap.
        /// </summary>
        public double XPoint { get; set; }
        public double YPoint { get; set; }
        public double CropSizeLength { get; set; }

        public PhonebookImageCropPopUp()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PhonebookImageCropPopUp_Loaded);
        }

        public PhonebookImageCropPopUp(string imagePath) : this()
        {
            this.ImagePath = imagePath;
        }

        private void PhonebookImageCropPopUp_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage bmpImage = new BitmapImage();
                // BitmapImage only accepts UriSource between BeginInit and EndInit; EndInit starts
                // the load with the settings made in between.
                bmpImage.BeginInit();
                bmpImage.UriSource = new Uri(this.ImagePath);
                bmpImage.EndInit();
                ui_imgProfile.Source = bmpImage;
                ui_imgCrop.Source = bmpImage;

                // Set Crop image original width and height
                originalImageWitdh = bmpImage.PixelWidth;
                // PixelWidth is the bitmap's size in pixels, independent of how large it is drawn;
                // the register handler divides it by the displayed width to get the scale.
                originalImageHeight = bmpImage.PixelHeight;

                // Dispatcher delays to execute the process after drawing is completed
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() => {
                    // Centres the box using rendered sizes, which are only reliable after layout:
                    // a 400-wide image and a 200-wide box give left = 100.
                    var x = (ui_imgProfile.ActualWidth - ui_CaptureBox.ActualWidth) / 2;
                    var y = (ui_imgProfile.ActualHeight - ui_CaptureBox.ActualHeight) / 2;
                    Canvas.SetLeft(ui_CaptureBox, x);
                    Canvas.SetTop(ui_CaptureBox, y);
                    this.UpdateLayout();
                    UpdateCropboxImage();
                }));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void OnRegistClick(object sender, RoutedEventArgs e)
        {
            // Converts displayed units to original pixels using the width ratio alone, applied to
            // both axes: a 1200-pixel-wide image shown 400 wide gives 3, so a box at left 50
            // yields XPoint 150.
            double scaleValue = originalImageWitdh / ui_imgProfile.ActualWidth;

            this.XPoint = rectGeometry.Rect.Left * scaleValue;
            this.YPoint = rectGeometry.Rect.Top * scaleValue;
            this.CropSizeLength = rectGeometry.Rect.Width * scaleValue;

            this.DialogResult = true;
            this.Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #region Thumb event handle
        private void OnRightRotate(object sender, RoutedEventArgs e)
        {
            RotateImage(-90);
        }

        private void OnLeftRotate(object sender, RoutedEventArgs e)
        {
            RotateImage(90);
        }

        private void RotateImage(double angle)
        {
            // Example: left, left, right gives angles 90, 180, 90 and RotationCount 1, 2, 1; the
            // transform receives the raw accumulated angle.
            currentAngle += angle;

            this.RotationCount = (int)(currentAngle / 90) % 4;
            rotateTrans.Angle = currentAngle;            
        }

        private void ui_CaptureArea_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the capture area shows the move cursor unless a corner thumb is under the
            // pointer, in which case the resize cursor stays.
            if (IsResizing == false)
            {
                this.Cursor = Cursors.ScrollAll;
            }
        }

        private void ui_CaptureArea_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            UpdateCropboxImage();
        }

        private void ui_CaptureArea_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double left = Canvas.GetLeft(ui_CaptureBox);
            left += e.HorizontalChange;

            double top = Canvas.GetTop(ui_CaptureBox);
            top += e.VerticalChange;

            // Room left for the box inside the image: with image 400 and box 200 the left edge
            // stays within 0..200, so a drag to 250 stops at 200.
            double width = ui_imgProfile.ActualWidth - ui_CaptureBox.ActualWidth;
            double height = ui_imgProfile.ActualHeight - ui_CaptureBox.ActualHeight;

            left = CompensateValue(left, 0, width);
            top = CompensateValue(top, 0, height);

            Canvas.SetLeft(ui_CaptureBox, left);
            Canvas.SetTop(ui_CaptureBox, top);

            UpdateCropboxImage();
        }

        private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            if (thumb != null)
            {
                // Capturing the mouse keeps the thumb receiving moves and the release even when
                // the pointer leaves it during a fast drag.
                thumb.CaptureMouse();
            }
        }

        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            if (thumb != null)
            {
                thumb.ReleaseMouseCapture();
            }

            UpdateCropboxImage();
        }

        private void Thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            Direction direction = Direction.NONE;

            Thumb thumb = sender as Thumb;
            direction = (Direction)thumb.Tag;
            IsResizing = true;

            UpdateMouseCusorStyle(direction);
        }

        private void Thumb_MouseLeave(object sender, MouseEventArgs e)
        {
            IsResizing = false;
            UpdateMouseCusorStyle(Direction.NONE);
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Direction direction = Direction.NONE;

            Thumb thumb = sender as Thumb;
            direction = (Direction)thumb.Tag;

            double horizontalChange = e.HorizontalChange;
            double verticalChange = e.VerticalChange;
            // Equalises the changes first so width and height move by the same amount before the
            // box is resized.
            SetDeltaValue(direction, ref horizontalChange, ref verticalChange);

            UpdateCaptureBoxSize(direction, horizontalChange, verticalChange);
            UpdateCropboxImage();

            // Marked handled so the routed DragDelta stops bubbling here and enclosing elements do
            // not also react to the resize.
            e.Handled = true;

            return;
        }

        private void UpdateMouseCusorStyle(Direction direction)
        {
            // NW and SE corners normally use the NW-SE cursor and NE and SW the NE-SW cursor; they
            // swap only when RotationCount % 2 is exactly 1, that is for counts 1 and 3, while -1
            // and -3 give -1 and keep the normal pair.
            switch (direction)
            {
                case Direction.NORTH_WEST:
                    this.Cursor = this.RotationCount % 2 == 1 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                    break;

                case Direction.NORTH_EAST:
                    this.Cursor = this.RotationCount % 2 == 1 ? Cursors.SizeNWSE : Cursors.SizeNESW;
                    break;

                case Direction.SOUTH_WEST:
                    this.Cursor = this.RotationCount % 2 == 1 ? Cursors.SizeNWSE : Cursors.SizeNESW;
                    break;                    

                case Direction.SOUTH_EAST:
                    this.Cursor = this.RotationCount % 2 == 1 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                    break;

                case Direction.NONE:
                default:
                    this.Cursor = Cursors.Arrow;
                    break;
            }
        }

        /// <summary>
        /// Resizes from the dragged corner within the displayed image, whose ActualWidth and
        /// ActualHeight act as bounds. It reads Width and Height rather than ActualWidth, so both
        /// need explicit values, since Auto would make every sum NaN. A move that would leave the
        /// image drops the whole change and keeps the old box.
        /// </summary>
        private void UpdateCaptureBoxSize(Direction direction, double horizontalChange, double verticalChange)
        {
            double currentWidth = ui_CaptureBox.Width;
            double currentHeight = ui_CaptureBox.Height;

            double currentMinBoxWidth = ui_CaptureBox.MinWidth;
            double currentMinBoxHeight = ui_CaptureBox.MinHeight;

            double canvasWidth = ui_imgProfile.ActualWidth;
            double canvasHeight = ui_imgProfile.ActualHeight;

            double currentBoxLeft = Canvas.GetLeft(ui_CaptureBox);
            double currentBoxTop = Canvas.GetTop(ui_CaptureBox);

            // Furthest right the left edge may go and still leave MinWidth: left 50, width 200,
            // MinWidth 40 gives 210; likewise for the top.
            double maxBoxLeftSpace = currentBoxLeft + currentWidth - currentMinBoxWidth;
            double maxBoxTopSpace = currentBoxTop + currentHeight - currentMinBoxHeight;

            // Defaults used if direction matches no case: the box is then set to its minimum size
            // at (0, 0).
            double newBoxWidth = currentMinBoxWidth;
            double newBoxHeight = currentMinBoxHeight;

            double newBoxLeft = 0;
            double newBoxTop = 0;
            switch (direction)
            {
                case Direction.NORTH_WEST:
                    {
                        // Dragging the top-left corner moves the origin by the change and shrinks
                        // the size by it: left 50, width 200 and a change of 10 give left 60,
                        // width 190.
                        newBoxWidth = currentWidth - horizontalChange;
                        newBoxHeight = currentHeight - verticalChange;

                        newBoxLeft = currentBoxLeft + horizontalChange;
                        newBoxTop = currentBoxTop + verticalChange;

                        // A move past the top or left edge of the image drops this change
                        // entirely.
                        if (newBoxLeft < 0 || newBoxTop < 0)
                        {
                            return;
                        }

                        maxBoxLeftSpace = currentBoxLeft + currentWidth - currentMinBoxWidth;
                        maxBoxTopSpace = currentBoxTop + currentHeight - currentMinBoxHeight;

                        newBoxLeft = CompensateValue(newBoxLeft, 0, maxBoxLeftSpace);
                        newBoxTop = CompensateValue(newBoxTop, 0, maxBoxTopSpace);

                        newBoxWidth = CompensateValue(newBoxWidth, currentMinBoxWidth, currentBoxLeft + currentWidth);
                        newBoxHeight = CompensateValue(newBoxHeight, currentMinBoxHeight, currentBoxTop + currentHeight);
                    }

                    break;

                case Direction.NORTH_EAST:
                    {
                        // Top-right corner: width follows the horizontal change, while height and
                        // top work as in the top-left case, since upward changes are negative.
                        newBoxWidth = currentWidth + horizontalChange;
                        newBoxHeight = currentHeight - verticalChange;

                        newBoxLeft = currentBoxLeft;
                        newBoxTop = currentBoxTop + verticalChange;

                        maxBoxTopSpace = currentBoxTop + currentHeight - currentMinBoxHeight;
                        newBoxTop = CompensateValue(newBoxTop, 0, maxBoxTopSpace);

                        // With the box at the top edge, a zero or upward vertical change leaves
                        // the box as it is; growing past the right edge is dropped below.
                        if (currentBoxTop <= 0 && verticalChange <= 0)
                        {
                            return;
                        }

                        if (newBoxWidth > canvasWidth - currentBoxLeft)
                        {
                            return;
                        }

                        newBoxWidth = CompensateValue(newBoxWidth, currentMinBoxWidth, canvasWidth - currentBoxLeft);
                        newBoxHeight = CompensateValue(newBoxHeight, currentMinBoxHeight, currentBoxTop + currentHeight);
                    }

                    break;

                case Direction.SOUTH_WEST:
                    {
                        newBoxWidth = currentWidth - horizontalChange;
                        newBoxHeight = currentHeight + verticalChange;

                        newBoxLeft = currentBoxLeft + horizontalChange;
                        newBoxTop = currentBoxTop;

                        maxBoxLeftSpace = currentBoxLeft + currentWidth - currentMinBoxWidth;
                        newBoxLeft = CompensateValue(newBoxLeft, 0, maxBoxLeftSpace);

                        // Any change is dropped while the box touches the left edge, or when the
                        // new height would pass the bottom of the image.
                        if (currentBoxLeft <= 0 || newBoxHeight > canvasHeight - currentBoxTop)
                        {
                            return;
                        }

                        newBoxWidth = CompensateValue(newBoxWidth, currentMinBoxWidth, currentBoxLeft + currentWidth);
                        newBoxHeight = CompensateValue(newBoxHeight, currentMinBoxHeight, canvasHeight - currentBoxTop);
                    }
                    
                    break;

                case Direction.SOUTH_EAST:
                    {
                        newBoxWidth = currentWidth + horizontalChange;
                        newBoxHeight = currentHeight + verticalChange;

                        newBoxLeft = currentBoxLeft;
                        newBoxTop = currentBoxTop;

                        // Bottom-right corner keeps the origin fixed; growth past the right or
                        // bottom edge drops the change, and shrinking stops at MinWidth and
                        // MinHeight.
                        if (canvasWidth - currentBoxLeft < newBoxWidth || canvasHeight - currentBoxTop < newBoxHeight)
                        {
                            return;
                        }

                        newBoxWidth = CompensateValue(newBoxWidth, currentMinBoxWidth, canvasWidth - currentBoxLeft);
                        newBoxHeight = CompensateValue(newBoxHeight, currentMinBoxHeight, canvasHeight - currentBoxTop);
                    }

                    break;    
            }

            ui_CaptureBox.Width = newBoxWidth;
            ui_CaptureBox.Height = newBoxHeight;
            Canvas.SetLeft(ui_CaptureBox, newBoxLeft);
            Canvas.SetTop(ui_CaptureBox, newBoxTop);
        }

        /// <summary>
        /// Clamps value into [min, max], testing min first: with 0 and 3, -2 gives 0 and 5 gives 3.
        /// </summary>
        private double CompensateValue(double value, double min, double max)
        {
            if (min > value)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
            return value;
        }

        private void SetDeltaValue(Direction direction, ref double horizontalChange, ref double verticalChange)
        {
            // Changes that already match the corner keep the box square, so they are left as they are.
            bool diagonalNwSe = direction == Direction.NORTH_WEST || direction == Direction.SOUTH_EAST;
            if (diagonalNwSe ? horizontalChange == verticalChange : horizontalChange == -verticalChange)
            {
                return;
            }

            // Otherwise the larger change is replaced by the smaller one, with the sign the corner
            // needs: top-left with 10 and 4 gives 4 and 4; top-right with 10 and -4 gives 4 and
            // -4, so width and height both grow by 4.
            switch (direction)
            {
                case Direction.NORTH_WEST:
                    if (Math.Abs(horizontalChange) > Math.Abs(verticalChange))
                    {
                        horizontalChange = verticalChange;
                    }
                    else
                    {
                        verticalChange = horizontalChange;
                    }

                    break;

                case Direction.NORTH_EAST:
                    if (Math.Abs(horizontalChange) > Math.Abs(verticalChange))
                    {
                        horizontalChange = verticalChange * -1;
                    }
                    else
                    {
                        verticalChange = horizontalChange * -1;
                    }
                    break;                

                case Direction.SOUTH_WEST:
                    if (Math.Abs(horizontalChange) > Math.Abs(verticalChange))
                    {
                        horizontalChange = verticalChange * -1;
                    }
                    else
                    {
                        verticalChange = horizontalChange * -1;
                    }
                    break;

                case Direction.SOUTH_EAST:
                    if (Math.Abs(horizontalChange) > Math.Abs(verticalChange))
                    {
                        horizontalChange = verticalChange;
                    }
                    else
                    {
                        verticalChange = horizontalChange;
                    }
                    break;
            }
        }

        private void UpdateCropboxImage()
        {
            // Uses the capture area's rendered size and maps its origin into ui_imgProfile's
            // coordinates, so the rectangle is in displayed-image space whatever the Canvas
            // offset; the register handler scales this same rectangle.
            double captureAreaWidth = ui_CaptureArea.ActualWidth;
            double captureAreaHeight = ui_CaptureArea.ActualHeight;

            Point position = ui_CaptureArea.TranslatePoint(new Point(0, 0), ui_imgProfile);
            Rect rc = new Rect(position, new Size(captureAreaWidth, captureAreaHeight));

            rectGeometry.Rect = rc;
        }

        #endregion
        #region IPopupFrame 멤버

        public event Close Closed;

        /// <summary>
        /// Closes the pop-up is used.
        /// </summary>
        public void Close()
        {
            // Unlike the other popups there is no null check: a Closed handler must be attached
            // before Close is called, or it throws NullReferenceException; SetTitle likewise needs
            // a TitleChange subscriber.
            Closed();
        }

        public event SetTitle TitleChange;

        /// <summary>
        /// Set the pop-up title.
        /// </summary>
        /// <param name="title">The title must be set.</param>
        public void SetTitle(string title)
        {
            TitleChange(title);
        }

        /// <summary>
        /// False until the register handler sets it, so cancel or any other close reads as not
        /// registered.
        /// </summary>
        private bool _dialogResult = false;

        /// <summary>
        ///  Popup Result
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }
        #endregion
    }
}
