/*
 * Hosts a given UI element as the body of a SubFrame and sizes the frame from that element plus
 * the titlebar. On Loaded it looks up the adorner layer and adds the resize adorner once. Setting
 * IsSelected focuses the frame when the value is true and raises a bubbling routed event.
 */
using CalleVex.UI.Common;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for TestFrame.xaml
    /// </summary>
    public partial class TestFrame : SubFrame
    {
        AdornerLayer _adonerLayer;
        bool _isSelected = false;

        ResizeAdorner _resizeAdorner;

        /// <summary>
        /// Bubbles from the frame up through its ancestors, so containers can react to any frame's
        /// selection change.
        /// </summary>
        public static RoutedEvent IsSelectedRouteEvent = EventManager.RegisterRoutedEvent(
            "IsSelectedRoute", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TestFrame));        

        /// <summary>
        /// 해당 UI가 Selected됐는지 여부를 리턴한다(background color을 위해 필요함).
        /// </summary>
        public override bool IsSelected
        {
            get 
            {
                return _isSelected;
            }
            set 
            {
                // The event is raised on every set, even when the value does not change.
                _isSelected = value;
                if (value)
                {
                    Focus();
                }
                RoutedEventArgs _args = new RoutedEventArgs(TestFrame.IsSelectedRouteEvent);
                this.RaiseEvent(_args);
            }
        }

        public override DockPanel MainPanel
        {
            get { return ui_pnlMainFrame; }
        }

        public TestFrame(UIElement mainUI, string title)
        {
            InitializeComponent();

            this.DataContext = this;

            FrameworkElement el = mainUI as FrameworkElement;
            if (el != null)
            {
                // Only a FrameworkElement supplies a size; any other element leaves the frame at
                // its XAML size.
                this.Height = el.Height + TitlebarHeight;
                this.Width = el.Width;              
            }

            MainPanel.Children.Add(mainUI);

            DockPanel.SetDock(mainUI, Dock.Top);

            this.Loaded += new RoutedEventHandler(OnLoaded);

        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_adonerLayer == null)
            {
                // Looked up only while still null. AdornerLayer.GetAdornerLayer returns null when
                // no ancestor provides a layer, and in that case the lookup is tried again on the
                // next Loaded.
                _adonerLayer = AdornerLayer.GetAdornerLayer(this);
            }
            SetRisizeAdorner(true);
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SetRisizeAdorner(bool bAddResizer)
        {
            if (bAddResizer)
            {
                // GetAdorners returns null while the element has no adorners yet, so the resize
                // adorner is added at most once; passing false removes it.
                if ((_adonerLayer != null) && (_resizeAdorner != null)
                    && _adonerLayer.GetAdorners(this) == null) // Adorner가 한번만 추가되도록 함.
                {
                    _adonerLayer.Add(_resizeAdorner);
                }                                                
            }
            else
            {
                if ((_adonerLayer != null) && (_resizeAdorner != null))
                {
                    _adonerLayer.Remove(_resizeAdorner);
                }
            }
        }
    }

}
