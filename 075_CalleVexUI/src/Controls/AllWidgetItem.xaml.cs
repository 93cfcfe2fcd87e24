/*
 * A catalogue item for one widget, showing its title, icon and description, with a button that
 * adds the widget to the dock view model or removes it from there. The button's style and click
 * action both depend on two flags: installed and attached. Once loaded, and only if a sub frame is
 * found, the item subscribes to the global widget event agent. On each dock-changed event it asks
 * the registry whether its widget is in its stage, and it unsubscribes when that sub frame closes.
 * A separate uninstall button raises a bubbling routed event and leaves the handling to a parent
 * element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// AllWidgetItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AllWidgetItem : UserControl
    {
        private bool _isAreadyInstalled = false;
        private bool _isAtteched = false;
        /// <summary>
        /// Set only by the parameterized constructor, so it stays -1 for items built with the
        /// default constructor; it is the stage passed to the registry lookup on dock changes.
        /// </summary>
        private readonly int _stageIndex = -1;

        /// <summary>
        /// The add/remove click and GetWidgetIconCtrlVM both dereference this value, so it must be
        /// set on this element through the property system before either is used.
        /// </summary>
        public WidgetDockVM MainWidgetDockVM
        {
            get
            {
                return (WidgetDockVM)this.GetValue(DependencyProperties.MainWidgetDockVMProperty);
            }
        }

        #region - Properties -

        public string WidgetNamespace { get; set; }

        public string WidgetDescription { get; set; }
        public string WidgetTitle { get { return ui_tbkWidgetName.Text; } set { ui_tbkWidgetName.Text = value; } }
        public string WidgetDesc { get { return ui_tbkWidgetDesc.Text; } set { ui_tbkWidgetDesc.Text = value; } }

        private string _widgetIconUri;
        public string WidgetIconUri
        {
            get { return _widgetIconUri; }
            // The original string is stored even when it cannot be loaded; only the displayed
            // image falls back.
            set
            {
                _widgetIconUri = value;
                BitmapImage _src = null;
                try
                {
                    _src = new BitmapImage(new Uri(value));
                }
                catch (Exception)
                {
                    // Any exception while building the image, including a null or malformed URI
                    // string, swaps in this fixed packaged icon.
                    _src = new BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/stage_icon_pmp.png"));
                }
                finally
                {
                    if (_src != null)
                    {
                        ui_imgWigetIcon.Source = _src;
                        // Whichever image ends up in use is shown at 64 by 64.
                        ui_imgWigetIcon.Width = 64;
                        ui_imgWigetIcon.Height = 64;
                    }
                }
            }
        }
        public bool IsRemoveable { get; set; }
        public bool IsAreadyInstalled
        {
            get { return _isAreadyInstalled; }
            set
            {
                _isAreadyInstalled = value;

                // A true value leaves the style alone; the IsAtteched setter picks the add or
                // remove style, but only once this flag is already true.
                if (!value)
                    ui_btnAddRemoveItem.Style = FindResource("ui_stlNoneButton") as Style;
            }
        }

        public bool IsAtteched
        {
            get { return _isAtteched; }
            set
            {
                // The style follows the state every time the setter runs, even with an unchanged
                // value: installed and attached shows remove, installed and detached shows add,
                // and not installed keeps the current style.
                if (value && IsAreadyInstalled)
                {
                    ui_btnAddRemoveItem.Style = FindResource("ui_stlRemoveButton") as Style;
                }
                else if (!value && IsAreadyInstalled)
                {
                    ui_btnAddRemoveItem.Style = FindResource("ui_stlAddButton") as Style;
                }
                _isAtteched = value;
            }
        }

        #endregion - Properties -

        public event RoutedEventHandler MyWidgetItemUninstall
        {
            add { AddHandler(MyWidgetItemUninstallEvent, value); }
            remove { RemoveHandler(MyWidgetItemUninstallEvent, value); }
        }

        /// <summary>
        /// The event bubbles, so any ancestor can handle an uninstall request for this item.
        /// </summary>
        public static RoutedEvent MyWidgetItemUninstallEvent = EventManager.RegisterRoutedEvent("MyWidgetItemUninstall",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AllWidgetItem));

        #region -  constructor  -

        public AllWidgetItem()
        {
            this.InitializeComponent();
            ui_btnAddRemoveItem.Click += new RoutedEventHandler(BtnAddRemoveItem_Click);
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        public AllWidgetItem(string widgetNamespace, string title, string widgetIconUri,
            string widgetDescription, bool isRemoveable, bool isAreadyInstalled, bool isAtteched, int stageIndex)
            : this()
        {
            this.WidgetNamespace = widgetNamespace;
            this.WidgetTitle = title;
            this.WidgetIconUri = widgetIconUri;
            this.WidgetDescription = widgetDescription;
            this.IsRemoveable = isRemoveable;
            // The order matters: installed must be set before attached, because the IsAtteched
            // setter only picks a button style when IsAreadyInstalled is already true.
            this.IsAreadyInstalled = isAreadyInstalled;
            this.IsAtteched = isAtteched;
            _stageIndex = stageIndex;

            // A widget instance is created only to read its description. When there is one, it
            // replaces the displayed WidgetDesc text, while WidgetDescription keeps the
            // constructor's value.
            WidgetBase _w = WidgetHelper.CreateWidgetInstance(this.WidgetNamespace);

            if (_w != null && _w.Description != null)
            {
                this.WidgetDesc = _w.Description.ToString();
            }
        }

        #endregion -  constructor  -

        public WidgetIconCtrlVM GetWidgetIconCtrlVM()
        {
            // The view model gets WidgetDescription, the constructor argument, not the displayed
            // WidgetDesc text.
            return new WidgetIconCtrlVM(this.MainWidgetDockVM, this.WidgetNamespace, this.WidgetTitle, this.WidgetIconUri, this.WidgetDescription, this.IsRemoveable);
        }

        #region -  event handlers  -

        private void BtnAddRemoveItem_Click(object sender, RoutedEventArgs e)
        {
            // Not installed means no action. This handler never changes IsAtteched itself; the
            // flag is refreshed in OnWidgetEvent when a WidgetDockChanged event arrives.
            if (this.IsAtteched && this.IsAreadyInstalled)
            {
                this.MainWidgetDockVM.RemoveWidget(this.WidgetNamespace);
            }
            else if (!this.IsAtteched && this.IsAreadyInstalled)
            {
                this.MainWidgetDockVM.AddWidget(this.WidgetNamespace);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Loaded can fire more than once in WPF, so the flag limits the static-event
            // subscription to a single one.
            if (!_isInitialized)
            {
                _isInitialized = true;

                SubFrame _sf = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
                if (_sf != null)
                {
                    _sf.Closed += new SubFrameCloseEventHandler(OnSubFrameClosed);
                    WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(OnWidgetEvent);
                }
            }
        }

        private bool _isInitialized = false;
        private void OnWidgetEvent(object sender, WidgetEventArgs args)
        {
            if (args.EventName == WidgetEventName.WidgetDockChanged)
            {
                // Other event names are ignored; the attached flag, and with it the button style,
                // is recomputed from the registry for this item's stage.
                if (RegistryManager.IsExistWidgetNamespacesInStage(this._stageIndex, this.WidgetNamespace))
                {
                    this.IsAtteched = true;
                }
                else
                {
                    this.IsAtteched = false;
                }
            }
        }

        private void OnSubFrameClosed(object sender, EventArgs args)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in OnLoaded.
            WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(this.OnWidgetEvent);
        }

        private void OnWidgetName_Loaded(object sender, RoutedEventArgs e)
        {
            Canvas cvs = sender as Canvas;
            TextBlock tbk = cvs.Children[0] as TextBlock;
            if (tbk == null)
                return;

            // This centres the text block in the canvas. For example, a 100-wide canvas and
            // 60-wide text give left 20, while 120-wide text gives -10, which is clamped to 0 so
            // longer text starts at the left edge.
            double left = (cvs.ActualWidth - tbk.ActualWidth) / 2;
            if (left < 0)
                left = 0;

            Canvas.SetLeft(tbk, left);
        }

        private void ui_btnUnInstall_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AllWidgetItem.MyWidgetItemUninstallEvent);
            // The item itself does nothing else on uninstall; the bubbling event carries the
            // request upward.
            RaiseEvent(newEventArgs);
        }

        private void ui_imgWigetIcon_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Media.Effects.OuterGlowBitmapEffect occ = new System.Windows.Media.Effects.OuterGlowBitmapEffect();
            occ.GlowSize = 8;
            occ.Opacity = 0.8;
            // On hover the icon gets an 8-pixel glow at 0.8 opacity.
            ui_imgWigetIcon.SetValue(UIElement.BitmapEffectProperty, occ);
        }

        private void ui_imgWigetIcon_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Media.Effects.OuterGlowBitmapEffect occ = new System.Windows.Media.Effects.OuterGlowBitmapEffect();
            // Instead of clearing the effect, a zero-opacity glow replaces it.
            occ.Opacity = 0;
            ui_imgWigetIcon.SetValue(UIElement.BitmapEffectProperty, occ);
        }

        #endregion -  event handlers  -
    }
}
