/*
 * Registers the UI's shared dependency properties in one static holder class that cannot be
 * instantiated. MainSubFrame, MainWidgetDockVM, WidgetManager and StartupMessage are registered on
 * FrameworkElement with the Inherits option, so a value set on an ancestor is read by every
 * descendant. IsFullScreen changes on a Window are forwarded to subscribers through the static
 * DependencyPropertyChanged event. ToolTipDescription and ToolTipSubject are attached properties
 * that together build a balloon tooltip on the element they are set on.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Contains all dependency properties of the system
    /// </summary>
    public class DependencyProperties
    {
        #region Properties

        /// <summary>
        /// Main <see cref="SubFrame"/> of the OfflinePlayerScreen
        /// </summary>
        public static readonly DependencyProperty MainSubFrameProperty =
            DependencyProperty.Register("MainSubFrame",
                typeof(SubFrame),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Main <see cref="WidgetDockVM"/> of the OfflinePlayerScreen
        /// </summary>
        public static readonly DependencyProperty MainWidgetDockVMProperty =
            DependencyProperty.Register("MainWidgetDockVM",
                typeof(WidgetDockVM),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// <see cref="IWidgetManager"/> of the OfflinePlayerScreen
        /// </summary>
        public static readonly DependencyProperty WidgetManagerProperty =
            DependencyProperty.Register("WidgetManager",
                typeof(IWidgetManager),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Message to be initially sent at the Widget
        /// </summary>
        public static readonly DependencyProperty StartupMessageProperty =
            DependencyProperty.Register("StartupMessage",
                typeof(WidgetEventArgs),
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// RENLENIX DRM UI Data
        /// </summary>
        public static readonly DependencyProperty KTFDRMUserDataProperty =
            DependencyProperty.Register("KTFDRMUserData",
                typeof(object),
                typeof(Window),
              new PropertyMetadata(null));

        /// <summary>
        /// Indicates wherever the fullscreen mode of the WPF window should be opened or not
        /// </summary>
        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyProperty.Register("IsFullScreen",
                typeof(bool),
                typeof(Window),
                new PropertyMetadata(false, OnDependencyPropertyChanged));

        /// <summary>
        /// ToolTip Description Moniker
        /// </summary>
        public static readonly DependencyProperty ToolTipDescriptionProperty =
            DependencyProperty.RegisterAttached("ToolTipDescription",
                typeof(string),
                typeof(FrameworkElement),
                new PropertyMetadata(null, OnToolTipPropertyChanged));

        /// <summary>
        /// ToolTip Subject Moniker
        /// </summary>
        public static readonly DependencyProperty ToolTipSubjectProperty =
            DependencyProperty.RegisterAttached("ToolTipSubject",
                typeof(string),
                typeof(FrameworkElement),
                new PropertyMetadata(null, OnToolTipPropertyChanged));
        #endregion

        /// <summary>
        /// The constructor is private so the class cannot be created, and every member is used
        /// through the class name.
        /// </summary>
        private DependencyProperties()
        {
        }

        #region Attach Mathod
        /// <summary>
        /// XAML reaches an attached property through a static Get/Set pair named after it, so this
        /// pair is what lets markup set ToolTipDescription on any element. The getter returns null
        /// when the value is unset or is not a string.
        /// </summary>
        public static string GetToolTipDescription(DependencyObject depObj)
        {
            return depObj.GetValue(ToolTipDescriptionProperty) as string; 
        }
        public static void SetToolTipDescription(DependencyObject depObj, string value)
        {
            depObj.SetValue(ToolTipDescriptionProperty, value);
        }
        /// <summary>
        /// This is the matching Get/Set pair for ToolTipSubject, and it returns null in the same
        /// cases.
        /// </summary>
        public static string GetToolTipSubject(DependencyObject depObj)
        {
            return depObj.GetValue(ToolTipSubjectProperty) as string;
        }
        public static void SetToolTipSubject(DependencyObject depObj, string value)
        {
            depObj.SetValue(ToolTipSubjectProperty, value);
        }
        #endregion

        #region Static
        /// <summary>
        /// The event is raised for IsFullScreen changes on any window, with the changed object as
        /// sender, so one handler can serve every window. Because the event is static, it keeps
        /// every attached handler referenced until that handler is removed.
        /// </summary>
        public static event DependencyPropertyChangedEventHandler DependencyPropertyChanged;

        private static void OnDependencyPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // When no handler is attached the change is simply dropped.
            if (DependencyPropertyChanged != null)
            {
                DependencyPropertyChanged(depObj, args);
            }
        }

        /// <summary>
        /// This handler is shared by both tooltip properties and re-reads both current values, so
        /// the order in which they are set does not matter. Setting Subject and then Description
        /// builds the tooltip on the second call.
        /// </summary>
        private static void OnToolTipPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement uiElement = depObj as FrameworkElement;
            if (uiElement != null)
            {
                string description = depObj.GetValue(ToolTipDescriptionProperty) as string;
                string subject = depObj.GetValue(ToolTipSubjectProperty) as string;
                // Nothing is built until both values are non-null. After that, every change to
                // either value replaces the old tooltip with a fresh ToolTip and BalloonToolTip,
                // while setting one value back to null leaves the last tooltip in place.
                if (description != null && subject != null)
                {
                    ToolTip toolTip = new ToolTip();
                    BalloonToolTip balloonToolTip = new BalloonToolTip();
                    balloonToolTip.ui_tbxSubject.Text = subject;
                    balloonToolTip.ui_tbxDescription.Text = description;
                    toolTip.Content = balloonToolTip;
                    uiElement.ToolTip = toolTip;
                }
            }
        }
        #endregion
    }
}
