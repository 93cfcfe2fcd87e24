/*
 * Button subclass that adds four dependency properties for styles and templates to bind to: item
 * count text, counter visibility, and a current and a default DragMode. The static constructor
 * registers them once for the type and points the default style key at DragButton, so the control
 * takes its own style rather than Button's. The instance properties only wrap GetValue and
 * SetValue. Bindings and style setters write the dependency properties directly, so any logic
 * added to those wrappers would be skipped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.Common.Util
{
    public class DragButton : Button
    {
        private const string Mark = "+";

        public static readonly DependencyProperty CounterVisibilityProperty;
        public static readonly DependencyProperty DefaultDragTypeProperty;
        public static readonly DependencyProperty DragTypeProperty;
        public static readonly DependencyProperty ItemCountProperty;

        public DragButton()
        {
        }

        static DragButton()
        {
            // ItemCount defaults to an empty string, so no count text shows until a caller sets
            // one.
            PropertyMetadata metaData = new PropertyMetadata(string.Empty);
            ItemCountProperty = DependencyProperty.Register("ItemCount", typeof(string), typeof(DragButton), metaData);

            PropertyMetadata metaData1 = new PropertyMetadata(Visibility.Visible);
            CounterVisibilityProperty = DependencyProperty.Register("CounterVisibility", typeof(Visibility), typeof(DragButton), metaData1);

            // The current and the default drag mode both start at DragMode.Default.
            PropertyMetadata metaData2 = new PropertyMetadata(DragMode.Default);
            DragTypeProperty = DependencyProperty.Register("DragType", typeof(DragMode), typeof(DragButton), metaData2);

            PropertyMetadata metaData3 = new PropertyMetadata(DragMode.Default);
            DefaultDragTypeProperty = DependencyProperty.Register("DefaultDragType", typeof(DragMode), typeof(DragButton), metaData3);

            // Without this override WPF would apply Button's default style; with it, the theme
            // style keyed by the DragButton type is used.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DragButton), new FrameworkPropertyMetadata(typeof(DragButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #region "Private Member Functions"
        /// <summary>
        /// Depth-first search for the first FrameworkElement whose Name equals name. Returns null
        /// if nothing matches, and a branch ends at any node that is not a FrameworkElement.
        /// </summary>
        private object GetDescendantByName(object element, string name)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;

            if (frameworkElement == null)
                return null;

            if (frameworkElement.Name == name)
                return element;

            object resultByName = null;

            if (element is FrameworkElement)
            {
                ((FrameworkElement)element).ApplyTemplate();
            }

            // Children are tried in index order and the loop stops at the first hit, so a match
            // under child 0 wins over a match at child 1.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(frameworkElement); i++)
            {
                object child = VisualTreeHelper.GetChild(frameworkElement, i);

                resultByName = GetDescendantByName(child, name);
                if (resultByName != null)
                    break;
            }
            return resultByName;
        }
        #endregion

        #region Property
        public Visibility CounterVisibility
        {
            get { return (Visibility)this.GetValue(CounterVisibilityProperty); }
            set { this.SetValue(CounterVisibilityProperty, value); }
        }

        public DragMode DefaultDragType
        {
            get { return (DragMode)this.GetValue(DefaultDragTypeProperty); }
            set { this.SetValue(DefaultDragTypeProperty, value); }
        }

        public DragMode DragType
        {
            get { return (DragMode)this.GetValue(DragTypeProperty); }
            set { this.SetValue(DragTypeProperty, value); }
        }

        public string ItemCount
        {
            get { return (string)this.GetValue(ItemCountProperty); }
            set { this.SetValue(ItemCountProperty, value); }
        }
        #endregion
    }
}
