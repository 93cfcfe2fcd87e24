/*
 * Displays a widget's name in a templated title whose main text block and shadow text block are
 * found in the control template. The constructor stores the name, and OnInitialized forces the
 * template to apply so OnApplyTemplate can find both parts before the name is copied into the main
 * block. When AnimatedStackPanel reports its position animation complete, both blocks are held
 * invisible for 0.3 s before appearing; otherwise they show at once.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    [TemplatePart(Name = "PART_tbkWidgetName", Type = typeof(TextBlock))]
    public class WidgetIconTitleCtrl : Control
    {
        /// <summary>
        /// Both events bubble, so handlers on ancestor elements receive them when they are raised
        /// on this control.
        /// </summary>
        public static readonly RoutedEvent TitleLeaveInteractionEvent;
        public static readonly RoutedEvent TitleInteractionEvent;

        /// <summary>
        /// AddHandler and RemoveHandler register handlers with the routed-event system instead of a
        /// plain delegate field.
        /// </summary>
        public event RoutedEventHandler TitleLeaveInteraction
        {
            add
            {
                AddHandler(TitleLeaveInteractionEvent, value);
            }
            remove
            {
                RemoveHandler(TitleLeaveInteractionEvent, value);
            }
        }
        public event RoutedEventHandler TitleInteraction
        {
            add
            {
                AddHandler(TitleInteractionEvent, value);
            }
            remove
            {
                RemoveHandler(TitleInteractionEvent, value);
            }
        }
        private string _widgetName;
        public TextBlock ui_tbkWidgetName;
        public TextBlock ui_tbkWidgetNameShadow;
        public string WidgetName
        {
            get
            {
                return _widgetName;
            }
            set
            {
                _widgetName = value;
            }
        }
        /// <summary>
        /// The DefaultStyleKey override makes WPF use the theme style keyed by this type, which
        /// supplies the template containing the PART_ elements.
        /// </summary>
        static WidgetIconTitleCtrl()
        {
            TitleLeaveInteractionEvent = EventManager.RegisterRoutedEvent(
                "TitleLeaveInteraction",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(WidgetIconTitleCtrl));
            TitleInteractionEvent = EventManager.RegisterRoutedEvent(
                "TitleInteraction",
                RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(WidgetIconTitleCtrl));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WidgetIconTitleCtrl), new FrameworkPropertyMetadata(typeof(WidgetIconTitleCtrl)));
        }

        /// <summary>
        /// This constructor only stores the name; the text block receives it later, in
        /// OnInitialized.
        /// </summary>
        public WidgetIconTitleCtrl(string widgetIconName)
        {
            this._widgetName = widgetIconName;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ui_tbkWidgetName = this.Template.FindName("PART_tbkWidgetName", this) as TextBlock;
            ui_tbkWidgetNameShadow = this.Template.FindName("PART_tbkWidgetNameShadow", this) as TextBlock;
            // FindName returns null for a missing part, and the as cast returns null for a wrong
            // type, so a missing main block skips all opacity changes.
            if(null == ui_tbkWidgetName)
            {
                return;
            }
            if (AnimatedStackPanel.IsCurPosAnimationComplated)
            {
                // The keyframes hold opacity at 0 from 0 s to 0.3 s, then jump to 1 at 0.31 s.
                // Because FillBehavior is Stop, the animation is then removed and opacity returns
                // to its non-animated value.
                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                animation.FillBehavior = FillBehavior.Stop;
                SplineDoubleKeyFrame key0 = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0)));
                SplineDoubleKeyFrame key1 = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3)));
                SplineDoubleKeyFrame key2 = new SplineDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.31)));
                animation.KeyFrames.Add(key0);
                animation.KeyFrames.Add(key1);
                animation.KeyFrames.Add(key2);
                ui_tbkWidgetName.BeginAnimation(UIElement.OpacityProperty, animation);
                ui_tbkWidgetNameShadow.BeginAnimation(UIElement.OpacityProperty, animation);
            }
            else
            {
                ui_tbkWidgetName.Opacity = 1;
                ui_tbkWidgetNameShadow.Opacity = 1;
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // ApplyTemplate runs OnApplyTemplate if the template has not been applied yet, so
            // ui_tbkWidgetName is set before this check reads it.
            this.ApplyTemplate();
            if (ui_tbkWidgetName != null && WidgetName != null)
            {
                ui_tbkWidgetName.Text = WidgetName;
            }
        }
    }
}
