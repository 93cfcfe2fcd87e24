/*
 * Overlays a WPF element with a crop selection: a translucent mask with a rectangular hole, an
 * outline, a size label and eight drag thumbs. The mask's RectInterior holds the current crop
 * rectangle. A press and drag inside it moves the rectangle, clamped to the mask. Thumb DragDelta
 * events go through HandleThumb, which resizes the rectangle, enforces a minimum size and an
 * optional preset ratio, repositions the thumbs and raises CropChanged. In first-dragging mode the
 * thumbs stay hidden until the first mouse up. BpsCrop renders the adorned element and cuts the
 * selection out in device pixels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using CalleVex.Widget.ImageEditor.CustomControl;
using CalleVex.Common.Util;
using DrawingGraphics = System.Drawing.Graphics;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
	public class CroppingAdorner : Adorner, ISizeControl
	{
		#region Member Fields
		#region Dependency Properties & Events
		/// <summary>
		/// Bubbling routed event raised after every change to the crop rectangle: moves, thumb
		/// drags and RefreshAdornor.
		/// </summary>
		public static readonly RoutedEvent CropChangedEvent;
		/// <summary>
		/// Shares Shape.FillProperty and is re-registered in the static constructor with a
		/// translucent red default; changes are pushed to the mask's Fill.
		/// </summary>
		public static DependencyProperty FillProperty;
		#endregion Dependency Properties & Events
		/// <summary>
		/// Thumb diameter in layout units at scale 1; CropThumb divides it by the zoom scale.
		/// </summary>
		private const int _cpxThumbWidth = 10;
		private System.Windows.Point ImageClickPt;
		private Rect _currentInnerRect;
		/// <summary>
		/// Lower bound, in layout units, that HandleThumb applies to the width and height.
		/// </summary>
		private const double MINIMUMSIZE = 50;
		private OutlinedRect _outlineLayer;
		private PuncturedRect _prCropMask;
		private Canvas _cnvThumbs;
		private CropThumb _crtTopLeft, _crtTopRight, _crtBottomLeft, _crtBottomRight;
		private CropThumb _crtTop, _crtLeft, _crtBottom, _crtRight;
		private VisualCollection _vc;
		/// <summary>
		/// True only while a press that started inside the crop rectangle is being dragged as a
		/// move. Thumb drags and mouse up clear it.
		/// </summary>
		private bool _isOnlyMove;
		/// <summary>
		/// Pointer position from the previous move step, so each OnMouseMove applies only the
		/// increment since then.
		/// </summary>
		private Point lastPoint;
		/// <summary>
		/// System DPI, read once in the static constructor and used by UnitsToPx and BpsCrop.
		/// </summary>
		private static double s_dpiX;
		private static double s_dpiY;
		private TextBlock FileSizeInfoBlock;
		/// <summary>
		/// Last pointer position over the thumb canvas while the left button is down; HandleThumb
		/// clamps it and reports it to RefreshFileInfo.
		/// </summary>
		private Point Movingpoint;

		bool bClickImage;
		double canvasLeft;
		double canvasTop;

		#region First Dragging
		/// <summary>
		/// first Dragging Mode
		/// </summary>
		private bool bfirstdraggingmode;
		#endregion
		#endregion Member Fields

		/// <summary>
		/// The mask's interior rectangle is the selection that moves, resizes and is cut; the
		/// Left/Top/Right/Bottom edges are not kept in step with it.
		/// </summary>
		public Rect ClippingRectangle
		{
			get
			{
				return _prCropMask.RectInterior;
			}
		}

		public bool bFirstDraggingMode
		{
			get { return bfirstdraggingmode; }
			set { bfirstdraggingmode = value; }
		}

		private ImageBase mainui;

		/// <summary>
		/// Each assignment attaches mainui_ScaleChanged to the new object. It must be set before
		/// Loaded, because CroppingAdorner_Loaded dereferences it.
		/// </summary>
		public ImageBase MainUI
		{
			set
			{
				mainui = value;
				mainui.ScaleChanged += mainui_ScaleChanged;
			}
			get
			{
				return mainui;
			}
		}

		private void UpdateVisual(double scale)
		{
			// Dividing by the zoom scale keeps the label the same size on screen; for example, a
			// setting of 12 at scale 2 gives 6.
			FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / scale;
			_crtTop.UpdateVisual(scale);
			_crtBottom.UpdateVisual(scale);
			_crtLeft.UpdateVisual(scale);
			_crtRight.UpdateVisual(scale);
			_crtTopLeft.UpdateVisual(scale);
			_crtTopRight.UpdateVisual(scale);
			_crtBottomLeft.UpdateVisual(scale);
			_crtBottomRight.UpdateVisual(scale);
		}

		/// <summary>
		/// Rescales only the label and the outline. Each thumb follows the scale through its own
		/// subscription made in CropThumb.MainUI.
		/// </summary>
		private void mainui_ScaleChanged(double oldScale, double newScale)
		{
			FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / newScale;
			_outlineLayer.BorderThickness = ImageEditorCommonSettings.BouncingBoxBorderThickness / newScale;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
		}
		/// <summary>
		/// Builds a rectangle from the four edges, whichever way round they are; left 50 and right
		/// 20 give X 20 and width 30.
		/// </summary>
		public Rect Rectangle
		{
			get
			{
				double xOrigin, yOrigin, width, height;

				if (rectangleLeft <= rectangleRight)
				{
					xOrigin = rectangleLeft;
					width = rectangleRight - rectangleLeft;
				}
				else
				{
					xOrigin = rectangleRight;
					width = rectangleLeft - rectangleRight;
				}
				if (rectangleTop <= rectangleBottom)
				{
					yOrigin = rectangleTop;
					height = rectangleBottom - rectangleTop;
				}
				else
				{
					yOrigin = rectangleBottom;
					height = rectangleTop - rectangleBottom;
				}
				return new Rect(xOrigin, yOrigin, width, height);
			}

		}
		#region Data

		/// <summary>
		/// Within this class only the constructor writes these edges; the drag and move handlers
		/// update the mask's interior instead.
		/// </summary>
		protected double rectangleLeft;
		protected double rectangleTop;
		protected double rectangleRight;
		protected double rectangleBottom;

		public double Left
		{
			get
			{
				return rectangleLeft;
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
				return rectangleTop;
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
				return rectangleRight;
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
				return rectangleBottom;
			}
			set
			{
				rectangleBottom = value;
			}
		}
		

		#endregion Data

		#region Dependency Properties & Events
		public event RoutedEventHandler CropChanged
		{
			add { AddHandler(CropChangedEvent, value); }
			remove { RemoveHandler(CropChangedEvent, value); }
		}
		public Brush Fill
		{
			set
			{
				SetValue(FillProperty, value);
			}
			get
			{
				return (Brush)GetValue(FillProperty);
			}
		}
		private static void FillPropChanged(DependencyObject d,
										  DependencyPropertyChangedEventArgs args)
		{
			CroppingAdorner adorner = d as CroppingAdorner;
			if (adorner != null)
			{
				adorner._prCropMask.Fill = (Brush)args.NewValue;
			}
		}
		/// <summary>
		/// Registers CropChanged and the Fill owner, then reads the system DPI through a GDI+
		/// Graphics for the desktop window handle, disposing it afterwards.
		/// </summary>
		static CroppingAdorner()
		{
			CropChangedEvent = EventManager.RegisterRoutedEvent("CropChanged",
				RoutingStrategy.Bubble, typeof(RoutedEventHandler),
				typeof(CroppingAdorner));
			FillProperty = Shape.FillProperty.AddOwner(typeof(CroppingAdorner));
			Color clrFill = Colors.Red;
			DrawingGraphics dc = DrawingGraphics.FromHwnd(System.IntPtr.Zero);
			s_dpiX = dc.DpiX;
			s_dpiY = dc.DpiY;
			// Initialize fill to translucent red
			clrFill.A = 0x50;
			FillProperty.OverrideMetadata(typeof(CroppingAdorner),
					new PropertyMetadata(new SolidColorBrush(clrFill), new PropertyChangedCallback(FillPropChanged)));
			dc.Dispose();
		}
		#endregion Dependency Properties & Events

		//ISizeControl members
		public bool IsFixedSize
		{
			// True hides all eight thumbs, so the rectangle can only be moved; false shows them
			// all.
			set
			{
				ToggleEdgeThumbs(!value);
				ToggleSideThumbs(!value);
			}
		}

		public bool IsFixedSizeRatio
		{
			// True shows only the corner thumbs; false leaves visibility unchanged.
			set
			{
				if (value)
				{
					ToggleEdgeThumbs(true);
					ToggleSideThumbs(false);
				}
			}
		}

		public void ToggleSideThumbs(bool flag)
		{
			Visibility vis = flag.Convert();
			_crtTop.Visibility = vis;
			_crtLeft.Visibility = vis;
			_crtBottom.Visibility = vis;
			_crtRight.Visibility = vis;

		}
		public void ToggleEdgeThumbs(bool flag)
		{
			Visibility vis = flag.Convert();
			_crtTopLeft.Visibility = vis;
			_crtTopRight.Visibility = vis;
			_crtBottomLeft.Visibility = vis;
			_crtBottomRight.Visibility = vis;
		}


		/// <summary>
		/// rcInit is in the adorned element's coordinates. With bfirstdrag the thumbs start hidden
		/// and OnMouseUp reveals them.
		/// </summary>
		public CroppingAdorner(UIElement adornedElement, Rect rcInit, bool bfirstdrag) : base(adornedElement)
		{
			_vc = new VisualCollection(this);
			rectangleLeft = rcInit.Left;
			rectangleTop = rcInit.Top;
			rectangleRight = rcInit.Left + rcInit.Width;
			rectangleBottom = rcInit.Top + rcInit.Height;
			
			// The mask is not hit-test visible, so presses over the whole area reach the adorner's
			// own mouse overrides.
			_prCropMask = new PuncturedRect();
			_prCropMask.IsHitTestVisible = false;
			_prCropMask.Opacity = 0.7;
			_prCropMask.RectInterior = Rectangle;
			_prCropMask.Fill = Fill;
			// The mask is added before the thumb canvas, so the thumbs, outline and label draw on
			// top of it.
			_vc.Add(_prCropMask);
			bfirstdraggingmode = bfirstdrag;

			_cnvThumbs = new Canvas();
			_cnvThumbs.HorizontalAlignment = HorizontalAlignment.Stretch;
			_cnvThumbs.VerticalAlignment = VerticalAlignment.Stretch;

			_vc.Add(_cnvThumbs);

			_cnvThumbs.PreviewMouseMove += _cnvThumbs_PreviewMouseMove;

			FileSizeInfoBlock = new TextBlock();
			FileSizeInfoBlock.Background = null;
			FileSizeInfoBlock.Foreground = Brushes.Red;
			_cnvThumbs.Children.Add(FileSizeInfoBlock);
			_outlineLayer = new OutlinedRect();
			_cnvThumbs.Children.Add(_outlineLayer);

			// BuildCorner creates a thumb only when the field is still null, so each thumb is
			// built once and added to the canvas once.
			BuildCorner(ref _crtTop, Cursors.SizeNS);
			BuildCorner(ref _crtBottom, Cursors.SizeNS);
			BuildCorner(ref _crtLeft, Cursors.SizeWE);
			BuildCorner(ref _crtRight, Cursors.SizeWE);

			BuildCorner(ref _crtTopLeft, Cursors.SizeNWSE);
			BuildCorner(ref _crtTopRight, Cursors.SizeNESW);
			BuildCorner(ref _crtBottomLeft, Cursors.SizeNESW);
			BuildCorner(ref _crtBottomRight, Cursors.SizeNWSE);

			if (bfirstdraggingmode)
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
			// Thumbs receive MainUI only on Loaded, since it is normally assigned after
			// construction.
			Loaded += CroppingAdorner_Loaded;
			_outlineLayer.BouncingBox = rcInit;
		}

		void CroppingAdorner_Loaded(object sender, RoutedEventArgs e)
		{
			_crtBottom.MainUI = mainui;
			_crtBottomLeft.MainUI = mainui;
			_crtBottomRight.MainUI = mainui;
			_crtLeft.MainUI = mainui;
			_crtRight.MainUI = mainui;
			_crtTop.MainUI = mainui;
			_crtTopLeft.MainUI = mainui;
			_crtTopRight.MainUI = mainui;
			// Sizes the label and thumbs for the current zoom and writes the initial "W * H" text.
			UpdateVisual(mainui.ImageCanvasScale.X);
			SetFileSizeTextBlock(_prCropMask.RectInterior.X, _prCropMask.RectInterior.Y, _prCropMask.RectInterior.Width, _prCropMask.RectInterior.Height);
			ReferenceMonitor.AddReference(this);
		}

		/// <summary>
		/// Detaches the eight DragDelta handlers and the Loaded handler.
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

			Loaded -= CroppingAdorner_Loaded;
		}


		private void ResizingImage_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			Image img = (Image)sender;
			img.ReleaseMouseCapture();
		}

		/// <summary>
		/// While the image holds mouse capture, moves the image and the crop rectangle together by
		/// the pointer delta, clamped so the rectangle stays inside the mask. ImageClickPt is
		/// updated each step so deltas do not accumulate.
		/// </summary>
		private void ResizingImage_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			Image img = (Image)sender;
			if (img.IsMouseCaptured)
			{
				System.Windows.Point currentRectPos = e.GetPosition(null);
				double dx = currentRectPos.X - ImageClickPt.X;
				double dy = currentRectPos.Y - ImageClickPt.Y;
				Rect rc = _prCropMask.RectInterior;
				double width = rc.Width;
				double height = rc.Height;
				var xValue = rc.Left + dx;
				var yValue = rc.Top + dy;
				if (_prCropMask.ActualWidth <= xValue + width)
				{
					xValue = _prCropMask.ActualWidth - width;
				}
				if (xValue <= 0)
				{
					xValue = 0;
				}
				if (_prCropMask.ActualHeight <= yValue + height)
				{
					yValue = _prCropMask.ActualHeight - height;
				}
				if (yValue <= 0)
				{
					yValue = 0;
				}
				img.SetValue(Canvas.LeftProperty, xValue);
				img.SetValue(Canvas.TopProperty, yValue);
				canvasLeft = Canvas.GetLeft(img);
				canvasTop = Canvas.GetTop(img);
				ImageClickPt = currentRectPos;
				rc = new Rect(xValue, yValue, width, height);
				_prCropMask.RectInterior = rc;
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
				RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));

				if (mainui == null)
				{
					return;
				}

				mainui.detailCanvas.RefreshFileInfo(new Point(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top));
			}
		}

		/// <summary>
		/// Records the start point and the image's canvas position, then captures the mouse so
		/// moves keep arriving outside the image.
		/// </summary>
		private void ResizingImage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			Image img = (Image)sender;
			ImageClickPt = e.GetPosition(null);
			canvasLeft = Canvas.GetLeft(img);
			canvasTop = Canvas.GetTop(img);
			img.CaptureMouse();
		}
		/// <summary>
		/// In crop mode, cuts the image to the current selection and then removes the crop.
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
				mainui.detailCanvas.RemoveCropFromCur();
			}
		}
	    /// <summary>
	    /// Tracks the pointer over the thumb canvas during a left-button drag unless bClickImage is
	    /// set; HandleThumb uses this position.
	    /// </summary>
	    private void _cnvThumbs_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if ((e.LeftButton == MouseButtonState.Pressed) && bClickImage == false)
			{
				Movingpoint = e.GetPosition((UIElement)sender);
			}
		}
		private Rect NormalizeRect(double tl, double tt, double twid, double theight)
		{
			double left = 0;
			double top = 0;
			double width = 0;
			double height = 0;

			if (tl > tl + twid)
			{
				left = tl - twid;
				width = Math.Abs(twid);
			}
			else
			{
				left = tl;
				width = Math.Abs(twid);
			}

			if (tt > theight)
			{
				top = tt - theight;
				height = Math.Abs(twid);
			}
			else
			{
				top = tt;
				height = Math.Abs(theight);
			}

			return new Rect(left, top, width, height);
		}
		/// <summary>
		/// Parses the resize combo's selected item text as "&lt;int&gt;x&lt;int&gt;" and derives
		/// the other side from the longer one, as GetImageSizethruSizeOption does; there is no null
		/// check on mainui or the selection.
		/// </summary>
		private Size GetLastCutSize(Size oldsize)
		{
			Size newsize = new Size();

			var selectedItem = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
			string strCroppreset = selectedItem.itemString;
			selectedItem = null;
			int divnum = strCroppreset.IndexOf('x');
			int a = Convert.ToInt32(strCroppreset.Substring(0, divnum));
			int b = Convert.ToInt32(strCroppreset.Substring(divnum + 1));
			if (oldsize.Width >= oldsize.Height)
			{
				newsize.Width = oldsize.Width;
				newsize.Height = (newsize.Width * a) / b;
			}
			else
			{
				newsize.Height = oldsize.Height;
				newsize.Width = (newsize.Height * a) / b;
			}
			return newsize;
		}
		/// <summary>
		/// Ends a move. On the first mouse up in first-dragging mode, shows all thumbs and places
		/// them on the rectangle.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			_isOnlyMove = false;

			lastPoint.X = 0;
			lastPoint.Y = 0;

			if (bfirstdraggingmode)
			{
				bfirstdraggingmode = false;
				_crtTop.Visibility = Visibility.Visible;
				_crtLeft.Visibility = Visibility.Visible;
				_crtBottom.Visibility = Visibility.Visible;
				_crtRight.Visibility = Visibility.Visible;
				_crtTopLeft.Visibility = Visibility.Visible;
				_crtTopRight.Visibility = Visibility.Visible;
				_crtBottomLeft.Visibility = Visibility.Visible;
				_crtBottomRight.Visibility = Visibility.Visible;
				SetThumbs(_prCropMask.RectInterior);
			}

		}

		/// <summary>
		/// A press inside the rectangle starts a move, except in first-dragging mode. Marking it
		/// handled stops later handlers on the route from also acting on it.
		/// </summary>
		protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);

            if (mainui == null)
            {
                return;
            }
			Point posMouse = e.GetPosition(this);
			Rect temprect = _prCropMask.RectInterior;

			if (temprect.Contains(posMouse))
			{
				lastPoint = posMouse;
				if (bfirstdraggingmode)
				{
					_isOnlyMove = false;
				}
				else 
				{ 
					_isOnlyMove = true; 
					mainui.detailCanvas.RefreshFileInfo(new Point(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top));
				}
				e.Handled = true;
				return;
			}

			_isOnlyMove = false;
		}
		protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (mainui == null)
			{
				return;
			}


			// Moves the rectangle by the delta since lastPoint, keeping its size. The right and
			// bottom clamps run before the left and top ones, so 0 wins when the rectangle is
			// larger than the mask. For example, with a mask 400 wide, X at 280, width 100 and a
			// move of +50: 330 + 100 ≥ 400 gives X 300.
			if (e.LeftButton == MouseButtonState.Pressed 
				&& _isOnlyMove == true)
			{
				//New mouse position - Last mouse position ( dif.x,dif.y)
				Point pos = e.GetPosition(this);
				
				var differx = pos.X - lastPoint.X;
				var differy = pos.Y - lastPoint.Y;

				Rect temprect = _prCropMask.RectInterior;
				double width = temprect.Width;
				double height = temprect.Height;
				var xValue = temprect.Left + differx;
				var yValue = temprect.Top + differy;

				double maxWidth = Canvas.GetRight(mainui.detailCanvas);

				if (_prCropMask.ActualWidth <= xValue + width)
				{
					xValue = _prCropMask.ActualWidth - width;
				}

				if (xValue <= 0)
				{
					xValue = 0;
				}

				if (_prCropMask.ActualHeight <= yValue + height)
				{
					yValue = _prCropMask.ActualHeight - height;
				}

				if (yValue <= 0)
				{
					yValue = 0;
				}

				temprect = new Rect(xValue, yValue, width, height);
				_prCropMask.RectInterior = temprect;
				_outlineLayer.BouncingBox = temprect;
				
				// In first-dragging mode the thumbs are hidden, so only the outline follows.
				if (bfirstdraggingmode == false) 
				{ 
					SetThumbs(_prCropMask.RectInterior); 
				}
				RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));


				lastPoint = pos;
				
				mainui.detailCanvas.RefreshFileInfo(new Point(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top));

				return;
			}

			// Without a move in progress, the cursor shows SizeAll over the rectangle and Arrow
			// elsewhere.
			Point posMouse = e.GetPosition(this);
			Rect temprect2 = _prCropMask.RectInterior;
			bool bposition = temprect2.Contains(posMouse);

			if (bposition)
			{
				this.Cursor = Cursors.SizeAll;
			}
			else
			{
				this.Cursor = Cursors.Arrow;
			}
			e.Handled = true;

			return;

		}
		#region Automatic properties
		#endregion

		private Rect CurrentInnerRect
		{
			get { return _currentInnerRect; }
			set { _currentInnerRect = value; }
		}

		#region Thumb Handling

		/// <summary>
		/// The coefficients map the drag delta onto left, top, width and height. The top-left thumb
		/// passes (1, 1, -1, -1), so dx 10 and dy 5 move the origin by (10, 5) and shrink the size
		/// by (10, 5).
		/// </summary>
		private void HandleThumb(double drcL, double drcT, double drcW, double drcH, double dx, double dy)
		{
			if (mainui == null)
			{
				return;
			}

			Rect rc = _prCropMask.RectInterior;
			// Caps the delta so the size reaches 0 instead of going negative. With width 80, drcW
			// -1 and dx 100, dx becomes 80. A zero coefficient never enters this branch, so there
			// is no division by zero.
			if (rc.Width + drcW * dx < 0)
			{
				dx = -rc.Width / drcW;
			}
			if (rc.Height + drcH * dy < 0)
			{
				dy = -rc.Height / drcH;
			}

			rc = new Rect(rc.Left + drcL * dx,
			                     rc.Top + drcT * dy,
			                     rc.Width + drcW * dx,
			                     rc.Height + drcH * dy);
			if(rc.Left < 0)
				rc.X = 0;
			if(rc.Top < 0)
				rc.Y = 0;

			var bWrongWidth = false;
			var bWrongHeight = false;

			// At or below MINIMUMSIZE the side is set to 50, and the origin returns to the
			// previous one so the opposite edge does not drift.
			if (rc.Width <= MINIMUMSIZE)
			{
				bWrongWidth = true;
				rc.X = _prCropMask.RectInterior.X;
				rc.Width = MINIMUMSIZE;
			}
			if (rc.Height <= MINIMUMSIZE)
			{
				bWrongHeight = true;
				rc.Y = _prCropMask.RectInterior.Y;
				rc.Height = MINIMUMSIZE;
			}

			var selectedItem = mainui.ModifyView.CropItem.CroppresetCombo.SelectedItem as ComboBoxItemData;

			// With a fixed preset in crop mode, the height or width is recomputed from the preset
			// ratio while the origin is kept.
			if (selectedItem != null && selectedItem.itemType != SIZETYPE.NONE && selectedItem.itemType != SIZETYPE.FREE)
			{
				if (mainui.detailCanvas.ModifyOption == SELECTEDMENU.CROP)
				{
					Size tempsz = GetImageSizethruSizeOption(new Size(rc.Width, rc.Height));
					rc = new Rect(rc.Left, rc.Top, tempsz.Width, tempsz.Height);
				}

			}

			_prCropMask.RectInterior = rc;

			SetThumbs(_prCropMask.RectInterior);
			RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));

			// File info is refreshed unless both sides hit the minimum. The pointer is clamped to
			// the adorner bounds first.
			if (!bWrongWidth || !bWrongHeight)
			{
				double maxWidth = Canvas.GetRight(mainui.detailCanvas);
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
			_outlineLayer.BouncingBox = _prCropMask.RectInterior;
			_isOnlyMove = false;
		}

		/// <summary>
		/// Parses the crop preset text as "&lt;int&gt;x&lt;int&gt;"; without an 'x', or with
		/// non-numeric parts, Substring or Convert throws. The longer side is kept and the other
		/// becomes kept*a/b. For example, "1x2" with 100x60 keeps width 100 and sets height to 50.
		/// </summary>
		private Size GetImageSizethruSizeOption(Size imageSize)
		{
			if (mainui == null)
			{
				return new Size(0,0);
			}

			Size tempsz = new Size();
			Size retsize = new Size();
			tempsz.Width = imageSize.Width;
			tempsz.Height = imageSize.Height;

			var selectedItem = mainui.ModifyView.CropItem.CroppresetCombo.SelectedItem as ComboBoxItemData;
			string strCroppreset = selectedItem.itemString;
			selectedItem = null;
			int divnum = strCroppreset.IndexOf('x');
			int a = Convert.ToInt32(strCroppreset.Substring(0, divnum));
			int b = Convert.ToInt32(strCroppreset.Substring(divnum + 1));
			if (tempsz.Width >= tempsz.Height)
			{
				retsize.Width = tempsz.Width;
				retsize.Height = (retsize.Width * a) / b;
			}
			else
			{
				retsize.Height = tempsz.Height;
				retsize.Width = (retsize.Height * a) / b;
			}
			return retsize;
		}

		/// <summary>
		/// Left edge and bottom edge follow the pointer.
		/// </summary>
		private void HandleBottomLeft(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(1, 0, -1, 1, args.HorizontalChange,
						args.VerticalChange);
			}
		}
		private void HandleBottomRight(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(0, 0, 1, 1, args.HorizontalChange,
						args.VerticalChange);
			}
		}
		private void HandleTopRight(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(0, 1, 1, -1, args.HorizontalChange,
						args.VerticalChange);
			}
		}
		private void HandleTopLeft(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(1, 1, -1, -1, args.HorizontalChange,
						args.VerticalChange);
			}
		}
		/// <summary>
		/// Edge thumbs zero the coefficients of the other axis, so its delta has no effect.
		/// </summary>
		private void HandleTop(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(0, 1, 0, -1, args.HorizontalChange,
						args.VerticalChange);
			}
		}
		private void HandleLeft(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(1, 0, -1, 0, args.HorizontalChange,
				args.VerticalChange);
			}
		}
		private void HandleRight(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(0, 0, 1, 0, args.HorizontalChange,
						args.VerticalChange);
			}
		}

		private void HandleBottom(object sender, DragDeltaEventArgs args)
		{
			if (sender is CropThumb)
			{
				HandleThumb(0, 0, 0, 1, args.HorizontalChange,
				args.VerticalChange);
			}
		}

		/// <summary>
		/// Clamps the crop rectangle to the new size of the adorned element.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AdornedElement_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			FrameworkElement element = sender as FrameworkElement;

			Rect rcCrop = _prCropMask.RectInterior;
			bool bMove = false;
			double left = rcCrop.Left;
			double top = rcCrop.Top;
			double width = rcCrop.Width;
			double height = rcCrop.Height;

			if (rcCrop.Left > element.RenderSize.Width)
			{
				left = element.RenderSize.Width;
				width = 0;
				bMove = true;
			}

			if (rcCrop.Top > element.RenderSize.Height)
			{
				top = element.RenderSize.Height;
				height = 0;
				bMove = true;
			}

			if (rcCrop.Right > element.RenderSize.Width)
			{
				width = Math.Max(0, element.RenderSize.Width - left);
				bMove = true;
			}

			if (rcCrop.Bottom > element.RenderSize.Height)
			{
				height = Math.Max(0, element.RenderSize.Height - top);
				bMove = true;
			}

			if (bMove == true)
			{
				_prCropMask.RectInterior = new Rect(left, top, width, height);
			}
		}

		/// <summary>
		/// Centres the corner thumbs on the corners and the edge thumbs on the edge midpoints, and
		/// pins the label to the top-left corner. Does nothing until MainUI is set.
		/// </summary>
		private void SetThumbs(Rect rc)
		{
			if (mainui == null)
			{
				return;
			}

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
		}
		#endregion
		public void SetResizeBitmap()
		{
			if (mainui == null)
			{
				return;
			}
		}
		/// <summary>
		/// The mask's exterior always spans the adorned element's render size; the thumbs are
		/// placed on each arrange unless first-dragging mode hides them.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Rect rcAdorner = new Rect(0.0, 0.0, this.AdornedElement.RenderSize.Width, this.AdornedElement.RenderSize.Height);
			_prCropMask.RectExterior = rcAdorner;
			Rect rcInner = _prCropMask.RectInterior;
			_prCropMask.Arrange(rcAdorner);

			if (bfirstdraggingmode == false) 
				SetThumbs(rcInner);
			_cnvThumbs.Arrange(rcAdorner);
			return finalSize;
		}
		/// <summary>
		/// Renders the adorned element, margin included, and cuts out the selection in device
		/// pixels. The crop is clamped to the rendered area, and null is returned when either side
		/// reaches 0. At 96 DPI with margin 10, selection (20, 30, 100, 50) and element 100x60: the
		/// top-left is (30, 40), the bottom-right is (110, 70), and the crop is 80x30.
		/// </summary>
		public BitmapSource BpsCrop()
		{
			Thickness mrgn = AdornerMargin();
			Rect rcInner = _prCropMask.RectInterior;
			//Rect(x,y, Width, Height)
			System.Drawing.Point cropSize = UnitsToPx(rcInner.Width, rcInner.Height);
			System.Drawing.Point ptRenTopLeft = UnitsToPx(rcInner.Left + mrgn.Left,
					rcInner.Top + mrgn.Top);
			System.Drawing.Point ptRenBotRight = UnitsToPx(
					this.AdornedElement.RenderSize.Width + mrgn.Left,
					this.AdornedElement.RenderSize.Height + mrgn.Top);
			cropSize.X = Math.Max(Math.Min(ptRenBotRight.X - ptRenTopLeft.X,
					cropSize.X), 0);
			cropSize.Y = Math.Max(Math.Min(ptRenBotRight.Y - ptRenTopLeft.Y,
					cropSize.Y), 0);
			if (cropSize.X == 0 || cropSize.Y == 0)
			{
				return null;
			}
			Int32Rect rc = new Int32Rect(ptRenTopLeft.X, ptRenTopLeft.Y,
					cropSize.X, cropSize.Y);
			RenderTargetBitmap rtb = new RenderTargetBitmap(
					ptRenBotRight.X, ptRenBotRight.Y, s_dpiX,
					s_dpiY, PixelFormats.Default);
			rtb.Render(AdornedElement);
			return new CroppedBitmap(rtb, rc);
		}
		/// <summary>
		/// Returns the element's Margin when it is a FrameworkElement, otherwise zero. The
		/// selection is in element coordinates, while rendering includes the margin.
		/// </summary>
		private Thickness AdornerMargin()
		{
			Thickness mrgn = new Thickness(0);

			if (AdornedElement is FrameworkElement)
			{
				FrameworkElement fe = (FrameworkElement)AdornedElement;
				mrgn = fe.Margin;
			}

			return mrgn;
		}

		private void BuildCorner(ref CropThumb crt, Cursor crs)
		{
			if (crt != null)
			{
				return;
			}
			crt = new CropThumb(_cpxThumbWidth);
			crt.Cursor = crs;
			_cnvThumbs.Children.Add(crt);
		}

		/// <summary>
		/// Converts layout units at 96 per inch to device pixels, truncating; at 192 DPI, 100
		/// becomes 200.
		/// </summary>
		private System.Drawing.Point UnitsToPx(double x, double y)
		{
			return new System.Drawing.Point((int)(x * s_dpiX / 96.0), (int)(y * s_dpiY / 96.0));
		}
		/// <summary>
		/// Applies a layout rotation of 360 minus the image angle to the size label, which turns it
		/// opposite to the image.
		/// </summary>
		public void RotateCropRect()
		{
			if (mainui == null)
			{
				return;
			}

			var transform = new RotateTransform(360 - mainui.ImageCanvas.ImageAngleValue);
			transform.CenterX = _prCropMask.RectInterior.Left + _prCropMask.RectInterior.Width / 2;
			transform.CenterY = _prCropMask.RectInterior.Top + _prCropMask.RectInterior.Height / 2;
			transform = new RotateTransform(360 - mainui.ImageCanvas.ImageAngleValue);
			FileSizeInfoBlock.LayoutTransform = transform;
		}
		/// <summary>
		/// Writes the size truncated to whole numbers, so 120.7 by 80.2 shows as "120 * 80".
		/// </summary>
		public void SetFileSizeTextBlock(double x, double y, double wid, double height)
		{
			Canvas.SetLeft(FileSizeInfoBlock, x);
			Canvas.SetTop(FileSizeInfoBlock, y);
			var r = string.Format("{0:G} * {1:G}", (int)wid, (int)height);
			FileSizeInfoBlock.Text = r;
		}

		/// <summary>
		/// opt 0 sets the width and opt 1 sets the height, keeping the origin. Any other value only
		/// repositions the thumbs, raises CropChanged and refreshes the label.
		/// </summary>
		public void RefreshAdornor(short opt, double val)
		{
			if (mainui == null)
			{
				return;
			}

			if (opt == 0)
			{
				_prCropMask.RectInterior = new Rect(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top, val, _prCropMask.RectInterior.Height);
			}
			else if(opt == 1)
			{
				_prCropMask.RectInterior = new Rect(_prCropMask.RectInterior.Left, _prCropMask.RectInterior.Top, _prCropMask.RectInterior.Width, val);
			}
			SetThumbs(_prCropMask.RectInterior);
			RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));

			SetFileSizeTextBlock(_prCropMask.RectInterior.X, _prCropMask.RectInterior.Y, _prCropMask.RectInterior.Width, _prCropMask.RectInterior.Height);
		}
		#region Forwarded Properties
		/// <summary>
		/// The adorner owns its visuals through _vc, so the count and the lookup must come from
		/// that collection.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get
			{
				return _vc.Count;
			}
		}
		protected override Visual GetVisualChild(int index)
		{
			return _vc[index];
		}
		#endregion Forwarded Properties

		/// <summary>
		/// Round drag handle drawn as a white disc with a black rim, sized in screen terms by
		/// dividing by the zoom scale.
		/// </summary>
		class CropThumb : Thumb
		{
			private readonly int _cpx;
			private double _Radius;
			private double _Thinkness;
			private ImageBase mainui;

			public ImageBase MainUI
			{
				set
				{
					mainui = value;
					mainui.ScaleChanged += MainUI_ScaleChanged;
				}
				get
				{
					return mainui;
				}
			}
			internal CropThumb(int cpx)
			{
				_cpx = cpx;
				// Starts at half the diameter (10 >> 1 = 5) with zero outline thickness until
				// UpdateVisual runs.
				_Radius = _cpx >> 1;
				this.MouseUp += CropThumb_MouseUp;
			}

			/// <summary>
			/// At scale 2 with diameter 10, the radius is 2.5 and the outline 0.5, so the thumb
			/// keeps the same size on screen.
			/// </summary>
			public void UpdateVisual(double newScale)
			{
				_Radius = _cpx / newScale / 2;
				_Thinkness = 1 / newScale;
				this.InvalidateVisual();
			}

			void MainUI_ScaleChanged(double oldScale, double newScale)
			{
				UpdateVisual(newScale);
			}

			/// <summary>
			/// On release, reports the position relative to the thumb to the detail canvas.
			/// </summary>
			void CropThumb_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
			{
				if (mainui == null)
				{
					return;
				}

				if (e.ButtonState == MouseButtonState.Released)
				{
					Point posMouse = e.GetPosition((UIElement)sender);

					mainui.detailCanvas.EndThumbDrag(posMouse);

				}

			}
			protected override Visual GetVisualChild(int index)
			{
				return null;
			}
			protected override void OnRender(DrawingContext drawingContext)
			{
				drawingContext.DrawEllipse(Brushes.White, new Pen(Brushes.Black, _Thinkness), new Point(_Radius, _Radius), _Radius, _Radius);
			}

			/// <summary>
			/// Offsets by the radius so the thumb's centre lands on (x, y).
			/// </summary>
			internal void SetPos(double x, double y)
			{
				Canvas.SetLeft(this, x - _Radius);
				Canvas.SetTop(this, y - _Radius);
			}
		}
	}
}
