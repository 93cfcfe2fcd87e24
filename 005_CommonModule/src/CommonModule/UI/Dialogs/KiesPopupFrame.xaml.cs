/*
 * Hosts a user control in a popup window and keeps every open popup on a static stack whose top is
 * the most recently shown frame still open. The many Show overloads fill in defaults and lead into
 * two worker overloads. These build the frame, wire the control's optional interfaces, size the
 * window, push it and show it modal or modeless. The static handlers for title, close-button and
 * size changes act on the frame at the top of the stack, not on the sender. The three close paths
 * are window close, the control's Closed event and ClosePopups. Each takes the frame off the stack
 * and re-enables the owner once the stack is empty, and IsEventClosed keeps the window's Closed
 * handler from removing a frame twice.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonModule.Util;
using Microsoft.Win32;

namespace Kies.UI.Dialogs
{
	public partial class KiesPopupFrame : Window
	{
		#region properties & fields

		// 새로 생긴 popupframe을 맨 꼭대기에 노출 시키기 위한 stack
		private static Stack<KiesPopupFrame> PopupFrameStack = new Stack<KiesPopupFrame>();

		/// <summary>
		/// Set only by the full-screen path of Show; PopupFrame_KeyDown closes a frame on Escape
		/// only when this is true.
		/// </summary>
		public bool IsFullScreenMode { get; set; }

		/// <summary>
		/// Set around the Close calls in ipf_Closed and ClosePopups, which have already taken the
		/// frame off the stack, so that PopupFrame_Closed skips its own removal and owner
		/// re-enabling.
		/// </summary>
		static bool IsEventClosed = false;

		/// <summary>
		/// The key of the plug-in that showed this frame (null when none was given); ClosePopups
		/// closes the frames of one key. A new frame takes the key that Show was given.
		/// </summary>
		public string PluginKey { get; private set; }
		/// <summary>
		/// Carries a plug-in key from Show(..., pluginKey) to the next frame the constructor
		/// builds. The constructor clears it, so frames opened later get a null key, even those
		/// opened from inside a modal dialog still blocking that Show.
		/// </summary>
		private static string _showingPluginKey;
		#endregion

		#region 생성자 & 소멸자
		public KiesPopupFrame()
		{
			InitializeComponent();
			IsFullScreenMode = false;
			PluginKey = _showingPluginKey;
			_showingPluginKey = null;
			this.LocationChanged += new EventHandler(KiesPopupFrame_LocationChanged);
			this.Deactivated += new EventHandler(KiesPopupFrame_Deactivated);
			this.Loaded += new RoutedEventHandler(KiesPopupFrame_Loaded);
		}

		/// <summary>
		/// Takes the UI language from the Language value under the running program's current-user
		/// registry key, defaulting to ko-KR when the value is absent; for any other program the
		/// frame keeps its defaults. If the subkey is missing, OpenSubKey gives null, reading Name
		/// throws, and the empty catch leaves language, flow direction and font unchanged.
		/// </summary>
		void KiesPopupFrame_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				RegistryKey Kies_RegKey = null;
				if (Environ.ProgramUsingAgent == Environ.RUNNING_PROGRAM.KIES)
				{//kies
					Kies_RegKey = Registry.CurrentUser.OpenSubKey(Environ.FUS_REG_KIES_PROG_INSTALL_PATH);

				}
				else if (Environ.ProgramUsingAgent == Environ.RUNNING_PROGRAM.EZUPDATER)
				{//ezupdater
					Kies_RegKey = Registry.CurrentUser.OpenSubKey(Environ.FUS_REG_EZUPDTR_INSTALL_PATH);
				}
				else
				{
					return;
				}

				string lang = Registry.GetValue(Kies_RegKey.Name, "Language", "ko-KR") as string;

				// Uppercased so the comparisons below match codes in any case, e.g. "ja-JP"
				// becomes "JA-JP".
				lang = lang.ToUpperInvariant();

				Language = System.Windows.Markup.XmlLanguage.GetLanguage(lang);

				if (lang.Equals("AR-AE") || lang.Equals("HE-IL"))
				{
					FlowDirection = FlowDirection.RightToLeft;
				}

				if (lang.Equals("ZH-CN"))
				{
					FontFamily = new System.Windows.Media.FontFamily("SimSun,Arial");
				}

				if(lang.Equals("JA-JP"))
				{
				    FontFamily = new System.Windows.Media.FontFamily("Meiryo UI, MS PGothic, Arial");
				}

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Forwards deactivation to the hosted control if it implements IPopupFrameDeactivated;
		/// Show adds the control to this panel only on its non-full-screen paths.
		/// </summary>
		private void KiesPopupFrame_Deactivated(object sender, EventArgs e)
		{
			if (ui_panelForUserControl.Children.Count > 0)
			{
				IPopupFrameDeactivated fd = ui_panelForUserControl.Children[0] as IPopupFrameDeactivated;
				if (fd != null)
				{
					fd.Deactivated();
				}
			}
		}

		private void KiesPopupFrame_LocationChanged(object sender, EventArgs e)
		{
			if (ui_panelForUserControl.Children.Count > 0)
			{
				IPopupFrameLocationChange fc = ui_panelForUserControl.Children[0] as IPopupFrameLocationChange;
				if (fc != null)
				{
					fc.LocationChange();
				}
			}
		}
		#endregion

		#region Static 메소드 묶음
		/// <summary>
		/// Per-frame limits read from the primary screen's working area when each frame is
		/// constructed; usercontrol_SizeChanged clamps the frame to them.
		/// </summary>
		public readonly double MAXFRAMEWIDTH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
		public readonly double MAXFRAMEHEIGHT = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;

		/// <summary>
		/// The overload chain fills defaults: empty title, close button shown, not full screen,
		/// centered, modal. The overloads taking modelName end in the worker that also sets
		/// ModelName.
		/// </summary>
		public static bool Show(Window owner, UserControl usercontrol)
		{
			return Show(owner, usercontrol, "");
		}
		public static bool Show(Window owner, UserControl usercontrol, string title)
		{
			return Show(owner, usercontrol, title, true);
		}
		public static bool Show(Window owner, UserControl usercontrol, string title, string modelName)
		{
			return Show(owner, usercontrol, title, modelName, true);
		}
		public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible)
		{
			return Show(owner, usercontrol, title, IsCloseButtonVisible, false);
		}

		public static bool Show(Window owner, UserControl usercontrol, string title, string modelName, bool IsCloseButtonVisible)
		{
			return Show(owner, usercontrol, title, modelName, IsCloseButtonVisible, false);
		}

		public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, bool IsFullScreeenMode)
		{
			return Show(owner, usercontrol, title, IsCloseButtonVisible, IsFullScreeenMode, true);
		}

		public static bool Show(Window owner, UserControl usercontrol, string title, string modelName, bool IsCloseButtonVisible, bool IsFullScreeenMode)
		{
			return Show(owner, usercontrol, title, modelName, IsCloseButtonVisible, IsFullScreeenMode, true);
		}

		public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, bool IsFullScreeenMode, bool IsCenterScreen)
		{
			return Show(owner, usercontrol, title, IsCloseButtonVisible, IsFullScreeenMode, IsCenterScreen, false);
		}

		public static bool Show(Window owner, UserControl usercontrol, string title, string modelName, bool IsCloseButtonVisible, bool IsFullScreeenMode, bool IsCenterScreen)
		{
			return Show(owner, usercontrol, title, modelName, IsCloseButtonVisible, IsFullScreeenMode, IsCenterScreen, false);
		}

		/// <summary>
		/// For a modal frame this blocks until the frame closes and returns the control's
		/// DialogResult if it implements IPopupFrame, otherwise false; a modeless frame returns
		/// false at once.
		/// </summary>
		public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, bool IsFullScreenMode, bool IsCenterScreen, bool IsModeless)
		{
			// While a popup is open, the caller's owner is replaced by the top frame's Owner, so
			// stacked frames share one owner that stays disabled until the stack empties; if that
			// Owner is null, the new frame has none.
			if (PopupFrameStack.Count > 0)//Stack에 쌓인 팝업 갯수
			{
				KiesPopupFrame parentPopupFrame = PopupFrameStack.Peek();
				owner = parentPopupFrame.Owner;
			}

			KiesPopupFrame popupFrame = new KiesPopupFrame();
			// Manual placement is used only with an owner and IsCenterScreen false, so without an
			// owner the fixed-size layout below is still centered on screen.
			popupFrame.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (owner != null)
			{
				popupFrame.Owner = owner;
				if (!IsModeless)
				{
					popupFrame.Owner.IsEnabled = false;						//부모 윈도우 비활성화 
				}
				if (!IsCenterScreen)
				{
					popupFrame.WindowStartupLocation = WindowStartupLocation.Manual;
				}
			}

			KiesPopupFrameVM popupFrameVM = new KiesPopupFrameVM();			//Menu VM ( Title , Close 버튼 )
			popupFrame.DataContext = popupFrameVM;

			popupFrameVM.Title = title;
			popupFrameVM.CloseButtonVisibility = Visibility.Visible;
			if (IsCloseButtonVisible == false)
			{
				popupFrameVM.CloseButtonVisibility = Visibility.Collapsed;
			}

			popupFrame.Closed += new EventHandler(PopupFrame_Closed);
			popupFrame.KeyDown += new System.Windows.Input.KeyEventHandler(PopupFrame_KeyDown);
			IPopupFrame ipfrm = usercontrol as IPopupFrame;
			if (ipfrm != null)
			{
				// ipf_Closed pops the top frame, so this relies on the control's frame still being
				// on top when the control raises Closed.
				ipfrm.Closed += new Close(ipf_Closed);
				ipfrm.TitleChange += new SetTitle(ipf_TitleChange);
				popupFrame.Topmost = ipfrm is IPopupFrameTopmost && ((IPopupFrameTopmost)ipfrm).Topmost;
			}

			IPopupFrameXButton ipfxbtn = usercontrol as IPopupFrameXButton;
			if (ipfxbtn != null)
			{
				ipfxbtn.XButtonEnabled += new SetXButtonEnable(ipfxb_XButtonEnabled);
			}


			//팝업 윈도우 사이즈 조정
			if (IsFullScreenMode)
			{
				// The control replaces the whole window content and the style is cleared, so the
				// frame's panel is not used and no size handler is attached.
				popupFrame.IsFullScreenMode = true;
				popupFrame.WindowStyle = WindowStyle.None;
				popupFrame.WindowState = WindowState.Maximized;
				popupFrame.SizeToContent = SizeToContent.Manual;
				popupFrame.Content = usercontrol;
				popupFrame.Style = null;
			}
			else
			{
				if (IsCenterScreen == false)
				{
					// Fixed layout: width 452, growable to 652; height 217, growable to 469.
					popupFrame.Width = 452;
					popupFrame.MinWidth = popupFrame.Width;
					popupFrame.MaxWidth = popupFrame.Width + 200;

					popupFrame.Height = 217;
					popupFrame.MinHeight = popupFrame.Height;
					popupFrame.MaxHeight = 469;

					if (owner != null)
					{
						// Anchors the frame to the owner's bottom-right corner, 15 above the
						// bottom: an owner at 100,50 sized 1000 by 700 gives Left 100+1000-452 =
						// 648 and Top 50+700-217-15 = 518.
						popupFrame.Left = owner.Left + owner.Width - popupFrame.Width;
						popupFrame.Top = owner.Top + owner.Height - popupFrame.MinHeight - 15;
					}

					popupFrame.bdr_UserControl.HorizontalAlignment = HorizontalAlignment.Stretch;
					popupFrame.bdr_UserControl.VerticalAlignment = VerticalAlignment.Stretch;
					popupFrame.bdr_UserControl.Margin = new Thickness(16, 34, 15, 20);
					popupFrame.ui_panelForUserControl.Children.Add(usercontrol);
				}
				else
				{
					usercontrol.SizeChanged += usercontrol_SizeChanged;
					// Width is NaN when the control sizes itself, so MinWidth is used instead; the
					// frame adds 30 in width and 46 in height, so a 400 by 300 control gives a 430
					// by 346 frame.
					if (double.IsNaN(usercontrol.Width))
					{
						popupFrame.Width = usercontrol.MinWidth + 30;
					}
					else
					{
						popupFrame.Width = usercontrol.Width + 30;
					}

					if (double.IsNaN(usercontrol.Height))
					{
						popupFrame.Height = usercontrol.MinHeight + 46;
					}
					else
					{
						popupFrame.Height = usercontrol.Height + 46;
					}

					popupFrame.ui_panelForUserControl.Width = usercontrol.Width; //2015.03.06_수정 설명 : Bind시 Window크기를 Auto로 설정할 수 없도록 추가
					popupFrame.ui_panelForUserControl.Height = usercontrol.Height;

					popupFrame.ui_panelForUserControl.Children.Add(usercontrol);
				}
			}

			// Pushed before showing because ShowDialog blocks, and the handlers that use Peek
			// (title, close button, size) must already find this frame on top.
			PopupFrameStack.Push(popupFrame);


			if (popupFrameVM.CloseButtonVisibility == Visibility.Collapsed)
			{
				// With the close button hidden, the cancel command is disabled too; this must
				// follow the push because the handler acts on the top frame.
				ipfxb_XButtonEnabled(false);
			}

			bool result = false;
			if (IsModeless)//Modeless
			{
				popupFrame.Show();
			}
			else
			{
				popupFrame.ShowDialog();//Modal(Dialog)

				if (ipfrm != null)
				{
					// The Closed subscription is dropped after the dialog returns; otherwise a
					// later Closed from the same control would pop whatever frame is then on top.
					result = ipfrm.DialogResult;
					ipfrm.Closed -= new Close(ipf_Closed);
					popupFrame = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Same steps as the worker without modelName, except that it sets ModelName and does not
		/// disable the cancel command when the close button is hidden.
		/// </summary>
		public static bool Show(Window owner, UserControl usercontrol, string title, string modelName, bool IsCloseButtonVisible, bool IsFullScreenMode, bool IsCenterScreen, bool IsModeless)
		{
			if (PopupFrameStack.Count > 0)//Stack에 쌓인 팝업 갯수
			{
				KiesPopupFrame parentPopupFrame = PopupFrameStack.Peek();

				owner = parentPopupFrame.Owner;
			}

			KiesPopupFrame popupFrame = new KiesPopupFrame();
			popupFrame.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (owner != null)
			{
				popupFrame.Owner = owner;
				if (!IsModeless)
				{
					popupFrame.Owner.IsEnabled = false;						//부모 윈도우 비활성화 
				}
				if (!IsCenterScreen)
				{
					popupFrame.WindowStartupLocation = WindowStartupLocation.Manual;
				}
			}

			KiesPopupFrameVM popupFrameVM = new KiesPopupFrameVM();			//Menu VM ( Title , Close 버튼 )
			popupFrame.DataContext = popupFrameVM;

			popupFrameVM.Title = title;
			popupFrameVM.ModelName = modelName;
			popupFrameVM.CloseButtonVisibility = Visibility.Visible;
			if (IsCloseButtonVisible == false)
			{
				popupFrameVM.CloseButtonVisibility = Visibility.Collapsed;
			}

			popupFrame.Closed += new EventHandler(PopupFrame_Closed);
			popupFrame.KeyDown += new System.Windows.Input.KeyEventHandler(PopupFrame_KeyDown);
			IPopupFrame ipfrm = usercontrol as IPopupFrame;
			if (ipfrm != null)
			{
				ipfrm.Closed += new Close(ipf_Closed);
				ipfrm.TitleChange += new SetTitle(ipf_TitleChange);
				popupFrame.Topmost = ipfrm is IPopupFrameTopmost && ((IPopupFrameTopmost)ipfrm).Topmost;
			}

			IPopupFrameXButton ipfxbtn = usercontrol as IPopupFrameXButton;
			if (ipfxbtn != null)
			{
				ipfxbtn.XButtonEnabled += new SetXButtonEnable(ipfxb_XButtonEnabled);
			}


			//팝업 윈도우 사이즈 조정
			if (IsFullScreenMode)
			{
				popupFrame.IsFullScreenMode = true;
				popupFrame.WindowStyle = WindowStyle.None;
				popupFrame.WindowState = WindowState.Maximized;
				popupFrame.SizeToContent = SizeToContent.Manual;
				popupFrame.Content = usercontrol;
				popupFrame.Style = null;
			}
			else
			{
				if (IsCenterScreen == false)
				{
					popupFrame.Width = 452;
					popupFrame.MinWidth = popupFrame.Width;
					popupFrame.MaxWidth = popupFrame.Width + 200;

					popupFrame.Height = 217;
					popupFrame.MinHeight = popupFrame.Height;
					popupFrame.MaxHeight = 469;

					if (owner != null)
					{
						popupFrame.Left = owner.Left + owner.Width - popupFrame.Width;
						popupFrame.Top = owner.Top + owner.Height - popupFrame.MinHeight - 15;
					}

					popupFrame.bdr_UserControl.HorizontalAlignment = HorizontalAlignment.Stretch;
					popupFrame.bdr_UserControl.VerticalAlignment = VerticalAlignment.Stretch;
					popupFrame.bdr_UserControl.Margin = new Thickness(16, 34, 15, 20);
					popupFrame.ui_panelForUserControl.Children.Add(usercontrol);
				}
				else
				{
					usercontrol.SizeChanged += usercontrol_SizeChanged;
					if (double.IsNaN(usercontrol.Width))
					{
						popupFrame.Width = usercontrol.MinWidth + 30;
					}
					else
					{
						popupFrame.Width = usercontrol.Width + 30;
					}

					if (double.IsNaN(usercontrol.Height))
					{
						popupFrame.Height = usercontrol.MinHeight + 46;
					}
					else
					{
						popupFrame.Height = usercontrol.Height + 46;
					}

					popupFrame.ui_panelForUserControl.Width = usercontrol.Width; //2015.03.06_수정 설명 : Bind시 Window크기를 Auto로 설정할 수 없도록 추가
					popupFrame.ui_panelForUserControl.Height = usercontrol.Height;

					popupFrame.ui_panelForUserControl.Children.Add(usercontrol);
				}
			}

			PopupFrameStack.Push(popupFrame);

			bool result = false;
			if (IsModeless)//Modeless
			{
				popupFrame.Show();
			}
			else
			{
				popupFrame.ShowDialog();//Modal(Dialog)

				if (ipfrm != null)
				{
					result = ipfrm.DialogResult;
					ipfrm.Closed -= new Close(ipf_Closed);
					popupFrame = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Sets the opacity of every open popup frame (the tray's start shows them fully again).
		/// </summary>
		public static void SetPopupOpacity(double opacity)
		{
			foreach (KiesPopupFrame popupFrame in PopupFrameStack)
			{
				popupFrame.Opacity = opacity;
			}
		}

		/// <summary>
		/// Shows the frame as the overload without pluginKey does, keyed by the plug-in that shows
		/// it, so that ClosePopups(pluginKey) can close it.
		/// </summary>
		public static bool Show(Window owner, UserControl usercontrol, string title, bool IsCloseButtonVisible, bool IsFullScreenMode, bool IsCenterScreen, bool IsModeless, string pluginKey)
		{
			// The constructor inside the worker Show reads this key. The finally also clears it
			// when Show throws before a frame is built, so it cannot pass to a later frame.
			_showingPluginKey = pluginKey;
			try
			{
				return Show(owner, usercontrol, title, IsCloseButtonVisible, IsFullScreenMode, IsCenterScreen, IsModeless);
			}
			finally
			{
				_showingPluginKey = null;
			}
		}

		/// <summary>
		/// A new popup may be shown only while no other popup frame is open (a running sync shows
		/// its own frame).
		/// </summary>
		public static bool IsPossiblePopup()
		{
			return PopupFrameStack.Count == 0;
		}

		/// <summary>
		/// Closes the open frames that were shown under pluginKey, topmost first; frames of other
		/// plug-ins stay open.
		/// </summary>
		public static void ClosePopups(string pluginKey)
		{
			// Iterates a top-first snapshot because RemoveFromStack replaces PopupFrameStack
			// during the loop; frames with a null key are never closed here, even by
			// ClosePopups(null).
			foreach (KiesPopupFrame popupFrame in PopupFrameStack.ToArray())
			{
				if (popupFrame.PluginKey == null || popupFrame.PluginKey != pluginKey)
				{
					continue;
				}

				// The frame leaves the stack here (it need not be the top one), so PopupFrame_Closed
				// must not pop another.
				RemoveFromStack(popupFrame);

				if (PopupFrameStack.Count == 0 && popupFrame.Owner != null)
				{
					popupFrame.Owner.IsEnabled = true;
				}

				IsEventClosed = true;
				popupFrame.Close();
				IsEventClosed = false;
			}
		}
		#endregion

		#region 이벤트 핸들러

		/// <summary>
		/// Toggles the cancel command's CanExecute on the top frame's view model, whichever control
		/// raised XButtonEnabled.
		/// </summary>
		private static void ipfxb_XButtonEnabled(bool isEnabled)
		{
			KiesPopupFrame popupFrame = PopupFrameStack.Peek();

			KiesPopupFrameVM popupFrameVM = popupFrame.DataContext as KiesPopupFrameVM;
			if (popupFrameVM != null)
			{
				popupFrameVM.CancelButtonCommand_CanExecute = isEnabled;
			}
		}

		/// <summary>
		/// Resizes the top frame, not the sender's, to the control's new size plus 35 in width and
		/// 51 in height, e.g. 400 by 300 gives 435 by 351. Peek throws when the stack is empty.
		/// </summary>
		private static void usercontrol_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			KiesPopupFrame popupFrame = PopupFrameStack.Peek();

			if (popupFrame != null)
			{
				Size userControlSize = e.NewSize;

				if (popupFrame.Height != userControlSize.Height + 51)
				{
					// A padded size beyond the working area gives the frame the full working-area
					// size on that axis and moves it to the screen edge at 0.
					if (userControlSize.Height + 51 > popupFrame.MAXFRAMEHEIGHT)
					{
						popupFrame.Height = popupFrame.MAXFRAMEHEIGHT;
						popupFrame.Top = 0;
					}
					else
					{
						popupFrame.Height = userControlSize.Height + 51;
					}
				}

				if (popupFrame.Width != userControlSize.Width + 35)
				{
					if (userControlSize.Width + 35 > popupFrame.MAXFRAMEWIDTH)
					{
						popupFrame.Width = popupFrame.MAXFRAMEWIDTH;
						popupFrame.Left = 0;
					}
					else
					{
						popupFrame.Width = userControlSize.Width + 35;
					}
				}

				// Scroll bars are disabled only when the control exceeds the screen in both
				// directions; otherwise they appear as needed.
				if ((userControlSize.Width > popupFrame.MAXFRAMEWIDTH) && (userControlSize.Height > popupFrame.MAXFRAMEHEIGHT))
				{
					popupFrame.view_scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
					popupFrame.view_scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
				}
				else
				{
					popupFrame.view_scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
					popupFrame.view_scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
				}

				popupFrame.UpdateLayout();

			}
		}

		/// <summary>
		/// Escape closes only full-screen frames; the close then runs through PopupFrame_Closed.
		/// </summary>
		private static void PopupFrame_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			KiesPopupFrame popupFrame = sender as KiesPopupFrame;

			if (popupFrame != null)
			{
				if (e.Key == System.Windows.Input.Key.Escape)
				{
					if (popupFrame.IsFullScreenMode == true)
					{
						popupFrame.Close();
					}
				}
			}

			return;
		}

		/// <summary>
		/// Retitles the top frame, not necessarily the frame of the control that raised
		/// TitleChange.
		/// </summary>
		private static void ipf_TitleChange(string title)
		{
			KiesPopupFrame popupFrame = PopupFrameStack.Peek();

			KiesPopupFrameVM popupFrameVM = popupFrame.DataContext as KiesPopupFrameVM;
			if (popupFrameVM != null)
			{
				popupFrameVM.Title = title;
			}
		}

		/// <summary>
		/// Runs for every window close. Unless a path that already removed the frame set
		/// IsEventClosed, it takes the sender out of the stack at any depth and re-enables the
		/// owner if no frame is left.
		/// </summary>
		private static void PopupFrame_Closed(object sender, EventArgs e)
		{
			if (IsEventClosed == false)
			{
				KiesPopupFrame popupFrame = sender as KiesPopupFrame;
				RemoveFromStack(popupFrame);

				if (PopupFrameStack.Count == 0 && popupFrame.Owner != null)
				{
					popupFrame.Owner.IsEnabled = true;							//부모 윈도우만 활성화
				}

				popupFrame = null;
			}
		}

		/// <summary>
		/// Removes one frame at any depth while keeping the others in order. Enumerating a Stack
		/// yields top first, so the list is reversed before rebuilding: for A,B,C with C on top,
		/// removing B gives C,A, reversed to A,C, and C is on top again.
		/// </summary>
		private static void RemoveFromStack(KiesPopupFrame frame)
		{
			List<KiesPopupFrame> frames = new List<KiesPopupFrame>(PopupFrameStack);
			frames.Remove(frame);
			frames.Reverse();
			PopupFrameStack = new Stack<KiesPopupFrame>(frames);
		}

		/// <summary>
		/// Pops the top frame, taking it to be the closing control's frame; Pop on an empty stack
		/// throws, and the empty catch swallows that and any other exception.
		/// </summary>
		private static void ipf_Closed()
		{
			try
			{
				KiesPopupFrame popupFrame = PopupFrameStack.Pop();

				if (PopupFrameStack.Count == 0 && popupFrame.Owner != null)
				{
					popupFrame.Owner.IsEnabled = true;							//부모 윈도우만 활성화
				}

				// Keeps the Closed event raised by Close from removing a second frame from the
				// stack.
				IsEventClosed = true;
				popupFrame.Close();
				IsEventClosed = false;

				popupFrame = null;
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
