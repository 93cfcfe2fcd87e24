/*
 * Popup content shown while a tutorial downloads, implementing IPopupFrame through privately
 * backed Closed and TitleChange events, a DialogResult flag, and Close and SetTitle methods that
 * raise those events. Callers in this document set DialogResult before calling Close.
 */
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// Interaction logic for DownloadTutorial.xaml
    /// </summary>
    public partial class DownloadTutorial : UserControl,IPopupFrame
    {
        private event Close _closeHandler;
        private event SetTitle _setTitleHandler;
        public DownloadTutorial()
        {
            InitializeComponent();
        }

        public event Close Closed
        {
            add { this._closeHandler += value; }
            remove { this._closeHandler -= value; }
        }

        public void Close()
        {
            if (_closeHandler != null)
            {
                // Invoke runs the close handler synchronously on the application's UI dispatcher
                // at Send priority. Close can therefore be called from any thread and returns only
                // after the handler has run.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(delegate()
                {
                    this._closeHandler();
                }));
            }
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange
        {
            add { this._setTitleHandler += value; }
            remove { this._setTitleHandler -= value; }
        }

        public void SetTitle(string title)
        {
            if (this._setTitleHandler != null)
            {
                this._setTitleHandler(title);
            }
        }
    }
}
