namespace Kies.Plugin.ContentsManagerLib
{
    using System.Windows;
    using System.Windows.Controls;
    using Kies.UI.Dialogs;

    public partial class TagManagerView : UserControl, IPopupFrame
    {
        public TagManagerView()
        {
            this.InitializeComponent();
        }
    
        public event Close Closed;

        public void Close()
        {
            // Close does nothing when no host has subscribed to Closed.
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        public bool DialogResult
        {
            get;
            set;
        }
    
        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            // With no TitleChange subscriber the title is dropped.
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }

        /// <summary>
        /// Runs once the Loaded event fires, after the visual tree is built, so Focus can take
        /// effect; calling Focus in the constructor would come too early to move the cursor.
        /// </summary>
        void OnUserControlLoaded(object sender, RoutedEventArgs e)
        {
            var control = ctl_LenTextBox;
            if (control != null)
                control.Focus();
        }
    }
}
