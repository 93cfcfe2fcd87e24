/*
 * Shows a child element in its own borderless, transparent, non-activating Window owned by the
 * main window, placed on screen beside PlacementTarget. Setting IsOpen to true creates that
 * window, shows it at opacity 0 and moves it to the point from GetPopupPosition. ShowPopup then
 * makes it visible, and setting IsOpen to false hides, empties and closes it. Placement and offset
 * changes call Reposition while a window exists. GetPopupPosition measures the child, flips it to
 * stay within the monitor or parent panel, records the tail side in TailInfo, and raises PrePopup
 * so handlers can adjust HorizontalOffset before the point is final.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using System.Runtime.InteropServices;

namespace CalleVex.UI.Controls
{
	/// <summary>
	/// Records the side on which the popup's pointer tail is drawn, as computed by
	/// GetPopupPosition. Each placement branch sets starting values and changes them when the popup
	/// is moved to the other side of its target.
	/// </summary>
	public class TailInfo
	{
		public TailInfo(int isLeft, int isTop)
		{
			this.IsLeft = isLeft;
			this.IsTop = isTop;
		}

		/// <summary>
		/// Left -1, Center 0, Right 1
		/// </summary>
		public int IsLeft {get;set;}

		/// <summary>
		/// Top -1, Center 0, Bottom 1
		/// </summary>
		public int IsTop { get; set; }
	}

	public delegate void CustomPopupEventHandler(object sender, CustomPopupEventArgs e);


	public class CustomPopupEventArgs : EventArgs
	{
		public TailInfo TailInfo{
			get;
			set;
		}

		public CustomPopupEventArgs(TailInfo tailInfo)
		{
			this.TailInfo = tailInfo;
		}
	}

	public class CustomPopup : System.Windows.FrameworkElement
	{
		#region static field
		/// <summary>
		/// GetScreenBounds passes flag value 2, which is MONITOR_DEFAULTTONEAREST, so a rectangle
		/// lying off every display still resolves to the closest monitor.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "MonitorFromRect", ExactSpelling = true)]
		public static extern IntPtr MonitorFromRect(ref CustomPopup.RECT rect, int flags);

		/// <summary>
		/// The caller fills cbSize before the call, as the Win32 API requires, and the marshaller
		/// copies the monitor rectangles back into info.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetMonitorInfo", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool IntGetMonitorInfo(HandleRef hmonitor, [In, Out] CustomPopup.MONITORINFOEX info);
		#endregion static field

		#region instance field
		/// <summary>
		/// Exists only from IsOpen turning true until it turns false. ShowPopup and HidePopup
		/// dereference it, so they are valid only while IsOpen is true.
		/// </summary>
		private Window _popupWindow;
		#endregion instance field

		#region property definition
		public bool IsOpen
		{
			get { return (bool)this.GetValue(IsOpenProperty); }
			set { this.SetValue(IsOpenProperty, value); }
		}

		public void ShowPopup()
		{
			// Opacity is set to 1 because IsOpen first shows the window invisible.
			this._popupWindow.Opacity = 1;
			this._popupWindow.Show();
		}

		public void HidePopup()
		{
			this._popupWindow.Hide();
		}

		public event CustomPopupEventHandler PrePopup;

		private void CallPrePopup(TailInfo tailInfo)
		{
			// Handlers run synchronously, so GetPopupPosition reads back any HorizontalOffset they
			// set right after this returns.
			if (this.PrePopup != null)
			{
				this.PrePopup(this, new CustomPopupEventArgs(tailInfo));
			}
		}

		public UIElement Child
		{
			get { return (UIElement)this.GetValue(ChildProperty); }
			set { this.SetValue(ChildProperty, value); }
		}

		private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CustomPopup myPopup = (CustomPopup)d;
			bool newIsOpenValue = (bool)e.NewValue;
			if (e.NewValue != e.OldValue)
			{
				if (newIsOpenValue)
				{
					// The window is built once per open. Closing discards it, so each reopen
					// builds a new one.
					if (myPopup._popupWindow == null)
					{
						myPopup._popupWindow = new Window();
						myPopup._popupWindow.AllowsTransparency = true;
						myPopup._popupWindow.Owner = Application.Current.MainWindow;
						myPopup._popupWindow.FlowDirection = Application.Current.MainWindow.FlowDirection;
						myPopup._popupWindow.WindowStyle = WindowStyle.None;
						myPopup._popupWindow.Background = System.Windows.Media.Brushes.Transparent;
						// With ShowActivated false, the main window keeps keyboard focus when the
						// popup appears.
						myPopup._popupWindow.ShowActivated = false;
						myPopup._popupWindow.ShowInTaskbar = false;
						// Child becomes the window's content. An element can have only one logical
						// parent, so it is detached at close to let a later window host it again.
						myPopup._popupWindow.Content = myPopup.Child;
						// SizeToContent makes the window take the child's own size, matching the
						// DesiredSize used for placement.
						myPopup._popupWindow.SizeToContent = SizeToContent.WidthAndHeight;
						myPopup._popupWindow.Opacity = 0;
						

						//IsOpen을 처음 보여줄때는 Popup.Child를 rendering을 하기위해 상관없는 위치에서 한번 띄운다.
						myPopup._popupWindow.Show();
						// Passing true raises PrePopup. The call also stores _tailInfo, which the
						// next lines read.
						Point p = myPopup.GetPopupPosition(myPopup.Placement, true);
						myPopup._popupWindow.Left = p.X;
						
						//myPopup의 위치가 위로 갈 경우 extensionSize만큼 차라리 shadow효과가 시작할 때만큼 좌표를 조정해준다.
						if (myPopup._tailInfo != null && myPopup._tailInfo.IsTop < 0) 
							myPopup._popupWindow.Top = p.Y - myPopup._extentionSize.Height;
						else
							myPopup._popupWindow.Top = p.Y;
					}
				}
				else
				{
					if (myPopup._popupWindow != null)
					{
						myPopup._popupWindow.Hide();
						// Content is cleared before Close so Child is released from this window
						// before the reference is dropped.
						myPopup._popupWindow.Content = null;
						myPopup._popupWindow.Close();
						myPopup._popupWindow = null;
					}
				}
			}
		}

		private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only takes effect while a window exists. Before opening, the new value is read when
			// IsOpen creates the window.
			CustomPopup p = (CustomPopup)d;
			p.Reposition();
		}

		private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Shared by both offset properties. Setting HorizontalOffset inside a PrePopup handler
			// also lands here and repositions an open window, which raises PrePopup again.
			CustomPopup p = (CustomPopup)d;
			p.Reposition();
		}

		private static void OnPlacementTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public System.Windows.Controls.Primitives.PlacementMode Placement
		{
			get { return (System.Windows.Controls.Primitives.PlacementMode)this.GetValue(PlacementProperty); }
			set { this.SetValue(PlacementProperty, value); }
		}

		public FrameworkElement PlacementTarget
		{
			get { return (FrameworkElement)this.GetValue(PlacementTargetProperty); }
			set { this.SetValue(PlacementTargetProperty, value); }
		}

		public double HorizontalOffset
		{
			get { return (double)this.GetValue(HorizontalOffsetProperty); }
			set { this.SetValue(HorizontalOffsetProperty, value); }
		}

		public double VerticalOffset
		{
			get { return (double)this.GetValue(VerticalOffsetProperty); }
			set { this.SetValue(VerticalOffsetProperty, value); }
		}
		#endregion property definition

		#region ctor
		public CustomPopup()
		{
		}
		#endregion ctor


		/// <summary>
		/// Its Height lifts a newly opened window when the tail is on top. A new Size() is 0 by 0,
		/// which gives no lift.
		/// </summary>
		protected Size _extentionSize = new Size();
		#region static methods
		private static void OnChildChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion static methods

		#region methods
		public void Reposition()
		{
			// Sets Top to the raw Y, without the extension-height lift that is applied at first
			// open, and raises PrePopup again.
			if (_popupWindow != null)
			{
				Point p = GetPopupPosition(Placement, true);
				_popupWindow.Left = p.X;
				_popupWindow.Top = p.Y;
			}
		}

		private static bool IsAbsolutePlacementMode(System.Windows.Controls.Primitives.PlacementMode placement)
		{
			System.Windows.Controls.Primitives.PlacementMode placementMode = placement;
			switch (placementMode)
			{
				case System.Windows.Controls.Primitives.PlacementMode.Absolute:
				case System.Windows.Controls.Primitives.PlacementMode.AbsolutePoint:
				case System.Windows.Controls.Primitives.PlacementMode.Mouse:
				case System.Windows.Controls.Primitives.PlacementMode.MousePoint:
				{
					return true;
				}
			}

			return false;
		}

		private Rect GetScreenBounds(Rect boundingBox)
		{
			// Returns the whole monitor area (rcMonitor, not the rcWork work area) in device
			// pixels. If no monitor handle comes back, the zero RECT gives a 0 by 0 rectangle at
			// the origin; if GetMonitorInfo fails, Rect.Empty is returned.
			RECT rECT = new RECT(0, 0, 0, 0);
			RECT r = RECT.FromRect(boundingBox);
			IntPtr intPtr = MonitorFromRect(ref r, 2);
			if (intPtr != IntPtr.Zero)
			{
				MONITORINFOEX mONITORINFOEX = new MONITORINFOEX();
				mONITORINFOEX.cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
				if (!CustomPopup.IntGetMonitorInfo(new HandleRef(null, intPtr), mONITORINFOEX))
				{
					return Rect.Empty;
				}
				rECT = mONITORINFOEX.rcMonitor;
			}
			return rECT.ToRect();
		}

		/// <summary>
		/// The sequential layout mirrors the Win32 structure field for field, with szDevice
		/// marshalled as an inline 32-character array.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]
		public class MONITORINFOEX
		{
			internal int cbSize = Marshal.SizeOf(typeof(CustomPopup.MONITORINFOEX));
			internal CustomPopup.RECT rcMonitor = new CustomPopup.RECT();
			internal CustomPopup.RECT rcWork = new CustomPopup.RECT();
			internal int dwFlags;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			internal char[] szDevice = new char[32];
		}

		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			public static RECT FromRect(Rect rect)
			{
				// Each edge is rounded separately, so width and height come from the rounded edges
				// rather than from a rounded size.
				return new RECT { top = DoubleToInt(rect.Y), left = DoubleToInt(rect.X), bottom = DoubleToInt(rect.Bottom), right = DoubleToInt(rect.Right) };
			}

			public Rect ToRect()
			{
				return new Rect { X = this.left, Y = this.top, Width = this.right - this.left, Height = this.bottom - this.top };
			}

			/// <summary>
			/// Rounds half away from zero: 2.5 becomes 3, -2.5 becomes -3 and 1.4 becomes 1. An
			/// input of 0 gives (int)-0.5, which truncates to 0.
			/// </summary>
			private static int DoubleToInt(double val)
			{
				int result;
				if (0d >= val)
				{
					result = (int)(val - 0.5);
				}
				else
				{
					result = (int)(val + 0.5);
				}
				return result;
			}

			public bool IsEmpty
			{
				get
				{
					// True for zero or negative width or height.
					return this.left >= this.right || this.top >= this.bottom;
				}
			}
		}

		/// <summary>
		/// Returns the top-left corner of the popup in device-independent screen units and stores the tail side. When
		/// no PlacementTarget is set, it returns (0,0) and leaves the stored tail unchanged.
		/// </summary>
		public Point GetPopupPosition(System.Windows.Controls.Primitives.PlacementMode placement, bool callPrePopupEvent)
		{
			Point physicalPoint = new Point();

			FrameworkElement targetElement = this.PlacementTarget;
			if (targetElement != null)
			{
				//targetRect의 width, height는 targetElement 에서 보이는 실제 width, height 이다.
				System.Windows.Point start = targetElement.PointToScreen(new System.Windows.Point(0, 0));
				// The position is in device pixels, while the size stays in the device-independent
				// units of ActualWidth and ActualHeight.
				Rect targetRect = new Rect(start.X, targetElement.PointToScreen(new System.Windows.Point(0, 0)).Y, targetElement.ActualWidth, targetElement.ActualHeight);
				// The bounds of the monitor nearest the target serve as the limit for flipping.
				Rect screenRect = this.GetScreenBounds(targetRect);

				// When a parent panel is set, its on-screen rectangle replaces the monitor as the
				// limit, so the popup flips to stay inside the panel.
				if (_parentPanel != null)
				{
					Point inputPoint = _parentPanel.PointToScreen(new Point(0.0, 0.0));
					screenRect = new Rect(inputPoint.X, _parentPanel.PointToScreen(new System.Windows.Point(0, 0)).Y, _parentPanel.ActualWidth, _parentPanel.ActualHeight);
				}

				// Screen coordinates come in device pixels; they are converted to the
				// device-independent units used by the window position and the child size.
				// ActualWidth and ActualHeight are device-independent already, so only the
				// corners taken from the screen are converted.
				System.Windows.Media.Matrix fromDevice = GetFromDeviceMatrix(targetElement);
				// At 150 percent scaling, TransformFromDevice scales by 1/1.5, so a device corner
				// at (1500, 300) becomes (1000, 200) while the size is kept.
				targetRect = new Rect(fromDevice.Transform(targetRect.TopLeft), targetRect.Size);
				if (_parentPanel != null)
					screenRect = new Rect(fromDevice.Transform(screenRect.TopLeft), screenRect.Size);
				else
					screenRect = Rect.Transform(screenRect, fromDevice);

				// Child must be set. Measuring against a 1000 by 1000 limit fills DesiredSize,
				// which every branch below uses.
				Child.Measure(new System.Windows.Size(1000, 1000));

				TailInfo tailInfo = null;

				// This test reads the Placement property while the later ones read the placement
				// parameter; both callers in this class pass Placement, so they agree. Placements
				// with no branch here leave the point at (0,0) and store a null tail.
				if (this.Placement == System.Windows.Controls.Primitives.PlacementMode.MousePoint)
				{
					//Align Left(Center) or Right
					tailInfo = new TailInfo(1, 1);

					var rawMousePos = MouseUtilities.GetMousePosition(null);
					var mousePos = fromDevice.Transform(new Point(rawMousePos.X, rawMousePos.Y));

					// Example: mouse X 900, child width 200, offset 10, screen right 1000. Since
					// 900 + 200 + 10 = 1110 exceeds 1000, X = 900 - 210 = 690 and the popup sits
					// left of the cursor.
					if (mousePos.X + Child.DesiredSize.Width + this.HorizontalOffset > screenRect.Right)
					{
						//Popup이 화면 우측을 벗어날 경우
						physicalPoint.X = mousePos.X - (Child.DesiredSize.Width + this.HorizontalOffset);

						// The tail moves left only when the flipped popup's center is at or left
						// of the target's center.
						var csum = (physicalPoint.X + Child.DesiredSize.Width / 2);
						var tsum = (targetRect.Left + (targetRect.Right - targetRect.Left) / 2);
						if (csum <= tsum)
						{
							tailInfo.IsLeft = -1;
						}
					}
					else
					{
						physicalPoint.X = mousePos.X + this.HorizontalOffset;
					}

					// Flipping up puts the popup above the cursor and marks the tail as on top.
					if (mousePos.Y + Child.DesiredSize.Height + this.VerticalOffset > screenRect.Bottom)
					{
						physicalPoint.Y = mousePos.Y - Child.DesiredSize.Height + this.VerticalOffset;
						tailInfo.IsTop = -1;
					}
					else
					{
						physicalPoint.Y = mousePos.Y + this.VerticalOffset;
					}

					if (FlowDirectionManager.IsReverse)
					{
						//Popup을 화면 우측에 표시하므로 Poppup width만큼 offset을 조정
						physicalPoint.X = physicalPoint.X - (Child.DesiredSize.Width - 45);//45는 IconButton에서 Tooltip으로 쓰이는 TextBlock의 margin
					}
				}
				else if (placement == System.Windows.Controls.Primitives.PlacementMode.Bottom)
				{
					//Align Left or Right
					tailInfo = new TailInfo(1, 1);

					// Example: target 900 to 960, child width 200, screen right 1000, offset 0.
					// Since 900 + 200 exceeds 1000, X = 960 - 200 = 760, right-aligning popup and
					// target. Its center 860 lies left of the target center 930, so IsLeft becomes
					// -1. Unflipped, X would be 900 and the center 1000 would keep IsLeft at 1.
					if (targetRect.Left + Child.DesiredSize.Width + this.HorizontalOffset > screenRect.Right)
					{
						physicalPoint.X = targetRect.Right - Child.DesiredSize.Width;
					}
					else if (targetRect.Left < screenRect.Left)
					{
						// A target starting left of the limit pins the popup to screen X 0.
						physicalPoint.X = 0;
					}
					else
					{
						physicalPoint.X = targetRect.Left + this.HorizontalOffset;
					}

					
					var csum = (physicalPoint.X + Child.DesiredSize.Width / 2);
					var tsum = (targetRect.Left + (targetRect.Right - targetRect.Left) / 2);
					if (csum <= tsum)
					{
						tailInfo.IsLeft = -1;
					}

					// When there is no room below, the popup's bottom meets the target's top and
					// the tail is marked as on top; VerticalOffset is not added in that case.
					if (targetRect.Bottom + Child.DesiredSize.Height + this.VerticalOffset > screenRect.Bottom)
					{
						physicalPoint.Y = targetRect.Top - Child.DesiredSize.Height;
						tailInfo.IsTop = -1;
					}
					else
					{
						physicalPoint.Y = targetRect.Bottom + this.VerticalOffset;
					}
				}
				else if (placement == System.Windows.Controls.Primitives.PlacementMode.Top)
				{
					//Align Left or Right
					tailInfo = new TailInfo(1, -1);

					// Records a right-edge alignment so that the btnImgHandler shift below is
					// skipped for it.
					bool isRightCorreted = false;

					if (!FlowDirectionManager.IsReverse)
					{
						if (targetRect.Left + Child.DesiredSize.Width + this.HorizontalOffset > screenRect.Right)
						{
							physicalPoint.X = targetRect.Right - Child.DesiredSize.Width;
							isRightCorreted = true;
						}
						else if (targetRect.Left < screenRect.Left)
						{
							physicalPoint.X = 0;
						}
						else
						{
							physicalPoint.X = targetRect.Left + this.HorizontalOffset;
						}
					}
					else
					{
						// In right-to-left layout no right-edge check is made. The checks below
						// adjust X for particular target controls, and a later match overrides an
						// earlier one.
						if (targetRect.Left < screenRect.Left)
						{
							physicalPoint.X = 0;
						}
						else
						{
							physicalPoint.X = targetRect.Left + this.HorizontalOffset; ;
							var isDisConnectButton = targetElement as btnImgHandler;
							if (isDisConnectButton != null && isDisConnectButton.Name == "PART_btnDisconnectDevice")
								physicalPoint.X = targetRect.Right + 70;

							var iswidgetTooltip = targetElement as WidgetIconCtrl;
							if (iswidgetTooltip != null)
								physicalPoint.X -= (Child.DesiredSize.Width + 10);

							var element = targetElement as FrameworkElement;
							if (element != null && element.Tag != null && element.Tag.ToString() == "SettingWidgetToolTip")
								physicalPoint.X = targetRect.Right - 580;
						}
					}

					var csum = (physicalPoint.X + Child.DesiredSize.Width / 2);
					var tsum = (targetRect.Left + (targetRect.Right - targetRect.Left) / 2);
					// The comparison is mirrored in right-to-left layout: there IsLeft becomes -1
					// when the popup's center lies right of the target's center.
					if (csum <= tsum)
					{
						if (!FlowDirectionManager.IsReverse)
							tailInfo.IsLeft = -1;
					}
					else
					{
						//RTL 일 경우.
						if (FlowDirectionManager.IsReverse)
							tailInfo.IsLeft = -1;
					}

					// When the popup would rise past screen Y 0, it is placed below the target
					// instead and the tail moves to the bottom.
					if (targetRect.Top - Child.DesiredSize.Height + this.VerticalOffset < 0) ////VerticalOffset은 보통 0.
					{
						physicalPoint.Y = targetRect.Bottom;
						tailInfo.IsTop = 1;
					}
					else
					{
						physicalPoint.Y = targetRect.Top - Child.DesiredSize.Height + this.VerticalOffset;
					}

					// Applies in both layout directions. In right-to-left layout isRightCorreted
					// stays false, so the shift to the left is always made there.
					if (targetElement as  btnImgHandler != null)
					{
						if (!isRightCorreted)
							physicalPoint.X = physicalPoint.X - 130;

						physicalPoint.Y = physicalPoint.Y + 10;
					}

					var temp = targetElement as FrameworkElement;
					// Forces the tail to the left for this tag, overriding the center comparison
					// above.
					if (temp != null && temp.Tag != null && temp.Tag.ToString() == "SettingWidgetToolTip")
						tailInfo.IsLeft = -1;
				}
				else if (placement == System.Windows.Controls.Primitives.PlacementMode.Right)
				{
					// Both layouts center the popup vertically on the target; for a target at top
					// 100 and height 40 and a child 60 high with no offset, Y = 100 + 20 - 30 =
					// 90. The right-to-left form subtracts VerticalOffset instead of adding it.
					if (FlowDirectionManager.IsReverse)
					{
						tailInfo = new TailInfo(1, 0);
						physicalPoint.X = targetRect.Left - targetRect.Width - Child.DesiredSize.Width + this.HorizontalOffset;
						physicalPoint.Y = targetRect.Top + targetRect.Height / 2 - Child.DesiredSize.Height / 2 - this.VerticalOffset;
						
					}
					else
					{
						tailInfo = new TailInfo(1, 0);
						physicalPoint.X = targetRect.Right + this.HorizontalOffset;
						physicalPoint.Y = targetRect.Top + targetRect.Height / 2 - Child.DesiredSize.Height / 2 + this.VerticalOffset;

						var isMyKiesBtn = targetElement as IconButton;
						// For this named button, a Y above the screen origin is replaced by a
						// fixed value.
						if (physicalPoint.Y < 0 && isMyKiesBtn != null && isMyKiesBtn.Name == "ui_btnMyKiesFolder")
							physicalPoint.Y = 99.07556267101911;

					}
				}
				else if (placement == System.Windows.Controls.Primitives.PlacementMode.Left)
				{
					// The tail is on the left in both layouts. In right-to-left layout X starts at
					// the target's left edge instead of ending there.
					if (FlowDirectionManager.IsReverse)
					{
						tailInfo = new TailInfo(-1, 0);

						physicalPoint.X = targetRect.Left + this.HorizontalOffset;
						physicalPoint.Y = targetRect.Top + targetRect.Height / 2 - Child.DesiredSize.Height / 2 + this.VerticalOffset;
					}
					else
					{
						tailInfo = new TailInfo(-1, 0);

						physicalPoint.X = targetRect.Left - Child.DesiredSize.Width + this.HorizontalOffset;
						physicalPoint.Y = targetRect.Top + targetRect.Height / 2 - Child.DesiredSize.Height / 2 - this.VerticalOffset;
					}
				}

				// Stored for OnIsOpenChanged, which reads it at first open to decide the upward
				// lift.
				_tailInfo = tailInfo;

				if (callPrePopupEvent)
				{
					// Example: the offset is 10 before the event and a handler sets it to 25, so X
					// grows by 15. The vertical position is not recomputed.
					double pastValue = this.HorizontalOffset;
					this.CallPrePopup(tailInfo);
					if (pastValue != this.HorizontalOffset)
						physicalPoint.X = physicalPoint.X - pastValue + this.HorizontalOffset;
				}
			}

			return physicalPoint;
		}

		private static System.Windows.Media.Matrix GetFromDeviceMatrix(System.Windows.Media.Visual visual)
		{
			// A visual with no presentation source gets the identity matrix, so coordinates pass
			// through unscaled.
			PresentationSource source = PresentationSource.FromVisual(visual);
			if (source == null || source.CompositionTarget == null)
				return System.Windows.Media.Matrix.Identity;
			return source.CompositionTarget.TransformFromDevice;
		}
		#endregion methods

		#region dependency properties
		/// <summary>
		/// IsOpen binds two-way by default. Placement defaults to Bottom and both offsets default
		/// to 0, and changes to either offset share one callback.
		/// </summary>
		public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(CustomPopup), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));
		public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(UIElement), typeof(CustomPopup), new FrameworkPropertyMetadata(null, OnChildChanged));
		public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register("Placement", typeof(System.Windows.Controls.Primitives.PlacementMode), typeof(CustomPopup), new FrameworkPropertyMetadata(System.Windows.Controls.Primitives.PlacementMode.Bottom, OnPlacementChanged));
		public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.Register("PlacementTarget", typeof(FrameworkElement), typeof(CustomPopup), new FrameworkPropertyMetadata(null, OnPlacementTargetChanged));
		public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(CustomPopup), new FrameworkPropertyMetadata(0.0, OnOffsetChanged));
		public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(CustomPopup), new FrameworkPropertyMetadata(0.0, OnOffsetChanged));
		#endregion dependency properties

		/// <summary>
		/// When set, its on-screen bounds replace the monitor bounds in GetPopupPosition.
		/// </summary>
		protected System.Windows.FrameworkElement _parentPanel;
		private TailInfo _tailInfo;
	}
}
