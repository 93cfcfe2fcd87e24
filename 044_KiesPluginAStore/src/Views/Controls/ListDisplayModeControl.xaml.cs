/*
 * Lets the user change a list's display mode by stepping a slider with left and right buttons.
 * Every change of the slider value bubbles a DisplayModeChanged routed event with the slider as
 * its Source. A step made with the buttons also executes Command, passing the new slider value as
 * the parameter. While a command is attached, each CanExecuteChanged notification enables or
 * disables the whole control. The subscription is made when Command is set, dropped on Unloaded
 * and made again on Loaded.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class ListDisplayModeControl : UserControl, ICommandSource
    {
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ListDisplayModeControl), new FrameworkPropertyMetadata((object)null));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ListDisplayModeControl), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnCommandChanged)));
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ListDisplayModeControl), new FrameworkPropertyMetadata((object)null));
        /// <summary>
        /// Bubbles, so any ancestor can handle it without holding a reference to this control.
        /// </summary>
        public static readonly RoutedEvent DisplayModeChangedEvent = EventManager.RegisterRoutedEvent("DisplayModeChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListDisplayModeControl));

        private static EventHandler canExecuteChangedHandler;

        public event RoutedEventHandler DisplayModeChanged
        {
            add { AddHandler(ListDisplayModeControl.DisplayModeChangedEvent, value); }
            remove { RemoveHandler(ListDisplayModeControl.DisplayModeChangedEvent, value); }
        }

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

        public ListDisplayModeControl()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, since the slider exists only once the XAML has been
            // loaded; the control starts in mode 1.
            this.ui_sldListSettingDisplayMode.Value = 1;
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listdisplaymodecontrol = (ListDisplayModeControl)d;

            listdisplaymodecontrol.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
            // Arranges for the CanExecuteChanged subscription to be dropped when the control is
            // unloaded.
            listdisplaymodecontrol.Unloaded += new RoutedEventHandler(cs_Unloaded);
        }

        /// <summary>
        /// Detaches CanExecuteChanged from the command while keeping Command and its binding;
        /// the handler is attached again when the control is loaded.
        /// </summary>
        private static void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as FrameworkElement).Unloaded -= new RoutedEventHandler(cs_Unloaded);

            ListDisplayModeControl cs = sender as ListDisplayModeControl;

            if (cs != null)
            {
                // Passing null as the new command removes the handler from Command and adds none.
                cs.HookUpCommand(cs.Command, null);
                cs.Loaded -= new RoutedEventHandler(cs_Loaded);
                // Removing before adding keeps at most one Loaded handler, however often the
                // control unloads.
                cs.Loaded += new RoutedEventHandler(cs_Loaded);
            }

            canExecuteChangedHandler = null;
        }

        private static void cs_Loaded(object sender, RoutedEventArgs e)
        {
            ListDisplayModeControl cs = (ListDisplayModeControl)sender;
            cs.Loaded -= new RoutedEventHandler(cs_Loaded);
            // Passing the same command as both old and new removes the handler and adds it back,
            // so the command holds one subscription from this control.
            cs.HookUpCommand(cs.Command, cs.Command);
            cs.Unloaded -= new RoutedEventHandler(cs_Unloaded);
            // The same remove-then-add pattern arms the next unload without adding a second
            // handler.
            cs.Unloaded += new RoutedEventHandler(cs_Unloaded);
        }

        private void RaiseDisplayModeChanged()
        {

            RoutedEventArgs e = new RoutedEventArgs(ListDisplayModeControl.DisplayModeChangedEvent);

            // The slider is set as Source, so a handler can read the new mode from it.
            e.Source = this.ui_sldListSettingDisplayMode;

            this.RaiseEvent(e);
        }

        private void RaiseSettingChanged()
        {
            if (this.Command != null)
            {
                RoutedCommand routed = this.Command as RoutedCommand;
                // The slider value is stored as CommandParameter first, so the command and any
                // later CanExecute check use the mode just chosen.
                this.CommandParameter = this.ui_sldListSettingDisplayMode.Value;

                if (routed != null)
                {
                    // A RoutedCommand is executed against CommandTarget; any other command
                    // receives only the parameter.
                    routed.Execute(CommandParameter, CommandTarget);
                }
                else
                {
                    Command.Execute(CommandParameter);
                }
            }
        }

        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                this.RemoveCommand(oldCommand, newCommand);
            }

            // Runs even when the new command is null; AddCommand then builds the handler but
            // subscribes it to nothing.
            this.AddCommand(oldCommand, newCommand);
        }

        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            // Removing a freshly built delegate works because delegates with the same target and
            // method compare equal.
            EventHandler handler = new EventHandler(this.CanExecuteChanged);
            oldCommand.CanExecuteChanged -= handler;
        }

        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(this.CanExecuteChanged);
            canExecuteChangedHandler = handler;
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
            }
        }

        /// <summary>
        /// With no command, the enabled state is left as it is. Otherwise it mirrors CanExecute for
        /// the current CommandParameter, which is the last mode sent by the arrow buttons.
        /// </summary>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (Command != null)
            {
                RoutedCommand rtcommand = Command as RoutedCommand;

                if (rtcommand != null)
                {
                    if (rtcommand.CanExecute(CommandParameter, CommandTarget))
                    {
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this.IsEnabled = false;
                    }
                }
                else
                {
                    if (Command.CanExecute(CommandParameter))
                    {
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this.IsEnabled = false;
                    }
                }
            }
        }

        private void ListSettingDisplayMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Fires for every value change, including a step made by an arrow button, and it fires
            // before that button executes the command.
            this.RaiseDisplayModeChanged();
        }

        private void SliderLeft_Click(object sender, RoutedEventArgs e)
        {
            // The slider keeps its value inside its range, so at the lower end the value does not
            // change, yet the command still runs with the same value.
            this.ui_sldListSettingDisplayMode.Value -= 1;
            this.RaiseSettingChanged();
        }

        private void SliderRight_Click(object sender, RoutedEventArgs e)
        {
            this.ui_sldListSettingDisplayMode.Value += 1;
            this.RaiseSettingChanged();
        }
    }
}
