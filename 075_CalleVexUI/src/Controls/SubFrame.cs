/*
 * A WPF UserControl base for floating frames placed on a Canvas, covering position tracking,
 * minimize, maximize and skew state, modal popups, and fade-and-scale show, hide and close
 * animations. The constructor hooks Loaded. OnLoaded runs once: it centers the frame if asked,
 * then posts a background action that either raises Open3DEvent or starts the SF_SHOW animation.
 * When the opacity animation completes, the first show raises FrameLoaded. Close asks PreviewClose
 * handlers via CanClose, then either animates out, with ForcedClose running on completion, or
 * calls ForcedClose directly. ForcedClose ends any modal loop pushed by Popup, raises Closed and
 * strips content and handlers. Many visual members are virtual defaults that return null, false or
 * 0.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

#endregion

namespace CalleVex.UI.Controls
{
public class SubFrame : UserControl, IPreviewClose, IPrevieHide
{
public delegate void Open3DDelegate();
public event Open3DDelegate Open3DEvent;
public delegate void Close3DDelegate(bool isKiesClose);
public event Close3DDelegate Close3DEvent;
public delegate void Hide3DDelegate();
public event Hide3DDelegate Hide3DEvent;
public delegate void Show3DDelegate();
public event Show3DDelegate Show3DEvent;
/// <summary>
/// When a Hide3DEvent handler is attached it alone performs the hide. Otherwise the SF_HIDE
/// fade-and-scale animation runs, and its opacity completion sets Visibility to Hidden without
/// closing the frame.
/// </summary>
public void Hide3D()
{
if (Hide3DEvent != null)
{
Hide3DEvent();
}
else
{
ShowHideWidgetFrame(SubFrameWidgetAction.SF_HIDE);
}
}
/// <summary>
/// When a Show3DEvent handler is attached it takes over. Otherwise SF_SHOW makes the frame Visible
/// at once and animates opacity and scale back to 1.
/// </summary>
public void Show3D()
{
if (Show3DEvent != null)
{
Show3DEvent();
}
else
{
ShowHideWidgetFrame(SubFrameWidgetAction.SF_SHOW);
}
}
#region public Fields

/// <summary>
///     Attached Property.
/// </summary>
public static readonly DependencyProperty IsDraggableProperty =
DependencyProperty.RegisterAttached("IsDraggable", typeof(bool), typeof(SubFrame),
new FrameworkPropertyMetadata(false, OnIsDraggabledChanged));

public static readonly DependencyProperty TitleButtonsVisiblityProperty =
DependencyProperty.Register("TitleButtonsVisiblity", typeof(Visibility), typeof(BigSubFrame),
new PropertyMetadata(Visibility.Visible));

public static readonly DependencyProperty IsSkewedProperty =
DependencyProperty.Register("IsSkewed", typeof(bool), typeof(SubFrame),
new PropertyMetadata(new PropertyChangedCallback(OnIsSkewedChanged)));

public bool IsSkewed
{
get
{
return (bool)GetValue(IsSkewedProperty);
}
set
{
SetValue(IsSkewedProperty, value);
}
}

public bool IsRootFrame
{
set; get;
}

public IInputElement LastFocusedElement
{
get;
set;
}

public Visibility TitleButtonsVisiblity
{
get
{
return (Visibility)GetValue(TitleButtonsVisiblityProperty);
}
// Setting a non-Visible value also disables maximize, minimize and skew through
// EnableSubFrameButton, which the base class ignores. Setting Visible again does not re-enable
// them. XAML or binding writes go straight to the dependency property and skip this setter.
set
{
SetValue(TitleButtonsVisiblityProperty, value);

if (value != Visibility.Visible)
{
EnableSubFrameButton(SubFrameButtonEnum.Maximize, false);
EnableSubFrameButton(SubFrameButtonEnum.Minimize, false);
EnableSubFrameButton(SubFrameButtonEnum.Skew, false);
}
}
}
#endregion

#region public  Properties
/// <summary>
/// A negative coordinate means no initial position has been recorded yet. The first Left or Top
/// assignment stores its unrounded value. Example: Left = -20 stores -20, which is still negative,
/// so a following Left = 50 replaces it with 50.
/// </summary>
private Point _initialTopLeftLocation = new Point(-100, -100);
public double Left
{
get
{
return Canvas.GetLeft(this);
}
set
{

if (_initialTopLeftLocation.X < 0)
{
_initialTopLeftLocation.X = value;
}

// The canvas receives the value rounded to whole pixels. The initial location may keep the
// unrounded value.
Canvas.SetLeft(this, Math.Round(value, 0));
}
}

public double Top
{
get
{
return Canvas.GetTop(this);
}
set
{

if (_initialTopLeftLocation.Y < 0)
{
_initialTopLeftLocation.Y = value;
}

Canvas.SetTop(this, Math.Round(value, 0));
}
}

public Point InitialTopLeftLocation
{
get
{
return _initialTopLeftLocation;
}
}

/// <summary>
/// This is true as soon as either coordinate differs exactly from the recorded initial location.
/// OnLoaded centering rewrites that location, so a freshly centered frame counts as not moved.
/// </summary>
public bool isAlreadyMoved
{
get
{
if (Left == _initialTopLeftLocation.X && Top == _initialTopLeftLocation.Y )
{
return false;
}
else
{
return true;
}
}
}

/// <summary>
/// This is write-only. OnLoaded reads the stored flag to decide whether to center the frame on the
/// canvas.
/// </summary>
public bool IsPopupedCenterPosition
{
set
{
_isPopupedCenterPosition = value;
}
}
#endregion

/// <summary>
/// OnLoaded's background action passes a non-null message to WidgetEventAgent.CallEvent and then
/// clears it, so it is delivered once.
/// </summary>
public WidgetEventArgs StartupMessage
{
get
{
return (WidgetEventArgs)GetValue(DependencyProperties.StartupMessageProperty); // WidgetEventArgs
}
set
{
SetValue(DependencyProperties.StartupMessageProperty, value);
}
}

/// <summary>
/// This is the duration in milliseconds of each of the three show/hide animations.
/// </summary>
public double SubFrameActionTime
{
get
{
return 250;
}
}

public bool FrameInitialized
{
get
{
return _isInitialized;
}
}

public Rect WidgetStartupRect
{
get; set;
}

public bool TopMost
{
get; set;
}

public DragMargin FrameDragMargin
{
get; set;
}

public virtual Rect NormalModeFrameRect
{
get; set;
}

/// <summary>
/// Title and the virtual members like it return null, false or 0 and discard writes. A plain
/// SubFrame therefore reports those defaults, and ToString adds title details only when an override
/// returns a non-null Title.
/// </summary>
public virtual string Title
{
get
{
return null;
}
set
{
}
}

public virtual string SubTitle
{
get
{
return null;
}
set
{
}
}

/// <summary>
/// OnOpacityAniCompleted calls Maximize(true) after a show only when an override returns true here.
/// </summary>
public virtual bool IsMaximized
{
get
{
return false;
}
set
{
}
}

public bool IsModal
{
get
{
return _isModal;
}
}

public virtual bool IsResizable
{
get
{
return false;
}
set
{
}
}

public virtual bool IsWidthResizable
{
get
{
return false;
}
set
{
}
}

public virtual bool IsHeightResizable
{
get
{
return false;
}
set
{
}
}

public bool IsMovable
{
get; set;
}

public virtual bool IsMinimized
{
get
{
return _isMinimized;
}
}

public bool InMinimizeProcess
{
get; set;
}

/// <summary>
/// Several names share values. MIN equals Minimize (0) and Btn_Cancel equals Close (3). Reduce
/// follows Opacity as 5, Help is 6, Capture is 7 and RightBtn is 9, so 8 has no name.
/// </summary>
public enum SubFrameButtonEnum
{
Minimize = 0,
Maximize = 1,
Skew = 2,
Close = 3,
Opacity = 4,
// Names that the widgets use.
Reduce,
// Names that the memo widget uses.
Capture = Reduce + 2,
// Names that the phone book widget uses.
MIN = Minimize,
// Name that the main stage (092) uses for the title bar's help button.
Help = Reduce + 1,
        // Name that the contents manager (091) uses.
        Btn_Cancel = Close,
// Names that the AStore widget (035) uses.
RightBtn = Capture + 2
}

/// <summary>
/// The base returns false and changes nothing. IsSubFrameButtonAvailable below reports every button
/// as available.
/// </summary>
public virtual bool EnableSubFrameButton(SubFrameButtonEnum buttonType, bool enable)
{
return false;
}

public virtual void SetVisibleSkew(Visibility value) { }

public virtual bool IsSubFrameButtonAvailable(SubFrameButtonEnum buttonType)
{
return true;
}

public virtual ImageSource Icon
{
get
{
return null;
}
set
{
}
}


public virtual ImageSource DimmedIcon
{
get
{
return null;
}
set
{
}
}

public virtual ImageSource SmallIcon
{
get
{
return null;
}
set
{
}
}

public virtual DockPanel MainPanel
{
get
{
return null;
}
}

public virtual UIElement MainWindow
{
get
{
return _mainWindow;
}
}

public virtual double TitlebarHeight
{
get
{
return 0;
}
}

public virtual double StatusbarHeight
{
get
{
return 0;
}
}

public virtual bool IsSelected
{
get
{
return false;
}
set
{
}
}

/// <summary>
/// MainCanvasSizeChanged is raised before the field is stored. Handlers that read MainCanvasSize
/// still see the old size and get the new one from the event args.
/// </summary>
public virtual Size MainCanvasSize
{
get
{
return _mainCanvasSize;
}
set
{
if (MainCanvasSizeChanged != null)
{
MainCanvasSizeChanged(this, new MainCanvasSizeEventArgs(value));
}
_mainCanvasSize = value;
}
}

/// <summary>
/// When OnLoaded centers the frame vertically, this is subtracted from the canvas height.
/// </summary>
public double WidgetDockHeight
{
get; set;
}

public event MainCanvasSizeEventHandler MainCanvasSizeChanged;
/// <summary>
/// Declared with new virtual, so it hides FrameworkElement.MinWidth. A call through a
/// FrameworkElement reference reaches the base property and skips any override here, and MinHeight
/// below works the same way.
/// </summary>
public virtual double MinWidth
{
get
{
return base.MinWidth;
}
set
{
base.MinWidth = value;
}
}
public virtual double MinHeight
{
get
{
return base.MinHeight;
}
set
{
base.MinHeight = value;
}
}
public SubFrame OwnerFrame
{
get
{
return _ownerFrame;
}
set
{
_ownerFrame = value;
}
}

#region public events

public event SubFrameEventHandler SubFrameSkew;
public event SubFrameEventHandler SubFramePreClose;
public event SubFrameEventHandler SubFrameClose;
public event SubFrameEventHandler SubFrameMinimize;
public event SubFrameEventHandler SubFrameMaximize;
public event SubFrameEventHandler SubFrameSelect;
public event SubFrameEventHandler SubFrameUnSelect;
public event SubFrameEventHandler SubFrameDragMoved;
public event KeyEventHandler SubFrameKeyDown;
public event EventHandler FrameLoaded;
public event EventHandler FrameRestored;
public event SubFrameCloseEventHandler Closed;
public event FeedbackEventHandler PreviewClose;
public event FeedbackEventHandler PreviewHide;
public event FeedbackEventHandler PreviewPopup;

#endregion

#region Call Event

public void CallSubFrameKeyDown(object obj, KeyEventArgs args)
{
if (SubFrameKeyDown != null)
{
SubFrameKeyDown(obj, args);
}
}

#endregion

#region Event Functions

private static void OnIsDraggabledChanged(DependencyObject target,
DependencyPropertyChangedEventArgs e)
{
}

/// <summary>
/// The event args carry "Skewed" for true and "Normal" for false. Nothing is raised without a
/// SubFrameSkew handler or when the new value is not a bool.
/// </summary>
private static void OnIsSkewedChanged(DependencyObject target,
DependencyPropertyChangedEventArgs e)
{

var currentFrame = target as SubFrame;

if (currentFrame == null)
{
return;
}

if (currentFrame.SubFrameSkew != null && e.NewValue is bool)
{
var isSkew = (bool)e.NewValue;
var args = new SubFrameEventArgs();

if (isSkew)
{
args.EventOption = "Skewed";
}
else
{
args.EventOption = "Normal";
}

currentFrame.SubFrameSkew(currentFrame, args);
}
}

public static void SetIsDraggable(UIElement element, bool value)
{
element.SetValue(IsDraggableProperty, value);
}

public static bool GetIsDraggable(UIElement element)
{
return (bool)element.GetValue(IsDraggableProperty);
}
#endregion

/// <summary>
/// OnOpacityAniCompleted calls this the first time a show animation completes.
/// BindingWithMainWindow dereferences MainPanel, so it needs an override that returns a panel.
/// </summary>
public void OnFrameLoaded()
{
if (FrameLoaded != null)
{
FrameLoaded(this, new EventArgs());
}

BindingWithMainWindow();
}

public void OnFrameRestored()
{
if (FrameRestored != null)
{
FrameRestored(this, new EventArgs());
}
}

/// <summary>
/// Binds the Width and Height of MainPanel's first child to the panel's ActualWidth and
/// ActualHeight, so that child follows the panel's laid-out size. An empty panel, or a first child
/// that is not a FrameworkElement, leaves everything unbound.
/// </summary>
protected void BindingWithMainWindow()
{
var widthBinding = new Binding();
widthBinding.Source = MainPanel;
widthBinding.Path = new PropertyPath(FrameworkElement.ActualWidthProperty);

var heightBinding = new Binding();
heightBinding.Source = MainPanel;
heightBinding.Path = new PropertyPath(FrameworkElement.ActualHeightProperty);

if (MainPanel.Children.Count > 0)
{
var rootPanel = MainPanel.Children[0] as FrameworkElement;

if (rootPanel != null)
{
rootPanel.SetBinding(FrameworkElement.WidthProperty, widthBinding);
rootPanel.SetBinding(FrameworkElement.HeightProperty, heightBinding);
}
}
}

/// <summary>
/// With reverse false it saves Width and Height, marks the frame minimized and raises "Minimize";
/// SubFrameMinimize handlers do any shrinking. With reverse true it restores the saved size and
/// raises "Rollback". If the content is a Widget3D whose IsContinueStoryboard is true, it returns
/// early and the frame stays minimized.
/// </summary>
public void Minimize(bool reverse)
{
if (!reverse)
{
_oldWidth = Width;
_oldHeight = Height;
_isMinimized = true;

if (SubFrameMinimize != null)
{
var args = new SubFrameEventArgs();
args.EventOption = "Minimize";
SubFrameMinimize(this, args);
}
}
else
{
if (Content is Widget3D)
{
if ((Content as Widget3D).IsContinueStoryboard)
return;
}
_isMinimized = false;

TitleButtonsVisiblity = Visibility.Visible;
Width = _oldWidth;
Height = _oldHeight;

if (SubFrameMinimize != null)
{
var args = new SubFrameEventArgs();
args.EventOption = "Rollback";
SubFrameMinimize(this, args);
}
}
}

/// <summary>
/// Ignored while the hide-animation flag is set. The event is raised before IsMovable and
/// IsMaximized change, so handlers still see the old state.
/// </summary>
public void Maximize(bool isMaximize)
{
if (_isHideAnimationRuning)
{
return;
}

if (isMaximize)
{
var args = new SubFrameEventArgs();
args.EventOption = "Maximize";
if (SubFrameMaximize != null)
{
SubFrameMaximize(this, args);
}
IsMovable = false;
IsMaximized = true;
}
else
{
var args = new SubFrameEventArgs();
args.EventOption = "Rollback";
if (SubFrameMaximize != null)
{
SubFrameMaximize(this, args);
}
IsMovable = true;
IsMaximized = false;
}
}

/// <summary>
/// The ScaleTransform must exist because ShowHideWidgetFrame animates ScaleX and ScaleY on
/// RenderTransform. WidgetStartupRect starts as Rect.Empty.
/// </summary>
public SubFrame()
{
IsMovable = true;
WidgetStartupRect = Rect.Empty;
Loaded += OnLoaded;
SizeChanged += OnSizeChanged;
Focusable = false;
FrameDragMargin = new DragMargin();
RenderTransform = new ScaleTransform(1, 1);
}

/// <summary>
/// With a title it appends " - Title(zIndex, isEnabled)", for example " - Notes(3, True)".
/// </summary>
public override string ToString()
{
if (Title != null)
{
return base.ToString() + " - " + Title + "(" +
Panel.GetZIndex(this) + ", " +
IsEnabled + ")";
}

return base.ToString();
}

public virtual void OnPreviewPopup()
{
}

/// <summary>
/// Runs the OnPreviewPopup hook, marks the frame popped and makes it Visible, except for
/// DownloadMessageBoxFrame. It does not consult CanPopup. When modal, it disables the owner frame,
/// and Dispatcher.PushFrame blocks this call in a nested loop until ForcedClose sets Continue to
/// false. The finally block pops the modal state even on an exception. Drag margins are updated
/// only after that return.
/// </summary>
public void Popup(bool isModal)
{
OBRARENLogger.Log("SubFrame : Popup in Preview");
OnPreviewPopup();
OBRARENLogger.Log("SubFrame : Popup after Preview");

_isPopuped = true;

if (!(this is DownloadMessageBoxFrame))
{
SetValue(VisibilityProperty, Visibility.Visible);
}

if (isModal)
{
_isModal = true;

if (_ownerFrame != null)
{
_ownerFrame.SetValue(IsEnabledProperty, false);
}

try
{
ComponentDispatcher.PushModal();
_dispatcherFrame = new DispatcherFrame();
Dispatcher.PushFrame(_dispatcherFrame);
}
finally
{
ComponentDispatcher.PopModal();
}
}

FrameDragMargin.UpdateMargin(this);
}

public bool IsPopuped
{
get
{
return _isPopuped;
}
}

/// <summary>
/// Only the frame's center point is tested against the canvas. Example: canvas 800 wide, Left 700,
/// Width 300 gives a center of 850 &gt; 800, so the result is false. A NaN Width or Height makes
/// that axis's comparisons false, so the axis passes.
/// </summary>
public bool IsFullyVisible()
{
if (this._isMinimized)
{
return false;
}
if (Left + Width / 2 > _mainCanvasSize.Width || Left + Width / 2 < 0)
{
return false;
}

if (Top + Height / 2 > _mainCanvasSize.Height || Top + Height / 2 < 0)
{
return false;
}

return true;
}



/// <summary>
/// The order matters. SubFrameClose fires, then the modal loop is released so Popup can return,
/// then Closed fires with the flag. Handlers are cleared only after that, and resetting _isPopuped
/// lets CanPopup succeed again.
/// </summary>
public void ForcedClose(bool isKiesClose)
{
if (SubFrameClose != null)
{
SubFrameClose(this, new SubFrameEventArgs());
}

if (_isModal && (_dispatcherFrame != null))
{
_dispatcherFrame.Continue = false;
_dispatcherFrame = null;
}

if (Closed != null)
{
Closed(this, new SubFrameCloseEventArgs(isKiesClose));
}

ClearProperties();

_isPopuped = false;
}

/// <summary>
/// Removes the MainSubFrame value set in OnLoaded, the content, all MainPanel children and the
/// field-like event handlers.
/// </summary>
private void ClearProperties()
{
ClearValue(DependencyProperties.MainSubFrameProperty);
Content = null;
MainPanel.Children.Clear();
LastFocusedElement = null;

ClearAllEventHandler();
}

public virtual bool Close()
{
return Close(false);
}

public virtual bool DownloadClose()
{
return Close(false);
}

/// <summary>
/// Every PreviewHide handler runs on the same args. Whatever ContinueEvent value remains after all
/// of them decides, so a later handler can undo an earlier veto. CanClose below works the same way.
/// </summary>
public bool CanHide()
{
if (PreviewHide != null)
{
var args = new FeedbackEventArgs();
PreviewHide(this, args);

if (!args.ContinueEvent)
{
return false;
}
}

return true;
}

public bool CanClose()
{
if (PreviewClose != null)
{
var args = new FeedbackEventArgs();
PreviewClose(this, args);

if (!args.ContinueEvent)
{
return false;
}
}

return true;
}

/// <summary>
/// A frame that is already popped can never pop up again until ForcedClose resets the flag.
/// </summary>
public bool CanPopup()
{
if (IsPopuped)
{
return false;
}

if (PreviewPopup != null)
{
var args = new FeedbackEventArgs();
PreviewPopup(this, args);

if (!args.ContinueEvent)
{
return false;
}
}

return true;
}

/// <summary>
/// A true return only means no handler vetoed. Outside developer mode with isKiesClose false, a
/// Close3DEvent handler takes over; otherwise the SF_CLOSE animation runs and ForcedClose(false)
/// follows about 250 ms later. In developer mode, or with isKiesClose true, ForcedClose runs at
/// once.
/// </summary>
public bool Close(bool isKiesClose)
{
if (!CanClose())
{
return false;
}

if (SubFramePreClose != null)
{
SubFramePreClose(this, new SubFrameEventArgs());
}

if ((!ModeManager.IsDevelperMode) && (!isKiesClose))
{
if (!isKiesClose && Close3DEvent != null)
{
Close3DEvent(isKiesClose);
}
else
{
ShowHideWidgetFrame(isKiesClose ? SubFrameWidgetAction.SF_CLOSEWITHKies
: SubFrameWidgetAction.SF_CLOSE);
}
}
else
{
ForcedClose(isKiesClose);
}

return true;
}

public void Select()
{
if (SubFrameSelect != null)
{
SubFrameSelect(this, new SubFrameEventArgs());
}
}

public void UnSelect()
{
if (SubFrameUnSelect != null)
{
SubFrameUnSelect(this, new SubFrameEventArgs());
}
}

/// <summary>
/// OnOpacityAniCompleted clears this on the first completed show, so OnFrameLoaded runs only once
/// through that path.
/// </summary>
public bool _isFirstLoaded = true;

public void CallDragMoved()
{
if (SubFrameDragMoved != null)
{
SubFrameDragMoved(this, new SubFrameEventArgs());
}
}

public event RoutedEventHandler PopupCaptionContextMenu
{
add
{
AddHandler(PopupCaptionContextMenuEvent, value);
}

remove
{
RemoveHandler(PopupCaptionContextMenuEvent, value);
}
}

/// <summary>
/// A bubbling routed event, so handlers on ancestor elements also receive it.
/// </summary>
public static readonly RoutedEvent PopupCaptionContextMenuEvent =
EventManager.RegisterRoutedEvent("PopupCaptionContextMenu", RoutingStrategy.Bubble,
typeof(RoutedEventHandler), typeof(SubFrame));

/// <summary>
/// Only the field-like events listed here are cleared. The 3D delegate events and routed
/// PopupCaptionContextMenu handlers stay attached.
/// </summary>
protected void ClearAllEventHandler()
{
SubFrameSkew = null;
SubFramePreClose = null;
SubFrameClose = null;
SubFrameMinimize = null;
SubFrameMaximize = null;
SubFrameSelect = null;
SubFrameUnSelect = null;
SubFrameDragMoved = null;
SubFrameKeyDown = null;
FrameLoaded = null;
SubFrameKeyDown = null;
Closed = null;
PreviewClose = null;
PreviewHide = null;
PreviewPopup = null;
}


#region SubFrame Action

/// <summary>
/// Double clicks and clicks during a hide animation return before base handling. Otherwise a click
/// on a minimized frame restores it, and a click on a non-skewed frame selects it.
/// </summary>
protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
{
if ((e.ClickCount >= 2) || (_isHideAnimationRuning))
{
return;
}
base.OnPreviewMouseLeftButtonDown(e);

if (!_isMinimized)
{
if (!IsSkewed)
{
Select();
}
}
else
{
Minimize(true);
}
}

/// <summary>
/// Unlike the left button, there is no double-click or animation check here.
/// </summary>
protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
{
base.OnPreviewMouseRightButtonDown(e);

if (!_isMinimized)
{
if (!IsSkewed)
{
Select();
}
}
else
{
Minimize(true);
}
}


#endregion SubFrame Action


#region variables

protected bool _isPopuped;
protected UIElement _mainWindow;
/// <summary>
/// When true, Maximize and left-button clicks are ignored.
/// </summary>
public bool _isHideAnimationRuning;
private bool _isModal;
private bool _isMinimized;
private bool _isInitialized;
private SubFrame _ownerFrame;
/// <summary>
/// Holds the nested loop pushed by a modal Popup; ForcedClose ends it.
/// </summary>
private DispatcherFrame _dispatcherFrame;
private Size _mainCanvasSize;
private bool _isPopupedCenterPosition;
/// <summary>
/// Holds the size saved by Minimize(false) for restoring; both stay 0 until the first such call.
/// </summary>
private double _oldHeight;
private double _oldWidth;
#endregion variables

/// <summary>
/// Each margin is its original value capped by the frame's render size. Example: a 20×100 frame
/// gets left 20, right 20 and top 100, while a 400×300 frame keeps 30, 30 and 150. It is recomputed
/// on every SizeChanged and after Popup.
/// </summary>
public class DragMargin
{
#region public properties
public double OrgLeftMargin
{
get
{
return _orgLeftMargin;
}
}

public double OrgRightMargin
{
get
{
return _orgRightMargin;
}
}

public double OrgTopMargin
{
get
{
return _orgTopMargin;
}
}

public double LeftMargin
{
get
{
return _leftMargin;
}
}

public double RightMargin
{
get
{
return _rightMargin;
}
}

public double TopMargin
{
get
{
return _topMargin;
}
}
#endregion

#region Public Methods

public void UpdateMargin(UIElement uiElement)
{
_leftMargin = _orgLeftMargin;
_rightMargin = _orgRightMargin;
_topMargin = _orgTopMargin;

if (uiElement.RenderSize.Width < _orgLeftMargin)
{
_leftMargin = uiElement.RenderSize.Width;
}

if (uiElement.RenderSize.Width < _orgRightMargin)
{
_rightMargin = uiElement.RenderSize.Width;
}

if (uiElement.RenderSize.Height < _orgTopMargin)
{
_topMargin = uiElement.RenderSize.Height;
}
}
#endregion

private double _leftMargin;
private double _orgLeftMargin = 30 + 0.0;
private double _orgRightMargin = 30 + 0.0;

private double _orgTopMargin = 150 + 0.0;
private double _rightMargin;

private double _topMargin;
}


#region void -1 action

/// <summary>
/// Zero opacity keeps the frame invisible until the show animation fades it in. The scale center is
/// set from the current ActualWidth and ActualHeight.
/// </summary>
public void InitWidgetFrame()
{
Opacity = 0;

if (RenderTransform == null)
{
RenderTransform = new ScaleTransform(1, 1);
}

RenderTransform.SetValue(ScaleTransform.CenterXProperty, ActualWidth / 2);
RenderTransform.SetValue(ScaleTransform.CenterYProperty, ActualHeight / 2);
}

/// <summary>
/// _lastSubFrameWidgetAction is recorded so the opacity completion knows whether to hide, load or
/// close. All three animations last SubFrameActionTime and start from the current value, with no
/// From. Show targets opacity 1 and scale 1.0, while hide and both closes target 0 and 0.95 around
/// the center.
/// </summary>
public void ShowHideWidgetFrame(SubFrameWidgetAction action)
{
if (action == SubFrameWidgetAction.SF_SHOW)
{
// The frame must be visible before fading in, or the animation would not be seen.
Visibility = Visibility.Visible;
}

_lastSubFrameWidgetAction = action;

var opacityAni = new DoubleAnimation();

if (action == SubFrameWidgetAction.SF_SHOW)
{
opacityAni.To = 1;
}
else
{
opacityAni.To = 0;
}

opacityAni.Duration = TimeSpan.FromMilliseconds(SubFrameActionTime);
// With FillBehavior.Stop the property falls back to its base value when the animation ends. The
// completion handlers therefore write the To value locally to keep the final state.
opacityAni.FillBehavior = FillBehavior.Stop;
_tempOpacityAni = opacityAni;
opacityAni.Completed += OnOpacityAniCompleted;

BeginAnimation(OpacityProperty, opacityAni);

RenderTransform.SetValue(ScaleTransform.CenterXProperty, ActualWidth / 2);
RenderTransform.SetValue(ScaleTransform.CenterYProperty, ActualHeight / 2);

var scaleXAni = new DoubleAnimation();

if (action == SubFrameWidgetAction.SF_SHOW)
{
scaleXAni.To = 1.0;
}
else
{
scaleXAni.To = 0.95;
}

scaleXAni.Duration = TimeSpan.FromMilliseconds(SubFrameActionTime);
scaleXAni.FillBehavior = FillBehavior.Stop;
_tempScaleXAni = scaleXAni;
scaleXAni.Completed += OnScaleXAniCompleted;

RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, scaleXAni);

var scaleYAni = new DoubleAnimation();

if (action == SubFrameWidgetAction.SF_SHOW)
{
scaleYAni.To = 1.0;
}
else
{
scaleYAni.To = 0.95;
}

scaleYAni.Duration = TimeSpan.FromMilliseconds(SubFrameActionTime);
scaleYAni.FillBehavior = FillBehavior.Stop;
_tempScaleYAni = scaleYAni;
scaleYAni.Completed += OnScaleYAniCompleted;

RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleYAni);
}

/// <summary>
/// Keeps the final ScaleX, then unhooks and drops the animation reference so a repeat completion
/// does nothing. OnScaleYAniCompleted does the same for ScaleY.
/// </summary>
void OnScaleXAniCompleted(object obj, EventArgs args)
{
if (_tempScaleXAni != null)
{
RenderTransform.SetValue(ScaleTransform.ScaleXProperty, _tempScaleXAni.To.Value);
_tempScaleXAni.Completed -= OnScaleXAniCompleted;
_tempScaleXAni = null;
}
}

void OnScaleYAniCompleted(object obj, EventArgs args)
{
if (_tempScaleYAni != null)
{
RenderTransform.SetValue(ScaleTransform.ScaleYProperty, _tempScaleYAni.To.Value);

_tempScaleYAni.Completed -= OnScaleYAniCompleted;

_tempScaleYAni = null;
}
}

/// <summary>
/// After storing the final opacity, every non-show action hides the frame. A show re-applies
/// Maximize when IsMaximized is true and raises the one-time load. The two close actions finish
/// with ForcedClose(false) or ForcedClose(true).
/// </summary>
private void OnOpacityAniCompleted(object obj, EventArgs args)
{
if (_tempOpacityAni != null)
{

Opacity = _tempOpacityAni.To.Value;
var action = _lastSubFrameWidgetAction;

if (action != SubFrameWidgetAction.SF_SHOW)
{
Visibility = Visibility.Hidden;
}

if (action == SubFrameWidgetAction.SF_SHOW && IsMaximized)
{
Maximize(true);
}

if (action == SubFrameWidgetAction.SF_SHOW && _isFirstLoaded)
{
_isFirstLoaded = false;

OnFrameLoaded();
}

if (action == SubFrameWidgetAction.SF_CLOSE)
{
ForcedClose(false);
}
else if (action == SubFrameWidgetAction.SF_CLOSEWITHKies)
{
ForcedClose(true);
}

_tempOpacityAni.Completed -= OnOpacityAniCompleted;

_tempOpacityAni = null;
}
}

#endregion

#region variables
private DoubleAnimation _tempOpacityAni;
private DoubleAnimation _tempScaleXAni;
private DoubleAnimation _tempScaleYAni;
/// <summary>
/// Starts as SF_CLOSE until ShowHideWidgetFrame records an action.
/// </summary>
private SubFrameWidgetAction _lastSubFrameWidgetAction = SubFrameWidgetAction.SF_CLOSE;
private DispatcherTimer _selectTimer;

/// <summary>
/// Loaded can fire again whenever the element re-enters the tree, so _isInitialized limits this
/// body to one run. Example centering: canvas 1000×700, dock height 100, frame 400×300 gives Left
/// 300 and Top 600/2 - 150 = 150. A non-positive Top is clamped to 0.
/// </summary>
private void OnLoaded(object sender, RoutedEventArgs args)
{
if (!_isInitialized)
{
if (!ModeManager.IsDevelperMode)
{
InitWidgetFrame();
}

SetValue(DependencyProperties.MainSubFrameProperty, this);


if (_isPopupedCenterPosition)
{
double realWidth = this.ActualWidth;
double realHeight = this.ActualHeight;
// Before layout, ActualWidth may be 0, so the declared Width is used instead. It is also used when
// the measured size exceeds the canvas.
if (this.ActualWidth == 0 || _mainCanvasSize.Width < this.ActualWidth)
{
realWidth = this.Width;
}
if (this.ActualHeight == 0 || _mainCanvasSize.Height < this.ActualHeight)
{
realHeight = this.Height;
}

Left = _mainCanvasSize.Width / 2 - realWidth / 2;
if ((_mainCanvasSize.Height - this.WidgetDockHeight) / 2 - realHeight / 2 > 0)
{
Top = (_mainCanvasSize.Height - this.WidgetDockHeight) / 2 - realHeight / 2;
}
else
{
Top = 0;
}

_initialTopLeftLocation.X = Left;
_initialTopLeftLocation.Y = Top;
}

// Background priority runs after layout, so the frame is centered again with its measured
// ActualWidth and ActualHeight. Only then is it shown and the startup message delivered.
Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() =>
{
if (_isPopupedCenterPosition)
{
Left = _mainCanvasSize.Width / 2 - ActualWidth / 2;
if ((_mainCanvasSize.Height - this.WidgetDockHeight) / 2 - ActualHeight / 2 > 0)
{
Top = (_mainCanvasSize.Height - this.WidgetDockHeight) / 2 - ActualHeight / 2;
}
else
{
Top = 0;
}

_initialTopLeftLocation.X = Left;
_initialTopLeftLocation.Y = Top;
}

// In developer mode no show runs and InitWidgetFrame was skipped, so opacity is left unchanged.
if (!ModeManager.IsDevelperMode)
{
if (Open3DEvent != null)
{
Open3DEvent();
}
else
{
ShowHideWidgetFrame(SubFrameWidgetAction.SF_SHOW);
}
}

if (StartupMessage != null)
{
WidgetEventAgent.CallEvent(this, this.StartupMessage);
this.StartupMessage = null;
}
}));

// This timer stops on its first tick, so it selects the frame once, about 10 ms after the first
// load.
_selectTimer = new DispatcherTimer();
_selectTimer.Interval = TimeSpan.FromMilliseconds(10);
_selectTimer.Tick += OnSelectTimer;
_selectTimer.Start();
}

_isInitialized = true;
}

private void OnSelectTimer(object sender, EventArgs args)
{
_selectTimer.Stop();
Select();
}

public void OnSizeChanged(object obj, SizeChangedEventArgs args)
{
FrameDragMargin.UpdateMargin(this);
}
#endregion
}
}
