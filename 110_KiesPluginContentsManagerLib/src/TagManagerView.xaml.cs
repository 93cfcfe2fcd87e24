/*
 * Hosts the tag manager as a WPF popup frame. It tells its host about closing and title changes
 * through the Closed and TitleChange events, and puts focus on a text box once the control has
 * loaded. Key, selection, load and menu events from the tag input and the tag list are forwarded
 * to commands on a TagManagerVM taken from the DataContext.
 */
namespace Kies.Plugin.ContentsManagerLib
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Kies.UI.Dialogs;

    public partial class TagManagerView : UserControl, IPopupFrame
    {
        public TagManagerView()
        {
            this.InitializeComponent();
        }
    
        /// <summary>
        /// Raised by Close; if nothing has subscribed, Close does nothing.
        /// </summary>
        public event Close Closed;

        public void Close()
        {
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        /// <summary>
        /// Stored flag only; this class never reads or sets it, so callers and the host give it
        /// meaning.
        /// </summary>
        public bool DialogResult
        {
            get;
            set;
        }
    
        public event SetTitle TitleChange;

        /// <summary>
        /// Forwards the title to TitleChange subscribers; with none, the title is dropped.
        /// </summary>
        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }

        void OnUserControlLoaded(object sender, RoutedEventArgs e)
        {
            // The null check skips focusing when the named text box was not created.
            var control = ctl_LenTextBox;
            if (control != null)
                control.Focus();
        }

        private TagManagerVM ViewModel
        {
            // The as-cast gives null when the DataContext is unset or another type, so every
            // handler below then does nothing.
            get { return this.DataContext as TagManagerVM; }
        }

        // The tag input and the tag list hand their events to the view model's commands; the
        // list's menu is filled by the view model when it first opens.
        private void ui_cbTagInput_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.ViewModel != null)
                this.ViewModel.TagInfoComboBoxKeyUpCommand.Execute(e);
        }

        private void ui_cbTagInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.ViewModel != null)
                this.ViewModel.TagInfoComboBoxKeyDownCommand.Execute(e);
        }

        private void ui_cbTagInput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ViewModel != null)
                this.ViewModel.TagInfoComboBoxSelectionChangedCommand.Execute(e);
        }

        private void ui_lstTagList_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the list control itself rather than the event arguments.
            if (this.ViewModel != null)
                this.ViewModel.OnListBoxLoadedCommand.Execute(this.ui_lstTagList);
        }

        private void ui_lstTagList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ViewModel != null)
                this.ViewModel.OnListBoxSelectionChangedCommand.Execute(e);
        }

        private void ui_lstTagList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (this.ViewModel != null)
                this.ViewModel.TagItemContextMenuOpeningCommand.Execute(this.ui_lstTagList.ContextMenu);
        }
    }
}
