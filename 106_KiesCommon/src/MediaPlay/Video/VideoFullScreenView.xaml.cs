/*
 * Implements the full-screen video player view behind IVideoPlayerUI. Nearly every call is
 * forwarded to a VideoFullScreenVM taken from DataContext and is skipped when DataContext holds
 * something else. On load the view hands itself to that view model and wires size, key, mouse and
 * timer handlers. On unload or ClearVM it removes that wiring, disposes the view model and drops
 * all event subscribers. A two-second timer, mouse movement and two storyboards hide the volume
 * popup after inactivity, and screen-size changes are mirrored into context-menu and main-menu
 * items matched by localized header text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Kies.Common.MediaPlay.Video.DirectShow.Controls;
using Kies.Common.Multimedia.Properties;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Locale.Resources;
using Kies.UI.Controls;
namespace Kies.Common.MediaPlay.Video
{
	public partial class VideoFullScreenView : UserControl, IVideoPlayerUI
	{
		/// <summary>
		/// Parameterless callback type. SetFullScreenPrevCommand stores an instance in the view
		/// model's FullScreenPrevCommandExecute, and SetFullScreenNextCommand does the same with
		/// the next-item type below.
		/// </summary>
		public delegate void _PrevCommand_Execute();

		public delegate void _NextCommand_Execute();

		/// <summary>
		/// Mouse-over storyboard. The empty instance here is replaced by the MouseOver_Storyboard
		/// resource on the first preview mouse move, and ClearStoryBoard stops it and sets it to
		/// null.
		/// </summary>
		public Storyboard MOSB = new Storyboard();

		/// <summary>
		/// Mouse-leave counterpart, started by MOSB_Completed once the mouse-over storyboard
		/// finishes.
		/// </summary>
		public Storyboard MLSB = new Storyboard();

		/// <summary>
		/// Defaults to false. Every change runs OnIsVidoeVloumeCheckedChanged, which copies the new
		/// value onto the volume toggle button.
		/// </summary>
		public static readonly DependencyProperty IsVidoeVloumeCheckedProperty = DependencyProperty.Register("IsVidoeVloumeChecked", typeof(bool), typeof(VideoFullScreenView), new PropertyMetadata(false, new PropertyChangedCallback(VideoFullScreenView.OnIsVidoeVloumeCheckedChanged)));

		private bool _IsFullScreenMode = false;

		private Action<IVideoPlayerUI> OnUIClosedAction;

		private Action OnFullScreenOpenedAction;

		private Action OnFullScreenClosedAction;

		/// <summary>
		/// Restarted on every preview mouse move; if two seconds pass without movement, its tick
		/// unchecks the volume toggle. It is created in the Loaded handler and set to null on
		/// teardown, so it is null before load and after unload.
		/// </summary>
		private DispatcherTimer volumnTimer;

		internal BeginStoryboard OnMouseEnter_Copy1_BeginStoryboard;

		internal BeginStoryboard bsd_OnMouseEnter;

		internal BeginStoryboard bsd_OnMouseEnter_Leave;

		public bool IsFullScreenMode
		{
			get
			{
				return this._IsFullScreenMode;
			}
			set
			{
				// Invokes the opened or closed handlers on every assignment, even when the value
				// does not change; setting true twice runs the FullScreenOpened handlers twice.
				this._IsFullScreenMode = value;
				if (this._IsFullScreenMode && this.OnFullScreenOpenedAction != null)
				{
					this.OnFullScreenOpenedAction();
				}
				else if (!this._IsFullScreenMode && this.OnFullScreenClosedAction != null)
				{
					this.OnFullScreenClosedAction();
				}
			}
		}

		/// <summary>
		/// The accessors swap the delegate field with Interlocked.CompareExchange and retry when
		/// another thread changed the field between the read and the swap, so concurrent add and
		/// remove calls do not lose subscribers. The two events below follow the same pattern.
		/// </summary>
		public event Action<IVideoPlayerUI> UIClosed
		{
			add
			{
				Action<IVideoPlayerUI> action = this.OnUIClosedAction;
				Action<IVideoPlayerUI> previousAction;
				do
				{
					previousAction = action;
					action = Interlocked.CompareExchange<Action<IVideoPlayerUI>>(ref this.OnUIClosedAction, (Action<IVideoPlayerUI>)Delegate.Combine(previousAction, value), action);
				}
				while (action != previousAction);
			}
			remove
			{
				Action<IVideoPlayerUI> action = this.OnUIClosedAction;
				Action<IVideoPlayerUI> previousAction;
				do
				{
					previousAction = action;
					action = Interlocked.CompareExchange<Action<IVideoPlayerUI>>(ref this.OnUIClosedAction, (Action<IVideoPlayerUI>)Delegate.Remove(previousAction, value), action);
				}
				while (action != previousAction);
			}
		}

		public event Action FullScreenOpened
		{
			add
			{
				Action action = this.OnFullScreenOpenedAction;
				Action previousAction;
				do
				{
					previousAction = action;
					action = Interlocked.CompareExchange<Action>(ref this.OnFullScreenOpenedAction, (Action)Delegate.Combine(previousAction, value), action);
				}
				while (action != previousAction);
			}
			remove
			{
				Action action = this.OnFullScreenOpenedAction;
				Action previousAction;
				do
				{
					previousAction = action;
					action = Interlocked.CompareExchange<Action>(ref this.OnFullScreenOpenedAction, (Action)Delegate.Remove(previousAction, value), action);
				}
				while (action != previousAction);
			}
		}

		public event Action FullScreenClosed
		{
			add
			{
				Action action = this.OnFullScreenClosedAction;
				Action previousAction;
				do
				{
					previousAction = action;
					action = Interlocked.CompareExchange<Action>(ref this.OnFullScreenClosedAction, (Action)Delegate.Combine(previousAction, value), action);
				}
				while (action != previousAction);
			}
			remove
			{
				Action action = this.OnFullScreenClosedAction;
				Action previousAction;
				do
				{
					previousAction = action;
					action = Interlocked.CompareExchange<Action>(ref this.OnFullScreenClosedAction, (Action)Delegate.Remove(previousAction, value), action);
				}
				while (action != previousAction);
			}
		}

		public MediaUriElement VideoViewControl
		{
			get
			{
				// Returns null when the hosted content is anything other than a MediaUriElement,
				// including when there is no content.
				if (this.ui_metVideoView.Content is MediaUriElement)
				{
					return this.ui_metVideoView.Content as MediaUriElement;
				}
				return null;
			}
		}

		public FrameworkElement VideoViewBorder
		{
			get
			{
				return this.ui_pnlVideoView;
			}
		}

		public bool IsMovieMaximaized
		{
			get
			{
				// Read from the application settings; CloseFullScreen writes false to the same
				// setting.
				return Settings.Default.IsMovieMaximaized;
			}
		}

		public bool IsVidoeVloumeChecked
		{
			get
			{
				return (bool)base.GetValue(VideoFullScreenView.IsVidoeVloumeCheckedProperty);
			}
			set
			{
				base.SetValue(VideoFullScreenView.IsVidoeVloumeCheckedProperty, value);
			}
		}

		public VideoFullScreenView()
		{
			this.InitializeComponent();
			// Wiring is deferred to Loaded, where DataContext and Application.Current.MainWindow
			// are read.
			base.Loaded += new RoutedEventHandler(this.VideoFullScreenView_Loaded);
		}

		private void VideoFullScreenView_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
		}

		private void VideoFullScreenView_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		private static void OnIsVidoeVloumeCheckedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			// The callback can be reached for any DependencyObject; anything that is not this view
			// is ignored.
			VideoFullScreenView videoFullScreenView = o as VideoFullScreenView;
			if (videoFullScreenView != null)
			{
				videoFullScreenView.ui_imagetogglebuttonVolumn.IsChecked = new bool?((bool)e.NewValue);
			}
		}

		private void VideoFullScreenView_Loaded(object sender, RoutedEventArgs e)
		{
			// The Loaded and Unloaded handlers each detach themselves, so setup and teardown each
			// run at most once per instance.
			base.Loaded -= new RoutedEventHandler(this.VideoFullScreenView_Loaded);
			base.Unloaded += new RoutedEventHandler(this.VideoFullScreenView_Unloaded);
			// If DataContext is not a VideoFullScreenVM, the view-model wiring is skipped, but the
			// keyboard, menu, mouse and timer handlers are still attached.
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				// The view model receives this view before LoadedCommand_Execute runs, and the
				// view model's own size handler is attached to this control's SizeChanged.
				videoFullScreenVM.SetVideoViewFrameworkElement(this);
				base.SizeChanged += new SizeChangedEventHandler(videoFullScreenVM.VideoFullScreenView_SizeChanged);
				videoFullScreenVM.LoadedCommand_Execute(null);
			}
			// Escape is caught on the main window rather than on this control, so it acts wherever
			// focus sits in that window while this view is loaded.
			Application.Current.MainWindow.KeyDown += new KeyEventHandler(this.VideoFullScreenView_KeyDown);
			// Once the context menu is assigned here, the MenuItem_Checked handlers have items to
			// walk; after teardown sets it to null, they return early.
			this.pnl_Play.ContextMenu = (this.Resources["ctm_FullScreenViewContextMenu"] as ContextMenu);
			this.pnl_Play.MouseLeave += new MouseEventHandler(this.pnl_Play_MouseLeave);
			if (this.volumnTimer == null)
			{
				this.volumnTimer = new DispatcherTimer();
			}
			// The timer starts disabled, and only a mouse move starts it.
			this.volumnTimer.IsEnabled = false;
			this.volumnTimer.Interval = TimeSpan.FromSeconds(2.0);
			this.volumnTimer.Tick += new EventHandler(this.volumnTimer_Tick);
			this.PreviewMouseMove += new MouseEventHandler(this.VideoFullScreenView_PreviewMouseMove);
		}

		private void VideoFullScreenView_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// The storyboards are fetched again on each move. FindResource throws when a key is
			// missing, so the null check only covers a resource of another type.
			this.MOSB = (base.FindResource("MouseOver_Storyboard") as Storyboard);
			this.MLSB = (base.FindResource("MouseLeave_Storyboard") as Storyboard);
			if (this.MOSB != null)
			{
				this.MOSB.Completed += new EventHandler(this.MOSB_Completed);
			}
			// Stop followed by Start resets the countdown. With moves at 0.5 s and 1.2 s, the tick
			// fires at 3.2 s.
			this.volumnTimer.Stop();
			this.volumnTimer.Start();
		}

		private void volumnTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the timer fire once per burst of movement instead of repeating
			// every two seconds.
			this.volumnTimer.Stop();
			this.ui_imagetogglebuttonVolumn.IsChecked = new bool?(false);
		}

		private void pnl_Play_MouseLeave(object sender, MouseEventArgs e)
		{
			this.ui_imagetogglebuttonVolumn.IsChecked = new bool?(false);
		}

		private void MOSB_Completed(object sender, EventArgs e)
		{
			// Without a view model, this handler stays attached and the leave storyboard is not
			// started.
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM == null)
			{
				return;
			}
			// Detaches itself, clears the view model's volume flag, then plays the mouse-leave
			// storyboard.
			this.MOSB.Completed -= new EventHandler(this.MOSB_Completed);
			videoFullScreenVM.IsVidoeVloumeChecked = false;
			this.MLSB.Begin();
		}

		private void VideoFullScreenView_Unloaded(object sender, RoutedEventArgs e)
		{
			base.Unloaded -= new RoutedEventHandler(this.VideoFullScreenView_Unloaded);
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				// The size handler must be removed while the view model can still be reached
				// through DataContext, because the delegate is built from that instance. After
				// DataContext is cleared, it could no longer be found.
				base.SizeChanged -= new SizeChangedEventHandler(videoFullScreenVM.VideoFullScreenView_SizeChanged);
				videoFullScreenVM.Dispose();
				base.DataContext = null;
				videoFullScreenVM = null;
			}
			this.ui_metVideoView.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(this.ui_metVideoView_PreviewMouseLeftButtonDown);
			BindingOperations.ClearAllBindings(this.ui_metVideoView);
			if (Application.Current != null && Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.KeyDown -= new KeyEventHandler(this.VideoFullScreenView_KeyDown);
			}
			this.pnl_Play.ContextMenu = null;
			this.pnl_Play.MouseLeave -= new MouseEventHandler(this.pnl_Play_MouseLeave);
			if (this.volumnTimer != null)
			{
				this.volumnTimer.Tick -= new EventHandler(this.volumnTimer_Tick);
				this.volumnTimer.Stop();
				this.volumnTimer = null;
			}
			this.PreviewMouseMove -= new MouseEventHandler(this.VideoFullScreenView_PreviewMouseMove);
			this.ClearStoryBoard();
			// Each subscriber is removed from the field in turn, leaving it null so this view no
			// longer references any handler. The same is done for the two full-screen events.
			if (this.OnUIClosedAction != null)
			{
				Delegate[] invocationList = this.OnUIClosedAction.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					Delegate @delegate = invocationList[i];
					this.OnUIClosedAction -= (Action<IVideoPlayerUI>)@delegate;
				}
			}
			if (this.OnFullScreenOpenedAction != null)
			{
				Delegate[] invocationList = this.OnFullScreenOpenedAction.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					Delegate @delegate = invocationList[i];
					this.OnFullScreenOpenedAction -= (Action)@delegate;
				}
			}
			if (this.OnFullScreenClosedAction != null)
			{
				Delegate[] invocationList = this.OnFullScreenClosedAction.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					Delegate @delegate = invocationList[i];
					this.OnFullScreenClosedAction -= (Action)@delegate;
				}
			}
			this.volumnTimer = null;
			BindingOperations.ClearAllBindings(this);
		}

		private void VideoFullScreenView_KeyDown(object sender, KeyEventArgs e)
		{
			Key key = e.Key;
			// Only Escape is acted on; other keys pass through and e.Handled is never set.
			if (key != Key.Escape)
			{
				return;
			}
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.CloseFullScreenCommand_Execute(null);
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Raises UIClosed with this view as the argument; with no subscribers, nothing
			// happens.
			if (this.OnUIClosedAction != null)
			{
				this.OnUIClosedAction(this);
			}
		}

		public void CloseFullScreen()
		{
			// Does nothing unless full-screen mode is on and FullScreenClosed has a subscriber.
			// IsFullScreenMode itself is not changed here.
			if (this.IsFullScreenMode && this.OnFullScreenClosedAction != null)
			{
				Settings.Default.IsMovieMaximaized = false;
				Window mainWindow = Application.Current.MainWindow;
				if (mainWindow != null)
				{
					// The main window is restored to Normal before the closed handlers run; the
					// menus are then reset to the size kept in the view model's _BeforeScreenType.
					// For example, if _BeforeScreenType is ScreenSize and IsFullScreenMode is
					// still true, SetScreenSize checks the Full item and SetFullContextClose then
					// unchecks it.
					mainWindow.WindowState = WindowState.Normal;
					this.OnFullScreenClosedAction();
					VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
					if (videoFullScreenVM != null)
					{
						this.SetScreenSize(videoFullScreenVM._BeforeScreenType);
						this.SetFullContextClose();
					}
				}
			}
		}

		public void CaptionPlay()
		{
			// The caption, screen-size and subtitle methods below forward to the view model and
			// are silently skipped when DataContext holds no VideoFullScreenVM.
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.CaptionPlay();
			}
		}

		public void CaptionPause()
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.CaptionPause();
			}
		}

		public void CaptionStop()
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.CaptionStop();
			}
		}

		public void CaptionSeek(long ticks)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.CaptionSeek(ticks);
			}
		}

		public void SetVideoScreenSize(VideoScreenSizeType screenType)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.SetVideoScreenSize(screenType);
			}
		}

		public void SetVideoFullScreen()
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.SetVideoFullScreen();
			}
		}

		public bool IsShowSubtitle()
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			// Returns false when there is no view model.
			return videoFullScreenVM != null && videoFullScreenVM.IsShowSubtitleStatus();
		}

		public void SetShowSubTitleToggle()
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.SetCaptionViewToggleCommand_Execute(null);
			}
		}

		public void SetPluginHost(IPluginHost pluginHost)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				// Stored directly on the view model; CheckContextMenuOfVideoSize later reads it to
				// reach the main menu.
				videoFullScreenVM._pluginHost = pluginHost;
			}
		}

		public void SetFullScreenPrevCommand(VideoFullScreenView._PrevCommand_Execute executeCommand)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.FullScreenPrevCommandExecute = executeCommand;
			}
		}

		public void SetFullScreenNextCommand(VideoFullScreenView._NextCommand_Execute executeCommand)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.FullScreenNextCommandExecute = executeCommand;
			}
		}

		public void UpdateProgress(double currentPosition)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			// Progress updates are dropped while the user drags the seek thumb, so the thumb
			// follows the pointer instead of jumping back to the playback position.
			if (videoFullScreenVM != null && !videoFullScreenVM.IsDraggingThumb)
			{
				videoFullScreenVM.PlayingPosition = currentPosition;
			}
		}

		public void SetVolume(double currentVolume)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.VolumePosition = currentVolume;
			}
		}

		private void MenuItem_Checked(object sender, RoutedEventArgs e)
		{
			// Items are matched by header text against localized Res strings, and non-MenuItem
			// entries such as separators are skipped. The real-size item is checked, and every
			// other item except Full is unchecked; Full keeps its state. With items Real, Window
			// and Full (checked), the result is Real checked, Window unchecked and Full still
			// checked.
			if (this.pnl_Play.ContextMenu == null)
			{
				return;
			}
			foreach (object current in this.pnl_Play.ContextMenu.Items)
			{
				MenuItem menuItem = current as MenuItem;
				if (menuItem != null && menuItem.Header != null)
				{
					if (menuItem.Header.ToString().Equals(Res.MNU_VideoScreenRealSize))
					{
						menuItem.IsChecked = true;
					}
					else if (!menuItem.Header.ToString().Equals(Res.MNU_VideoScreenFullSize))
					{
						menuItem.IsChecked = false;
					}
				}
			}
		}

		private void MenuItem_Checked_1(object sender, RoutedEventArgs e)
		{
			// Same walk as MenuItem_Checked, but the SetWindow item is the one checked.
			if (this.pnl_Play.ContextMenu == null)
			{
				return;
			}
			foreach (object current in this.pnl_Play.ContextMenu.Items)
			{
				MenuItem menuItem = current as MenuItem;
				if (menuItem != null && menuItem.Header != null)
				{
					if (menuItem.Header.ToString().Equals(Res.MNU_SetWindow))
					{
						menuItem.IsChecked = true;
					}
					else if (!menuItem.Header.ToString().Equals(Res.MNU_VideoScreenFullSize))
					{
						menuItem.IsChecked = false;
					}
				}
			}
		}

		private void MenuItem_Checked_2(object sender, RoutedEventArgs e)
		{
			// Unchecks only the Full item; every other item keeps its state.
			if (this.pnl_Play.ContextMenu == null)
			{
				return;
			}
			foreach (object current in this.pnl_Play.ContextMenu.Items)
			{
				MenuItem menuItem = current as MenuItem;
				if (menuItem != null && menuItem.Header != null && menuItem.Header.ToString().Equals(Res.MNU_VideoScreenFullSize))
				{
					menuItem.IsChecked = false;
				}
			}
		}

		private void MenuItem_Checked_3(object sender, RoutedEventArgs e)
		{
			// Checks only the Full item; every other item keeps its state.
			if (this.pnl_Play.ContextMenu == null)
			{
				return;
			}
			foreach (object current in this.pnl_Play.ContextMenu.Items)
			{
				MenuItem menuItem = current as MenuItem;
				if (menuItem != null && menuItem.Header != null && menuItem.Header.ToString().Equals(Res.MNU_VideoScreenFullSize))
				{
					menuItem.IsChecked = true;
				}
			}
		}

		public void SetFullContextClose()
		{
			// Has the same effect as MenuItem_Checked_2; CloseFullScreen uses it after restoring
			// the earlier size.
			if (this.pnl_Play.ContextMenu == null)
			{
				return;
			}
			foreach (object current in this.pnl_Play.ContextMenu.Items)
			{
				MenuItem menuItem = current as MenuItem;
				if (menuItem != null && menuItem.Header != null && menuItem.Header.ToString().Equals(Res.MNU_VideoScreenFullSize))
				{
					menuItem.IsChecked = false;
				}
			}
		}

		/// <summary>
		/// Keeps the context menu in step with the chosen size. For ScreenSize and FullScreen, the Full
		/// item is checked only while in full-screen mode and unchecked otherwise. Afterwards the
		/// main menu is updated.
		/// </summary>
		public void SetScreenSize(VideoScreenSizeType screenType)
		{
			switch (screenType)
			{
			// OriginalSize maps to the real-size item and HalfSize to the SetWindow item, the same
			// pairing used for the main menu.
			case VideoScreenSizeType.OriginalSize:
				this.MenuItem_Checked(null, null);
				break;
			case VideoScreenSizeType.HalfSize:
				this.MenuItem_Checked_1(null, null);
				break;
			case VideoScreenSizeType.ScreenSize:
				if (this.IsFullScreenMode)
				{
					this.MenuItem_Checked_3(null, null);
				}
				else
				{
					this.MenuItem_Checked_2(null, null);
				}
				break;
			case VideoScreenSizeType.FullScreen:
				if (this.IsFullScreenMode)
				{
					this.MenuItem_Checked_3(null, null);
				}
				else
				{
					this.MenuItem_Checked_2(null, null);
				}
				break;
			}
			// Runs for every screenType, including values the switch does not list.
			this.CheckContextMenuOfVideoSize(screenType);
		}

		/// <summary>
		/// Parameter must be a boxed VideoScreenSizeType, or the cast throws before the try block.
		/// ScreenSize and FullScreen leave the main menu as it is. For other sizes all four View items
		/// are cleared, and only OriginalSize or HalfSize checks one again. Any failure, such as a
		/// missing plugin host or menu item, is swallowed.
		/// </summary>
		public void CheckContextMenuOfVideoSize(object Parameter)
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM == null)
			{
				return;
			}
			if ((VideoScreenSizeType)Parameter == VideoScreenSizeType.FullScreen || (VideoScreenSizeType)Parameter == VideoScreenSizeType.ScreenSize)
			{
				return;
			}
			try
			{
				// All four items are fetched before any is changed, so a lookup that throws leaves
				// the main menu as it was. A null result instead stops the clearing at that item,
				// because the exception comes from the IsChecked assignment.
				MenuItem categorySubMenu = videoFullScreenVM._pluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_ViewOriginalSize);
				MenuItem categorySubMenu2 = videoFullScreenVM._pluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_ViewScreenSize);
				MenuItem categorySubMenu3 = videoFullScreenVM._pluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_VideoScreenRealSize);
				MenuItem categorySubMenu4 = videoFullScreenVM._pluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_SetWindow);
				categorySubMenu.IsChecked = false;
				categorySubMenu2.IsChecked = false;
				categorySubMenu3.IsChecked = false;
				categorySubMenu4.IsChecked = false;
				switch ((VideoScreenSizeType)Parameter)
				{
				case VideoScreenSizeType.OriginalSize:
					// Any size other than OriginalSize or HalfSize leaves all four items
					// unchecked.
					categorySubMenu3.IsChecked = true;
					break;
				case VideoScreenSizeType.HalfSize:
					categorySubMenu4.IsChecked = true;
					break;
				}
			}
			catch
			{
			}
		}

		private void UserControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double-click moves keyboard focus to the close button.
			this.FocusClosed();
		}

		public void FocusClosed()
		{
			// Queued at ContextIdle, which the dispatcher runs after pending input, layout and
			// render work, so focus moves only after the current mouse event is handled.
			// Application.Current must be non-null here.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
			{
				this.IBtn_Close.Focus();
			}));
		}

		public void CloseWindow()
		{
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				videoFullScreenVM.CloseWindowCommand_Execute(null);
			}
		}

		private void ui_metVideoView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.FocusClosed();
		}

		public void ClearStoryBoard()
		{
			// After this, MOSB and MLSB stay null until a later mouse move fetches them again;
			// teardown also removes that mouse handler.
			this.bsd_MouseLeave_Storyboard = null;
			this.bsd_MouseOver_Storyboard = null;
			this.bsd_OnMouseEnter = null;
			this.bsd_OnMouseEnter_Leave = null;
			if (this.MOSB != null)
			{
				this.MOSB.Stop();
				this.MOSB = null;
			}
			if (this.MLSB != null)
			{
				this.MLSB.Stop();
				this.MLSB = null;
			}
		}

		public void ClearVM()
		{
			// Runs the same teardown as the Unloaded handler. It first detaches that handler, so
			// the teardown is not repeated when the control unloads later.
			base.Unloaded -= new RoutedEventHandler(this.VideoFullScreenView_Unloaded);
			VideoFullScreenVM videoFullScreenVM = base.DataContext as VideoFullScreenVM;
			if (videoFullScreenVM != null)
			{
				base.SizeChanged -= new SizeChangedEventHandler(videoFullScreenVM.VideoFullScreenView_SizeChanged);
				videoFullScreenVM.Dispose();
				base.DataContext = null;
				videoFullScreenVM = null;
			}
			this.ui_metVideoView.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(this.ui_metVideoView_PreviewMouseLeftButtonDown);
			BindingOperations.ClearAllBindings(this.ui_metVideoView);
			if (Application.Current != null && Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.KeyDown -= new KeyEventHandler(this.VideoFullScreenView_KeyDown);
			}
			this.pnl_Play.ContextMenu = null;
			this.pnl_Play.MouseLeave -= new MouseEventHandler(this.pnl_Play_MouseLeave);
			if (this.volumnTimer != null)
			{
				this.volumnTimer.Tick -= new EventHandler(this.volumnTimer_Tick);
				this.volumnTimer.Stop();
				this.volumnTimer = null;
			}
			this.PreviewMouseMove -= new MouseEventHandler(this.VideoFullScreenView_PreviewMouseMove);
			this.ClearStoryBoard();
			if (this.OnUIClosedAction != null)
			{
				Delegate[] invocationList = this.OnUIClosedAction.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					Delegate @delegate = invocationList[i];
					this.OnUIClosedAction -= (Action<IVideoPlayerUI>)@delegate;
				}
			}
			if (this.OnFullScreenOpenedAction != null)
			{
				Delegate[] invocationList = this.OnFullScreenOpenedAction.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					Delegate @delegate = invocationList[i];
					this.OnFullScreenOpenedAction -= (Action)@delegate;
				}
			}
			if (this.OnFullScreenClosedAction != null)
			{
				Delegate[] invocationList = this.OnFullScreenClosedAction.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					Delegate @delegate = invocationList[i];
					this.OnFullScreenClosedAction -= (Action)@delegate;
				}
			}
			this.volumnTimer = null;
			BindingOperations.ClearAllBindings(this);
		}
	}
}
