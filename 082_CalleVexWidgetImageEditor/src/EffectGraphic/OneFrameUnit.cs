/*
 * Draws one frozen image into a stored rectangle, either tiled along the side whose length matches
 * the image or scaled to fill the rectangle. The constructor copies the rectangle's edges into the
 * inherited bounds fields and then calls RefreshDrawing, so Draw and Contains both work from the
 * inherited Rectangle. Hit testing covers the whole rectangle, and serialization wraps the unit in
 * an ObjectOneFrameUnit.
 */
using System;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
	internal class OneFrameUnit : GraphicsRectangleBase
	{
		private ImageSource FrameImage;

		public ImageSource Frame
		{
			get { return FrameImage; }
			set { FrameImage = value; }
		}

		private bool bstretch = true;
		public bool bStretch
		{
			get { return bstretch; }
			set { bstretch = value; }
		}

		public OneFrameUnit(ImageSource bmp, Rect rect, bool stretchopt)
		{
			// Freeze makes the source read-only so it can be drawn repeatedly; WPF throws here if
			// the source cannot be frozen.
			bmp.Freeze();
			FrameImage = bmp;
			rectangleLeft = rect.Left;
			rectangleTop = rect.Top;
			rectangleRight = rect.Right;
			rectangleBottom = rect.Bottom;
			bstretch = stretchopt;
			RefreshDrawing();
		}

		public override void Draw(DrawingContext drawingContext)
		{
			if (drawingContext == null)
				throw new ArgumentNullException("drawingContext");

			// Tiling happens only when one image side exactly equals the matching rectangle side;
			// if neither matches, nothing is drawn.
			if (bstretch == false)
			{
				Rect drawRect;

				// Tiles run top to bottom, e.g. Top 0, Bottom 250 and image height 100 give rects
				// 0–100, 95–200 and 195–250, the last one shortened so the image is scaled into it
				// rather than cropped.
				if (FrameImage.Width == Rectangle.Width)
				{
					bool bt = true;
					for (double flow = Rectangle.Top; flow < Rectangle.Bottom; flow = flow + FrameImage.Height)
					{
						double height = FrameImage.Height;
						if (flow + height > Rectangle.Bottom)
							height = Rectangle.Bottom - flow;

						// Every tile after the first starts 5 units earlier and grows by 5, so
						// adjacent tiles overlap by 5 units.
						if (bt == true)
						{
							bt = false;
							drawRect = new Rect(Rectangle.Left, flow, FrameImage.Width, height);

						}
						else
							drawRect = new Rect(Rectangle.Left, flow - 5, FrameImage.Width, height + 5);
						drawingContext.DrawImage(FrameImage, drawRect);
					}
				}
				else if (FrameImage.Height == Rectangle.Height)
				{
					// Same scheme as the vertical case, stepping left to right by the image width.
					bool bt = true;
					for (double flow = Rectangle.Left; flow < Rectangle.Right; flow = flow + FrameImage.Width)
					{
						double width = FrameImage.Width;
						if (flow + width > Rectangle.Right)
							width = Rectangle.Right - flow;

						if (bt == true)
						{
							bt = false;
							drawRect = new Rect(flow, Rectangle.Top, width, FrameImage.Height);
						}
						else
						{
							drawRect = new Rect(flow - 5, Rectangle.Top, width + 5, FrameImage.Height);
						}
						drawingContext.DrawImage(FrameImage, drawRect);
					}

				}
			}
			else	// 늘리기가 가능한 경우
			{
				// An exact size match draws once; when only the widths match the height is
				// extended by 5, and in any other mismatch the width is extended by 5.
				if (Rectangle.Width == FrameImage.Width && Rectangle.Height == FrameImage.Height)
					drawingContext.DrawImage(FrameImage, Rectangle);
				else if (Rectangle.Width == FrameImage.Width)
				{
					Rect drawRect = new Rect(Rectangle.Left, Rectangle.Top, Rectangle.Width, Rectangle.Height + 5);
					drawingContext.DrawImage(FrameImage, drawRect);
				}
				else
				{
					Rect drawRect = new Rect(Rectangle.Left, Rectangle.Top, Rectangle.Width + 5, Rectangle.Height);
					drawingContext.DrawImage(FrameImage, drawRect);
				}
			}

		}

		public override bool Contains(Point point)
		{
			return Rectangle.Contains(point);
		}

		public override ObjectBase CreateSerializedObject()
		{
			return new ObjectOneFrameUnit(this);
		}
	}
}
