/*
 * Hosts a popup control that closes itself once its data context reports a finished task. On load
 * it binds the HasCompletedTask dependency property one-way to the DataContext's property of the
 * same name and disables the frame's X button. When that value turns true, the change callback
 * sets DialogResult to true and raises Closed through Close. On unload the binding is replaced, so
 * the view model stops driving the popup.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Kies.UI.Dialogs;
using Kies.Locale;
using WPF = System.Windows.Input;
using Kies.Plugin.DeviceHost;
using Kies.Common.Util;

namespace DeviceHost.Popup
{
    public enum CurrentState
    {
        NONE,
        COPYING_TO_PC,
        TRANSFERING_TO_SERVER,
        NO_LOG_TO_TRANSFER
    }

    /// <summary>
    /// CrashLogPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CrashLogPopup : UserControl, IPopupFrame, IPopupFrameXButton
    {
        /// <summary>
        /// Defaults to false, so nothing happens until the bound source reports true.
        /// </summary>
        public static readonly DependencyProperty HasCompletedTaskProperty =
            DependencyProperty.Register("HasCompletedTask",
            typeof(bool), typeof(CrashLogPopup), new System.Windows.PropertyMetadata(false, HasCompletedTaskPropertyChanged));

        public bool HasCompletedTask
        {
            get { return (bool)GetValue(HasCompletedTaskProperty); }
            set { SetValue(HasCompletedTaskProperty, value); }
        }

        /// <summary>
        /// Only a change to true acts; false, or a sender that is not a CrashLogPopup, leaves the
        /// popup open. DialogResult is already true when Closed is raised.
        /// </summary>
        private static void HasCompletedTaskPropertyChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                CrashLogPopup crashLogPopup = sender as CrashLogPopup;

                if (crashLogPopup != null)
                {
                    crashLogPopup.DialogResult = true;
                    crashLogPopup.Close();
                }
            }
        }

        public CrashLogPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CrashLogPopup_Loaded);
            this.Unloaded += new RoutedEventHandler(CrashLogPopup_Unloaded);
        }

        void CrashLogPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            // Replacing the binding with one on an empty path detaches the property from the view
            // model's HasCompletedTask, so a later change there no longer closes this popup.
            this.SetBinding(CrashLogPopup.HasCompletedTaskProperty, "");
        }

        private void CrashLogPopup_Loaded(object sender, RoutedEventArgs e)
        {
            Binding statusBinding = new Binding();
            // The source is fixed to the DataContext at load time; a DataContext assigned
            // afterwards is not followed by this binding.
            statusBinding.Source = this.DataContext;
            statusBinding.Path = new PropertyPath("HasCompletedTask");
            statusBinding.Mode = BindingMode.OneWay;
            statusBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(CrashLogPopup.HasCompletedTaskProperty, statusBinding);

            // The X button starts disabled; the event is raised only if a frame has subscribed.
            SetXButtonEnable(false);
        }

        #region IPopupFrame 멤버

        public event Close Closed;
        public event SetTitle TitleChange;
        public void Close()
        {
            Closed();
        }
        public void SetTitle(String title)
        {
            TitleChange(title);
        }

        #endregion

        #region IPopupDialogResult 멤버

        bool _DialogResult;
        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                _DialogResult = value;
            }
        }
        #endregion

        #region IPopupFrameXButton 멤버

        public event SetXButtonEnable XButtonEnabled;
        public void SetXButtonEnable(bool isEnabled)
        {
            if (XButtonEnabled != null)
            {
                XButtonEnabled(isEnabled);
            }
        }
        #endregion
    }
}
