/*
 * Holds a list display-mode setting as a double, kept in step with the slider of the inner
 * display-mode control. A slider and two step buttons found in the control template change it.
 * Moving that slider writes DisplayModeValue, whose callback writes the value back to the inner
 * slider. WPF skips the callback when the value is unchanged, so the round trip stops there. As a
 * command source, the control subscribes to Command's CanExecuteChanged and enables or disables
 * itself from CanExecute.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Interaction logic for ProductListSettingControl.xaml
    /// </summary>
    public partial class ProductListSettingControl : UserControl, ICommandSource
    {
        public ProductListSettingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default -1.0 lies below the 0 to 2 range the step buttons keep; callbacks do not run
        /// for defaults, so the inner slider keeps its XAML value until this property is set.
        /// </summary>
        public static readonly DependencyProperty DisplayModeValueProperty =
            DependencyProperty.Register("DisplayModeValue", typeof(double), typeof(ProductListSettingControl),
                new PropertyMetadata(-1.0, OnDisplayModeValueChanged));

        /// <summary>
        /// Bubbles, so any ancestor can handle DisplayModeChanged; the event is raised only through
        /// RaiseDisplayModeChanged.
        /// </summary>
        public static readonly RoutedEvent DisplayModeChangedEvent =
        EventManager.RegisterRoutedEvent("DisplayModeChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductListSettingControl));

        public event RoutedEventHandler DisplayModeChanged
        {
            add { AddHandler(DisplayModeChangedEvent, value); }
            remove { RemoveHandler(DisplayModeChangedEvent, value); }
        }

        public double DisplayModeValue
        {
            get { return (double)GetValue(DisplayModeValueProperty); }
            set { SetValue(DisplayModeValueProperty, value); }
        }
        public Slider DisplayModeSlider
        {
            // Unhooks ValueChanged from the old slider before hooking the new one, so applying the
            // template again never leaves a second handler feeding DisplayModeValue; assigning
            // null just detaches.
            set
            {
                if (displayModeSlider != null)
                {
                    displayModeSlider.ValueChanged -= DisplayModeSlider_ValueChanged;
                }
                displayModeSlider = value;
                if (displayModeSlider != null)
                {
                    displayModeSlider.ValueChanged += DisplayModeSlider_ValueChanged;
                }
            }
            get
            {
                return displayModeSlider;
            }
        }


        private Slider displayModeSlider;
        /// <summary>
        /// Private, so only OnApplyTemplate replaces the button; the setter moves the Click handler
        /// the same way DisplayModeSlider does.
        /// </summary>
        private Button SliderLeftButton
        {
            set
            {
                if (sliderLeftButton != null)
                {
                    sliderLeftButton.Click -= OnSliderLeftClick;
                }
                sliderLeftButton = value;
                if (sliderLeftButton != null)
                {
                    sliderLeftButton.Click += OnSliderLeftClick;
                }
            }
            get
            {
                return sliderLeftButton;
            }
        }
        private Button SliderRightButton
        {
            set
            {
                if (sliderRightButton != null)
                {
                    sliderRightButton.Click -= OnSliderRightClick;
                }
                sliderRightButton = value;
                if (sliderRightButton != null)
                {
                    sliderRightButton.Click += OnSliderRightClick;
                }
            }
            get
            {
                return sliderRightButton;
            }
        }
        private Button sliderLeftButton;
        private Button sliderRightButton;

        /// <summary>
        /// The category groups these three properties in the designer's property grid.
        /// </summary>
        [Category("Command Properties")]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        [Category("Command Properties")]
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }
        /// <summary>
        /// Passes the inner control's change on as this control's own bubbling DisplayModeChanged
        /// event.
        /// </summary>
        private void DisplayModeControl_DisplayModeChanged(object sender, RoutedEventArgs e)
        {
            RaiseDisplayModeChanged();
        }

        private void DisplayModeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // When this equals the current DisplayModeValue, WPF runs no change callback, so
            // writing back to the inner slider does not loop.
            DisplayModeValue = DisplayModeSlider.Value;
        }

        private void OnSliderLeftClick(object sender, RoutedEventArgs e)
        {
            // Steps down by one and stops at 0 or below: at 1 a click gives 0, and at 0 nothing
            // happens. The right button mirrors this, with an upper stop at 2.
            if (DisplayModeSlider.Value <= 0)
            {
                return;
            }
            DisplayModeSlider.Value--;
        }

        private static void OnDisplayModeValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if(args.NewValue == null)
            {
                return;
            }
            ProductListSettingControl control = (ProductListSettingControl)obj;
            // Pushes the new value into the inner slider; if that slider is the one hooked as
            // DisplayModeSlider, its ValueChanged writes the same value back and the chain ends.
            control.ui_displayModeControl.ui_sldListSettingDisplayMode.Value = (double)args.NewValue;

        }
        private void OnSliderRightClick(object sender, RoutedEventArgs e)
        {
            if (DisplayModeSlider.Value >= 2)
            {
                return;
            }
            DisplayModeSlider.Value++;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // GetTemplateChild returns null when the applied template has no part of that name;
            // the property setters then only detach from the previous part.
            this.DisplayModeSlider = this.GetTemplateChild("ui_sldListSettingDisplayMode") as Slider;
            this.SliderRightButton = this.GetTemplateChild("ui_btnSliderRight") as Button;
            this.SliderLeftButton = this.GetTemplateChild("ui_btnSliderLeft") as Button;
        }

        private void RaiseDisplayModeChanged()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ProductListSettingControl.DisplayModeChangedEvent);
            RaiseEvent(newEventArgs);
        }

        #region Command Dependency Property
        /// <summary>
        /// CommandParameter Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
                DependencyProperty.Register("CommandParameter", typeof(object), typeof(ProductListSettingControl),
                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Command Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register("Command", typeof(ICommand), typeof(ProductListSettingControl),
                        new FrameworkPropertyMetadata((ICommand)null, new PropertyChangedCallback(OnCommandChanged)));

        /// <summary>
        /// CommandTarget Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
                DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ProductListSettingControl),
                        new FrameworkPropertyMetadata((IInputElement)null));

        /// <summary>
        /// Runs whenever Command changes, including to null; the old command loses this control's
        /// handler before the new one gets it.
        /// </summary>
        static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductListSettingControl thisButton = (ProductListSettingControl)d;
            thisButton.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        /// <summary>
        /// Static, so all instances share it, and it holds the handler most recently added by any
        /// of them.
        /// </summary>
        static EventHandler canExecuteChangedHandler;
        private static void cs_Unloaded(object sender, RoutedEventArgs e)
        {

            (sender as FrameworkElement).Unloaded -= cs_Unloaded;
            ProductListSettingControl thisButton = sender as ProductListSettingControl;
            if (thisButton != null)
            {
                // Setting Command to null runs OnCommandChanged, which unsubscribes this control
                // from the old command.
                thisButton.Command = null;
            }
            canExecuteChangedHandler = null;
        }
        #endregion

        #region Implementation
        void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand, newCommand);
            }
            AddCommand(oldCommand, newCommand);
        }

        void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            // A new delegate for the same method and target compares equal to the one added
            // earlier, so the unsubscribe matches it.
            EventHandler handler = CanExecuteChanged;
            oldCommand.CanExecuteChanged -= handler;
        }

        void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            canExecuteChangedHandler = handler;
            // A null command gets no subscription, and the control keeps whatever IsEnabled value
            // it last had.
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
            }
        }
        void CanExecuteChanged(object sender, EventArgs e)
        {
            // IsEnabled changes only when the command raises CanExecuteChanged, not when the
            // command is first assigned; with no command it is left alone.
            if (this.Command != null)
            {
                RoutedCommand command = this.Command as RoutedCommand;

                // If a RoutedCommand a check must be done to see
                // if the command can be executed on the given
                // CommandTarget.
                if (command != null)
                {
                    // A RoutedCommand is asked with CommandTarget, so the check runs against that
                    // element; a null target makes WPF use the element that has keyboard focus.
                    if (command.CanExecute(this.CommandParameter, this.CommandTarget))
                        this.IsEnabled = true;
                    else
                        this.IsEnabled = false;
                }
                else
                {
                    if (this.Command.CanExecute(this.CommandParameter))
                        this.IsEnabled = true;
                    else
                        this.IsEnabled = false;
                }
            }
        }
        #endregion
    }
}
