using System.Windows.Controls;
using System.Windows;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents the collection of the UIElement objects that are child elements of the MultiDayAppointmentViewPanel object.
    /// </summary>
    public class MultiDayPanelUIElementCollection : UIElementCollection
    {
        #region Private Variables

        /// <summary>
        /// Null when the logical parent passed in is not a MultiDayAppointmentViewPanel, and then
        /// no logical parent is ever set.
        /// </summary>
        private MultiDayAppointmentViewPanel _LogicalParent;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of MultiDayPanelUIElementCollection class. This is a constructor.
        /// </summary>
        /// <param name="visualParent">Visual Parent.</param>
        /// <param name="logicalParent">Logical Parent.</param>
        public MultiDayPanelUIElementCollection(UIElement visualParent, FrameworkElement logicalParent)
            : base(visualParent, null)
        {
            _LogicalParent = logicalParent as MultiDayAppointmentViewPanel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds new UIElement to collection.
        /// </summary>
        /// <param name="element">UIElement to add.</param>
        /// <returns>Added UIElement index.</returns>
        public override int Add(UIElement element)
        {
            // Only AppointmentView children become logical children; other elements are added just
            // as visual children.
            if (_LogicalParent != null && element is AppointmentView)
            {
                // Logical parent is set before the element is added to the visual collection.
                _LogicalParent.SetLogicalParent(element);
            }
            return base.Add(element);
        }

        /// <summary>
        /// Removes specified element from collection.
        /// </summary>
        /// <param name="element">UIElement to remove.</param>
        public override void Remove(UIElement element)
        {
            // The element is removed from the visual collection first, then its logical parent is
            // cleared.
            base.Remove(element);
            if (_LogicalParent != null && element is AppointmentView)
            {
                _LogicalParent.ClearLogicalParent(element);
            }
        }

        #endregion
    }
}
