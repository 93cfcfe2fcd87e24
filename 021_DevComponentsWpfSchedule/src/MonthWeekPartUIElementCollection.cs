/*
 * Keeps a MonthWeekPart's logical tree in step with its panel children. An AppointmentView gets
 * the part as its logical parent when it is added, and loses it when it is removed. Other
 * elements, or a logical parent that is not a MonthWeekPart, pass straight to the base collection.
 */
using System.Windows.Controls;
using System.Windows;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Children of a MonthWeekPart: appointment views added to it become its logical children.
    /// </summary>
    public class MonthWeekPartUIElementCollection : UIElementCollection
    {
        private MonthWeekPart _LogicalParent;

        /// <summary>
        /// The base gets null as its logical parent, so any logical parenting happens only in Add
        /// and Remove below.
        /// </summary>
        public MonthWeekPartUIElementCollection(UIElement visualParent, FrameworkElement logicalParent)
            : base(visualParent, null)
        {
            _LogicalParent = logicalParent as MonthWeekPart;
        }

        public override int Add(UIElement element)
        {
            if (_LogicalParent != null && element is AppointmentView)
            {
                _LogicalParent.SetLogicalParent(element);
            }
            return base.Add(element);
        }

        public override void Remove(UIElement element)
        {
            base.Remove(element);
            if (_LogicalParent != null && element is AppointmentView)
            {
                _LogicalParent.ClearLogicalParent(element);
            }
        }
    }
}
