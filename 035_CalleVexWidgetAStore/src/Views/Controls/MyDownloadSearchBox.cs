/*
 * Editable combo box that also acts as a command source. CanExecuteChanged on its Command switches
 * IsEnabled, and pressing Return in the template's text box trims the text and runs the search
 * button's command with it. The CanExecuteChanged subscription is moved when Command changes,
 * removed when the box unloads, and restored on the next load through static handlers. The
 * constructor loads a theme dictionary, and the static constructor points the default style at
 * this type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class MyDownloadSearchBox : ComboBox, ICommandSource
    {
        #region CommandCanExecuteChanged

        /// <summary>
        /// Static, so it is shared by every instance: it holds only the handler most recently made
        /// by AddCommand, and any instance unloading clears it.
        /// </summary>
        private static EventHandler canExecuteChangedHandler;      

        public MyDownloadSearchBox()
        {
            string uri = "CalleVex.Widget.AStore;component/Themes/AStoreSearchBox.xaml";
            // Assigning Resources replaces the whole dictionary rather than merging into it.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri(uri, UriKind.Relative));
        }


        /// <summary>
        /// Passed to CanExecute when refreshing IsEnabled. It has no change callback, so changing
        /// it does not re-query the command.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register
            (
                 "CommandParameter",
                 typeof(Object),
                 typeof(MyDownloadSearchBox),
                 new FrameworkPropertyMetadata((PropertyChangedCallback)null)
            );

        /// <summary>
        /// OnCommandChanged moves the CanExecuteChanged subscription from the old command to the
        /// new one.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register
            (
                 "Command",
                 typeof(ICommand),
                 typeof(MyDownloadSearchBox),
                 new FrameworkPropertyMetadata((ICommand)null,
                     new PropertyChangedCallback(OnCommandChanged))
            );

        /// <summary>
        /// Used only when Command is a RoutedCommand, as the target for CanExecute.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register
            (
                 "CommandTarget",
                 typeof(IInputElement),
                 typeof(MyDownloadSearchBox),
                 new FrameworkPropertyMetadata((PropertyChangedCallback)null)
            );

        static MyDownloadSearchBox()
        {
            // Makes WPF look up a style keyed to this type instead of inheriting ComboBox's
            // default style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MyDownloadSearchBox), new FrameworkPropertyMetadata(typeof(MyDownloadSearchBox)));
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public Object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no editable text box part, Return is not handled. Each template
            // application hooks the new text box.
            TextBox inputBox = Template.FindName("PART_EditableTextBox", this) as TextBox;

            if (inputBox != null)
            {
                inputBox.PreviewKeyDown += new KeyEventHandler(InputBoxKeyDown);
            }
        }

        static private void OnCommandChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the callback is registered only for this type's property.
            MyDownloadSearchBox target = (MyDownloadSearchBox)d;
            target.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);

            // Every Command change adds another Unloaded subscription, and each run of cs_Unloaded
            // removes one.
            target.Unloaded += new RoutedEventHandler(cs_Unloaded);
        }

        /// <summary>
        /// Unhooks the command's CanExecuteChanged on unload; it is hooked again when the box
        /// is loaded.
        /// </summary>
        static private void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Unloaded -= new RoutedEventHandler(cs_Unloaded);
            // On unload, this instance's handler is removed from its command. The Loaded hook is
            // removed and then added, so at most one remains for re-subscribing.
            MyDownloadSearchBox mds = sender as MyDownloadSearchBox;
            if (mds != null && mds.Command != null)
            {
                mds.RemoveCommand(mds.Command, null);
                mds.Loaded -= new RoutedEventHandler(cs_Loaded);
                mds.Loaded += new RoutedEventHandler(cs_Loaded);
            }

            // Cleared whichever instance unloaded, since the field is shared.
            canExecuteChangedHandler = null;
        }

        /// <summary>
        /// Runs once per unload because it detaches itself. Passing Command as both old and new
        /// removes, then re-adds, the handler, so it is not doubled. The final call refreshes
        /// IsEnabled for any changes missed while unloaded.
        /// </summary>
        static private void cs_Loaded(object sender, RoutedEventArgs e)
        {
            MyDownloadSearchBox mds = (MyDownloadSearchBox)sender;
            mds.Loaded -= new RoutedEventHandler(cs_Loaded);
            if (mds.Command != null)
            {
                mds.HookUpCommand(mds.Command, mds.Command);
                mds.Unloaded -= new RoutedEventHandler(cs_Unloaded);
                mds.Unloaded += new RoutedEventHandler(cs_Unloaded);
                mds.CanExecuteChanged(mds, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Setting Command to null only removes the old subscription; AddCommand then adds nothing.
        /// </summary>
        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand, newCommand);
            }

            AddCommand(oldCommand, newCommand);
        }

        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            // The new delegate equals the one added in AddCommand (same instance and method), so
            // -= finds and removes it.
            EventHandler handler = this.CanExecuteChanged;
            oldCommand.CanExecuteChanged -= handler;
        }

        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            canExecuteChangedHandler = handler;
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;

            }
        }

        /// <summary>
        /// With no Command, IsEnabled is left as it was. A RoutedCommand is asked with parameter
        /// and target, any other command with the parameter only.
        /// </summary>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (this.Command != null)
            {
                RoutedCommand command = this.Command as RoutedCommand;

                // If a RoutedCommand
                if (command != null)
                {
                    if (command.CanExecute(CommandParameter, CommandTarget))
                        this.IsEnabled = true;
                    else
                        this.IsEnabled = false;
                }
                // If a not RoutedCommand
                else
                {
                    if (Command.CanExecute(CommandParameter))
                        this.IsEnabled = true;
                    else
                        this.IsEnabled = false;
                }
            }
        }
        #endregion

        private void InputBoxKeyDown(object sender, KeyEventArgs e)
        {

            // Only Return is handled. The search button is looked up by name in the current
            // template on each key press.
            if (e.Key == Key.Return)
            {
                Button Search = Template.FindName("ui_btnSerch", this) as Button;
                TextBox InputBox = sender as TextBox;

                // The trimmed text is written back, so the box shows what is searched for.
                InputBox.Text = InputBox.Text.Trim();

                // The button's command runs directly with the trimmed text; its CanExecute is not
                // consulted here.
                if (Search != null)
                    Search.Command.Execute(((TextBox)sender).Text);


            }
        }


    }
}
