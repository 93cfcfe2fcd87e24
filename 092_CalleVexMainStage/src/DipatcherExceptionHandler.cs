/*
 * Installs one handler pair on a WPF dispatcher. The filter asks for every unhandled dispatcher
 * exception to be caught, and the handler then shows a text report of the whole exception chain in
 * a popup. The popup sits inside the failing widget's big sub-frame when one is found, and in a
 * modal window otherwise. The user's choice then decides the action: 1 ignores, 2 force-closes the
 * widgets named by the chain's sources, and 3 closes them and kills the process. Afterwards the
 * current stage's startup widget namespaces in the registry are rebuilt without the failed widget
 * type. Callers read Instance first and then assign App or MainWindow; ThrowException shows the
 * same report for an exception the caller passes in.
 */
using System;
using CalleVex.UI;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using System.Diagnostics;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.MainStage
{
    internal class DipatcherExceptionHandler
    {
        /// <summary>
        /// The shared instance, created on the first read of Instance and returned on every later
        /// read.
        /// </summary>
        static DipatcherExceptionHandler _instance;

        /// <summary>
        /// Singleton of DipatcherExceptionHandler
        /// </summary>
        public static DipatcherExceptionHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DipatcherExceptionHandler();
                    return _instance;
                }
                else
                {
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Set up this singleton to handle the application exception
        /// </summary>
        public Application App
        {
            // Each assignment adds another subscription to the given application's dispatcher, so
            // assigning twice would run the handler twice for one exception.
            set
            {
                value.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_DipatcherException);
                value.Dispatcher.UnhandledExceptionFilter += new DispatcherUnhandledExceptionFilterEventHandler(Application_DipatcherExceptionFilter);
            }
        }

        /// <summary>
        /// Set up this singleton to handle the mainwindow exception
        /// </summary>
        public Window MainWindow
        {
            // A window created on the application's thread shares its Dispatcher, so assigning
            // both App and MainWindow would subscribe the handlers twice on that dispatcher.
            set
            {
                value.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_DipatcherException);
                value.Dispatcher.UnhandledExceptionFilter += new DispatcherUnhandledExceptionFilterEventHandler(Application_DipatcherExceptionFilter);
            }
        }
       
        /// <summary>
        /// Catch the collect exception
        /// </summary>
        private void Application_DipatcherException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Read before the dialog; it is null when the exception happens before a main window
            // is set.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow; 
             
            try
            {
                // The returned value is 1 for ignore, 2 for retry and 3 for exit, matching the
                // branches below.
                int userSelection = ShowDipatcherExceptionDialog(e);
                 
                // Retry 
                if (userSelection == 2)
                {
                    // Without a main window there is no widget to close, so the process is killed.
                    if (mainWindow == null)
                    {    
                        e.Handled = true;
                        Process.GetCurrentProcess().Kill();
                    }
                    else if (mainWindow.ui_MainFrame.PopupSubFrameCollection.Count != 0 && mainWindow != null)
                    {
                        Exception tmpException = e.Exception;
                        Type type;
                        WidgetBase widgetBase;

                        // Walks the chain from the outermost exception inward. Each level whose
                        // Source maps to a widget type that is open in the main frame marks the
                        // event handled and force-closes that widget's main sub-frame. For
                        // example, a wrapper exception whose inner exception came from a widget
                        // still closes that widget.
                        do
                        {
                            if (WidgetHelper.GetWidgetType(tmpException.Source, out type))
                            {
                                mainWindow.ui_MainFrame.IsWidgetExist(type, out widgetBase);
                                if (widgetBase != null)
                                {
                                    e.Handled = true;
                                    widgetBase.MainSubFrame.ForcedClose(false);
                                }
                            }
                            tmpException = tmpException.InnerException;
                        } while (tmpException != null);                   
                    }
                }
                // Exit
                else if (userSelection == 3)
                {
                    // Exit closes widgets the same way retry does, then kills the process whether
                    // or not any widget matched.
                    MainWindow mainWindow1 = (MainWindow)Application.Current.MainWindow;                
                    if (mainWindow1 != null && mainWindow1.ui_MainFrame.PopupSubFrameCollection.Count != 0 && mainWindow1 != null)
                    {
                        Exception tmpException = e.Exception;
                        Type type;
                        WidgetBase widgetBase;

                        do
                        {
                            if (WidgetHelper.GetWidgetType(tmpException.Source, out type))
                            {
                                mainWindow1.ui_MainFrame.IsWidgetExist(type, out widgetBase);
                                if (widgetBase != null)
                                {
                                    e.Handled = true;
                                    widgetBase.MainSubFrame.ForcedClose(false);
                                }
                            }
                            tmpException = tmpException.InnerException;
                        } while (tmpException != null);
                    }
                    e.Handled = true;
                    Process.GetCurrentProcess().Kill();
                }
                // Ignore
                else if (userSelection == 1)
                {
                    // Do nothing
                }

                // Remove the failing widget's namespace from the stage's startup widgets
                Type failedWidgetType;
                // Only the outermost exception's Source is used here, unlike the loops above that
                // walk the inner exceptions, and the match result is not checked.
                WidgetHelper.GetWidgetType(e.Exception.Source, out failedWidgetType);

                // Ends the ignore path when no main window exists.
                if (mainWindow == null)
                {
                    e.Handled = true;
                    return;
                }

                // The current stage's startup list is cleared and then rebuilt from the widgets
                // still held in the main frame's dictionary.
                RegistryManager.RemoveStartupWidgetNamespacesofStage(mainWindow.ui_MainFrame._currStageIndex);
                Type t;
                bool removeFailedWidget = false;
                foreach (WidgetBase widget in mainWindow.ui_MainFrame._widgetBaseDictionary.Values)
                {
                    t = widget.GetType();
                    if (t != failedWidgetType)
                    {
                        // The namespace is the full type name up to its last dot, e.g.
                        // "Foo.Bar.Widget" gives "Foo.Bar".
                        RegistryManager.AddStartupWidgetNamespacesofStage(mainWindow.ui_MainFrame._currStageIndex, t.FullName.Substring(0, t.FullName.LastIndexOf('.')));
                    }
                    else
                    {
                        // Removing while enumerating the dictionary would invalidate the
                        // enumerator, so the removal is done after the loop.
                        removeFailedWidget = true;
                    }
                }
                if (removeFailedWidget)
                {
                    // The dictionary is keyed by widget type, so this drops the failed widget's
                    // entry.
                    mainWindow.ui_MainFrame._widgetBaseDictionary.Remove(failedWidgetType);
                }
            }
            catch(Exception exp)
            {
                
                // Any failure while handling the exception is shown in a plain message box, and
                // the finally block kills the process even if showing the box fails.
                try
                {
                    MessageBox.Show(exp.Message, "Fatal Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    if (Process.GetCurrentProcess() != null)
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                }
                
            }
            
            // Marks the exception handled on every path that reaches here, so the dispatcher keeps
            // running.
            e.Handled = true;
        }

        private void Application_DipatcherExceptionFilter(object sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
            // Requesting the catch makes the dispatcher raise UnhandledException, which routes the
            // exception to Application_DipatcherException.
            e.RequestCatch = true;
        }

        /// <summary>
        /// Show the error message in the SubframeWindow
        /// </summary>
        private int ShowDipatcherExceptionDialog(DispatcherUnhandledExceptionEventArgs ex)
        {
            // Two cursors walk the same chain: the first builds the report text, and the second
            // searches for the widget that raised it.
            Exception exception = ex.Exception;
             
            Exception exception2 = ex.Exception;
            string exceptionInfo = "";
            int status = 0;
            // With one inner exception, the report holds the outer message, type and stack trace,
            // then "\n\n#####1's Inner Exception#####\n", then the same three parts for the inner
            // exception.
            do
            {
                if (status != 0)
                {
                    exceptionInfo = exceptionInfo + "\n\n#####" + status + "'s Inner Exception#####\n";
                }

                exceptionInfo = exceptionInfo
                    + exception.Message + "\n\n"
                    + exception.GetType()
                    + "\n\nStack Trace:\n"
                    + exception.StackTrace;
                
                exception = exception.InnerException;
                status++;
            }
            while (exception != null);

            Type type;
            WidgetBase widgetBase = null;
            MainWindow mainWindow = ((MainWindow)Application.Current.MainWindow); 
            // IsWidgetExist overwrites widgetBase at each level whose source maps to a type, so
            // the innermost such level decides where the popup is shown.
            do
            {
                if (WidgetHelper.GetWidgetType(exception2.Source, out type))
                {
                    mainWindow.ui_MainFrame.IsWidgetExist(type, out widgetBase);
                }
                exception2 = exception2.InnerException;
            }
            while (exception2 != null);
             
            ExceptionPopup exceptionPopup = new ExceptionPopup(exceptionInfo, ex.Exception.Message);
            SubFrame subFrame = new MessageBoxFrame(exceptionPopup, "Error");
            subFrame.IsResizable = true;

            exceptionPopup.ExceptionSubFrame = subFrame;

            // A widget living in a BigSubFrame gets the popup inside its own UI; any other case
            // opens a separate SubFrameWindow with ShowDialog, which blocks until it closes.
            if (widgetBase != null && widgetBase.MainSubFrame is BigSubFrame)
            {
                WidgetEventAgent.PopupSubFrame(((BigSubFrame)widgetBase.MainSubFrame).MainUI, subFrame, false);
            }
            else
            {
                SubFrameWindow subFrameWindow = new SubFrameWindow(subFrame);
                subFrameWindow.ShowDialog();
            }

            if (exceptionPopup == null)
            {
                return 2;
            }

            // The selection stored on the popup is what the handler branches on.
            return exceptionPopup.UserSelection;
        }

        /// <summary>
        /// Builds the same chained report for the exception it is given and shows it in a modal
        /// window. The user's selection is not read, no widget is closed, and nothing is rethrown.
        /// </summary>
        public void ThrowException(Exception ex)
        { 
            Exception exception = ex;
            string exceptionInfo = "";
            int status = 0;
            do
            {
                if (status != 0)
                {
                    exceptionInfo = exceptionInfo + "\n\n#####" + status + "'s Inner Exception#####\n";
                }

                exceptionInfo = exceptionInfo
                    + exception.Message + "\n\n"
                    + exception.GetType()
                    + "\n\nStack Trace:\n"
                    + exception.StackTrace;

                exception = exception.InnerException;
                status++;
            }
            while (exception != null);
 
            ExceptionPopup exceptionPopup = new ExceptionPopup(exceptionInfo, ex.Message);
            SubFrame subFrame = new MessageBoxFrame(exceptionPopup, "Error");
            subFrame.IsResizable = true;

            exceptionPopup.ExceptionSubFrame = subFrame; 
            // Always a separate modal window here, since no widget lookup is done.
            SubFrameWindow subFrameWindow = new SubFrameWindow(subFrame);
            subFrameWindow.ShowDialog();
          }
    }

}
