/*
 * A WPF Canvas that draws two OneSection visuals, a red start section at index 0 and a black end
 * section at index 1, from its own VisualCollection. It does this by overriding the visual-child
 * members. Mouse down, move and up are forwarded to a SectionPointer together with this canvas.
 * Changing the ssectionval or esectionval dependency property copies the matching section
 * rectangle's Left into the parent control's StartTime or EndTime. ParentCtrl must therefore be
 * set before either property changes. It also registers a bubbling SectionChanged routed event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Input;

namespace SectionControl
{
    public class SectionCanvas : Canvas
    {
        

        /// <summary>
        /// Index 0 is the start section and index 1 the end section; the indexer and both property
        /// callbacks depend on that order.
        /// </summary>
        private VisualCollection sectionList;

        SectionPointer sPointer;

        public static readonly DependencyProperty SSectionValProperty;
        public static readonly DependencyProperty ESectionValProperty;

        private UserControl1 parentctrl = null;

        public UserControl1 ParentCtrl
        {
            set
            {
                this.parentctrl = value;
            }
        }

        /// <summary>
        /// Registered under the name "SectionChanged" with bubbling routing, so handlers on
        /// ancestor elements also receive it.
        /// </summary>
        public static readonly RoutedEvent SectionchangedEvent = EventManager.RegisterRoutedEvent(
            "SectionChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SectionCanvas));

        public event RoutedEventHandler SectionChanged
        {
            add { AddHandler(SectionchangedEvent, value); }
            remove { RemoveHandler(SectionchangedEvent, value); }
        }


        /// <summary>
        /// The CLR property accessor for the start section dependency property.
        /// </summary>
        public double ssectionval
        {
            get { return (double)GetValue(SSectionValProperty); }
            set { SetValue(SSectionValProperty, value); }
        }

        /// <summary>
        /// Both properties default to 0.0. WPF runs a callback only when a value actually changes,
        /// so setting 0.0 on a fresh canvas triggers nothing.
        /// </summary>
        static SectionCanvas()
        {
            SSectionValProperty =
                DependencyProperty.Register("ssectionval", typeof(double), typeof(SectionCanvas),
                new PropertyMetadata(0.0, (PropertyChangedCallback)StartSectionChanged));

            ESectionValProperty =
                DependencyProperty.Register("esectionval", typeof(double), typeof(SectionCanvas),
                new PropertyMetadata(0.0, (PropertyChangedCallback)EndSectionChanged));
        }

        /// <summary>
        /// Handles the dependency property changed event.
        /// </summary>
        private static void StartSectionChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
               

            // The new property value in args is not used; the time is taken from the start
            // rectangle's Left.
            SectionCanvas owner = property as SectionCanvas;

            OneSection sPointer  = owner[0];

            owner.parentctrl.StartTime = sPointer.Rectangle.Left;

        }

        public double esectionval
        {
            get { return (double)GetValue(ESectionValProperty); }
            set { SetValue(ESectionValProperty, value); }
        }
        private static void EndSectionChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            SectionCanvas owner = property as SectionCanvas;

            OneSection ePointer  = owner[1];

            owner.parentctrl.EndTime = ePointer.Rectangle.Left;

        }
        /// <summary>
        /// Returns null for any index outside 0..Count-1; with two sections, index 2 gives null.
        /// </summary>
        internal OneSection this[int index]
        {
            get
            {
                if (index < 0 || index >= this.Count) return null;
                return (OneSection)sectionList[index];
            }
        }
        internal VisualCollection SectionList { get { return this.sectionList; } }
        internal int Count { get { return this.sectionList.Count; } }

        public SectionCanvas()
        {
            // Passing this makes the canvas the visual parent of every section added.
            this.sectionList = new VisualCollection(this);

            OneSection os = new OneSection(0, 0, 10, 20, Brushes.Red);
            os.IsStart = true;
            this.sectionList.Add(os);

            os = new OneSection(30, 0, 40, 20, Brushes.Black);
            os.IsStart = false;
            this.sectionList.Add(os);

            sPointer = new SectionPointer();
            
            // The handlers are attached here and again in OnSectionLoad, which detaches them
            // first.
            this.MouseDown += new MouseButtonEventHandler(SectionCanvas_MouseDown);
            this.MouseMove += new MouseEventHandler(SectionCanvas_MouseMove);
            this.MouseUp += new MouseButtonEventHandler(SectionCanvas_MouseUp);

            this.Unloaded += new RoutedEventHandler(OnSectionUnLoad);
            this.Loaded += new RoutedEventHandler(OnSectionLoad);
        }

        private void OnSectionLoad(object obj, RoutedEventArgs args)
        {
            // Detach first so the handlers are never attached twice.
            OnSectionUnLoad(obj, args);
            // Detaching with a new delegate works because delegates compare equal by target and
            // method, so each handler stays attached once.
            this.MouseDown += new MouseButtonEventHandler(SectionCanvas_MouseDown);
            this.MouseMove += new MouseEventHandler(SectionCanvas_MouseMove);
            this.MouseUp += new MouseButtonEventHandler(SectionCanvas_MouseUp);
        }

        private void OnSectionUnLoad(object obj,RoutedEventArgs args)
        {
            this.MouseDown -= new MouseButtonEventHandler(SectionCanvas_MouseDown);
            this.MouseMove -= new MouseEventHandler(SectionCanvas_MouseMove);
            this.MouseUp -= new MouseButtonEventHandler(SectionCanvas_MouseUp);
        }

        void SectionCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            sPointer.OnMouseUp(this, e);
        }

        void SectionCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            sPointer.OnMouseMove(this, e);
        }

        void SectionCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single left click starts pointer handling; double clicks and other buttons
            // are ignored, while move and up are always forwarded.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1)
            {
                sPointer.OnMouseDown(this, e);
            }
        }

        /// <summary>
        /// The visual tree reports the sections in sectionList in place of the Canvas's Children
        /// collection.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { int cnt = this.sectionList.Count; return cnt; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.sectionList[index];
        }
    }
}
