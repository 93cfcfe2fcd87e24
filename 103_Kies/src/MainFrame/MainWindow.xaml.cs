using System;
using System.ComponentModel;
using System.Windows;

namespace Kies.MainFrame
{
    /// <summary>
    /// The main window: the plug-in tree at the left, the view of the plug-in chosen in it at the
    /// right.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window stays open while a plug-in is not ready to close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MainWindowVM vm = DataContext as MainWindowVM;
            if (vm != null && !vm.PluginHost.IsReadyToClose())
                e.Cancel = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            MainWindowVM vm = DataContext as MainWindowVM;
            if (vm != null)
                vm.ClosedCommand_Execute();
        }
    }
}
