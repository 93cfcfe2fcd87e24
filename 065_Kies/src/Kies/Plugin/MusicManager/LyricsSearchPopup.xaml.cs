/*
 * Hosts the lyrics search popup's controls and implements the popup frame contract: Close and
 * SetTitle only raise the Closed and TitleChange events for whatever frame listens, and once
 * loaded the registration button takes keyboard focus.
 */
using System.Windows.Controls;
using Kies.UI.Dialogs;
using System.Windows;
using Kies.Interface;
using Kies.Locale.Resources;
using Kies.UI.Controls;

namespace Kies.Plugin.MusicManager
{
    public partial class LyricsSearchPopup : UserControl, IPopupFrame
    {
        public LyricsSearchPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LyricsSearchPopup_Loaded);
        }

        void LyricsSearchPopup_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnRegistration.Focus();
        }
        public event Close Closed;

        public void Close()
        {
            // With no subscriber Close does nothing, so the popup only goes away if the hosting
            // frame has attached to Closed.
            if (Closed != null)
                Closed();
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        private void ListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
           
        }
            
    }    
}
