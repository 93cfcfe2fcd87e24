/*
 * A templated overlay control that shows content inside a sized border over a backing layer, and
 * hides itself when closed. OnApplyTemplate finds the named template parts, pushes the current
 * width, height and content template into them, and wires the close button to Close. The
 * property-changed callbacks apply later changes to those parts once they exist. Close collapses
 * the control and then raises Closed, and Dispose detaches every handler it added or holds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;


namespace Kies.UI.Controls
{
    [TemplatePart(Name = "CloseButton", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BorderLayout", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BackLayout", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "Content", Type = typeof(ContentControl))]
    public class PopupLayer : Control , IDisposable
    {
        /// <summary>
        /// Empties the Closed invocation list so the control stops referencing subscribers, then
        /// unhooks the handlers added in OnApplyTemplate.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if(Closed != null)
                {
                    foreach (Action d in Closed.GetInvocationList())
                    {
                        Closed -= d;
                    }
                }

                if (backLayout != null)
                {
                    backLayout.MouseDown -= backLayout_MouseDown;
                }

                if (closeButon != null)
                {
                    closeButon.Click -= button_Click;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaced in OnApplyTemplate by the template part, which becomes null if the template has
        /// no BackLayout.
        /// </summary>
        private Grid backLayout = new Grid();
        private Border borderLayout = null;
        private Button closeButon = null;
        private ContentControl content = null;
        public event Action Closed;

        public static readonly DependencyProperty ContentDataTemplateProperty = DependencyProperty.Register("ContentDataTemplate" , typeof(DataTemplate) , typeof(PopupLayer) , new PropertyMetadata(new PropertyChangedCallback(OnContentDataTemplateChanged)));

        /// <summary>
        /// Before the template is applied, content is null and nothing happens here;
        /// OnApplyTemplate copies the stored template instead.
        /// </summary>
        private static void OnContentDataTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PopupLayer p = sender as PopupLayer;
            if (p == null) return;
            if (p.content != null)
            {
                p.content.ContentTemplate = (DataTemplate)e.NewValue;
            }
        }
        public DataTemplate ContentDataTemplate
        {
            set
            {
                SetValue(ContentDataTemplateProperty, value);
            }
            get
            {
                return (DataTemplate)GetValue(ContentDataTemplateProperty);
            }
        }
        public static readonly DependencyProperty PopupWidthProperty = DependencyProperty.Register("PopupWidth", typeof(double), typeof(PopupLayer), new PropertyMetadata(new PropertyChangedCallback(OnPopupWidthChanged)));

        /// <summary>
        /// Unlike OnApplyTemplate, this applies any new value, including 0, directly to the border
        /// once it exists.
        /// </summary>
        private static void OnPopupWidthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PopupLayer p = sender as PopupLayer;
            if (p == null) return;
            if (p.borderLayout != null)
            {
                p.borderLayout.Width = (double)e.NewValue;
            }
        }

        public double PopupWidth
        {
            set
            {
                SetValue(PopupWidthProperty, value);
            }
            get
            {
                return (double)GetValue(PopupWidthProperty);
            }
        }

        public static readonly DependencyProperty PopupHeightProperty = DependencyProperty.Register("PopupHeight", typeof(double), typeof(PopupLayer), new PropertyMetadata(new PropertyChangedCallback(OnPopupHeightChanged)));
        private static void OnPopupHeightChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PopupLayer p = sender as PopupLayer;
            if (p == null) return;
            if (p.borderLayout != null)
            {
                p.borderLayout.Height = (double)e.NewValue;
            }
        }

        public double PopupHeight
        {
            set
            {
                SetValue(PopupHeightProperty, value);
            }
            get
            {
                return (double)GetValue(PopupHeightProperty);
            }
        }

        /// <summary>
        /// Makes the control look up its default style, and so its template, by the PopupLayer type
        /// key.
        /// </summary>
        static PopupLayer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupLayer), new FrameworkPropertyMetadata(typeof(PopupLayer)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Direct casts: a missing part yields null, but a part of another element type throws
            // InvalidCastException.
            backLayout = (Grid)this.GetTemplateChild("BackLayout");
            borderLayout = (Border)this.GetTemplateChild("BorderLayout");
            closeButon = (Button)this.GetTemplateChild("CloseButton");
            content = (ContentControl)this.GetTemplateChild("Content");

            if (backLayout != null)
            {
                // A null background is not hit-testable in WPF, so a transparent brush lets clicks
                // on empty areas of the back layer raise MouseDown.
                if (backLayout.Background == null)
                {
                    backLayout.Background = Brushes.Transparent;
                }

                backLayout.MouseDown += backLayout_MouseDown;
            }

            if (borderLayout != null)
            {
                // The double properties default to 0, so the border keeps its template size unless
                // a positive value was set, e.g. PopupWidth 300 set before templating gives Width
                // 300 here.
                if (PopupWidth > 0)
                {
                    borderLayout.Width = PopupWidth;
                }

                if (PopupHeight > 0)
                {
                    borderLayout.Height = PopupHeight;
                }
            }

            if (closeButon != null)
            {
                Button button = closeButon as Button;
                if (button != null)
                {
                    button.Click += new RoutedEventHandler(button_Click);
                }
            }


            if (ContentDataTemplate != null && content != null)
            {
                content.ContentTemplate = ContentDataTemplate;
            }
        }

        private void backLayout_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Visibility is changed before Closed fires, so handlers already see the control
        /// collapsed.
        /// </summary>
        public void Close()
        {
            this.Visibility = Visibility.Collapsed;

            if (Closed != null)
            {
                Closed();
            }

        }

        /// <summary>
        /// Only restores visibility; no event is raised and template parts are left as they are.
        /// </summary>
        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }

    }
}
