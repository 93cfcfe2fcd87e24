using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace CalleVex.Common.AttachedCommandBehavior
{
    #region CommandReference
    /// <summary>
    /// This class facilitates associating a command to a Control when using 
    /// a MVVM architecture. It solves two problems that occur when databinding
    /// a Command:
    /// 
    /// 1. The 'Command' dependency property is not exposed by all controls, hence 
    ///    cannot be the target of binding
    /// 2. Even if it is exposed, if the VM is not attached to the View's DataContext 
    ///    then we have nothing to bind to (because we cannot define the VM within the
    ///    context of a binding statement within XAML).
    /// 
    ///  To use this class, declare it inline within the Control as a resource and then 
    ///  define the binding, for example:
    ///  
    /// {Binding FileSaveCommand, Source={StaticResource cmdReference}}"
    /// 
    /// <Button Content="Save"
    ///        Command="{Binding Source={StaticResource cmdReference}, Path=Command}"
    ///        ... />
    /// 
    /// Working Example:
    /// 
    ///     <ListView ItemsSource="{Binding Files}" >
    ///         <ListView.View>
    ///             <GridView >
    ///                 <GridViewColumn Header="Header 1" >
    ///                     <GridViewColumn.CellTemplate>
    ///                         <DataTemplate>
    ///                             <Grid>
    ///                                 <Grid.ColumnDefinitions>
    ///                                     <ColumnDefinition Width="Auto"/>
    ///                                     <ColumnDefinition/>
    ///                                 </Grid.ColumnDefinitions>
    ///                                 <TextBox Grid.Column="1" Text="Text1" />
    ///                                 <Button Grid.Column="2" Content="Click Me!" 
    ///                                         Command="{Binding Source={StaticResource cmdReference}, Path=Command}"/>                    
    ///                             </Grid>
    ///                         </DataTemplate>
    ///                     </GridViewColumn.CellTemplate>
    ///                 </GridViewColumn>
    ///             </GridView>
    ///         </ListView.View>
    ///     </ListView>
    /// 
    /// Notice in the DataTemplate, I cannot use element binding (e.g. to the 
    /// parent ListView), because its not necessarally a parent within the VisualTree;
    /// so our only option for databinding the Command to the VM.
    /// 
    /// </summary>
    public class CommandReference : Freezable, ICommand
    {
        // I intentionally don't use WeakEvent here, reasons:
        // 1) To follow the same pattern used by Button (see ButtonBase::add_Click());
        // 2) I want full control over event subscription / unsubscription (e.g. to avoid
        //    any late subscription that could still happen with WeakEvent - in case some of
        //    our Commands don't follow the Prescribed Practice of throwing away subscription
        //    after firing once. 
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Define a DependencyProperty for the Command...
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandReference),
                new PropertyMetadata(OnCommandChanged));

        /// <summary>
        /// Simple CLR wrapper, providing intellisense support (discoverability) plus a place to add 
        /// more functionality (validation etc) later if required.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Forwards to the referenced command; false when no command is set.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // False while no command is set, so a control bound to this stays disabled until
            // Command is assigned.
            return Command != null && Command.CanExecute(parameter);
        }

        /// <summary>
        /// Forwards execution to the referenced command.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Precondition: Command is set. WPF command sources check CanExecute first, and it
            // returns false without one.
            Command.Execute(parameter);
        }

        /// <summary>
        /// Infrastructure piece (see MSDN remarks for CreateInstanceCore())
        /// </summary>
        /// <returns>Return a new instance of this class.</returns>
        protected override Freezable CreateInstanceCore()
        {
            // Deriving from Freezable lets the instance sit in a resource dictionary and still
            // pick up an inheritance context, so the Command binding can resolve there.
            return new CommandReference();
        }

        /// <summary>
        /// On any PropertyChanged, tidy up the old command if any, and subscribe
        /// to the events of the new command if any...
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast always succeeds, because this callback is registered only for
            // CommandReference's own Command property.
            CommandReference commandReference = d as CommandReference;
            ICommand oldCommand = e.OldValue as ICommand;
            ICommand newCommand = e.NewValue as ICommand;

            // Detaching from the old command first stops a replaced command from raising
            // notifications through this instance.
            if (oldCommand != null)
            {
                // A single forwarding handler is subscribed, so handlers added to CanExecuteChanged
                // at any time receive the command's notifications.
                oldCommand.CanExecuteChanged -= commandReference.ForwardCanExecuteChanged;
            }
            // A null new value leaves nothing subscribed, and CanExecute then returns false.
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += commandReference.ForwardCanExecuteChanged;
            }
        }

        private void ForwardCanExecuteChanged(object sender, EventArgs e)
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(sender, e);
        }
    }
    #endregion
}
