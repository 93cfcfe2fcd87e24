#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// A list filter control that executes its command with the selected filter type (all, free, paid or recent).
    /// </summary>
    public partial class ListFilterControl : UserControl, ICommandSource
    {
        /// <summary>
        /// Using a DependencyProperty as the backing store for RecentlyVisibility.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty RecentlyVisibilityProperty = 
            DependencyProperty.Register("RecentlyVisibility", typeof(Visibility), typeof(ListFilterControl), new PropertyMetadata(OnRecentlyVisibilityChanged));

        /// <summary>
        /// Using a DependencyProperty as the backing store for FilteringType.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty FilteringTypeProperty =
            DependencyProperty.Register("FilteringType", typeof(string), typeof(ListFilterControl), new PropertyMetadata(string.Empty, OnFilteringTypeChanged));

        /// <summary>
        /// The command parameter property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ListFilterControl), new FrameworkPropertyMetadata((object)null));

        /// <summary>
        /// The command property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ListFilterControl), new FrameworkPropertyMetadata((ICommand)null, OnCommandChanged));

        /// <summary>
        /// The command target property.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ListFilterControl), new FrameworkPropertyMetadata((IInputElement)null));

        /// <summary>
        /// ListFilterTypes.All Type Constant
        /// </summary>
        private const string All = "01";
        
        /// <summary>
        /// ListFilterTypes.Free Type Constant
        /// </summary>
        private const string Free = "02";
        
        /// <summary>
        /// ListFilterTypes.Paid Type Constant
        /// </summary>
        private const string Paid = "03";
        
        /// <summary>
        /// ListFilterTypes.Recent Type Constant
        /// </summary>
        private const string Recent = "04";

        /// <summary>
        /// The handler attached to the command's CanExecuteChanged event.
        /// </summary>
        private EventHandler canExecuteChangedHandler;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFilterControl"/> class.
        /// </summary>
        public ListFilterControl()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Gets or sets the filtering type.
        /// </summary>
        /// <value>The filterind type.</value>
        public string FilteringType
        {
            get { return (string)this.GetValue(FilteringTypeProperty); }
            set { this.SetValue(FilteringTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the recently visibility.
        /// </summary>
        /// <value>The recently visibility.</value>
        public Visibility RecentlyVisibility
        {
            get { return (Visibility)this.GetValue(RecentlyVisibilityProperty); }
            set { this.SetValue(RecentlyVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked when a filter option is checked.
        /// </summary>
        [Category("Command Properties")]
        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parameter to pass to the <see cref="Command"/> property.
        /// </summary>
        [Category("Command Properties")]
        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the element that the command should target.
        /// </summary>
        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get { return (IInputElement)this.GetValue(CommandTargetProperty); }
            set { this.SetValue(CommandTargetProperty, value); }
        }

        /// <summary>
        /// Handles the Unloaded event of the cs control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private static void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as FrameworkElement).Unloaded -= cs_Unloaded;
            // Clearing Command runs OnCommandChanged, which removes this control's
            // CanExecuteChanged handler from the old command.
            ListFilterControl cs = sender as ListFilterControl;
            if (cs != null)
            {
                cs.Command = null;

                // The handler field belongs to each control, so unloading one clears only its own.
                cs.canExecuteChangedHandler = null;
            }
        }

        /// <summary>
        /// Called when recently visibility changed.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnRecentlyVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Copies the bound value onto the Recently button, because the button's visibility is
            // not bound in the markup.
            ListFilterControl ctrl = obj as ListFilterControl;
            if (ctrl != null)
            {
                ctrl.ui_rdbRecentlyOption.Visibility = ctrl.RecentlyVisibility;
            }
        }

        /// <summary>
        /// Called when filtering type changed.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="args">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnFilteringTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ListFilterControl ctrl = obj as ListFilterControl;
            // Values outside "01" to "04" fall to the default case and leave the current check
            // unchanged.
            if (ctrl == null || args.NewValue == null)
            {
                return;
            }

            switch (args.NewValue.ToString())
            {
                case ListFilterControl.All:
                    // Checking a button fires its Checked handler, so setting FilteringType also
                    // executes the command with the matching code.
                    ctrl.ui_rdbAllOption.IsChecked = true;
                    break;

                case ListFilterControl.Free:
                    ctrl.ui_rdbFreeOption.IsChecked = true;
                    break;

                case ListFilterControl.Paid:
                    ctrl.ui_rdbPaidOption.IsChecked = true;
                    break;
                case ListFilterControl.Recent:
                    ctrl.ui_rdbRecentlyOption.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when command changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListFilterControl button = (ListFilterControl)d;
            // Passes both values so the handler can leave the old command and join the new one;
            // either may be null.
            button.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }
        
        /// <summary>
        /// All radio button checked
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void AllOption_Checked(object sender, RoutedEventArgs e)
        {
            // The parameter is set before the command runs, so Execute gets the code of the button
            // just checked, e.g. "01" for All.
            this.CommandParameter = ListFilterControl.All;
            this.RaiseSettingChanged();
        }

        /// <summary>
        /// Free radio button checked
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void FreeOption_Checked(object sender, RoutedEventArgs e)
        {
            this.CommandParameter = ListFilterControl.Free;
            this.RaiseSettingChanged();
        }

        /// <summary>
        /// Paid radio button checked
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void PaidOption_Checked(object sender, RoutedEventArgs e)
        {
            this.CommandParameter = ListFilterControl.Paid;
            this.RaiseSettingChanged();
        }
        
        /// <summary>
        /// Recently radio button checked
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RecentlyOption_Checked(object sender, RoutedEventArgs e)
        {
            this.CommandParameter = ListFilterControl.Recent;
            this.RaiseSettingChanged();
        }

        /// <summary>
        /// Updates the enabled state when the command's can-execute state changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            // With no command the enabled state stays as it was.
            if (this.Command != null)
            {
                // A RoutedCommand is asked with CommandTarget so it can route; any other ICommand
                // gets only the parameter.
                RoutedCommand command = this.Command as RoutedCommand;
                if (command != null)
                {
                    if (command.CanExecute(this.CommandParameter, this.CommandTarget))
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
                    if (this.Command.CanExecute(this.CommandParameter))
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

        /// <summary>
        /// Raises the setting changed.
        /// </summary>
        private void RaiseSettingChanged()
        {
            // Without a command a check changes only CommandParameter and nothing runs.
            if (this.Command != null)
            {
                RoutedCommand command = this.Command as RoutedCommand;
                if (command != null)
                {
                    // Routed commands need the target to find their handler; plain commands take
                    // only the parameter.
                    command.Execute(this.CommandParameter, this.CommandTarget);
                }
                else
                {
                    this.Command.Execute(this.CommandParameter);
                }
            }
        }

        /// <summary>
        /// Hooks up command.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                // Done first so a command swap never leaves this control listening to both
                // commands.
                this.RemoveCommand(oldCommand, newCommand);
            }

            // Called even when the new command is null; AddCommand then only stores the handler.
            this.AddCommand(oldCommand, newCommand);
        }

        /// <summary>
        /// Removes the command.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(this.CanExecuteChanged);
            // A new delegate over the same instance and method is equal to the one added, so this
            // removes it.
            oldCommand.CanExecuteChanged -= handler;
        }

        /// <summary>
        /// Adds the command.
        /// </summary>
        /// <param name="oldCommand">The old command.</param>
        /// <param name="newCommand">The new command.</param>
        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(this.CanExecuteChanged);
            // Keeps the latest handler in this control's field so the command's reference to it
            // stays alive.
            canExecuteChangedHandler = handler;
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
            }
        }
    }
}
