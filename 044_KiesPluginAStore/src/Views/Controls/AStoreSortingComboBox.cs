/*
 * Combo box that acts as a command source for sorting and category lists: a selection by the user
 * runs the bound Command, passing the selected AStoreListSortingType's SortingCode or Category's
 * CategoryID. The bound SelectedSortingType and SelectedCategoryID properties move the selection
 * to the matching item from outside. A category change made this way sets _needCommand false, so
 * the resulting selection change does not run the command. IsEnabled follows the command's
 * CanExecute whenever the command raises CanExecuteChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Views.Controls
{
    //#Rule - Binding Rule : Stylr + Binding + Command + CommandParameter
    public sealed class AStoreSortingComboBox : ComboBox, ICommandSource
    {
        public AStoreSortingComboBox()
        {
        }

		public static readonly DependencyProperty SelectedSortingTypeProperty =
			DependencyProperty.Register("SelectedSortingType",
                                         typeof(string),
                                        typeof(AStoreSortingComboBox),
                                         new PropertyMetadata(OnSelectedSortingTypeChanged));

        public string SelectedSortingType
        {
            get { return (string)GetValue(SelectedSortingTypeProperty); }
            set { SetValue(SelectedSortingTypeProperty, value); }
        }

        public static readonly DependencyProperty SelectedCategoryIDProperty =
			DependencyProperty.Register("SelectedCategoryID",
                                         typeof(string),
                                        typeof(AStoreSortingComboBox),
                                         new PropertyMetadata(OnSelectedCategoryIDChanged));

        public string SelectedCategoryID
        {
            get { return (string)GetValue(SelectedCategoryIDProperty); }
            set { SetValue(SelectedCategoryIDProperty, value); }
        }

        /// <summary>
        /// Selects the item whose SortingCode equals the new value, and the loop's cast needs every
        /// item to be an AStoreListSortingType. Setting SelectedIndex raises OnSelectionChanged,
        /// which here does run the command. With no match the selection stays; with several matches
        /// the last one wins.
        /// </summary>
        private static void OnSelectedSortingTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            AStoreSortingComboBox comboBox = obj as AStoreSortingComboBox;

            if (comboBox is AStoreSortingComboBox == false)
                return;

            // A null value leaves the selection as it is.
            if (args.NewValue == null)
                return;

            string selectedValue = args.NewValue as string;

            foreach (AStoreListSortingType item in comboBox.Items)
            {
                if (item.SortingCode == selectedValue)
                {
                    comboBox.SelectedIndex = comboBox.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Unlike the sorting callback, this one suppresses the command, and a null value is
        /// compared like any other value.
        /// </summary>
        private static void OnSelectedCategoryIDChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            AStoreSortingComboBox comboBox = obj as AStoreSortingComboBox;

            if (comboBox is AStoreSortingComboBox == false)
                return;

            string selectedValue = args.NewValue as string;

            foreach (Category item in comboBox.Items)
            {
                if (item.CategoryID == selectedValue)
                {
                    // Example: item 0 is selected and the new ID matches item 2. _needCommand
                    // becomes false, and the index change calls OnSelectionChanged, which skips
                    // the command and sets the flag back to true. If item 2 is already selected,
                    // no selection change follows and the flag stays true.
                    if (comboBox.SelectedIndex != comboBox.Items.IndexOf(item))
                        comboBox._needCommand = false;
                    comboBox.SelectedIndex = comboBox.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Runs the command only when _needCommand is true, then sets it true again for the next
        /// change.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if( _needCommand ) {
                // A selected item of neither type, or no selection, leaves the previous
                // CommandParameter in place.
                if (this.SelectedItem is AStoreListSortingType && this.SelectedItem != null)
                {
                    CommandParameter = (this.SelectedItem as AStoreListSortingType).SortingCode;
                }
                if (this.SelectedItem is Category && this.SelectedItem != null)
                {
                    CommandParameter = (this.SelectedItem as Category).CategoryID;
                }

                RaiseSettingChanged();
            }
            // The field starts false, so the first selection change after construction also skips
            // the command.
            _needCommand = true;
        }

        /// <summary>
        /// Executes without checking CanExecute; a RoutedCommand is sent to CommandTarget, and any
        /// other command is called directly.
        /// </summary>
        private void RaiseSettingChanged()
        {
            ICommand command = Command;

            if (command != null)
            {
                RoutedCommand routed = command as RoutedCommand;
                if (routed != null)
                {
                    routed.Execute(CommandParameter, CommandTarget);
                }
                else
                {
                    command.Execute(CommandParameter);
                }
            }
        }

        #region Various Command Apparatus

        public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register("CommandParameter", typeof(object), typeof(AStoreSortingComboBox),
        new FrameworkPropertyMetadata((object)null));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(AStoreSortingComboBox),
            new FrameworkPropertyMetadata((ICommand)null,
            new PropertyChangedCallback(OnCommandChanged)));

        public static readonly DependencyProperty CommandTargetProperty =
           DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(AStoreSortingComboBox),
           new FrameworkPropertyMetadata((IInputElement)null));

        #endregion

        #region Command interfaces

        [System.ComponentModel.Category("Command Properties")]
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        [System.ComponentModel.Category("Command Properties")]
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        [System.ComponentModel.Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(CommandTargetProperty);
            }
            set
            {
                SetValue(CommandTargetProperty, value);
            }
        }

        #endregion

        #region etcApparatus

        /// <summary>
        /// Moves the CanExecuteChanged subscription from the old command to the new one.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AStoreSortingComboBox cs = (AStoreSortingComboBox)d;
            cs.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        private static void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as FrameworkElement).Unloaded -= new RoutedEventHandler(cs_Unloaded);
            AStoreSortingComboBox cs = (sender as AStoreSortingComboBox);
            if (cs is AStoreSortingComboBox) {
                cs.Command = null;
            }

            canExecuteChangedHandler = null;
        }

        private void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand, newCommand);
            }
            AddCommand(oldCommand, newCommand);
        }

        /// <summary>
        /// A new delegate for the same instance method equals the one added earlier, so the removal
        /// finds it.
        /// </summary>
        private void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            oldCommand.CanExecuteChanged -= handler;
        }

        private void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);
            // Stored in a static field, so it refers to the handler of whichever instance hooked
            // up a command last.
            canExecuteChangedHandler = handler;
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
            }
        }

        /// <summary>
        /// IsEnabled changes only when the command raises this event, not when the command is first
        /// assigned; a RoutedCommand is asked about CommandTarget.
        /// </summary>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (this.Command != null)
            {
                RoutedCommand command = this.Command as RoutedCommand;
                if (command != null)
                {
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

        private static EventHandler canExecuteChangedHandler;

        /// <summary>
        /// False means the next selection change comes from OnSelectedCategoryIDChanged and must
        /// not run the command.
        /// </summary>
        private bool _needCommand;

        #endregion
    }
}
