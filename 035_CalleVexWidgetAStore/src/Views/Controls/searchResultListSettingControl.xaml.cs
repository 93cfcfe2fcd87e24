/*
 * Passes the display-mode value between the hosting view and an inner display-mode control in both
 * directions. Setting the DisplayModeValue dependency property copies the new value into the inner
 * control's slider through the property-changed callback. A change reported by the inner control
 * is raised again as this control's own bubbling DisplayModeChanged routed event, so ancestors can
 * handle it without knowing about the inner control.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Views.Controls {
    /// <summary>
    /// Dispaly Mode Control
    /// Category List ComboBox
    /// Sorting List ComboBox
    /// </summary>
    public partial class SearchResultListSettingControl : UserControl {
        #region Ohter Expand Constructors

        public SearchResultListSettingControl() {
            this.InitializeComponent();
        }

        #endregion

        #region Custom Event Handler

        /// <summary>
        /// The default is -1.0, and the callback fires only when a new value differs from the
        /// current one, so the slider is untouched until a real value is assigned.
        /// </summary>
        public static readonly DependencyProperty DisplayModeValueProperty =
            DependencyProperty.Register("DisplayModeValue", typeof(double), typeof(SearchResultListSettingControl),
                new PropertyMetadata(-1.0, OnDisplayModeValueChanged));

        private static void OnDisplayModeValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            var control = obj as SearchResultListSettingControl;
            // The property is registered with this type as owner, so obj is this control (or a
            // subclass); the slider gets the raw double unchanged.
            control.ui_displayModeControl.ui_sldListSettingDisplayMode.Value = (double)args.NewValue;
        }

        public static readonly RoutedEvent DisplayModeChangedEvent = EventManager.RegisterRoutedEvent("DisplayModeChanged",
                                                                                                       RoutingStrategy.Bubble,
                                                                                                       typeof(RoutedEventHandler),
                                                                                                       typeof(SearchResultListSettingControl));

        public event RoutedEventHandler DisplayModeChanged {
            add { AddHandler(DisplayModeChangedEvent, value); }
            remove { RemoveHandler(DisplayModeChangedEvent, value); }
        }

        public double DisplayModeValue {
            get { return (double)GetValue(DisplayModeValueProperty); }
            set { SetValue(DisplayModeValueProperty, value); }
        }

        private void RaiseDisplayModeChanged() {
            RoutedEventArgs newEvent = new RoutedEventArgs(DisplayModeChangedEvent);
            RaiseEvent(newEvent);
        }

        /// <summary>
        /// Wired to the inner control's event; it raises a new event carrying this control's
        /// DisplayModeChangedEvent identity, so listeners see the change as coming from this
        /// control.
        /// </summary>
        private void DisplayModeControl_DisplayModeChanged(object sender, RoutedEventArgs e) {
            RaiseDisplayModeChanged();
        }

        #endregion
    }
}
