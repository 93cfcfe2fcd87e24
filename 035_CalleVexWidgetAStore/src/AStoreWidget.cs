/*
 * Hosts the store's user interface inside a widget frame. The constructor sets the title, icons
 * and start-up size. InitializeSubFrame then reads two per-user registry values: one turns logging
 * on, the other goes into AStoreStatic. It also builds the main view, wraps it in a BigSubFrame
 * and hooks the frame's Loaded, PreviewClose and Closed events. Loaded queues creation of the
 * AStoreManager and the view-model chain. Closed disposes the manager and view model, unhooks the
 * handlers and clears AStoreStatic. The manager and main view live in static fields shared by
 * every instance.
 */
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;
using CalleVex.Widget.AStore.Views;
using CalleVex.UI.Controls;

using System;
using System.Windows;
using CalleVex.Widget.AStore.Controllers.Commons;
using System.Windows.Threading;
using CalleVex.Common.Resources;
using Microsoft.Win32;
namespace CalleVex.Widget.AStore
{
    public class AStoreWidget : WidgetBase
    {
        #region Internal field
        /// <summary>
        /// Both set during start-up (view in InitializeSubFrame, manager in the queued Loaded work)
        /// and reset to null in MainSubFrame_Closed.
        /// </summary>
        static AStoreManager _astoreManager = null;
        static FrameworkElement _mainView = null;

        ~AStoreWidget()
        {

        }

        
        #endregion


        #region Internal methods
        /// <summary>
        /// Runs from the constructor, so Title, WidgetTopIconUri and StartUpWidth/StartUpHeight are
        /// ready before InitializeSubFrame reads them.
        /// </summary>
        private void InitializeWidgetBase()
        {
            this.IsPriorityLoadWidget = false;
            this.FrameLoadFirst = false;
            this.Title = Res.ASW_MainTitle;
            this.Description = Res.ASW_MainDescription;

            this.WidgetIconUri = @"pack://application:,,,/CalleVex.Widget.AStore;component/Images/ApplicationStoreIcon.png";
            this.WidgetTopIconUri = @"pack://application:,,,/CalleVex.Widget.AStore;component/Images/widget_topIcon_applicationStore.png";            
            
            // Same values as the MinWidth/MinHeight given to the frame, so the frame opens at its
            // minimum size.
            this.StartUpWidth = 900;
            this.StartUpHeight = 650;
        }
        #endregion


        #region Event handler

        #region SubFrame

        /// <summary>
        /// Callback method for 'SubFrame_Loaded' subFrame event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MainSubFrame_Loaded(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the work on the application dispatcher, so it runs after this
            // Loaded handler has returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {                    
                // Needs _mainView to be already built by InitializeSubFrame.
                _astoreManager = new AStoreManager(_mainView);
                _astoreManager.WidgetClosing += new EventHandler<EventArgs>(_astoreManager_WidgetClosing);

                AStoreMainViewModel ViewModel = new AStoreMainViewModel();

                // The first page is the store main page. Activate runs before the view model is
                // bound as DataContext, and StartWidget runs only after binding.
                ViewModel.CurrentPage = new StoreMainViewModel(new AStoreDeviceInfoRequstArgs());
                ViewModel.Activate();
                _mainView.DataContext = ViewModel;
                ViewModel.StartWidget();                
            }));            
        }

        /// <summary>
        /// Passes the manager's close request on to the frame.
        /// </summary>
        private void _astoreManager_WidgetClosing(object sender, EventArgs e)
        {
            MainSubFrame.Close();
        }

        /// <summary>
        /// Callback method handling PreviewCloseEvent"
        /// </summary>
        /// <param name="obj">subframe which is closing</param>
        /// <param name="args">FeedbackEventArgs which is valid to set Cancel as true</param>
        void MainSubFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {            
        }

        /// <summary>
        /// Callback method for the 'CloseEvent'
        /// </summary>
        /// <param name="obj">subframe object being closed</param>
        /// <param name="args">note that this is event handler which is not able to halt the closing event</param>        
        void MainSubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            #region WidgetManager Object    
            // The null checks let teardown run even if the queued Loaded work never created the
            // manager or view.
            if( _astoreManager != null )
            {
                _astoreManager.Dispose();
                
                _astoreManager = null;
            }
            #endregion

            #region AStoreMainView
            if (_mainView != null)
            {
                // Only an AStoreMainViewModel is disposed. DataContext is cleared either way so
                // the view drops its reference.
                AStoreMainViewModel mainViewModel = _mainView.DataContext as AStoreMainViewModel;
                if (mainViewModel != null)
                {
                    mainViewModel.Dispose();
                    mainViewModel = null;
                }
                _mainView.DataContext = null;
                _mainView = null;
            }
            #endregion


            #region MainSubFrame            

            if (MainSubFrame != null)
            {
                // New delegates still remove the earlier ones, because delegates with the same
                // target and method compare equal.
                MainSubFrame.Loaded -= new RoutedEventHandler(MainSubFrame_Loaded);
                MainSubFrame.PreviewClose -= new FeedbackEventHandler(MainSubFrame_PreviewClose);
                MainSubFrame.Closed -= new SubFrameCloseEventHandler(MainSubFrame_Closed);

                MainSubFrame = null;
            }
			#endregion

			#region A-Store Static 정리
			// Static state is cleared last, after the instance objects are released.
			AStoreStatic.DisposeStaticReferencesAll();
			#endregion

            AStoreLogger.Success("All reference is clear. A-Store Widget Closed");
        }        
        #endregion        
        #endregion

        /// <summary>
        /// Called after Widget.xaml, Widget.xaml.cs is initialized.
        /// Create and show <see cref="MainSubFrame"/>
        /// </summary>
        public override void InitializeSubFrame()
        {            
            base.InitializeSubFrame();

            // Any exception, a missing value, a non-string value (the as-cast gives null) or an
            // empty string all count as "false". Equals is case-sensitive, so "True" leaves
            // logging off.
            string isLogging = "false";
            try
            {
                isLogging = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.AStore.AStoreWidget", "IsLogging", "false") as string;
                if (string.IsNullOrEmpty(isLogging))
                {
                    isLogging = "false";
                }
            }
            catch
            {
                isLogging = "false";
            }

            if (isLogging.Equals("true"))
            {
                AStoreLogger.InitializeLogger();
            }

            // Not wrapped in try. Gives null if the registry key is missing and "000" if only the
            // value is missing.
            AStoreStatic.CurrentGALSAREN = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.AStore.AStoreWidget", "AStoreGALSAREN", "000") as string;

            // The view must exist before the frame is built around it and before Loaded uses it.
            _mainView = new AStoreMainView();
            MainSubFrame = new BigSubFrame(_mainView, Title, null, WidgetTopIconUri);
            MainSubFrame.DimmedIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.AStore;component/Images/widget_topIcon_applicationStore_dim.png", UriKind.RelativeOrAbsolute));
            MainSubFrame.MinWidth = 900;
            MainSubFrame.MinHeight = 650;                        
            MainSubFrame.Width = base.StartUpWidth;
            MainSubFrame.Height = base.StartUpHeight;
            


            
            #region Event Handler for subFrame events defined here

            // Handlers are attached after the frame is configured. MainSubFrame_Closed detaches
            // the same three.
            MainSubFrame.Loaded += new RoutedEventHandler(MainSubFrame_Loaded);
            MainSubFrame.PreviewClose += new FeedbackEventHandler(MainSubFrame_PreviewClose);            
            MainSubFrame.Closed += new SubFrameCloseEventHandler(MainSubFrame_Closed);
            #endregion
        }

        public AStoreWidget()
        {
            InitializeWidgetBase();
        }
    }
}
