/*
 * Lays a dimmed mask with a clear rectangular hole over an image element, plus eight round resize
 * handles, a size label and an overlay image, and turns the selected area of the open image into a
 * mosaic bitmap. The mask's RectInterior holds the current selection: dragging inside the adorner
 * moves it, dragging a handle resizes it through HandleThumb, and SetThumbs then realigns the
 * handles, label and overlay image to it. BpsCrop converts that rectangle to device pixels, crops
 * the open image there, runs the mosaic routine and shows the result in the overlay image. MainUI
 * has to be assigned before the adorner's Loaded event, because the load handler and the scale
 * handling read it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.IO;
using System.Windows.Threading;
using CalleVex.Widget.ImageEditor.Helper;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
	public class MosaicAdorner : Adorner
	{
		/// <summary>
		/// Pixel rectangle, in the open image's coordinates, of the area the last successful
		/// BpsCrop call cut out.
		/// </summary>
		public Int32Rect rcFrom;
		/// <summary>
		/// Mosaic result of the last successful BpsCrop call, also shown in ResizingImage.
		/// </summary>
		public BitmapSource bitmapSource;
		/// <summary>
		/// Passed as the second argument to the mosaic routine by the parameterless BpsCrop; the
		/// other overload overwrites it first.
		/// </summary>
		private int mosaicValue;
		public int MosaicValue { get { return mosaicValue; } set { mosaicValue = value; } }
		
		private const int _cpxThumbWidth = 10;
		/// <summary>
		/// Smallest width or height, in layout units, that a handle drag may leave; HandleThumb
		/// snaps anything at or below it back to this value.
		/// </summary>
		private const double MINIMUMSIZE = 50;

		/// <summary>
		/// The mask's interior rectangle is the one place the selection is kept, and the handles,
		/// label and overlay image are placed from it.
		/// </summary>
		private PuncturedRect _prCropMask;
		private Canvas _cnvThumbs;
		private CropThumb _crtTopLeft, _crtTopRight, _crtBottomLeft, _crtBottomRight;
		private CropThumb _crtTop, _crtLeft, _crtBottom, _crtRight;
		private VisualCollection _vc;
		/// <summary>
		/// Screen DPI read once by the static constructor and used by UnitsToPx to turn layout
		/// units into device pixels.
		/// </summary>
		private static double s_dpiX, s_dpiY;
		private TextBlock FileSizeInfoBlock;
		/// <summary>
		/// Last pointer position over the handle canvas, recorded while the left button is down and
		/// passed on by HandleThumb after clamping.
		/// </summary>
		private Point Movingpoint = new Point();
		public System.Windows.Controls.Image ResizingImage;

		private bool bClickImage = false;

		private double canvasLeft = 0;
		private double canvasTop = 0;


		public Rect ClippingRectangle
		{
			get
			{
				return _prCropMask.RectInterior;
			}
		}

		private bool bfirstdraggingmode;

		public bool bFirstDraggingMode
		{
			get
			{
				return bfirstdraggingmode;
			}
			set
			{
				bfirstdraggingmode = value;
			}
		}

		/// <summary>
		/// Divides font size and handle geometry by the zoom so they keep the same on-screen size;
		/// at scale 2 the label font is halved and each handle's radius drops from 5 to 2.5.
		/// </summary>
		private void UpdateVisual(double scale)
		{
			FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / scale;

			_crtTop.UpdateVisual(scale);
			_crtBottom.UpdateVisual(scale); ;
			_crtLeft.UpdateVisual(scale); ;
			_crtRight.UpdateVisual(scale); ;
			_crtTopLeft.UpdateVisual(scale); ;
			_crtTopRight.UpdateVisual(scale); ;
			_crtBottomLeft.UpdateVisual(scale); ;
			_crtBottomRight.UpdateVisual(scale); ;
		}

		private ImageBase mainui;

		public double _Scale = 1;

		/// <summary>
		/// Assigning also subscribes to ScaleChanged, so the label font follows later zoom changes.
		/// </summary>
		public ImageBase MainUI
		{
			get
			{
				return mainui;
			}
			set
			{
				mainui = value;
				mainui.ScaleChanged += mainui_ScaleChanged;
			}
		}

		/// <summary>
		/// Keeps the label's on-screen size constant by dividing the base font size by the new
		/// zoom, and stores the zoom in _Scale.
		/// </summary>
		void mainui_ScaleChanged(double oldScale, double newScale)
		{
			FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / newScale;
			_Scale = newScale;

		}





		/// <summary>
		/// Builds a rectangle from the four raw edges even if they are reversed; left 100 and right
		/// 40 give x 40 and width 60.
		/// </summary>
		public Rect Rectangle
		{
			get
			{
				double x;
				double y;

				double w;
				double h;


				if (rectangleLeft <= rectangleRight)
				{
					x = rectangleLeft;
					w = rectangleRight - rectangleLeft;
				}
				else
				{
					x = rectangleRight;
					w = rectangleLeft - rectangleRight;
				}

				if (rectangleTop <= rectangleBottom)
				{
					y = rectangleTop;
					h = rectangleBottom - rectangleTop;
				}
				else
				{
					y = rectangleBottom;
					h = rectangleTop - rectangleBottom;
				}

				return new Rect(x, y, w, h);
			}
		}




		/// <summary>
		/// Raw edges taken from the constructor's rectangle; the public setters only change these
		/// fields, and the mask is not updated from them after construction.
		/// </summary>
		protected double rectangleLeft;
		protected double rectangleTop;
		protected double rectangleRight;
		protected double rectangleBottom;


		public double Left
		{
			get
			{
				return (rectangleLeft);
			}
			set
			{
				rectangleLeft = value;
			}
		}

		public double Top
		{
			get
			{
				return (rectangleTop);
			}
			set
			{
				rectangleTop = value;
			}
		}

		public double Right
		{
			get
			{
				return (rectangleRight);
			}
			set
			{
				rectangleRight = value;
			}
		}

		public double Bottom
		{
			get
			{
				return (rectangleBottom);
			}
			set
			{
				rectangleBottom = value;
			}
		}



		/// <summary>
		/// Gets a GDI+ Graphics for the zero window handle to read the screen DPI once per process,
		/// then disposes it.
		/// </summary>
		static MosaicAdorner()
		{
			System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
			s_dpiX = g.DpiX;
			s_dpiY = g.DpiY;
			g.Dispose();
		}
		private Point prevMousePoint = new Point();

		/// <summary>
		/// Bubbling routed event raised after each move, handle resize or RefreshAdornor call so
		/// listeners can read the new rectangle.
		/// </summary>
		public static readonly RoutedEvent CropChangedEvent = EventManager.RegisterRoutedEvent(
			"CropChanged", RoutingStrategy.Bubble,
			typeof(RoutedEventHandler), typeof(MosaicAdorner));

		public event RoutedEventHandler CropChanged
		{
			add
			{
				AddHandler(CropChangedEvent, value);
			}
			remove
			{
				RemoveHandler(CropChangedEvent, value);
			}
		}
		

		/// <summary>
		/// Adding the mask to the visual collection before the handle canvas makes the canvas, with
		/// its handles, label and image, draw over the mask.
		/// </summary>
		public MosaicAdorner(UIElement adornedElement, Rect rcInit, bool bfirstdrag)
		  : base(adornedElement)
		{
			_vc = new VisualCollection(this);

			rectangleLeft = rcInit.Left;
			rectangleTop = rcInit.Top;
			rectangleRight = rcInit.Left + rcInit.Width;
			rectangleBottom = rcInit.Top + rcInit.Height;

			_prCropMask = new PuncturedRect();
			// The mask ignores hit testing so mouse input reaches the adorner and the handle
			// canvas.
			_prCropMask.IsHitTestVisible = false;
			_prCropMask.Opacity = 0.7;
			_prCropMask.RectInterior = Rectangle;
			_vc.Add(_prCropMask);
			bfirstdraggingmode = bfirstdrag;

			_cnvThumbs = new Canvas();
			_cnvThumbs.HorizontalAlignment = HorizontalAlignment.Stretch;
			_cnvThumbs.VerticalAlignment = VerticalAlignment.Stretch;
			_vc.Add(_cnvThumbs);
			_cnvThumbs.PreviewMouseMove += this._cnvThumbs_PreviewMouseMove;

			ResizingImage = new System.Windows.Controls.Image();
			ResizingImage.Source = null;
			ResizingImage.Opacity = 1.0;
			_cnvThumbs.Children.Add(ResizingImage);

			FileSizeInfoBlock = new TextBlock();
			FileSizeInfoBlock.Background = null;
			FileSizeInfoBlock.Foreground = System.Windows.Media.Brushes.Red;
			FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize;
			_cnvThumbs.Children.Add(FileSizeInfoBlock);

			// BuildCorner creates each handle only while its field is still null, so these calls
			// give eight separate handles.
			BuildCorner(ref _crtTop, Cursors.SizeNS);
			BuildCorner(ref _crtBottom, Cursors.SizeNS);
			BuildCorner(ref _crtLeft, Cursors.SizeWE);
			BuildCorner(ref _crtRight, Cursors.SizeWE);
			BuildCorner(ref _crtTopLeft, Cursors.SizeNWSE);
			BuildCorner(ref _crtTopRight, Cursors.SizeNESW);
			BuildCorner(ref _crtBottomLeft, Cursors.SizeNESW);
			BuildCorner(ref _crtBottomRight, Cursors.SizeNWSE);

			// In first-drag mode the handles start hidden and ArrangeOverride does not position
			// them, so the selection can first be dragged out.
			if (bfirstdraggingmode == true)
			{
				_crtTop.Visibility = Visibility.Hidden;
				_crtLeft.Visibility = Visibility.Hidden;
				_crtBottom.Visibility = Visibility.Hidden;
				_crtRight.Visibility = Visibility.Hidden;
				_crtTopLeft.Visibility = Visibility.Hidden;
				_crtTopRight.Visibility = Visibility.Hidden;
				_crtBottomLeft.Visibility = Visibility.Hidden;
				_crtBottomRight.Visibility = Visibility.Hidden;

			}
			_crtBottomLeft.DragDelta += HandleBottomLeft;
			_crtBottomRight.DragDelta += HandleBottomRight;
			_crtTopLeft.DragDelta += HandleTopLeft;
			_crtTopRight.DragDelta += HandleTopRight;
			_crtTop.DragDelta += HandleTop;
			_crtBottom.DragDelta += HandleBottom;
			_crtRight.DragDelta += HandleRight;
			_crtLeft.DragDelta += HandleLeft;

			this.Loaded += new RoutedEventHandler(MosaicAdorner_Loaded);
			rcFrom = new Int32Rect();
		}

		/// <summary>
		/// Hands the main UI to each handle so they follow zoom changes, sizes everything for the
		/// current zoom, and fills the label with the starting width and height.
		/// </summary>
		private void MosaicAdorner_Loaded(object sender, RoutedEventArgs e)
		{
			_crtBottom.MainUI = this.mainui;
			_crtBottomLeft.MainUI = this.mainui;
			_crtBottomRight.MainUI = this.mainui;
			_crtLeft.MainUI = this.mainui;
			_crtRight.MainUI = this.mainui;
			_crtTop.MainUI = this.mainui;
			_crtTopLeft.MainUI = this.mainui;
			_crtTopRight.MainUI = this.mainui;

			UpdateVisual(this.mainui.ImageCanvasScale.X);


			double wid = this.rectangleRight - this.rectangleLeft;
			double height = this.rectangleBottom - this.rectangleTop;

			SetFileSizeTextBlock(rectangleLeft, rectangleTop, wid, height);
			CalleVex.Common.Util.ReferenceMonitor.AddReference(this);
		}
		/// <summary>
		/// Detaches the handle drag handlers and the Loaded handler that the constructor attached.
		/// </summary>
		public void ReleaseEvent()
		{
			_crtBottomLeft.DragDelta -= HandleBottomLeft;
			_crtBottomRight.DragDelta -= HandleBottomRight;
			_crtTopLeft.DragDelta -= HandleTopLeft;
			_crtTopRight.DragDelta -= HandleTopRight;
			_crtTop.DragDelta -= HandleTop;
			_crtBottom.DragDelta -= HandleBottom;
			_crtRight.DragDelta -= HandleRight;
			_crtLeft.DragDelta -= HandleLeft;
			this.Loaded -= new RoutedEventHandler(MosaicAdorner_Loaded);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);

		}
		/// <summary>
		/// Stores the press position and the overlay image's current canvas offset so the first
		/// OnMouseMove measures its delta from here.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			prevMousePoint = e.GetPosition(this);
			canvasLeft = Canvas.GetLeft(ResizingImage);
			canvasTop = Canvas.GetTop(ResizingImage);
			base.OnMouseDown(e);



		}
		/// <summary>
		/// While the left button is held, moves the selection by the pointer delta without changing
		/// its size, keeping it inside the mask's laid-out area.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{


			Point curMousePoint = e.GetPosition(this);
			if (e.LeftButton == MouseButtonState.Pressed)
			{

				double deltaW = curMousePoint.X - prevMousePoint.X;
				double deltaH = curMousePoint.Y - prevMousePoint.Y;



				Rect rc = _prCropMask.RectInterior;


				double w = rc.Width;
				double h = rc.Height;

				double l = rc.Left + deltaW;
				// Right edge clamp: mask width 500, selection width 100, left 380 moved by +50
				// gives 430, and 430 + 100 reaches 500, so left becomes 400.
				if (_prCropMask.ActualWidth <= l + w)
				{
					l = _prCropMask.ActualWidth - w;
				}
				// Runs after the right-edge clamp, so a selection wider than the mask ends at left
				// 0.
				if (l <= 0)
					l = 0;


				double t = rc.Top + deltaH;
				if (_prCropMask.ActualHeight <= t + h)
				{
					t = _prCropMask.ActualHeight - h;
				}
				if (t <= 0)
					t = 0;

				Canvas.SetLeft(ResizingImage, l);
				Canvas.SetTop(ResizingImage, t);

				canvasLeft = Canvas.GetLeft(ResizingImage);
				canvasTop = Canvas.GetTop(ResizingImage);


				// The moved rectangle keeps the old width and height; only the position changes.
				rc = new Rect(l, t, w, h);


				_prCropMask.RectInterior = rc;

				// Same placement as SetThumbs: corner handles on the corners, edge handles on the
				// edge midpoints, and the label at the top-left.
				_crtBottomRight.SetPos(rc.Right, rc.Bottom);
				_crtTopLeft.SetPos(rc.Left, rc.Top);
				_crtTopRight.SetPos(rc.Right, rc.Top);
				_crtBottomLeft.SetPos(rc.Left, rc.Bottom);

				_crtTop.SetPos(rc.Left + rc.Width / 2, rc.Top);
				_crtBottom.SetPos(rc.Left + rc.Width / 2, rc.Bottom);
				_crtLeft.SetPos(rc.Left, rc.Top + rc.Height / 2);
				_crtRight.SetPos(rc.Right, rc.Top + rc.Height / 2);

				Canvas.SetLeft(FileSizeInfoBlock, rc.Left);
				Canvas.SetTop(FileSizeInfoBlock, rc.Top);

				this.RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));
				if (mainui == null)
				{
					return;
				}
				// Reports the selection's new top-left corner to the detail canvas.
				mainui.detailCanvas.RefreshFileInfo(new Point(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top));

			}


			// Updated on every move, pressed or not, so the next delta is measured from the latest
			// position rather than from the press point.
			prevMousePoint = curMousePoint;

			base.OnMouseMove(e);
		}



		/// <summary>
		/// With a main UI present and the crop option selected, cuts the image at the current
		/// selection and tells the detail canvas to remove the crop.
		/// </summary>
		private void ResizeConfirmBtn_Click(object sender, RoutedEventArgs e)
		{

			if (mainui == null)
			{
				return;
			}

			if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.CROP)
			{

				mainui.ImageCanvas.CutImage(ClippingRectangle);
				this.mainui.detailCanvas.RemoveCropFromCur();
			}



		}



		/// <summary>
		/// Records the pointer position relative to the handle canvas while the left button is
		/// down, for HandleThumb to pass on.
		/// </summary>
		private void _cnvThumbs_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (bClickImage == false)
				{
					Movingpoint = e.GetPosition(((Canvas)sender));
				}
			}

		}

		/// <summary>
		/// Turns a left/top plus signed width/height into a rectangle with a non-negative width; if
		/// the width is negative the left value moves back by it.
		/// </summary>
		private Rect NormalizeRect(double tl, double tt, double twid, double theight)
		{
			double RCTLeft = 0;
			double RCTTop = 0;
			double RCTWidth = 0;
			double RCTHeight = 0;

			if (tl > (tl + twid))
			{
				RCTLeft = tl - twid;
				RCTWidth = System.Math.Abs(twid);
			}
			else
			{
				RCTLeft = tl;
				RCTWidth = System.Math.Abs(twid);
			}

			if (tt > (theight))
			{
				RCTTop = tt - theight;
				RCTHeight = System.Math.Abs(twid);
			}
			else
			{
				RCTTop = tt;
				RCTHeight = System.Math.Abs(theight);
			}

			return new Rect(RCTLeft, RCTTop, RCTWidth, RCTHeight);

		}

		/// <summary>
		/// Works out a fixed-ratio size from the old size for option codes 7 to 10; any other code
		/// returns an empty size.
		/// </summary>
		private Size GetLastCutSize(int opt, Size oldsize)
		{
			Size lastsize = new Size();


			switch (opt)
			{
				case 7:

					//2:3 가로 세로 비율

					if (oldsize.Width >= oldsize.Height)
					{

						lastsize.Width = oldsize.Width;
						if (lastsize.Width <= 150)
							lastsize.Width = 150;
						lastsize.Height = lastsize.Width * 2 / 3;
					}
					else
					{
						lastsize.Height = oldsize.Height;
						if (lastsize.Height <= 150)
							lastsize.Height = 150;
						lastsize.Width = lastsize.Height * 2 / 3;
					}
					break;
				case 8:
					//4:6(2:3) 엽서
					if (oldsize.Width >= oldsize.Height)
					{
						lastsize.Width = oldsize.Width;

						if (lastsize.Width <= 150)
							lastsize.Width = 150;

						// Here the ratio result is doubled: width 300 gives 300 * 4 / 6 = 200,
						// then height 400.
						lastsize.Height = lastsize.Width * 4 / 6;
						lastsize.Height *= 2;
					}
					else
					{

						lastsize.Height = oldsize.Height;
						if (lastsize.Height <= 150)
							lastsize.Height = 150;
						lastsize.Width = lastsize.Height * 4 / 6;
						lastsize.Width *= 2;
					}
					break;
				case 9:
					//5:7 방명록
					if (oldsize.Width >= oldsize.Height)
					{
						lastsize.Width = oldsize.Width;


						if (lastsize.Width <= 150)
							lastsize.Width = 150;
						lastsize.Height = lastsize.Width * 5 / 7;
					}
					else
					{
						lastsize.Height = oldsize.Height;

						if (lastsize.Height <= 150)
							lastsize.Height = 150;

						lastsize.Width = lastsize.Height * 5 / 7;
					}
					break;
				case 10:
					//8:10 증명 사진 용   
					if (oldsize.Width >= oldsize.Height)
					{
						lastsize.Width = oldsize.Width;

						if (lastsize.Width <= 150)
							lastsize.Width = 150;


						lastsize.Height = lastsize.Width * 8 / 10;
					}
					else
					{
						lastsize.Height = oldsize.Height;

						if (lastsize.Height <= 150)
							lastsize.Height = 150;
						lastsize.Width = lastsize.Height * 8 / 10;
					}
					break;
				default:
					break;
			}

			return lastsize;
		}

		/// <summary>
		/// Shared resize logic for all eight handles. drcL and drcT say how much of the drag moves
		/// the left and top edges, drcW and drcH how much it adds to width and height; the top-left
		/// handle uses (1, 1, -1, -1), so dragging it 10 right moves left by 10 and shrinks width
		/// by 10.
		/// </summary>
		private void HandleThumb(double drcL, double drcT, double drcW, double drcH, double dx, double dy)
		{
			if (mainui == null)
			{
				return;
			}
			Rect rcInterior = _prCropMask.RectInterior;

			// Keeps a size from going negative by shortening the drag: width 60 with drcW -1 and
			// dx 80 would give -20, so dx becomes 60 and the width becomes 0.
			if (rcInterior.Width + drcW * dx < 0)
				dx = -rcInterior.Width / drcW;
			if (rcInterior.Height + drcH * dy < 0)
				dy = -rcInterior.Height / drcH;
			rcInterior = new Rect(
			  rcInterior.Left + drcL * dx,
			  rcInterior.Top + drcT * dy,
			  rcInterior.Width + drcW * dx,
			  rcInterior.Height + drcH * dy);

			// Only the position is clamped at 0; the width and height are not changed here.
			if (rcInterior.Left < 0)
				rcInterior.X = 0;


			if (rcInterior.Top < 0)
				rcInterior.Y = 0;

			bool bFishX = false, bFishY = false;

			// A width at or below the minimum is set to 50 and the previous left edge is restored,
			// so a shrinking left-side drag cannot slide the box along.
			if (rcInterior.Width <= MINIMUMSIZE)
			{
				bFishX = true;
				Rect rcPrev = _prCropMask.RectInterior;
				rcInterior.X = rcPrev.X;
				rcInterior.Width = MINIMUMSIZE;
			}
			if (rcInterior.Height <= MINIMUMSIZE)
			{
				bFishY = true;
				rcInterior.Y = _prCropMask.RectInterior.Y;
				rcInterior.Height = MINIMUMSIZE;

			}


			// The mask is updated first because SetThumbs reads the overlay image's position and
			// size back from it.
			_prCropMask.RectInterior = rcInterior;
			SetThumbs(_prCropMask.RectInterior);

			this.RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));


			// The detail canvas is refreshed unless both width and height were snapped to the
			// minimum; the recorded pointer is first clamped to the adorner's size.
			if ((!bFishX) || (!bFishY))
			{
				double curRight = Canvas.GetRight(mainui.detailCanvas);

				if (Movingpoint.X <= 0)
				{
					Movingpoint.X = 0;
				}

				if (Movingpoint.Y <= 0)
				{
					Movingpoint.Y = 0;
				}

				if (Movingpoint.X >= this.ActualWidth)
				{
					Movingpoint.X = this.ActualWidth;
				}
				if (Movingpoint.Y >= this.ActualHeight)
				{
					Movingpoint.Y = this.ActualHeight;
				}


				mainui.detailCanvas.RefreshFileInfo(Movingpoint);
			}
		}
		/// <summary>
		/// Each handle handler passes its own edge coefficients to HandleThumb together with the
		/// drag's horizontal and vertical change.
		/// </summary>
		private void HandleBottomLeft(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(1, 0, -1, 1, args.HorizontalChange, args.VerticalChange);
		}
		private void HandleBottomRight(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(0, 0, 1, 1, args.HorizontalChange, args.VerticalChange);
		}
		private void HandleTopRight(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(0, 1, 1, -1, args.HorizontalChange, args.VerticalChange);
		}
		private void HandleTopLeft(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(1, 1, -1, -1, args.HorizontalChange, args.VerticalChange);
		}
		/// <summary>
		/// Top and bottom handles have zero width coefficients, so a horizontal drag changes
		/// nothing; left and right handles ignore vertical drags the same way.
		/// </summary>
		private void HandleTop(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(0, 1, 0, -1, args.HorizontalChange, args.VerticalChange);
		}
		private void HandleLeft(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;

			HandleThumb(1, 0, -1, 0, args.HorizontalChange, args.VerticalChange);
		}
		private void HandleRight(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(0, 0, 1, 0, args.HorizontalChange, args.VerticalChange);
		}
		private void HandleBottom(object sender, DragDeltaEventArgs args)
		{
			if (!(sender is CropThumb))
				return;
			HandleThumb(0, 0, 0, 1, args.HorizontalChange, args.VerticalChange);
		}

		/// <summary>
		/// Shrinks the selection to fit the adorned element's new size; width 300 with left 250 and
		/// width 100 gives right 350, so the width is cut to 50.
		/// </summary>
		private void AdornedElement_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			FrameworkElement elt = sender as FrameworkElement;
			Rect rc = _prCropMask.RectInterior;
			bool bChanged = false;
			double l = rc.Left;
			double t = rc.Top;
			double w = rc.Width;
			double h = rc.Height;
			// A selection starting past the right or bottom edge is moved to that edge with a size
			// of zero.
			if (rc.Left > elt.RenderSize.Width)
			{
				l = elt.RenderSize.Width;
				w = 0;
				bChanged = true;
			}
			if (rc.Top > elt.RenderSize.Height)
			{
				t = elt.RenderSize.Height;
				h = 0;
				bChanged = true;
			}
			if (rc.Right > elt.RenderSize.Width)
			{
				w = Math.Max(0, elt.RenderSize.Width - l);
				bChanged = true;
			}
			if (rc.Bottom > elt.RenderSize.Height)
			{
				h = Math.Max(0, elt.RenderSize.Height - t);
				bChanged = true;
			}
			if (bChanged)
				_prCropMask.RectInterior = new Rect(l, t, w, h);
		}

		/// <summary>
		/// Round resize handle that draws itself as a white circle with a black outline and stays
		/// the same on-screen size at any zoom.
		/// </summary>
		private class CropThumb : Thumb
		{
			/// <summary>
			/// Base diameter in layout units; SetPos centers the handle by subtracting half of it.
			/// </summary>
			readonly private int _cpx;
			private double _Radius;
			private double _Thinkness;
			private ImageBase mainui;

			/// <summary>
			/// Assigning subscribes to the main UI's zoom changes so the circle is redrawn at the
			/// new scale.
			/// </summary>
			public ImageBase MainUI
			{
				get
				{
					return mainui;
				}
				set
				{
					mainui = value;
					mainui.ScaleChanged += MainUI_ScaleChanged;
				}
			}

			/// <summary>
			/// Radius starts at half the diameter (10 gives 5); the outline thickness stays zero
			/// until UpdateVisual runs.
			/// </summary>
			internal CropThumb(int cpx)
			{
				_cpx = cpx;
				int diameter = _cpx;
				_Radius = diameter >> 1;


				this.MouseUp += this.CropThumb_MouseUp;
			}
			/// <summary>
			/// Divides radius and outline width by the zoom; at scale 2 a 10-unit handle draws with
			/// radius 2.5 and a 0.5 outline, then redraws.
			/// </summary>
			public void UpdateVisual(double newScale)
			{
				_Radius = _cpx / newScale / 2;
				_Thinkness = 1 / newScale;
				InvalidateVisual();
			}

			private void MainUI_ScaleChanged(double oldScale, double newScale)
			{
				UpdateVisual(newScale);

			}

			/// <summary>
			/// When the button is released, passes the pointer position relative to the handle to
			/// the detail canvas to end the drag.
			/// </summary>
			void CropThumb_MouseUp(System.Object sender, System.Windows.Input.MouseButtonEventArgs e)
			{
				if (this.mainui == null)
				{
					return;
				}
				if (e.ButtonState == MouseButtonState.Released)
				{
					Point p4Mouse = e.GetPosition((UIElement)sender);
					this.mainui.detailCanvas.EndThumbDrag(p4Mouse);
				}
			}

			protected override Visual GetVisualChild(int index)
			{
				return (null);
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				drawingContext.DrawEllipse(Brushes.White,
				  new Pen(Brushes.Black, _Thinkness),
				  new Point(_Radius, _Radius),
				  _Radius, _Radius);
			}
			/// <summary>
			/// Centers the handle on (x, y) by shifting it by half the base diameter; integer
			/// division gives 5 for a diameter of 10.
			/// </summary>
			internal void SetPos(double x, double y)
			{
				Canvas.SetTop(this, y - _cpx / 2);
				Canvas.SetLeft(this, x - _cpx / 2);
			}
		}

		/// <summary>
		/// Realigns the handles, label and overlay image with rc; does nothing until the main UI is
		/// set.
		/// </summary>
		private void SetThumbs(Rect rc)
		{
			if (this.mainui == null)
				return;

			_crtBottomRight.SetPos(rc.Right, rc.Bottom);
			_crtTopLeft.SetPos(rc.Left, rc.Top);
			_crtTopRight.SetPos(rc.Right, rc.Top);
			_crtBottomLeft.SetPos(rc.Left, rc.Bottom);

			_crtTop.SetPos(rc.Left + rc.Width / 2, rc.Top);
			_crtBottom.SetPos(rc.Left + rc.Width / 2, rc.Bottom);
			_crtLeft.SetPos(rc.Left, rc.Top + rc.Height / 2);
			_crtRight.SetPos(rc.Right, rc.Top + rc.Height / 2);

			Canvas.SetLeft(FileSizeInfoBlock, rc.Left);
			Canvas.SetTop(FileSizeInfoBlock, rc.Top);

			ResizingImage.Visibility = Visibility.Visible;


			// The overlay image is placed and sized from the mask's stored rectangle, not from rc.
			Rect rcInterior = _prCropMask.RectInterior;
			Canvas.SetLeft(ResizingImage, rcInterior.Left);
			Canvas.SetTop(ResizingImage, rcInterior.Top);

			ResizingImage.Width = rcInterior.Width;
			ResizingImage.Height = rcInterior.Height;

		}

		/// <summary>
		/// Shows the main preview image in the overlay, stretched uniformly to fit the current
		/// selection.
		/// </summary>
		public void SetResizeBitmap()
		{
			if (mainui == null)
				return;

			Rect rcInterior = _prCropMask.RectInterior;
			ResizingImage.Width = rcInterior.Width;
			ResizingImage.Height = rcInterior.Height;
			ResizingImage.Stretch = System.Windows.Media.Stretch.Uniform;
			ResizingImage.Opacity = 1.0;
			ResizingImage.Source = mainui.previewImage.Source;
		}


		/// <summary>
		/// The mask's outer rectangle always covers the whole adorned element, so the dimming fills
		/// it outside the selection; handles are placed only outside first-drag mode.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{

			Rect rect4Corners = new Rect(0, 0, this.AdornedElement.RenderSize.Width, this.AdornedElement.RenderSize.Height);

			_prCropMask.RectExterior = rect4Corners;


			Rect rcInterior = _prCropMask.RectInterior;
			_prCropMask.Arrange(rect4Corners);
			if (bfirstdraggingmode == false)
				SetThumbs(rcInterior);
			_cnvThumbs.Arrange(rect4Corners);
			return (finalSize);
		}

		/// <summary>
		/// Crops the open image at the selection, applies the mosaic with mosaicValue, and shows
		/// and returns the result; returns null when the pixel area has a zero side.
		/// </summary>
		public BitmapSource BpsCrop()
		{
			Thickness margin = AdornerMargin();

			Rect rcInterior = _prCropMask.RectInterior;


			System.Drawing.Point szInterior = UnitsToPx(rcInterior.Width, rcInterior.Height);
			// The element's margin is added to both the top-left and bottom-right points, so it
			// cancels in their difference and only offsets where the crop starts.
			System.Drawing.Point ptTopLeft = UnitsToPx(rcInterior.Left + margin.Left, rcInterior.Top + margin.Top);
			System.Drawing.Point ptBottomRight = UnitsToPx(
			  this.AdornedElement.RenderSize.Width + margin.Left,
			  this.AdornedElement.RenderSize.Height + margin.Top);

			// Keeps the pixel size within the adorned element: element width 400 at 96 DPI with
			// selection left 350 and width 100 gives min(400 - 350, 100) = 50.
			szInterior.X = Math.Max(Math.Min(ptBottomRight.X - ptTopLeft.X, szInterior.X), 0);
			szInterior.Y = Math.Max(Math.Min(ptBottomRight.Y - ptTopLeft.Y, szInterior.Y), 0);



			if (((szInterior.X == 0) || (szInterior.Y == 0)))
			{
				//단순한 클릭이라면 mosaic영역이 0일지.... 
				return null;
			}
			//Crop한 영역을...이미지로 만들어 그 다음 모자이크 처리를 합시다..


			rcFrom = new Int32Rect(ptTopLeft.X, ptTopLeft.Y, szInterior.X, szInterior.Y);

			System.Drawing.Bitmap bmp = null;
			// The crop uses the full open image data, not the scaled preview, so rcFrom has to be
			// in that image's pixels.
			BitmapSource OpenBmp = CommonMethods.BitmapToBitmapSource(mainui.ImageCanvas.OpenImageData);

			BitmapSource tempBmp = new CroppedBitmap(OpenBmp, rcFrom);

			// The cropped area is PNG-encoded into memory and read back as a
			// System.Drawing.Bitmap, the type the mosaic routine works on.
			PngBitmapEncoder encBmp = new PngBitmapEncoder();
			encBmp.Frames.Add(BitmapFrame.Create(tempBmp));

			using (Stream stream = new System.IO.MemoryStream())
			{
				encBmp.Save(stream);
				bmp = new System.Drawing.Bitmap(stream);
				stream.Dispose();
				stream.Close();
			}

			// The mosaic covers the whole cropped bitmap, from its origin to its full pixel size.
			ImageUtils.ImgUtils.Mosaic(ref bmp, mosaicValue, new System.Drawing.Rectangle(0, 0, szInterior.X, szInterior.Y));

			// The result is converted to a WPF bitmap before the GDI+ bitmap is disposed, and the
			// converted copy is kept in bitmapSource.
			bitmapSource = CommonMethods.BitmapToBitmapSource(bmp);
			//bitmapSource에 이미지를 담아놔야 합니다. 
			bmp.Dispose();

			ResizingImage.Source = bitmapSource;

			return bitmapSource;
		}

		/// <summary>
		/// Same as the parameterless BpsCrop, but stores mosaicval in mosaicValue first and uses it
		/// for the mosaic.
		/// </summary>
		public BitmapSource BpsCrop(int mosaicval)
		{
			mosaicValue = mosaicval;
			Thickness margin = AdornerMargin();

			Rect rcInterior = _prCropMask.RectInterior;


			System.Drawing.Point szInterior = UnitsToPx(rcInterior.Width, rcInterior.Height);
			System.Drawing.Point ptTopLeft = UnitsToPx(rcInterior.Left + margin.Left, rcInterior.Top + margin.Top);
			System.Drawing.Point ptBottomRight = UnitsToPx(
			  this.AdornedElement.RenderSize.Width + margin.Left,
			  this.AdornedElement.RenderSize.Height + margin.Top);

			szInterior.X = Math.Max(Math.Min(ptBottomRight.X - ptTopLeft.X, szInterior.X), 0);
			szInterior.Y = Math.Max(Math.Min(ptBottomRight.Y - ptTopLeft.Y, szInterior.Y), 0);



			if (((szInterior.X == 0) || (szInterior.Y == 0)))
			{
				//단순한 클릭이라면 mosaic영역이 0일지.... 
				return null;
			}
			//Crop한 영역을...이미지로 만들어 그 다음 모자이크 처리를 합시다..


			rcFrom = new Int32Rect(ptTopLeft.X, ptTopLeft.Y, szInterior.X, szInterior.Y);

			System.Drawing.Bitmap bmp = null;
			BitmapSource OpenBmp = CommonMethods.BitmapToBitmapSource(mainui.ImageCanvas.OpenImageData);

			BitmapSource tempBmp = new CroppedBitmap(OpenBmp, rcFrom);

			PngBitmapEncoder encBmp = new PngBitmapEncoder();
			encBmp.Frames.Add(BitmapFrame.Create(tempBmp));

			using (Stream stream = new System.IO.MemoryStream())
			{
				encBmp.Save(stream);
				bmp = new System.Drawing.Bitmap(stream);
				stream.Dispose();
				stream.Close();
			}

			ImageUtils.ImgUtils.Mosaic(ref bmp, mosaicval,new System.Drawing.Rectangle(0,0,szInterior.X, szInterior.Y));

			bitmapSource = CommonMethods.BitmapToBitmapSource(bmp);
			//bitmapSource에 이미지를 담아놔야 합니다. 
			bmp.Dispose();

			ResizingImage.Source = bitmapSource;

			return bitmapSource;
		}
		/// <summary>
		/// Returns the adorned element's margin, or zero margins when it is not a FrameworkElement.
		/// </summary>
		private Thickness AdornerMargin()
		{
			Thickness margin = new Thickness(0);
			if (this.AdornedElement is FrameworkElement)
			{
				margin = ((FrameworkElement)AdornedElement).Margin;
			}
			return (margin);
		}
		/// <summary>
		/// Creates the handle only if the field is still empty, gives it its resize cursor and adds
		/// it to the handle canvas.
		/// </summary>
		private void BuildCorner(ref CropThumb crt, Cursor crs)
		{
			if (crt != null)
				return;


			crt = new CropThumb(_cpxThumbWidth);
			crt.Cursor = crs;
			_cnvThumbs.Children.Add(crt);
		}

		/// <summary>
		/// Converts layout units (1/96 inch) to device pixels and truncates; at 144 DPI, 100 units
		/// become 150 pixels.
		/// </summary>
		private System.Drawing.Point UnitsToPx(double x, double y)
		{
			return new System.Drawing.Point(
			  (int)(x * s_dpiX / 96),
			  (int)(y * s_dpiY / 96));
		}


		/// <summary>
		/// Rotates the size label by 360 minus the image angle, so an angle of 90 gives a
		/// 270-degree rotation.
		/// </summary>
		public void RotateCropRect()
		{
			if (this.mainui == null)
				return;

			RotateTransform r = new RotateTransform(360 - this.mainui.ImageCanvas.ImageAngleValue);
			r.CenterX = this._prCropMask.RectInterior.Top + (this._prCropMask.RectInterior.Height / 2);
			r.CenterY = this._prCropMask.RectInterior.Left + (this._prCropMask.RectInterior.Width / 2);

			r = new RotateTransform(360 - this.mainui.ImageCanvas.ImageAngleValue);
			this.FileSizeInfoBlock.LayoutTransform = r;
		}

		/// <summary>
		/// Moves the label to (x, y) and shows the size as whole numbers; 120.7 by 80.2 reads "120
		/// * 80".
		/// </summary>
		public void SetFileSizeTextBlock(double x, double y, double wid, double height)
		{
			Canvas.SetLeft(FileSizeInfoBlock, x);
			Canvas.SetTop(FileSizeInfoBlock, y);

			double res = wid;
			double res2 = height;
			string str = string.Format("{0:G} * {1:G}", (int)res, (int)res2);
			FileSizeInfoBlock.Text = str;
		}

		/// <summary>
		/// Sets the selection width when opt is 0 or its height when opt is 1; any other opt leaves
		/// it as is but still realigns the handles, raises CropChanged and refreshes the detail
		/// canvas.
		/// </summary>
		public void RefreshAdornor(short opt, double val)
		{
			if (this.mainui == null)
				return;

			if (opt == 0)
			{

				_prCropMask.RectInterior = new Rect(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top, val, _prCropMask.RectInterior.Height);
			}
			else if (opt == 1)
			{
				_prCropMask.RectInterior = new Rect(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top, _prCropMask.RectInterior.Width, val);
			}
			SetThumbs(_prCropMask.RectInterior);

			this.RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));

			mainui.detailCanvas.RefreshFileInfo(new Point(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top));
		}

		/// <summary>
		/// The adorner has two visual children, the mask and the handle canvas, in the order they
		/// were added to _vc.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get
			{
				return (_vc.Count);
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			return (_vc[index]);
		}
	}
}
