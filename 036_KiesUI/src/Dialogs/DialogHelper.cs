using System;
using System.Windows;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// Opens the program's modeless windows over its main window.
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// Builds the window, lets the caller fill it (content, DataContext, handlers) and shows it.
        /// </summary>
        public static T ShowExceptWindow<T>(Action<T> initialize) where T : Window, new()
        {
            T window = new T();
            if (Application.Current != null && Application.Current.MainWindow != window)
                window.Owner = Application.Current.MainWindow;
            if (initialize != null)
                initialize(window);
            window.Show();
            return window;
        }
    }
}
