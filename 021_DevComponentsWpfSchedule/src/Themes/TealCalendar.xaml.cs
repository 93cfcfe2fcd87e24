/*
 * Resource dictionary for the teal calendar theme. The constructor loads its content from the
 * theme XAML in this assembly through InitializeComponent. The _contentLoaded flag makes loading
 * happen once per instance; Connect only sets that flag and wires no elements.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace DevComponents.WpfSchedule.Themes
{
    public class TealCalendar : ResourceDictionary, IComponentConnector
    {
        public TealCalendar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A second call returns at once, since the flag is set before loading.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocater = new Uri("/DevComponents.WpfSchedule;component/themes/tealcalendar.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }
        
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }

        private bool _contentLoaded;
    }
}
