/*
 * A templated control that holds any Content together with a DataTemplate for displaying it. Both
 * dependency properties are registered in the static constructor, and the control's look comes
 * from a default style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.Timetable.Controls
{
    class TimetableColumn : Control
    {
        public static DependencyProperty ContentProperty;
        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        public static DependencyProperty ContentTemplateProperty;
        public DataTemplate ContentTemplate { get { return (DataTemplate)GetValue(ContentTemplateProperty); } set { SetValue(ContentTemplateProperty, value); } }


        static TimetableColumn()
        {
            ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(TimetableColumn), new PropertyMetadata(null));
            ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(TimetableColumn), new PropertyMetadata(null));
            // Without this override the control keeps Control's style key and would not pick up a
            // TimetableColumn style from the theme.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimetableColumn), new FrameworkPropertyMetadata(typeof(TimetableColumn)));
        }
    }
}
